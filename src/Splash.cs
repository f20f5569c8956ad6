using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

	void Start () {
        // Keeps the screen awake for the rest of the session.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Invoke("MainMenu", 0.5f);
	}

    void MainMenu()
    {
        SceneManager.LoadScene("Main Menu");
    }
}
