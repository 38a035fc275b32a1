using UnityEngine;

/// <summary>
/// Shakes its object while shakeDuration is above 0: each frame a small random offset around
/// where it stood, then back in place once the time has run out.
/// </summary>
public class CameraShake : MonoBehaviour {

	public float shakeDuration = 0f;
	Vector3 originalPos;

	void Start () {
		originalPos = transform.localPosition;
	}

	void Update () {
		if (shakeDuration > 0) {
			transform.localPosition = originalPos + new Vector3 (Random.Range (-0.1f, 0.1f), Random.Range (-0.1f, 0.1f), 0f);
			shakeDuration -= Time.deltaTime;
			if (shakeDuration <= 0) {
				shakeDuration = 0f;
				transform.localPosition = originalPos;
			}
		}
	}
}
