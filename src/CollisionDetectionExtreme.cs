/*
 * Finds groups of touching tiles with the same name in the extreme level and removes a group once
 * it has four or more members. Each tile keeps a FinalList that it fills in OnTriggerStay2D with
 * itself plus the other tile's list, so membership spreads along a chain of matching tiles over
 * several physics steps. DestroyNum, started from each stay, clears CellManagerExtreme._allowgen
 * so the pending move's spawn is skipped. After a one-second wait, it passes the group's value to
 * GameManagerExtreme through static fields and destroys the members. OnTriggerExit2D removes the
 * tile from its partners' lists and empties its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CollisionDetectionExtreme : MonoBehaviour {
	
	public GameObject ScoreText;
	GameObject GameManagerExtremeCall;
	/// <summary>
	/// Holds this tile and every same-named tile linked through contacts, each at most once; every
	/// member shares a name, so FinalList[0] names the group's value.
	/// </summary>
	public List<GameObject> FinalList = new List<GameObject>();
	void Start(){
		// Destroy is deferred to the end of the frame, so the lookup below still runs on any other
		// level.
		if(Application.loadedLevelName != "lvlExtreme"){
			Destroy(GetComponent<CollisionDetectionExtreme>());
		}
		GameManagerExtremeCall = GameObject.Find ("GameManagerExtreme");
	}
	/// <summary>
	/// Launched again on each stay step with a match, so several instances may be waiting at once;
	/// with fewer than four members one ends immediately.
	/// </summary>
	IEnumerator DestroyNum(){
		if(FinalList.Count >= 4){
			// When a move caused the group, CellManagerExtreme has already set mergeHolder to the
			// target cell; otherwise the first member's parent holder is used.
			if(GameManagerExtreme.mergeHolder == null){
				GameManagerExtreme.mergeHolder = FinalList[0].gameObject.transform.parent.gameObject;
			}

			// Trim removes any of the given characters from both ends, turning "256(Clone)" into
			// "256". The ifs are not chained, yet a trimmed name can equal only one value.
			if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "1"){
				// Cleared before the wait: a move lands its tile at 0.5 s, and
				// CellManagerExtreme._GenNumber checks this flag at 1.6 s, so that spawn is
				// skipped. The flag stays cleared even if the group later breaks up.
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				// A group that parted during the wait, leaving fewer than four, does not merge.
				if(FinalList.Count < 4){ yield break; }
				// The value stored is that of the tiles being merged, not a doubled one; the bool
				// signals GameManagerExtreme that it is set.
				GameManagerExtreme._generatenewnumerstring = "1";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "2"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "2";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "4"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "4";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "8"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "8";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "16"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "16";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "32"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "32";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "64"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "64";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "128"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "128";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "256"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "256";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "512"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "512";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "1024"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "1024";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "2048"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "2048";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "4096"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "4096";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "8192"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "8192";
				GameManagerExtreme._genratenewnumberbool = true;
			}if(FinalList[0].name.Trim(new char[] {'C','l','o','n','e','(',')'}) == "16384"){
				CellManagerExtreme._allowgen = false;
				yield return new WaitForSeconds(1.0f);
				if(FinalList.Count < 4){ yield break; }
				GameManagerExtreme._generatenewnumerstring = "16384";
				GameManagerExtreme._genratenewnumberbool = true;
			}
			
			// Destroys every member, this tile too. A name outside 1 through 16384 skips all
			// branches and is destroyed without waiting or setting the values.
			for(int i=0;i<FinalList.Count;i++){
				Destroy (FinalList[i].gameObject);
			}
		}
	}
	/// <summary>
	/// Ignored while GameManagerExtreme._movePublic is raised during a slide. Names must match
	/// exactly, clone suffix included. In a row A-B-C-D, lists copied tile to tile can grow into
	/// [D, C, B, A], reaching four.
	/// </summary>
	void OnTriggerStay2D(Collider2D other){
		if(!GameManagerExtreme._movePublic){
			if(name == other.name){
				if(!FinalList.Contains(gameObject)){
					FinalList.Add(gameObject);
				}
				for(int i=0;i<other.GetComponent<CollisionDetectionExtreme>().FinalList.Count;i++){
					if(!FinalList.Contains(other.GetComponent<CollisionDetectionExtreme>().FinalList[i])){
						FinalList.Add(other.GetComponent<CollisionDetectionExtreme>().FinalList[i]);
					}
				}
				StartCoroutine(DestroyNum());
				
			}	
		}
	}
	/// <summary>
	/// Runs on any exit, even from a tile with another name, so the group is dissolved for this
	/// tile and rebuilt by later stays.
	/// </summary>
	void OnTriggerExit2D(Collider2D other){
		// From the end, so taking this tile out of its own list skips no partner.
		for(int i=GetComponent<CollisionDetectionExtreme>().FinalList.Count-1;i>=0;i--){
			if(GetComponent<CollisionDetectionExtreme>().FinalList[i].GetComponent<CollisionDetectionExtreme>().FinalList.Contains(gameObject)){
				// Removes only this tile; members a partner gained through it remain in that
				// partner's list.
				GetComponent<CollisionDetectionExtreme>().FinalList[i].GetComponent<CollisionDetectionExtreme>().FinalList.Remove(gameObject);
			}
		}
		// An empty list lets the next matching stay begin a new group with this tile itself.
		FinalList.Clear();
	}
}
