/*
 * Finds groups of touching tiles with the same name in the classic level and removes a group once
 * it has four or more members. Each tile keeps a FinalList. In OnTriggerStay2D it adds itself and
 * copies the other tile's list, so contact by contact a group spreads along a chain of matching
 * tiles. At four members, DestroyNum picks a merge holder, clears CellManagerClassic._allowgen,
 * waits one second, hands the tiles' value to GameManagerClassic through two static fields, and
 * destroys every member. OnTriggerExit2D takes the tile out of its partners' lists and empties its
 * own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CollisionDetectionClassic : MonoBehaviour {
	
	public GameObject ScoreText;
	GameObject GameManagerClassicCall;
	/// <summary>
	/// Holds this tile and every same-named tile reached through contacts, without duplicates;
	/// since all members share one name, FinalList[0] gives the group's value.
	/// </summary>
	public List<GameObject> FinalList = new List<GameObject>();
	void Start(){
		// Destroy takes effect at the end of the frame, so the lookup below still runs even when
		// the component is being removed.
		if(Application.loadedLevelName != "lvlClassic"){
			Destroy(GetComponent<CollisionDetectionClassic>());
		}
		GameManagerClassicCall = GameObject.Find ("GameManagerClassic");
	}
	/// <summary>
	/// Started on every physics step in which a matching contact persists, so several copies can
	/// run at once. Each does nothing while the list has fewer than four members.
	/// </summary>
	IEnumerator DestroyNum(){
		if(FinalList.Count >= 4){
			// A move sets mergeHolder to its target cell first; only a group formed without one
			// falls back to the holder that parents its first member.
			if(GameManagerClassic.mergeHolder == null){
				GameManagerClassic.mergeHolder = FinalList[0].gameObject.transform.parent.gameObject;
			}

			// Trim strips any of the listed characters from both ends, so "16(Clone)" becomes
			// "16". These are separate ifs, but a trimmed name equals at most one of the values.
			if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "1"){
				// Set false before the one-second wait and left false even if the group breaks up
				// and the merge is dropped.
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				// A group that parted during the wait, leaving fewer than four, does not merge.
				if(FinalList.Count < 4){ yield break; }
				// The string carries the value of the merged tiles themselves ("1" for tiles named
				// 1), and the bool tells GameManagerClassic a value is ready.
				GameManagerClassic._generatenewnumerstring = "1";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "2"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "2";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "4"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "4";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "8"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "8";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "16"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "16";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "32"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "32";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "64"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "64";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "128"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "128";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "256"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "256";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "512"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "512";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "1024"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "1024";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "2048"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "2048";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "4096"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "4096";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "8192"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "8192";
				GameManagerClassic._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "16384"){
				CellManagerClassic._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerClassic._generatenewnumerstring = "16384";
				GameManagerClassic._genratenewnumberbool = true;
			}
			
			// Every member is destroyed, this tile included. A name outside the listed values
			// matches no branch, so it is destroyed at once with no wait and no value handed over.
			for(int i=0;i<FinalList.Count;i++){
				Destroy (FinalList[i].gameObject);
			}
		}
	}
	/// <summary>
	/// Skipped while GameManagerClassic._movePublic is raised. Names must match in full, clone
	/// suffix included. For tiles A-B-C-D in a row, a list copied along the chain can become [D, C,
	/// B, A], reaching four.
	/// </summary>
	void OnTriggerStay2D(Collider2D other){
		if(!GameManagerClassic._movePublic){
			if(name == other.name){
				if(!FinalList.Contains(gameObject)){
					FinalList.Add(gameObject);
				}
				for(int i=0;i<other.GetComponent<CollisionDetectionClassic>().FinalList.Count;i++){
					if(!FinalList.Contains(other.GetComponent<CollisionDetectionClassic>().FinalList[i])){
						FinalList.Add(other.GetComponent<CollisionDetectionClassic>().FinalList[i]);
					}
				}
				StartCoroutine(DestroyNum());
				
			}	
		}
	}
	/// <summary>
	/// Fires on any exit, even from a differently named neighbour, so the tile leaves its group on
	/// every exit and rejoins through later stays.
	/// </summary>
	void OnTriggerExit2D(Collider2D other){
		// From the end, so taking this tile out of its own list skips no partner.
		for(int i=GetComponent<CollisionDetectionClassic>().FinalList.Count-1;i>=0;i--){
			if(GetComponent<CollisionDetectionClassic>().FinalList[i].GetComponent<CollisionDetectionClassic>().FinalList.Contains(gameObject)){
				// Only this tile is removed from a partner's list; members that partner gained
				// through it stay.
				GetComponent<CollisionDetectionClassic>().FinalList[i].GetComponent<CollisionDetectionClassic>().FinalList.Remove(gameObject);
			}
		}
		// The tile is left with an empty list, so its next matching stay starts a new list by
		// adding itself.
		FinalList.Clear();
	}
}
