/*
 * Main menu: Play slides a loading panel in and opens vehicle selection after 2 s, two buttons
 * open store pages, and the Android back button quits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {


    public GameObject Loading;

    void Start()
    {
        AudioListener.volume = 1;
        GoogleAnalyticsV4.instance.LogScreen(Application.loadedLevelName);
    }

    public void Play()
    {
        Loading.SetActive(true);
        LeanTween.moveX(Loading.GetComponent<RectTransform>(), 0f, 1f).setDelay(0.1f);
        StartCoroutine(VehicleSelection());
    }

    /// <summary>
    /// Both link handlers pass a store page address to the platform to open.
    /// </summary>
    public void MG()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.StuntBikeRacing");
    }

    IEnumerator VehicleSelection()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("Vehicle Selection");
        if (PlayerPrefs.GetInt("isAdsoff") == 0)
        {
    
        }
        StopCoroutine(VehicleSelection());
    }
    void Update()
    {
        // Reset each frame so the 2 s wait in VehicleSelection is not stretched by a time scale
        // left from gameplay.
        Time.timeScale = 1;
        // Player back button
        if (Application.platform == RuntimePlatform.Android)
           {
               // GetKey rather than GetKeyDown, so a held key also quits.
               if (Input.GetKey(KeyCode.Escape))
               {
                    Application.Quit();

               }
           }
    }
}
