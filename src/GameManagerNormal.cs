/*
 * Runs the Normal-mode board of 44 holder cells. It fills empty cells with random tiles of the
 * four smallest prefabs and applies merges that public static fields request. Update polls the
 * flag, the value string and mergeHolder. When all three are set, _generateNewPrefab puts the next
 * tile into mergeHolder, adds score, and plays sound and an explosion. ScoreShow removes the popup
 * and lowers Blocker after 1 s. GenerateRandomNumbers and _generateNewPrefab each end by starting
 * ShowGameOverScreen, and the best score is kept in PlayerPrefs under "BestScoreNormal".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;


public class GameManagerNormal : MonoBehaviour
{
    /// <summary>
    /// Start copies Holders into this array by index, so Holders must not hold more than 44 cells
    /// or the copy throws an IndexOutOfRangeException.
    /// </summary>
    public static GameObject[] PublicHolders = new GameObject[44];
    public static GameObject clickedobject1 = null;
    public static GameObject clickedobject2 = null;

    /// <summary>
    /// Update checks this every frame and starts ShowError while it is true; ShowError clears it
    /// after 0.5 s.
    /// </summary>
    public static bool _showError = false;
    public static  List<GameObject> additionList = new List<GameObject>();
    private GameObject newNum;

    /// <summary>
    /// A merge runs only when this flag is true and mergeHolder is non-null; Update clears the flag
    /// after trying, even if the value string was null.
    /// </summary>
    public static bool _genratenewnumberbool = false;
    /// <summary>
    /// The value of the merged tiles as text; _generateNewPrefab turns it into a prefab and a score
    /// step.
    /// </summary>
    public static string _generatenewnumerstring = null;
    public GameObject Blocker;
    public static GameObject mergeHolder = null;
    public static bool _movePublic = false;
    public static GameObject PublicBlocker;
    /// <summary>
    /// A cell counts as empty only when its transform has no children, so anything parented to a
    /// cell makes it count as occupied.
    /// </summary>
    public GameObject[] Holders = new GameObject[44];
    public GameObject Number1Prefab, Number2Prefab, Number4Prefab, Number8Prefab;
    public GameObject Number16Prefab, Number32Prefab, Number64Prefab, Number128Prefab;
    public GameObject Number256Prefab, Number512Prefab, Number1024Prefab, Number2048Prefab;
    public GameObject Number4096Prefab, Number8192Prefab, Number16384Prefab;
    /// <summary>
    /// The spawn pool, filled in Start with the 1, 2, 4 and 8 prefabs.
    /// </summary>
    private GameObject[] NumberGenerationList = new GameObject[4];
    public GameObject ErrorScreen, Explosion1, Explosion2, Explosion4, Explosion8, Explosion16, Explosion32, Explosion64, Explosion128, Explosion256, Explosion512, Explosion1024, Explosion2048;
    private GameObject Explosion;
    public AudioClip Click1Sound, Click2Sound;

    public GameObject txtScoreAni;
    public AudioClip PointUp;
    /// <summary>
    /// An instance field, so it starts at 0 each time the scene loads.
    /// </summary>
    private int Score;
    public GameObject GameOverScreen, PauseScreen;


    /// <summary>
    /// Shows the error screen, asks CameraShake on this object for a 0.1 s shake, and hides the
    /// screen again after 0.5 s.
    /// </summary>
    IEnumerator ShowError()
    {
        ErrorScreen.SetActive(true);
        GetComponent<CameraShake>().shakeDuration = 0.1f;
        yield return new WaitForSeconds(0.5f);
        ErrorScreen.SetActive(false);
        _showError = false;
    }

	/// <summary>
	/// Shows the stored best score, publishes Holders and Blocker through the statics, fills the
	/// spawn pool and spawns the opening tiles.
	/// </summary>
	void Start () {
        GameObject.Find("txtBest").GetComponent<Text>().text = "Best: " + PlayerPrefs.GetInt("BestScoreNormal");
        for (int i = 0; i < Holders.Length; i++)
        {
            PublicHolders[i] = Holders[i];
        }

        NumberGenerationList[0] = Number1Prefab;
        NumberGenerationList[1] = Number2Prefab;
        NumberGenerationList[2] = Number4Prefab;
        NumberGenerationList[3] = Number8Prefab;

        PublicBlocker = Blocker;
        GenerateRandomNumbers();
	}
    /// <summary>
    /// Gathers the empty cells, shuffles them and spawns a number of tiles set by how many are
    /// empty: 44 gives 12, 10 to 43 gives 3, 5 to 9 gives 2, and 0 to 4 gives 1 if any cell is
    /// free. For example, 7 empty cells fall in the 5 to 9 band, so two random cells get a tile.
    /// </summary>
    public void GenerateRandomNumbers()
    {
        // Update applies a merge only while mergeHolder is non-null, so clearing it here holds off
        // merges until a new target is set.
        mergeHolder = null;
        List<GameObject> AvailableList = new List<GameObject>();
        for (int i = 0; i < Holders.Length; i++)
        {
            if(Holders[i].transform.childCount<=0)
            {
                AvailableList.Add(Holders[i]);
            }
        }

        System.Random rnd = new System.Random();
        // Sorting by a random key per cell shuffles the list, so the first i entries are random
        // distinct empty cells.
        List<GameObject> RandomList = AvailableList.OrderBy(x=>rnd.Next()).ToList();

        if(RandomList.Count==Holders.Length)
       {
           for (int i = 0; i < 12; i++)
            {
                // The int overload of Random.Range excludes its upper bound, so it picks index 0
                // to 3, one of the four pool prefabs.
                GameObject obj = Instantiate(NumberGenerationList[UnityEngine.Random.Range(0, 4)]);
                obj.transform.parent = RandomList[i].transform;
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.localScale = new Vector3(3, 3, 1);
            }
        }
        else if(10 <= RandomList.Count && RandomList.Count < Holders.Length)
       {
            for (int i = 0; i < 3; i++)
            {
                GameObject obj = Instantiate(NumberGenerationList[UnityEngine.Random.Range(0, 4)]);
                obj.transform.parent = RandomList[i].transform;
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.localScale = new Vector3(3, 3, 1);
            }
        }
        else if(5 <= RandomList.Count && RandomList.Count < 10)
       {
            for (int i = 0; i < 2; i++)
            {
                GameObject obj = Instantiate(NumberGenerationList[UnityEngine.Random.Range(0, 4)]);
                obj.transform.parent = RandomList[i].transform;
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.localScale = new Vector3(3, 3, 1);
            }
        }
        else if (3 <= RandomList.Count && RandomList.Count < 5)
        {
            for (int i = 0; i < 1; i++)
            {
                GameObject obj = Instantiate(NumberGenerationList[UnityEngine.Random.Range(0, 4)]);
                obj.transform.parent = RandomList[i].transform;
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.localScale = new Vector3(3, 3, 1);
            }
        }
        else if (0 <= RandomList.Count && RandomList.Count < 3)
        {
            // The extra i < RandomList.Count guard means a full board spawns nothing instead of
            // indexing an empty list.
            for (int i = 0; i < 1 && i < RandomList.Count; i++)
            {
                GameObject obj = Instantiate(NumberGenerationList[UnityEngine.Random.Range(0, 4)]);
                obj.transform.parent = RandomList[i].transform;
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.localScale = new Vector3(3, 3, 1);
            }
        }

        // Hiding the blocker lets input through again once the new tiles are placed.
        Blocker.SetActive(false);
        StartCoroutine(ShowGameOverScreen());


    }

    /// <summary>
    /// Occupied cells are counted after the 1 s wait, so the result reflects the board by then.
    /// The game is over only when all 44 cells are occupied; otherwise the screen is hidden.
    /// </summary>
    IEnumerator ShowGameOverScreen()
    {
        yield return new WaitForSeconds(1.0f);

        int count = 0;
        for (int i = 0; i < Holders.Length; i++)
        {
            if (Holders[i].transform.childCount > 0)
            {
                count++;
            }
        }

        if (count == Holders.Length)
        {
            GameOverScreen.SetActive(true);
        }
        else {
            GameOverScreen.SetActive(false);
        }

    }
    /// <summary>
    /// Value string n gives a 4n tile and adds 4n to the score, from "1" up to "2048" giving 8192.
    /// "4096", "8192" and "16384" all give the 16384 tile and add 16384 without making a new
    /// explosion. For example, "8" spawns Number32Prefab and adds 32. The string must match one of
    /// these values, or newNum stays null and the AudioSource lookup below fails.
    /// </summary>
    public void _generateNewPrefab()
    {
       
        newNum = null;
        if (_generatenewnumerstring == "1")
        {
            newNum = Instantiate(Number4Prefab);
            Explosion = Instantiate(Explosion1);
            Score += 4;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "2")
        {
            newNum = Instantiate(Number8Prefab);
            Explosion = Instantiate(Explosion2);
            Score += 8;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "4")
        {
            newNum = Instantiate(Number16Prefab);
            Explosion = Instantiate(Explosion4);
            Score += 16;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "8")
        {
            newNum = Instantiate(Number32Prefab);
            Explosion = Instantiate(Explosion8);
            Score += 32;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "16")
        {
           
            newNum = Instantiate(Number64Prefab);
            Explosion = Instantiate(Explosion16);
            Score += 64;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "32")
        {
            newNum = Instantiate(Number128Prefab);
            Explosion = Instantiate(Explosion32);
            Score += 128;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "64")
        {
            
            newNum = Instantiate(Number256Prefab);
            Explosion = Instantiate(Explosion64);
            Score += 256;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "128")
        {
            
            newNum = Instantiate(Number512Prefab);
            Explosion = Instantiate(Explosion128);
            Score += 512;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "256")
        {
            
            newNum = Instantiate(Number1024Prefab);
            Explosion = Instantiate(Explosion256);
            Score += 1024;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "512")
        {
            
            newNum = Instantiate(Number2048Prefab);
            Explosion = Instantiate(Explosion512);
            Score += 2048;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "1024")
        {
            
            newNum = Instantiate(Number4096Prefab);
            Explosion = Instantiate(Explosion1024);
            Score += 4096;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "2048")
        {
            
            newNum = Instantiate(Number8192Prefab);
            Explosion = Instantiate(Explosion2048);
            Score += 8192;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "4096")
        {
           
            newNum = Instantiate(Number16384Prefab);
            Score += 16384;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "8192")
        {
            newNum = Instantiate(Number16384Prefab);
            Score += 16384;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();
        }
        else if (_generatenewnumerstring == "16384")
        {
            newNum = Instantiate(Number16384Prefab);
            Score += 16384;
            GameObject.Find("txtScore").GetComponent<Text>().text = Score.ToString();

        }

        // The spawned tile must carry an AudioSource; it plays the PointUp clip at full volume.
        AudioSource s = newNum.GetComponent<AudioSource>();
        s.clip = PointUp;
        s.volume = 1.0f;
        s.Play();

        // Parenting to mergeHolder places the explosion on the merged cell. Moving it to the
        // cells' shared parent keeps its world position, so it is not a child of the cell and does
        // not count as occupying it.
        Explosion.transform.parent = mergeHolder.transform;
        Explosion.transform.localPosition = new Vector3(0, 0,-0.6f);
        Explosion.transform.localScale = new Vector3(3, 3, 1);
        Explosion.transform.parent = Holders[0].transform.parent;

       // A coroutine runs synchronously up to its first yield. ScoreShow therefore reads newNum
       // and mergeHolder here, and it must stay before mergeHolder is cleared.
       StartCoroutine(ScoreShow());

       // Beyond this point mergeHolder must still be non-null.
       if (newNum != null)
       {
           newNum.transform.parent = mergeHolder.transform;
           newNum.transform.localPosition = new Vector3(0, 0, 0);
           newNum.transform.localScale = new Vector3(3, 3, 1);
           // Clearing mergeHolder stops Update from applying the same merge again until a new
           // target is set.
           mergeHolder = null;
           // Instantiate names a copy after its prefab plus "(Clone)". Trimming those characters
           // from both ends must leave an integer, so "512(Clone)" becomes 512. Tiles of 512 or
           // more are destroyed at once, which frees the cell.
           if (Int32.Parse(newNum.name.Trim(new char[] { 'C', 'l', 'o', 'n', 'e', '(', ')' })) >= 512)
           {

               Destroy(newNum);
           }
       }

        // The 1 s wait lets the Destroy above take effect, so a removed large tile leaves its cell
        // counted as empty.
        StartCoroutine(ShowGameOverScreen());
    }



    /// <summary>
    /// newNum must carry CollisionDetectionNormal. After 1 s, the score text and explosion are
    /// removed and input is unblocked, unless paused.
    /// </summary>
    IEnumerator ScoreShow()
    {
        // The score popup is parented to mergeHolder, so it shows on the merged cell.
        GameObject Scoretxt = Instantiate(newNum.GetComponent<CollisionDetectionNormal>().ScoreText);
        Scoretxt.transform.parent = mergeHolder.transform;
        Scoretxt.transform.localPosition = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(1.0f);
        Destroy(Scoretxt);
        Destroy(Explosion);
        // While paused the blocker stays up.
        Blocker.SetActive(PauseScreen.active);
    }
	// Update is called once per frame
	void Update () {

        // The error flag is checked first, before any merge in the same frame.
        if (_showError)
        {
            StartCoroutine(ShowError());
        }

        // If mergeHolder is still null, the flag stays set and the merge waits for a later frame.
        if (_genratenewnumberbool && mergeHolder!=null)
        {
            if (_generatenewnumerstring != null)
                _generateNewPrefab();
            
            _genratenewnumberbool = false;                            


        }
        
        // Pressing Z spawns a new batch of tiles by the same empty-cell rules.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            GenerateRandomNumbers();
        }

        // Checked every frame, so the stored best score and its label follow the score as soon as
        // it is passed.
        if (Score > PlayerPrefs.GetInt("BestScoreNormal"))
        {
            PlayerPrefs.SetInt("BestScoreNormal", Score);
            GameObject.Find("txtBest").GetComponent<Text>().text = "Best: " + PlayerPrefs.GetInt("BestScoreNormal");
        }

	
	}

 
    /// <summary>
    /// The pause screen and the blocker are always switched together, so input stays blocked while
    /// paused.
    /// </summary>
    public void Pause_Resume()
    {
        if (!PauseScreen.active)
        {
            PauseScreen.SetActive(true);
            Blocker.SetActive(true);
        }
        else
        {
            PauseScreen.SetActive(false);
            Blocker.SetActive(false);
        }
    }
    /// <summary>
    /// Loads the scene named "Home".
    /// </summary>
    public void Home()
    {
        Application.LoadLevel("Home");
    }
    /// <summary>
    /// Reloading the scene does not reset statics. Start rewrites PublicHolders, and the first
    /// spawn clears mergeHolder.
    /// </summary>
    public void Restart()
    {
        // Score is an instance field, so it starts again at 0 in the reloaded scene.
        Application.LoadLevel(Application.loadedLevel);
    }
}
