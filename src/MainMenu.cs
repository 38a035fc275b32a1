/*
 * Starts the main menu: it calls the banner and interstitial helpers, shows the best score of each
 * of the three modes from PlayerPrefs, and restores the saved sound setting. Buttons load a mode
 * scene, open the rating page, switch sound, or run a two-step exit.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class MainMenu : MonoBehaviour {
    public GameObject SoundOnbtn, SoundOffbtn;


    public GameObject ExitPanel;
    /// <summary>
    /// Starts at 0: the first Yes shows an interstitial and sets it to 1, and the second Yes quits.
    /// </summary>
    int yesPresses;


	// Use this for initialization
	void Start ()
	{
        AdmobMIRETRA._showBanner();
        AdmobMIRETRA_Interstitial._loadInterstitialAd();
        
        GameObject.Find("txtbestClassic").GetComponent<Text>().text = "Best Score: " + PlayerPrefs.GetInt("BestScoreClassic");
        GameObject.Find("txtbestNormal").GetComponent<Text>().text = "Best Score: " + PlayerPrefs.GetInt("BestScoreNormal");
        GameObject.Find("txtbestExtreme").GetComponent<Text>().text = "Best Score: " + PlayerPrefs.GetInt("BestScoreExtreme");
        


      

        // PlayerPrefs.GetInt returns 0 for a missing key, so on first run this stores Volume 1 and
        // sound starts on.
        if (PlayerPrefs.GetInt("Fstart") == 0)
        {
            PlayerPrefs.SetInt("Fstart", 1);
            PlayerPrefs.SetInt("Volume", 1);
        }

        // A stored Volume other than 0 or 1 leaves AudioListener.volume as it was.
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            AudioListener.volume = 0;
        }
        else if (PlayerPrefs.GetInt("Volume") == 1)
        {
            AudioListener.volume = 1;

        }

        // The visible button offers the opposite action: with sound on, only the Off button shows.
        if (AudioListener.volume > 0)
        {
            SoundOnbtn.SetActive(false);
            SoundOffbtn.SetActive(true);
        }
        else
        {
            SoundOnbtn.SetActive(true);
            SoundOffbtn.SetActive(false);
        }
        

       
	}
	
	// Update is called once per frame
	void Update ()
	{
	   
	    // Escape only opens the exit panel; btnNo closes it.
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
	        ExitPanel.SetActive(true);
	    }
	}

    public void btnExtreme()
    {
        Application.LoadLevel("lvlExtreme");
    }

    public void btnNormal()
    {
        Application.LoadLevel("lvlNormal");
    }

    public void btnClassic()
    {
        Application.LoadLevel("lvlClassic");
    }

    public void btnRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cellconnect");
    }

    /// <summary>
    /// SoundOn and SoundOff save the choice, and Start reads it back.
    /// </summary>
    public void SoundOn()
    {
        AudioListener.volume = 1;
        SoundOnbtn.SetActive(false);
        SoundOffbtn.SetActive(true);
        PlayerPrefs.SetInt("Volume", 1);

    }
    public void SoundOff()
    {
        AudioListener.volume = 0;
        SoundOnbtn.SetActive(true);
        SoundOffbtn.SetActive(false);
        PlayerPrefs.SetInt("Volume", 0);
    }


//Exit Panel
    public void btnYes()
    {
        
        if (yesPresses == 0)
        {
            AdmobMIRETRA_Interstitial._showInterstitialImmediately();
            yesPresses = 1;
        }
        else if (yesPresses == 1)
        {
            Application.Quit();
        }
        
    }
    public void btnNo()
    {
        ExitPanel.SetActive(false);

    }

}
