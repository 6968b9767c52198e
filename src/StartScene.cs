using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loads by name, so a scene named "JumpGame" must be in the build settings.
		SceneManager.LoadScene("JumpGame");
	}
}
