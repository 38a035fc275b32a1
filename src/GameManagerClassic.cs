/*
 * Runs the classic mode: it spawns tiles into a fixed set of cells, turns a pending merge into a
 * higher tile with an explosion and score text, and decides game over. Other scripts reach its
 * state through static fields, which are the cell array, the blocker, the merge string and flag,
 * and the merge cell. Update polls the merge flag and, once a merge cell is also set, calls
 * _generateNewPrefab. That method places the new tile, updates the score and starts ScoreShow and
 * a game-over check. The best score is kept in PlayerPrefs under "BestScoreClassic".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;

public class GameManagerClassic : MonoBehaviour {

	/// <summary>
	/// A static copy of Holders for other scripts. Start copies into it, so Holders must not have
	/// more than 38 entries.
	/// </summary>
	public static GameObject [] PublicHolders = new GameObject[38];

	public GameObject [] Holders = new GameObject[38];

	public static GameObject clickedobject1 = null;
	public static GameObject clickedobject2 = null;

	public static bool _showError = false;
	public GameObject Blocker;
	public static GameObject PublicBlocker; 
	private GameObject newNum; 

	public GameObject Number1Prefab, Number2Prefab, Number4Prefab, Number8Prefab, Number16Prefab, Number32Prefab, Number64Prefab, Number128Prefab, Number256Prefab, Number512Prefab, Number1024Prefab, Number2048Prefab, Number4096Prefab, Number8192Prefab, Number16384Prefab;
	public GameObject ErrorScreen;
	public GameObject Explosion1, Explosion2, Explosion4, Explosion8, Explosion16, Explosion32, Explosion64, Explosion128, Explosion256, Explosion512, Explosion1024, Explosion2048;
	GameObject Explosion;
	public AudioClip Click1Sound, Click2Sound;
	public GameObject txtScoreAni;
	public AudioClip PointUp;

	int Score; 

	public GameObject GameOverScreen;
	public GameObject PauseScreen;

	public static List<GameObject> additionList = new List<GameObject> ();

	/// <summary>
	/// Merge request flag. Update only acts on it once mergeHolder is also set, and then clears it.
	/// </summary>
	public static bool _genratenewnumberbool = false;

	/// <summary>
	/// The four values a spawn can pick from are 1, 2, 4 and 8.
	/// </summary>
	GameObject [] NumberGenerationList = new GameObject[4];

	/// <summary>
	/// The value of the tiles being merged. _generateNewPrefab maps it to the next tile, four times
	/// that value.
	/// </summary>
	public static string _generatenewnumerstring = null; 
	/// <summary>
	/// The cell that receives the merged tile. It is cleared when the tile is placed and at each
	/// spawn round.
	/// </summary>
	public static GameObject mergeHolder = null;
	public static bool _movePublic = false;

	/// <summary>
	/// Shows the error screen and shakes the camera, then hides the screen after half a second.
	/// Update starts a new instance on every frame while _showError stays true, and the flag only
	/// clears at the end.
	/// </summary>
	IEnumerator ShowError () {

		ErrorScreen.SetActive (true);

		GetComponent<CameraShake>().shakeDuration = 0.1f;

		yield return new WaitForSeconds (0.5f); 

		ErrorScreen.SetActive (false); 

		_showError = false;

	}

	/// <summary>
	/// The static copies must be set before GenerateRandomNumbers runs, because other scripts read
	/// them during play.
	/// </summary>
	void Start()
	{
		GameObject.Find ("txtBest").GetComponent<Text> ().text = "Best: " + PlayerPrefs.GetInt ("BestScoreClassic");

		for (int i = 0; i < Holders.Length; i++) {

			PublicHolders [i] = Holders [i];

		}

		NumberGenerationList [0] = Number1Prefab;
		NumberGenerationList [1] = Number2Prefab;
		NumberGenerationList [2] = Number4Prefab;
		NumberGenerationList [3] = Number8Prefab;

		PublicBlocker = Blocker; 

		GenerateRandomNumbers ();

	}

	/// <summary>
	/// Collects empty cells, shuffles them by ordering on random keys, and fills the first few with
	/// random low tiles. Then it lowers the blocker and schedules a game-over check.
	/// </summary>
	public void GenerateRandomNumbers()
	{

		mergeHolder = null;

		List<GameObject> AvailableList = new List<GameObject>();

		for (int i = 0; i < Holders.Length; i++) { 
			if (Holders [i].transform.childCount <= 0) { 
				AvailableList.Add (Holders [i]); 
			} 
		}

		System.Random rnd = new System.Random ();
		List<GameObject> RandomList = AvailableList.OrderBy (x => rnd.Next()).ToList ();

		// An empty board gets 10 tiles, a board with 10 or more free cells gets 3, 5 to 9 free
		// gets 2, and fewer gets 1. With 0 free, nothing spawns.
		if (RandomList.Count == Holders.Length) { 

			for (int t = 0; t < 10; t++) {
				// Range with integer bounds excludes 4, so the index is 0 to 3.
				GameObject genNewGameObject = Instantiate (NumberGenerationList [UnityEngine.Random.Range (0, 4)]); 
				genNewGameObject.transform.parent = RandomList [t].transform; 
				genNewGameObject.transform.localPosition = new Vector3 (0f, 0f, 0f); 
				genNewGameObject.transform.localScale = new Vector3 (3f, 3f, 1f); 
			}

		} else if (RandomList.Count >= 10 && RandomList.Count < Holders.Length) {

			for (int t = 0; t < 3; t++) {
				GameObject genNewGameObject = Instantiate (NumberGenerationList [UnityEngine.Random.Range (0, 4)]); 
				genNewGameObject.transform.parent = RandomList [t].transform; 
				genNewGameObject.transform.localPosition = new Vector3 (0f, 0f, 0f); 
				genNewGameObject.transform.localScale = new Vector3 (3f, 3f, 1f);
			}

		} else if (RandomList.Count >= 5 && RandomList.Count < 10) {

			for (int t = 0; t < 2; t++) {
				GameObject genNewGameObject = Instantiate (NumberGenerationList [UnityEngine.Random.Range (0, 4)]); 
				genNewGameObject.transform.parent = RandomList [t].transform; 
				genNewGameObject.transform.localPosition = new Vector3 (0f, 0f, 0f); 
				genNewGameObject.transform.localScale = new Vector3 (3f, 3f, 1f); 
			}

		} else if (RandomList.Count >= 3 && RandomList.Count < 5) {

			for (int t = 0; t < 1; t++) {
				GameObject genNewGameObject = Instantiate (NumberGenerationList [UnityEngine.Random.Range (0, 4)]); 
				genNewGameObject.transform.parent = RandomList [t].transform; 
				genNewGameObject.transform.localPosition = new Vector3 (0f, 0f, 0f); 
				genNewGameObject.transform.localScale = new Vector3 (3f, 3f, 1f); 
			}

		} else if (RandomList.Count >= 0 && RandomList.Count < 3) {

			// The extra bound stops the loop when no cell is free.
			for (int t = 0; t < 1 && t < RandomList.Count; t++) {
				GameObject genNewGameObject = Instantiate (NumberGenerationList [UnityEngine.Random.Range (0, 4)]); 
				genNewGameObject.transform.parent = RandomList [t].transform; 
				genNewGameObject.transform.localPosition = new Vector3 (0f, 0f, 0f); 
				genNewGameObject.transform.localScale = new Vector3 (3f, 3f, 1f); 
			}

		}

		Blocker.SetActive (false);
		StartCoroutine (ShowGameOverScreen ());
	}

	/// <summary>
	/// Game over means every cell holds at least one child.
	/// </summary>
	IEnumerator ShowGameOverScreen(){
		yield return new WaitForSeconds (1f); 

		// The board is counted after the wait, so cells that a merge freed during that second
		// count as free.
		int count = 0; 

		for (int i = 0; i < Holders.Length; i++) { 
			if (Holders [i].transform.childCount > 0) { 
				count++;  
			} 
		}

		if (count == Holders.Length){
			GameOverScreen.SetActive (true); 
		} else {
			GameOverScreen.SetActive (false); 
		}

	}

	/// <summary>
	/// Spawns the tile worth four times the merged value and adds that value to the score. For
	/// example, "8" spawns the 32 tile and adds 32. For "4096", "8192" and "16384" it spawns the
	/// 16384 tile, adds 16384, and assigns no new explosion.
	/// </summary>
	public void _generateNewPrefab(){
		newNum = null; 

		if (_generatenewnumerstring == "1") { 

			newNum = Instantiate (Number4Prefab); 

			Explosion = Instantiate (Explosion1);
			Score = Score + 4;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "2") { 

			newNum = Instantiate (Number8Prefab); 

			Explosion = Instantiate (Explosion2);
			Score = Score + 8;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "4") { 

			newNum = Instantiate (Number16Prefab); 

			Explosion = Instantiate (Explosion4);
			Score = Score + 16;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "8") { 

			newNum = Instantiate (Number32Prefab); 

			Explosion = Instantiate (Explosion8);
			Score = Score + 32;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "16") { 

			newNum = Instantiate (Number64Prefab); 

			Explosion = Instantiate (Explosion16);
			Score = Score + 64;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "32") { 

			newNum = Instantiate (Number128Prefab); 

			Explosion = Instantiate (Explosion32);
			Score = Score + 128;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "64") { 

			newNum = Instantiate (Number256Prefab); 

			Explosion = Instantiate (Explosion64);
			Score = Score + 256;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "128") { 

			newNum = Instantiate (Number512Prefab); 

			Explosion = Instantiate (Explosion128);
			Score = Score + 512;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "256") { 

			newNum = Instantiate (Number1024Prefab); 

			Explosion = Instantiate (Explosion256);
			Score = Score + 1024;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "512") { 

			newNum = Instantiate (Number2048Prefab); 

			Explosion = Instantiate (Explosion512);
			Score = Score + 2048;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "1024") { 

			newNum = Instantiate (Number4096Prefab); 

			Explosion = Instantiate (Explosion1024);
			Score = Score + 4096;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "2048") { 

			newNum = Instantiate (Number8192Prefab); 

			Explosion = Instantiate (Explosion2048);
			Score = Score + 8192;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "4096") { 

			newNum = Instantiate (Number16384Prefab); 

			Score = Score + 16384;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "8192") {

			newNum = Instantiate (Number16384Prefab); 

			Score = Score + 16384;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} else if (_generatenewnumerstring == "16384") { 
			
			newNum = Instantiate (Number16384Prefab);

			Score = Score + 16384;

			GameObject.Find ("txtScore").GetComponent<Text> ().text = Score.ToString (); 

		} 

		// newNum is used here before the null check below, so the string must match one of the
		// values above.
		AudioSource NumberGenMusic = newNum.GetComponent<AudioSource> (); 
		NumberGenMusic.clip = PointUp; 
		NumberGenMusic.volume = 1f; 
		NumberGenMusic.Play ();

		// Parenting to the merge cell first puts the explosion at that cell's position, slightly
		// in front. Reparenting to the cells' parent then moves it out of the cell.
		Explosion.transform.parent = mergeHolder.transform; 
		Explosion.transform.localPosition = new Vector3 (0f, 0f, -0.6f); 
		Explosion.transform.localScale = new Vector3 (3f, 3f, 1f); 
		Explosion.transform.parent = Holders [0].transform.parent;
		// ScoreShow reads newNum and mergeHolder before yielding, so it has to start before
		// mergeHolder is cleared below.
		StartCoroutine (ScoreShow ()); 

		if (newNum != null) { 
			
			newNum.transform.parent = mergeHolder.transform; 
			newNum.transform.localPosition = new Vector3 (0f, 0f, 0f); 
			newNum.transform.localScale = new Vector3 (3f, 3f, 1f);
			mergeHolder = null;

			// Tiles of 256 or more are removed as soon as they are placed, which frees the cell.
			// For example, merging four 64 tiles gives 256, which is destroyed.
			if (int.Parse (newNum.name.Trim ('C', 'l', 'o', 'n', 'e', '(', ')')) >= 256) { 
				Destroy (newNum);
			}

		} 

		StartCoroutine (ShowGameOverScreen ()); 

	}

	/// <summary>
	/// The score text comes from the new tile's CollisionDetectionClassic component. It is placed
	/// on the merge cell and removed one second later together with the explosion.
	/// </summary>
	IEnumerator ScoreShow(){ 

		GameObject Scoretxt = Instantiate (newNum.GetComponent<CollisionDetectionClassic> ().ScoreText);
		Scoretxt.transform.parent = mergeHolder.transform; 
		Scoretxt.transform.localPosition = new Vector3 (0f, 0f, 0f); 

		yield return new WaitForSeconds (1f); 

		Destroy (Scoretxt); 
		Destroy (Explosion); 

		// While paused the blocker stays up.
		Blocker.SetActive (PauseScreen.active); 
	}

	void Update()
	{
		if (_showError == true) {
			StartCoroutine (ShowError ());
		}

		if (_genratenewnumberbool == true && mergeHolder != null) {

			if (_generatenewnumerstring != null) {

				_generateNewPrefab ();

			}

			_genratenewnumberbool = false;
		}

		// Pressing Z runs a spawn round directly.
		if (Input.GetKeyDown (KeyCode.Z)) {

			GenerateRandomNumbers (); 

		}

		// Checked every frame. The stored best and its label change only when the score passes it.
		if (Score > PlayerPrefs.GetInt ("BestScoreClassic")) { 

			PlayerPrefs.SetInt ("BestScoreClassic", Score);
			GameObject.Find ("txtBest").GetComponent<Text> ().text = "Best: " + PlayerPrefs.GetInt ("BestScoreClassic");  

		} 

	}

	/// <summary>
	/// Toggles the pause screen and the blocker together.
	/// </summary>
	public void Pause_Resume () { 

		if (PauseScreen.active == false) { 

			PauseScreen.SetActive (true);
			Blocker.SetActive (true);

		} else { 

			PauseScreen.SetActive (false);
			Blocker.SetActive (false);

		}
	}

	public void Home () { 

		Application.LoadLevel ("Home");

	}

	public void Restart () { 

		// Reloads the current scene by index. Score is an instance field, so it starts again from
		// zero.
		Application.LoadLevel (Application.loadedLevel);

	}

}
