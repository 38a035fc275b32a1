/*
 * Runs one Extreme-mode board of 56 holder cells: it spawns random low tiles into empty cells,
 * turns a reported merge into a higher tile with score, sound and an explosion, and watches for a
 * full board. Other scripts talk to it through static fields: they raise _showError, or set
 * mergeHolder, _generatenewnumerstring and _genratenewnumberbool. Update polls these each frame
 * and calls ShowError or _generateNewPrefab. Start must run first, since it copies Holders into
 * PublicHolders, fills the spawn pool and seeds the board. Every spawn or merge ends by starting
 * ShowGameOverScreen, and the best score lives in PlayerPrefs under "BestScoreExtreme".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;

public class GameManagerExtreme : MonoBehaviour {

	/// <summary>
	/// Board cells; a cell counts as filled when its transform has any child. Holders[0]'s parent
	/// is also used as the final parent of each explosion.
	/// </summary>
	public GameObject[] Holders = new GameObject[56];
	/// <summary>
	/// Start copies Holders into this array index by index, so Holders must have at most 56
	/// entries.
	/// </summary>
	public static GameObject[] PublicHolders = new GameObject[56];

	public static GameObject clickedobject1 = null;
	public static GameObject clickedobject2 = null;

	private GameObject newNum;

	/// <summary>
	/// Raised by other code; Update starts ShowError while it is set, and ShowError clears it after
	/// its half-second wait.
	/// </summary>
	public static bool _showError = false ;
	
	public GameObject Blocker;
	public static GameObject PublicBlocker;
	
	public GameObject Number1Prefab;
	public GameObject Number2Prefab;
	public GameObject Number4Prefab;
	public GameObject Number8Prefab;
	public GameObject Number16Prefab;
	public GameObject Number32Prefab;
	public GameObject Number64Prefab;
	public GameObject Number128Prefab;
	public GameObject Number256Prefab;
	public GameObject Number512Prefab;
	public GameObject Number1024Prefab;
	public GameObject Number2048Prefab;
	public GameObject Number4096Prefab;
	public GameObject Number8192Prefab;
	public GameObject Number16384Prefab;
	
	public GameObject ErrorScreen;
	
	/// <summary>
	/// Effect chosen by the value text of the merge, so Explosion1 goes with a merge that produces
	/// the 4 tile.
	/// </summary>
	public GameObject Explosion1;
	public GameObject Explosion2;
	public GameObject Explosion4;
	public GameObject Explosion8;
	public GameObject Explosion16;
	public GameObject Explosion32;
	public GameObject Explosion64;
	public GameObject Explosion128;
	public GameObject Explosion256;
	public GameObject Explosion512;
	public GameObject Explosion1024;
	public GameObject Explosion2048;
	
	/// <summary>
	/// Effect from the latest merge; ScoreShow destroys whatever this field holds one second after
	/// that merge.
	/// </summary>
	private GameObject Explosion;
	
	public AudioClip Click1Sound;
	public AudioClip Click2Sound;
	
	public GameObject txtScoreAni;
	
	public AudioClip PointUp;
	
	/// <summary>
	/// Running total shown in txtScore; it starts at zero on every scene load and Update compares
	/// it with the stored best.
	/// </summary>
	private int Score;
	
	public GameObject GameOverScreen;
	
	public GameObject PauseScreen;

	public static List<GameObject> additionList = new List<GameObject>();
	/// <summary>
	/// Merge hand-off: the text holds the merged value ("1" to "16384"), mergeHolder is the cell
	/// that receives the result, and Update acts only when the flag is set and mergeHolder is not
	/// null.
	/// </summary>
	public static bool _genratenewnumberbool = false;
	public static string _generatenewnumerstring = null;
	public static GameObject mergeHolder = null;

	/// <summary>
	/// Spawn pool of the 1, 2, 4 and 8 tiles; Random.Range(0,4) on ints excludes 4, so each is
	/// equally likely.
	/// </summary>
	private GameObject[] NumberGenerationList = new GameObject[4];

	//To display the error screen for how long
	IEnumerator ShowError(){
		ErrorScreen.SetActive(true);
		gameObject.GetComponent<CameraShake>().shakeDuration = 0.1f;
		yield return new WaitForSeconds(0.5f);
		ErrorScreen.SetActive(false);
		_showError = false;
	}
	
	void Start(){
		// GetInt returns 0 when no best has been saved yet.
		GameObject.Find("txtBest").GetComponent<Text>().text = "Best: "+PlayerPrefs.GetInt("BestScoreExtreme");

		for(int i=0;i<Holders.Length;i++){
			PublicHolders[i]= Holders[i];
			}
		//Prepare a list of prefabs that we want to generate randomly
		NumberGenerationList[0] = Number1Prefab;
		NumberGenerationList[1] = Number2Prefab;
		NumberGenerationList[2] = Number4Prefab;
		NumberGenerationList[3] = Number8Prefab;
		
		PublicBlocker = Blocker;
		GenerateRandomNumbers();
	}

	//This method generates and places the random numbers at random positions in holders.
	public void GenerateRandomNumbers(){
        // With mergeHolder cleared, a raised merge flag waits in Update until a new merge cell is
        // set.
        mergeHolder = null;
		List<GameObject> ObjectsAvailable = new List<GameObject> ();
		for(int x =0;x<Holders.Length;x++){
			if(Holders[x].transform.childCount<=0){
				ObjectsAvailable.Add(Holders[x]);
			}
		}
		// Sorting by random keys shuffles the empty cells; the first N of that order get tiles,
		// e.g. 10 empty cells give 3 spawns in the first three shuffled cells.
		System.Random rnd = new System.Random();
		List<GameObject> FinalHolders = ObjectsAvailable.OrderBy(x => rnd.Next()).ToList();
		// Spawn count depends on how many cells are empty: 15 on a fresh board, 5 for 20 to 55, 3
		// for 5 to 19, 2 for 3 or 4, 1 for fewer than 3. With 0 empty cells nothing spawns.
		if(FinalHolders.Count == Holders.Length){
			for(int x=0;x<15;x++){
				GameObject newNum = Instantiate(NumberGenerationList[UnityEngine.Random.Range(0,4)]);
				newNum.transform.parent = FinalHolders[x].transform;
				newNum.transform.localPosition = new Vector3(0,0,0);
				newNum.transform.localScale = new Vector3(3,3,1);
            }
		}else if(FinalHolders.Count >=20 && FinalHolders.Count < Holders.Length){
			for(int x=0;x<5;x++){
				GameObject newNum = Instantiate(NumberGenerationList[UnityEngine.Random.Range(0,4)]);
				newNum.transform.parent = FinalHolders[x].transform;
				newNum.transform.localPosition = new Vector3(0,0,0);
				newNum.transform.localScale = new Vector3(3,3,1);
			}
		}else if(FinalHolders.Count >=5 && FinalHolders.Count < 20){
			for(int x=0;x<3;x++){
				GameObject newNum = Instantiate(NumberGenerationList[UnityEngine.Random.Range(0,4)]);
				newNum.transform.parent = FinalHolders[x].transform;
				newNum.transform.localPosition = new Vector3(0,0,0);
				newNum.transform.localScale = new Vector3(3,3,1);
			}
		}else if(FinalHolders.Count >=3 && FinalHolders.Count < 5){
			for(int x=0;x<2;x++){
				GameObject newNum = Instantiate(NumberGenerationList[UnityEngine.Random.Range(0,4)]);
				newNum.transform.parent = FinalHolders[x].transform;
				newNum.transform.localPosition = new Vector3(0,0,0);
				newNum.transform.localScale = new Vector3(3,3,1);
			}
		}else if(FinalHolders.Count >=0 && FinalHolders.Count < 3){
			// The x < Count check stops indexing when no cell is empty.
			for(int x=0;x<1 && x<FinalHolders.Count;x++){
				GameObject newNum = Instantiate(NumberGenerationList[UnityEngine.Random.Range(0,4)]);
				newNum.transform.parent = FinalHolders[x].transform;
				newNum.transform.localPosition = new Vector3(0,0,0);
				newNum.transform.localScale = new Vector3(3,3,1);
			}
		}
		// Hiding the blocker lets input reach the board again after spawning.
		Blocker.SetActive(false);
		StartCoroutine(ShowGameOverScreen());
	}
	
	IEnumerator ShowGameOverScreen(){
		yield return new WaitForSeconds(1);
		int count =0;
		// Counts filled cells after the one second wait, so the game over check uses the board as
		// it is then.
		for(int i =0;i<Holders.Length;i++){
		if(Holders[i].transform.childCount>0){
			count++;
		}
		}

		// Game over depends only on every holder having a child; tile values are not compared.
		if (count == Holders.Length) {
			GameOverScreen.SetActive(true);
		} else {
			GameOverScreen.SetActive(false);
		}

	}
	
	//Generating a specific number from the users' number collision
	public void _generateNewPrefab() {
		// The new tile is four times the value in the text, and the same amount is added to Score,
		// e.g. "8" gives the 32 tile and +32.
		newNum=null;
		if(_generatenewnumerstring == "1"){
			newNum = Instantiate(Number4Prefab);
			Explosion = Instantiate(Explosion1);
			Score = Score + 4;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "2"){
			newNum = Instantiate(Number8Prefab);
			Explosion = Instantiate(Explosion2);
			Score = Score + 8;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "4"){
			newNum = Instantiate(Number16Prefab);
			Explosion = Instantiate(Explosion4);
			Score = Score + 16;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "8"){
			newNum = Instantiate(Number32Prefab);
			Explosion = Instantiate(Explosion8);
			Score = Score + 32;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "16"){
			newNum = Instantiate(Number64Prefab);
			Explosion = Instantiate(Explosion16);
			Score = Score + 64;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "32"){
			newNum = Instantiate(Number128Prefab);
			Explosion = Instantiate(Explosion32);
			Score = Score + 128;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "64"){
			newNum = Instantiate(Number256Prefab);
			Explosion = Instantiate(Explosion64);
			Score = Score + 256;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "128"){
			newNum = Instantiate(Number512Prefab);
			Explosion = Instantiate(Explosion128);
			Score = Score + 512;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "256"){
			newNum = Instantiate(Number1024Prefab);
			Explosion = Instantiate(Explosion256);
			Score = Score + 1024;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "512"){
			newNum = Instantiate(Number2048Prefab);
			Explosion = Instantiate(Explosion512);
			Score = Score + 2048;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "1024"){
			newNum = Instantiate(Number4096Prefab);
			Explosion = Instantiate(Explosion1024);
			Score = Score + 4096;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "2048"){
			newNum = Instantiate(Number8192Prefab);
			Explosion = Instantiate(Explosion2048);
			Score = Score + 8192;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "4096"){
			newNum = Instantiate(Number16384Prefab);
			// Merges of 4096 and above all produce the 16384 tile and add 16384 points, and they
			// create no new explosion.
			Score = Score + 16384;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "8192"){
			newNum = Instantiate(Number16384Prefab);
			Score = Score + 16384;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
			
		}	else if(_generatenewnumerstring == "16384"){
			newNum = Instantiate(Number16384Prefab);
			Score = Score + 16384;
			GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
		}
		
		// The sound plays on the new tile's own AudioSource, so each result prefab needs one.
		AudioSource NumberGenMusic = newNum.GetComponent<AudioSource>();
		NumberGenMusic.clip = PointUp;
		NumberGenMusic.volume = 1;
		NumberGenMusic.Play();
		
		// The explosion is placed on the merge cell, pushed to z -0.6 locally, then reparented;
		// setting transform.parent keeps world position, so it stays over the cell without
		// belonging to it.
		Explosion.transform.parent = mergeHolder.transform;
		Explosion.transform.localPosition = new Vector3(0,0,-0.6f);
		Explosion.transform.localScale = new Vector3(3,3,1);
		
		Explosion.transform.parent = Holders[0].transform.parent;
		
		// ScoreShow reads newNum and mergeHolder before its first yield, so it has to start before
		// mergeHolder is cleared below.
		StartCoroutine(ScoreShow());

		if(newNum != null){
			newNum.transform.parent = mergeHolder.transform;
			newNum.transform.localPosition = new Vector3(0,0,0);
			newNum.transform.localScale = new Vector3(3,3,1);
			// mergeHolder is cleared here, yet ScoreShow was already started and used it synchronously
			// before its first yield.
			mergeHolder = null;	
			// Instantiate names the copy after the prefab plus "(Clone)"; trimming those
			// characters from both ends must leave a number, e.g. "4096(Clone)" gives 4096, and
			// results of 2048 or more are removed right after placement.
			if(int.Parse(newNum.name.Trim("Clone()".ToCharArray()))>=2048){
				Destroy(newNum);
			}
		}	
		StartCoroutine(ShowGameOverScreen());
	}

	IEnumerator ScoreShow(){
		// The score popup comes from the ScoreText of the new tile's CollisionDetectionExtreme, so
		// result prefabs need that component.
		GameObject Scoretxt = Instantiate(newNum.GetComponent<CollisionDetectionExtreme>().ScoreText);
		Scoretxt.transform.parent = mergeHolder.transform;
		Scoretxt.transform.localPosition = new Vector3(0,0,0);
		yield return new WaitForSeconds(1);
		Destroy(Scoretxt);
		Destroy(Explosion);
		// While paused the blocker stays up.
		Blocker.SetActive(PauseScreen.active);
	}
	
	public static bool _movePublic = false;
	
	/// <summary>
	/// Each frame polls the static flags set by other scripts, handles the Z key and keeps the best
	/// score current.
	/// </summary>
	void Update () {
		
		if(_showError){
			StartCoroutine(ShowError());
		}
		
		if(_genratenewnumberbool && mergeHolder != null){
			if(_generatenewnumerstring!=null){
				_generateNewPrefab();
			}
			// The flag is cleared even when the text is null, so such a request is dropped.
			_genratenewnumberbool= false;
		}
		
		// Z spawns another batch on demand with the same rules as a normal spawn step.
		if(Input.GetKeyDown(KeyCode.Z)){
			GenerateRandomNumbers();
		}

		// The best is written as soon as Score passes it, so it is kept even if the game is left
		// mid-round.
		if (Score > PlayerPrefs.GetInt ("BestScoreExtreme")) {
				PlayerPrefs.SetInt ("BestScoreExtreme", Score);
				GameObject.Find ("txtBest").GetComponent<Text> ().text = "Best: " + PlayerPrefs.GetInt ("BestScoreExtreme");
		}
	}

	/// <summary>
	/// Pause screen and blocker toggle together, keyed on the pause screen's current state.
	/// </summary>
	public void Pause_Resume(){
		if (!PauseScreen.active) {
			PauseScreen.SetActive (true);
			Blocker.SetActive(true);
		} else {
			PauseScreen.SetActive (false);
			Blocker.SetActive(false);
		}
	}
	
	public void Home(){
		Application.LoadLevel ("Home");
	}
	
	public void Restart(){
		// Reloading resets this component's Score and board, but static fields such as
		// additionList and the merge flags keep their values across the load.
		Application.LoadLevel(Application.loadedLevel);
	}
	
}
