using UnityEngine;

public class IntroManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Resumes audio that the connection check may have paused in another scene.
		AudioListener.pause = false;
	}
}
