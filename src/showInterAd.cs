using UnityEngine;

/// <summary>
/// Shows the full-screen ad as soon as the object carrying this component starts.
/// </summary>
public class showInterAd : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        AdmobMIRETRA_Interstitial._showInterstitialImmediately();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
