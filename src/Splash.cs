using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

	void Start () {
        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen awake for the rest of the
        // session.
        Screen.sleepTimeout = -1;
        Invoke("MainMenu", 0.5f);
	}

    void MainMenu()
    {
        SceneManager.LoadScene("Main Menu");
    }
}
