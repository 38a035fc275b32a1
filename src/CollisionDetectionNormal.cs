/*
 * Groups touching tiles that share a name into one list and, once the list holds four or more,
 * schedules a merge and destroys the whole group. While the static move flag on GameManagerNormal
 * is false, OnTriggerStay2D adds this tile and every entry of the partner's list to this tile's
 * FinalList, then starts DestroyNum. DestroyNum waits one second for known values, checks the
 * group again, then passes the value to GameManagerNormal through static fields. OnTriggerExit2D
 * takes this tile out of each partner's list and empties its own, so groups are rebuilt from
 * contacts that still exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollisionDetectionNormal : MonoBehaviour {
    
	public GameObject ScoreText;
	private GameObject GameManagerNormalCall;
	/// <summary>
	/// The tiles grouped with this one, which can include this tile itself. It is public so that
	/// partner tiles can copy it on contact and prune it on exit.
	/// </summary>
	public List<GameObject> FinalList = new List<GameObject> ();

	void Start () {

		// Outside the scene named lvlNormal the component removes itself. Destroy takes effect at
		// the end of the frame, so the Find below still runs.
		if (Application.loadedLevelName != "lvlNormal") {
			Destroy (GetComponent<CollisionDetectionNormal> ());
		}

		GameManagerNormalCall = GameObject.Find ("GameManagerNormal");
	}

	/// <summary>
	/// Runs once for each contact step that reaches it. Below four entries it does nothing.
	/// Otherwise it records the merge cell, and for each known value it waits a second, checks
	/// again and raises the merge flags, then destroys every listed tile.
	/// </summary>
	IEnumerator DestroyNum(){
		
		if (FinalList.Count >= 4) {
			
			// Only the first group to reach four claims the merge cell, which is the parent of its
			// first tile. Later groups leave it until something sets it back to null.
			if (GameManagerNormal.mergeHolder == null) { 
				GameManagerNormal.mergeHolder = FinalList [0].gameObject.transform.parent.gameObject; 
			}

			// Trimming those characters from both ends strips the clone suffix. For example,
			// "16(Clone)" becomes "16", and a digit is never trimmed.
			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "1") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				// A group that parted during the wait, leaving fewer than four, does not merge.
				if (FinalList.Count < 4) { yield break; }

				// The merged value goes out as a string, and the flag marks the merge as pending.
				// Both are static fields on GameManagerNormal.
				GameManagerNormal._generatenewnumerstring = "1"; 
				GameManagerNormal._genratenewnumberbool = true; 

			} 

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "2") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "2"; 
				GameManagerNormal._genratenewnumberbool = true;

			} 

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "4") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "4"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "8") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "8"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "16") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "16"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "32") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f);
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "32"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "64") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "64"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "128") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "128"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "256") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "256"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "512") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "512"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "1024") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "1024"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "2048") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "2048"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "4096") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "4096"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "8192") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "8192"; 
				GameManagerNormal._genratenewnumberbool = true;

			}

			if (FinalList [0].name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')') == "16384") { 
				CellManagerNormal._allowgen = false;

				yield return new WaitForSeconds (1f); 
				if (FinalList.Count < 4) { yield break; }

				GameManagerNormal._generatenewnumerstring = "16384"; 
				GameManagerNormal._genratenewnumberbool = true;

			}


			// If the name matched none of the values above, this line is reached with no wait and
			// no flags raised. Tiles named in several lists can be destroyed by more than one
			// running coroutine.
			for (int i = 0; i < FinalList.Count; i++) {
				
				Destroy (FinalList [i].gameObject); 

			}

		}

	}
							
	/// <summary>
	/// Called on every physics step that the two triggers overlap.
	/// </summary>
	void OnTriggerStay2D(Collider2D other){
		
		// Groups are only built while tiles are not moving.
		if (GameManagerNormal._movePublic == false) { 

			// Equal names mean equal values, because clones of one prefab share a name such as
			// "8(Clone)".
			if (name == other.name) { 

				// The Contains checks keep each tile in the list only once.
				if (!FinalList.Contains (gameObject)) { 

					FinalList.Add (gameObject);

				}

				// Copying the partner's list lets a group spread along a chain. For example, if A
				// touches B and B touches C, B's list holds A, B and C. On a later step A takes
				// all three from B.
				for (int i = 0; i < other.GetComponent<CollisionDetectionNormal> ().FinalList.Count; i++) { 

					if (!FinalList.Contains (other.GetComponent<CollisionDetectionNormal> ().FinalList [i])) { 

						FinalList.Add (other.GetComponent<CollisionDetectionNormal> ().FinalList [i]); 

					}

				}

				// A new DestroyNum starts on each qualifying step, so several can be waiting at
				// once.
				StartCoroutine (DestroyNum ()); 

			}

		}

	}
	void OnTriggerExit2D(Collider2D other){

		// From the end, so taking this tile out of its own list skips no partner.
		for (int i = GetComponent<CollisionDetectionNormal> ().FinalList.Count - 1; i >= 0; i--) {

			// Removes this tile from every partner that lists it, so their counts fall below four
			// if this tile was needed.
			if (GetComponent<CollisionDetectionNormal> ().FinalList [i].GetComponent<CollisionDetectionNormal> ().FinalList.Contains (gameObject)) {

				GetComponent<CollisionDetectionNormal> ().FinalList [i].GetComponent<CollisionDetectionNormal> ().FinalList.Remove (gameObject); 

			}
		}

		// Cleared only after the loop, because the loop reads partners from this list.
		FinalList.Clear (); 
	}
							
}
