/*
 * Handles clicks on the extreme level's holder cells: picking a cell that holds a number tile and
 * then a reachable empty cell moves the tile between them. The picks are static fields of
 * GameManagerExtreme, so every cell reads and writes the same clickedobject1 and clickedobject2.
 * An empty cell counts as reachable while its CircleCollider2D radius is 2.2, the mark
 * OnTriggerEnter2D puts on empty cells that an enlarged collider touches. A valid second pick runs
 * _GenNumber on the target cell, which slides the tile in through Update, resets every holder and
 * then may spawn new numbers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CellManagerExtreme : MonoBehaviour {
	
	GameObject GameManagerExtremeCall;
	bool _move;
	/// <summary>
	/// Static and shared by all cells. CollisionDetectionExtreme clears it when a group of four is
	/// pending, and _GenNumber sets it back after its check, so one clear skips one spawn.
	/// </summary>
	public static bool _allowgen = true;
		
	void Start(){
		GameManagerExtremeCall = GameObject.Find ("GameManagerExtreme");
	}
	/// <summary>
	/// A picked cell's collider grows to 2.2, and each empty cell it overlaps gets the same radius;
	/// that grown collider can in turn mark empty cells further on.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		
		if(other.transform.childCount <= 0){
			if(other.GetComponent<CircleCollider2D>()){
				other.GetComponent<CircleCollider2D>().radius = 2.2f;
			}
		}
	}
	/// <summary>
	/// Only the target cell sets _move. At 15 units per second over the 0.5 s window, the tile
	/// covers at most 7.5 units before it is snapped to the centre.
	/// </summary>
	void Update () {
		if(_move){
			GameManagerExtreme.clickedobject2.transform.GetChild(0).transform.position = Vector2.MoveTowards(GameManagerExtreme.clickedobject2.transform.GetChild(0).transform.position, GameManagerExtreme.clickedobject2.transform.position, 15 * Time.deltaTime);
		}
	}
  IEnumerator _GenNumber(){
		//--First Assignments
		GameManagerExtreme.clickedobject1.GetComponent<Animator>().enabled = false;
		GameManagerExtreme.clickedobject1.transform.localScale = new Vector3(0.24f, 0.24f, 1);
		GameManagerExtreme.clickedobject1.GetComponent<CircleCollider2D>().radius = 1.6f;
		// Needs clickedobject1 to hold a tile and clickedobject2 to be empty, so after this
		// reparenting GetChild(0) on the target is the moved tile.
		GameManagerExtreme.clickedobject1.transform.GetChild(0).parent = GameManagerExtreme.clickedobject2.transform;
		GameManagerExtreme.clickedobject2.transform.GetChild(0).localPosition = new Vector3(GameManagerExtreme.clickedobject2.transform.GetChild(0).localPosition.x, GameManagerExtreme.clickedobject2.transform.GetChild(0).localPosition.y, -0.5f);
		
		//--Animation
		_move = true;
		// While _movePublic is raised, the collision scripts skip their stay checks, so the
		// sliding tile cannot join a group mid-flight.
		GameManagerExtreme._movePublic = true;
		GameManagerExtreme.PublicBlocker.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		GameManagerExtreme._movePublic = false;
		// _move drops before clickedobject2 is nulled below; otherwise Update would read a null
		// pick.
		_move = false;
		//--Final Assignments
		GameManagerExtreme.clickedobject2.transform.GetChild(0).GetComponent<PolygonCollider2D>().enabled = true;
		GameManagerExtreme.clickedobject2.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
		GameManagerExtreme.clickedobject2.transform.GetChild(0).localScale = new Vector3(3, 3, 1);
		//--Clear
		for(int i=0;i<GameManagerExtreme.PublicHolders.Length;i++){
			GameManagerExtreme.PublicHolders[i].GetComponent<Animator>().enabled = false;
			GameManagerExtreme.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
			GameManagerExtreme.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
		}
		GameManagerExtreme.clickedobject1 = null;
		GameManagerExtreme.clickedobject2 = null;
		//--Generate New Number
		yield return new WaitForSeconds(1.1f);
		// When the move completes a group, the tile lands at 0.5 s and CollisionDetectionExtreme
		// clears _allowgen right then, before this check at 1.6 s.
		if(_allowgen){
			GameManagerExtremeCall.GetComponent<GameManagerExtreme>().GenerateRandomNumbers();
		}
		_allowgen = true;

		yield return new WaitForSeconds(0.1f);
		// The blocker stays up until the spawn is done, so no click can start a second move
		// mid-sequence, and while paused.
		GameManagerExtreme.PublicBlocker.SetActive(GameManagerExtremeCall.GetComponent<GameManagerExtreme>().PauseScreen.active);
	}
	void OnMouseDown(){
		if(GameManagerExtreme.clickedobject1 == null && gameObject.transform.childCount > 0){
			GameManagerExtreme.clickedobject1 = gameObject;
			GameManagerExtreme.clickedobject1.GetComponent<Animator>().enabled = true;
			GameManagerExtreme.clickedobject1.GetComponent<CircleCollider2D>().radius = 2.2f;
			AudioSource ClickSound1 = GetComponent<AudioSource>();
			ClickSound1.clip = GameManagerExtremeCall.GetComponent<GameManagerExtreme>().Click1Sound;
			ClickSound1.volume = 1.0f;
			ClickSound1.Play();
		}else if(GameManagerExtreme.clickedobject1 != null && gameObject.transform.childCount > 0){
			if(gameObject.name == GameManagerExtreme.clickedobject1.name){
				for(int i=0;i<GameManagerExtreme.PublicHolders.Length;i++){
					GameManagerExtreme.PublicHolders[i].GetComponent<Animator>().enabled = false;
					GameManagerExtreme.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
					GameManagerExtreme.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
				}
				GameManagerExtreme.clickedobject1 = null;
			}else{
				GameManagerExtreme._showError = true;
				for(int i=0;i<GameManagerExtreme.PublicHolders.Length;i++){
					GameManagerExtreme.PublicHolders[i].GetComponent<Animator>().enabled = false;
					GameManagerExtreme.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
					GameManagerExtreme.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
				}
				GameManagerExtreme.clickedobject1 = null;
				GameManagerExtreme.clickedobject2 = null;
			}
		}else if(GameManagerExtreme.clickedobject1 != null && gameObject.transform.childCount <= 0){
			// Exact float comparison works because these cells only assign the radius the literals
			// 2.2 and 1.6.
			if(gameObject.GetComponent<CircleCollider2D>().radius == 2.2f){
				GameManagerExtreme.clickedobject2 = gameObject;
				// Set here first so CollisionDetectionExtreme keeps this holder rather than
				// falling back to its group's first member.
				GameManagerExtreme.mergeHolder = gameObject;
				AudioSource ClickSound2 = GetComponent<AudioSource>();
				ClickSound2.clip = GameManagerExtremeCall.GetComponent<GameManagerExtreme>().Click2Sound;
				ClickSound2.volume = 1.0f;
				ClickSound2.Play();
				StartCoroutine(_GenNumber());
			}else{
				GameManagerExtreme._showError = true;
				for(int i=0;i<GameManagerExtreme.PublicHolders.Length;i++){
					GameManagerExtreme.PublicHolders[i].GetComponent<Animator>().enabled = false;
					GameManagerExtreme.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
					GameManagerExtreme.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
				}
				GameManagerExtreme.clickedobject1 = null;
				GameManagerExtreme.clickedobject2 = null;
			}
		}
	}
} 
