/*
 * Runs the normal level's two-click move. A first click on a cell holding a number tile picks it,
 * and a click on an empty cell whose CircleCollider2D radius is 2.2 moves the tile there. Both
 * picks are static fields of GameManagerNormal, shared by every cell. OnTriggerEnter2D gives the
 * 2.2 radius to empty cells that the picked cell's enlarged collider overlaps, and the reset to
 * 1.6 on every holder removes it. _GenNumber, run on the target cell, reparents and slides the
 * tile, clears the picks, then calls GenerateRandomNumbers unless _allowgen was cleared meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CellManagerNormal : MonoBehaviour {

	GameObject GameManagerNormalCall;//--Call Game manager for sound use
	bool _move;
	/// <summary>
	/// Shared by all cells. After its check, _GenNumber sets it back to true, so clearing it skips
	/// only the next spawn.
	/// </summary>
	public static bool _allowgen = true;
	void Start(){
		GameManagerNormalCall = GameObject.Find ("GameManagerNormal");
	}
	void OnTriggerEnter2D(Collider2D other){
		if(other.transform.childCount <= 0){
			if(other.GetComponent<CircleCollider2D>()){
				other.GetComponent<CircleCollider2D>().radius = 2.2f;
			}
		}
	}
	void Update () {
		// The target cell's _move is true for 0.5 s. At 15 units per second, the tile moves at
		// most 7.5 units toward the holder before being snapped to local zero.
		if(_move){
			GameManagerNormal.clickedobject2.transform.GetChild(0).transform.position = Vector2.MoveTowards(GameManagerNormal.clickedobject2.transform.GetChild(0).transform.position, GameManagerNormal.clickedobject2.transform.position, 15 * Time.deltaTime);
		}
	}
	IEnumerator _GenNumber(){
		//--First Assignments
		GameManagerNormal.clickedobject1.GetComponent<Animator>().enabled = false;
		GameManagerNormal.clickedobject1.transform.localScale = new Vector3(0.24f, 0.24f, 1);
		GameManagerNormal.clickedobject1.GetComponent<CircleCollider2D>().radius = 1.6f;
		// Setting Transform.parent keeps the tile's world position, so the slide starts where the
		// tile was; the target had no child, so GetChild(0) is now this tile.
		GameManagerNormal.clickedobject1.transform.GetChild(0).parent = GameManagerNormal.clickedobject2.transform;
		GameManagerNormal.clickedobject2.transform.GetChild(0).localPosition = new Vector3(GameManagerNormal.clickedobject2.transform.GetChild(0).localPosition.x, GameManagerNormal.clickedobject2.transform.GetChild(0).localPosition.y, -0.5f);
		
		//--Animation
		_move = true;
		// Static, so code outside this cell can tell that a slide is in progress.
		GameManagerNormal._movePublic = true;
		GameManagerNormal.PublicBlocker.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		GameManagerNormal._movePublic = false;
		// Cleared before the picks are nulled, so Update never reads a null clickedobject2.
		_move = false;
		//--Final Assignments
		GameManagerNormal.clickedobject2.transform.GetChild(0).GetComponent<PolygonCollider2D>().enabled = true;
		GameManagerNormal.clickedobject2.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
		GameManagerNormal.clickedobject2.transform.GetChild(0).localScale = new Vector3(3, 3, 1);
		//--Clear
		for(int i=0;i<GameManagerNormal.PublicHolders.Length;i++){
			GameManagerNormal.PublicHolders[i].GetComponent<Animator>().enabled = false;
			GameManagerNormal.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
			GameManagerNormal.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
		}
		GameManagerNormal.clickedobject1 = null;
		GameManagerNormal.clickedobject2 = null;
		//--Generate New Number
		yield return new WaitForSeconds(1.1f);
		// This check runs 1.6 s after the second click: 0.5 s of slide plus 1.1 s of wait.
		if(_allowgen){
			GameManagerNormalCall.GetComponent<GameManagerNormal>().GenerateRandomNumbers();
		}
		// Reset whether or not a spawn happened.
		_allowgen = true;
		yield return new WaitForSeconds(0.1f);
		// While paused the blocker stays up.
		GameManagerNormal.PublicBlocker.SetActive(GameManagerNormalCall.GetComponent<GameManagerNormal>().PauseScreen.active);
	}
	void OnMouseDown(){
		if(GameManagerNormal.clickedobject1 == null && gameObject.transform.childCount > 0){
			GameManagerNormal.clickedobject1 = gameObject;
			GameManagerNormal.clickedobject1.GetComponent<Animator>().enabled = true;
			GameManagerNormal.clickedobject1.GetComponent<CircleCollider2D>().radius = 2.2f;
			AudioSource ClickSound1 = GetComponent<AudioSource>();
			ClickSound1.clip = GameManagerNormalCall.GetComponent<GameManagerNormal>().Click1Sound;
			ClickSound1.volume = 1.0f;
			ClickSound1.Play();
		}else if(GameManagerNormal.clickedobject1 != null && gameObject.transform.childCount > 0){
			// A second click on the picked cell, matched by name, just cancels the pick and raises
			// no error.
			if(gameObject.name == GameManagerNormal.clickedobject1.name){
				for(int i=0;i<GameManagerNormal.PublicHolders.Length;i++){
					GameManagerNormal.PublicHolders[i].GetComponent<Animator>().enabled = false;
					GameManagerNormal.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
					GameManagerNormal.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
				}
				GameManagerNormal.clickedobject1 = null;
			}else{
				GameManagerNormal._showError = true;
				for(int i=0;i<GameManagerNormal.PublicHolders.Length;i++){
					GameManagerNormal.PublicHolders[i].GetComponent<Animator>().enabled = false;
					GameManagerNormal.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
					GameManagerNormal.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
				}
				GameManagerNormal.clickedobject1 = null;
				GameManagerNormal.clickedobject2 = null;
			}
		}else if(GameManagerNormal.clickedobject1 != null && gameObject.transform.childCount <= 0){
			// The exact float test holds because these cells only assign the literals 2.2 and 1.6.
			if(gameObject.GetComponent<CircleCollider2D>().radius == 2.2f){
				GameManagerNormal.clickedobject2 = gameObject;
				// mergeHolder records the cell the tile lands in.
				GameManagerNormal.mergeHolder = gameObject;
				AudioSource ClickSound2 = GetComponent<AudioSource>();
				ClickSound2.clip = GameManagerNormalCall.GetComponent<GameManagerNormal>().Click2Sound;
				ClickSound2.volume = 1.0f;
				ClickSound2.Play();
				StartCoroutine(_GenNumber());
			}else{
				GameManagerNormal._showError = true;
				for(int i=0;i<GameManagerNormal.PublicHolders.Length;i++){
					GameManagerNormal.PublicHolders[i].GetComponent<Animator>().enabled = false;
					GameManagerNormal.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
					GameManagerNormal.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
				}
				GameManagerNormal.clickedobject1 = null;
				GameManagerNormal.clickedobject2 = null;
			}
		}
	}
	
}
