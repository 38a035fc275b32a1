using UnityEngine;

public class explosionSound : MonoBehaviour {
  public  AudioClip[] BreakSound;

	// Use this for initialization
	void Start () {
        AudioSource s = GetComponent<AudioSource>();
        // The integer Range excludes 3, so only BreakSound[0] to [2] are used, and the array needs
        // at least three clips.
        s.clip = BreakSound[Random.Range(0, 3)];
        s.volume = 1.0f;
        s.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
