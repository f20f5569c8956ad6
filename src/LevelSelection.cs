/*
 * Level selection screen: a level button stores its index under level in PlayerPrefs and, after a
 * 2 s loading slide, opens the gameplay scene that reads it. The Android back button returns to
 * vehicle selection after 1.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour {

    public GameObject Loading;

    void Start()
    {
        AddsCalling.RewardedVideo();
        AudioListener.volume = 1;

        GoogleAnalyticsV4.instance.LogScreen(Application.loadedLevelName);
    }

    public void Levels(int Level)
    {

        PlayerPrefs.SetInt("level", Level);
        Loading.SetActive(true);
        LeanTween.moveX(Loading.GetComponent<RectTransform>(), 0f, 1f).setDelay(0.1f);
        StartCoroutine(LevelLoad());
    }

    IEnumerator LevelLoad()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("Game Play");
        StopCoroutine(LevelLoad());
    }

    void Update()
    {
        // Forced every frame so this scene's WaitForSeconds delays run at normal speed even if an
        // earlier scene left time slowed.
        Time.timeScale = 1;
        // Player back button
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BackScene();

            }
        }
    }

    public void BackScene()
    {
        Loading.SetActive(true);
        LeanTween.moveX(Loading.GetComponent<RectTransform>(), 0f, 1f).setDelay(0.1f);
        StartCoroutine(LoadBackScene());
    }

    IEnumerator LoadBackScene()
    {
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Vehicle Selection");
    }
}
