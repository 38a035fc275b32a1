using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Classic-mode twin of CellManagerNormal and CellManagerExtreme, driven by static state on
/// GameManagerClassic.
/// </summary>
public class CellManagerClassic : MonoBehaviour {

	GameObject GameManagerClassicCall;
	bool _move;
	public static bool _allowgen = true;
	void Start(){
		GameManagerClassicCall = GameObject.Find ("GameManagerClassic");
	}
	/// <summary>
	/// An empty cell touched by the enlarged collider of a selected cell gets radius 2.2, which
	/// OnMouseDown reads as "legal move target".
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if(other.transform.childCount <= 0){
			if(other.GetComponent<CircleCollider2D>()){
				other.GetComponent<CircleCollider2D>().radius = 2.2f;
			}
		}
	}
	void Update () {
		if(_move){
			// Slides the moved tile toward its new cell at 15 units per second while _move is set.
			GameManagerClassic.clickedobject2.transform.GetChild(0).transform.position = Vector2.MoveTowards(GameManagerClassic.clickedobject2.transform.GetChild(0).transform.position, GameManagerClassic.clickedobject2.transform.position, 15 * Time.deltaTime);
		}
	}
	/// <summary>
	/// Moves the tile of clickedobject1 into clickedobject2, clears the selection, and then spawns
	/// random tiles unless a merge vetoed it.
	/// </summary>
	IEnumerator _GenNumber(){
		//--First Assignments
		GameManagerClassic.clickedobject1.GetComponent<Animator>().enabled = false;
		GameManagerClassic.clickedobject1.transform.localScale = new Vector3(0.24f, 0.24f, 1);
		GameManagerClassic.clickedobject1.GetComponent<CircleCollider2D>().radius = 1.6f;
		// Reparenting keeps the world position, so Update slides the tile from its old cell.
		GameManagerClassic.clickedobject1.transform.GetChild(0).parent = GameManagerClassic.clickedobject2.transform;
		GameManagerClassic.clickedobject2.transform.GetChild(0).localPosition = new Vector3(GameManagerClassic.clickedobject2.transform.GetChild(0).localPosition.x, GameManagerClassic.clickedobject2.transform.GetChild(0).localPosition.y, -0.5f);

		//--Animation
		_move = true;
		GameManagerClassic._movePublic = true;
		GameManagerClassic.PublicBlocker.SetActive(true);
		// _movePublic pauses merge checks for the 0.5 s slide.
		yield return new WaitForSeconds(0.5f);
		GameManagerClassic._movePublic = false;
		_move = false;
		//--Final Assignments
		GameManagerClassic.clickedobject2.transform.GetChild(0).GetComponent<PolygonCollider2D>().enabled = true;
		GameManagerClassic.clickedobject2.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
		GameManagerClassic.clickedobject2.transform.GetChild(0).localScale = new Vector3(3, 3, 1);
		//--Clear
		for(int i=0;i<GameManagerClassic.PublicHolders.Length;i++){
			GameManagerClassic.PublicHolders[i].GetComponent<Animator>().enabled = false;
			GameManagerClassic.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
			GameManagerClassic.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
		}
		GameManagerClassic.clickedobject1 = null;
		GameManagerClassic.clickedobject2 = null;
		//--Generate New Number
		yield return new WaitForSeconds(1.1f);
		if(_allowgen){
			GameManagerClassicCall.GetComponent<GameManagerClassic>().GenerateRandomNumbers();
		}
		// Re-armed after being read, so a merge's veto covers this move only.
		_allowgen = true;
		yield return new WaitForSeconds(0.1f);
		// While paused the blocker stays up.
		GameManagerClassic.PublicBlocker.SetActive(GameManagerClassicCall.GetComponent<GameManagerClassic>().PauseScreen.active);
	}
	void OnMouseDown(){
		if(GameManagerClassic.clickedobject1 == null && gameObject.transform.childCount > 0){
			GameManagerClassic.clickedobject1 = gameObject;
			GameManagerClassic.clickedobject1.GetComponent<Animator>().enabled = true;
			GameManagerClassic.clickedobject1.GetComponent<CircleCollider2D>().radius = 2.2f;
			AudioSource ClickSound1 = GetComponent<AudioSource>();
			ClickSound1.clip = GameManagerClassicCall.GetComponent<GameManagerClassic>().Click1Sound;
			ClickSound1.volume = 1.0f;
			ClickSound1.Play();
		}else if(GameManagerClassic.clickedobject1 != null && gameObject.transform.childCount > 0){
			// Clicking the selected tile again cancels; any other tile is a wrong move.
			if(gameObject.name == GameManagerClassic.clickedobject1.name){
				for(int i=0;i<GameManagerClassic.PublicHolders.Length;i++){
					GameManagerClassic.PublicHolders[i].GetComponent<Animator>().enabled = false;
					GameManagerClassic.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
					GameManagerClassic.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
				}
				GameManagerClassic.clickedobject1 = null;
			}else{
				GameManagerClassic._showError = true;
				for(int i=0;i<GameManagerClassic.PublicHolders.Length;i++){
					GameManagerClassic.PublicHolders[i].GetComponent<Animator>().enabled = false;
					GameManagerClassic.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
					GameManagerClassic.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
				}
				GameManagerClassic.clickedobject1 = null;
				GameManagerClassic.clickedobject2 = null;
			}
		}else if(GameManagerClassic.clickedobject1 != null && gameObject.transform.childCount <= 0){
			// Only empty cells widened to 2.2 through the selected tile's neighbours are legal
			// targets.
			if(gameObject.GetComponent<CircleCollider2D>().radius == 2.2f){
				GameManagerClassic.clickedobject2 = gameObject;
				GameManagerClassic.mergeHolder = gameObject;
				AudioSource ClickSound2 = GetComponent<AudioSource>();
				ClickSound2.clip = GameManagerClassicCall.GetComponent<GameManagerClassic>().Click2Sound;
				ClickSound2.volume = 1.0f;
				ClickSound2.Play();
				StartCoroutine(_GenNumber());
			}else{
				GameManagerClassic._showError = true;
				for(int i=0;i<GameManagerClassic.PublicHolders.Length;i++){
					GameManagerClassic.PublicHolders[i].GetComponent<Animator>().enabled = false;
					GameManagerClassic.PublicHolders[i].transform.localScale = new Vector3(0.24f, 0.24f, 1);
					GameManagerClassic.PublicHolders[i].GetComponent<CircleCollider2D>().radius = 1.6f;
				}
				GameManagerClassic.clickedobject1 = null;
				GameManagerClassic.clickedobject2 = null;
			}
		}
	}
}
