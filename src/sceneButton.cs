using UnityEngine;

public class sceneButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	void nextButton(){
		// Relies on scenes being ordered in the build list; the last scene has no next.
		Application.LoadLevel (Application.loadedLevel + 1);
	}

	void previousButton(){
		Application.LoadLevel (Application.loadedLevel - 1);
	}
}
