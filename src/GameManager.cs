/*
 * Runs one race in the gameplay scene. Start reads the chosen level and bike from PlayerPrefs,
 * spawns both prefabs, and points the camera and arrow at them. Meanwhile a countdown coroutine
 * started in Awake unlocks the controls after about 3.6 s. Update then drains Timer; when it
 * reaches zero, or when LevelComplete calls GameStop, the bike is frozen and the end panels
 * appear. Other scripts reach it through the static Instance and read GameStart, Timer, points and
 * CamAnim, while progress lives in the PlayerPrefs keys level and levelUnclock.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    [Header("Start Timer")]
    [Space(10)]
    public Text StartTimer;
    int countDown;
    /// <summary>
    /// True only between the end of the countdown and GameStop; Update's timer and LevelComplete's
    /// trigger both check it.
    /// </summary>
    public bool GameStart;
    /// <summary>
    /// Set once the race has ended, so the time-up branch runs a single time and the Android back
    /// button no longer pauses.
    /// </summary>
    bool GameOver;
    /// <summary>
    /// Read by StartCamAnimation to start orbiting the bike after GameStop.
    /// </summary>
    public bool CamAnim;

    [Header("Timer")]
    [Space(10)]
    public Text timertxt;
    /// <summary>
    /// Seconds left in the race, loaded from LevelTime and counted down each frame once GameStart
    /// is set.
    /// </summary>
    public float Timer;
    /// <summary>
    /// Required checkpoint count for the level, from LevelPoints; LevelComplete accepts the finish
    /// only when CheckPoints equals it.
    /// </summary>
    public int points;
    public int CheckPoints;

    [Header("GUI")]
    [Space(10)]
    public GameObject Controls;
    public GameObject TimerPanel;
    public GameObject LevelCompletePanel;
    public GameObject GameOverPanel;
    public GameObject AlertPanel;
    public Text TotalTimeTxt;
    public Text TimeLeftTxt;
	public Text GetCoins;
    public GameObject Pausebutton;
    public GameObject PausePanel;
    public GameObject Loading;
    public GameObject SkipBtn;
    public GameObject BannerAd;
    public GameObject BannerAd1;
    public GameObject BannerAd2;

    [Header("3D Object")]
    [Space(10)]
    public GameObject Arrow;
    public Transform ArrowTarget;
    public GameObject[] Bikes;

    [Header("Level")]
    [Space(10)]
    public GameObject[] Level;

    [Header("LevelTimer")]
    [Space(10)]
    public float[] LevelTime;

    [Header("LevelPoints")]
    [Space(10)]
    public int[] LevelPoints;
    

    [Header("BikeSpawanPoint")]
    [Space(10)]
    public GameObject[] BikeSpawanPoint;

    [Header("RampSpawanPoint")]
    [Space(10)]
    public GameObject[] RampSpawnPoint;

    BikeControl BikeControls;
    BikeCamera Cam;
    /// <summary>
    /// Assigned in Awake, so other scripts in the scene can use it from their own Start onward.
    /// </summary>
    public static GameManager Instance;

    int VehicleSelected;
    int levelSelected;
    int CurrentLevel;
    /// <summary>
    /// Highest unlocked level index, from levelUnclock; NextLevelUnclock compares it with
    /// CurrentLevel.
    /// </summary>
    int LevelToUnclock;

    void Awake()
    {
        Instance = this;
        // The countdown starts before Start spawns the bike, which is why it looks up BikeControl
        // only after its waits.
        StartCoroutine(StartTimerCountDown());
    }

    void Start()
    {
        // Time scale and listener volume are global and survive scene loads, and pause and race
        // end both change them.
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Cam = FindObjectOfType<BikeCamera>();
        CurrentLevel = PlayerPrefs.GetInt("level");
        LevelToUnclock = PlayerPrefs.GetInt("levelUnclock");

        // Level
        VehicleSelected = PlayerPrefs.GetInt("VehicleSelected");
        levelSelected = PlayerPrefs.GetInt("level");
        // Every per-level array here is indexed by the saved level, so each needs an entry for it;
        // e.g. level 2 reads LevelTime[2] and is logged as Level3.
        Timer = LevelTime[levelSelected];
        points = LevelPoints[levelSelected];
        GoogleAnalyticsV4.instance.LogScreen("Level" + (levelSelected + 1));
        // Bike
        Instantiate(Bikes[VehicleSelected], BikeSpawanPoint[levelSelected].transform.position, BikeSpawanPoint[levelSelected].transform.rotation);

        //Ramp
        Instantiate(Level[levelSelected], RampSpawnPoint[levelSelected].transform.position, RampSpawnPoint[levelSelected].transform.rotation);

        // Looked up after both Instantiate calls so objects tagged Circle and Player that come
        // with the spawned prefabs can be found.
        ArrowTarget = GameObject.FindGameObjectWithTag("Circle").transform;
        Cam.target = GameObject.FindGameObjectWithTag("Player").transform;

        if (Application.platform == RuntimePlatform.Android)
        {
            BikeControls = FindObjectOfType<BikeControl>();
            BikeControls.controlMode = ControlMode.touch;
        }
    }

    void Update()
    {
        // The guide arrow turns toward ArrowTarget every frame, even before the race starts.
        Arrow.transform.LookAt(ArrowTarget);
        if (GameStart)
        {
            Timer -= Time.deltaTime;
            // Example: Timer 75.4 shows "1:15". Seconds are truncated like the minutes, so 59.6
            // gives "0:59".
            string minutes = ((int)Timer / 60).ToString();
            string seconds = ((int)Timer % 60).ToString();

            // GameOver keeps this block from running again, and GameStop also clears GameStart,
            // which stops the countdown.
            if (Timer <= 0 && !GameOver)
            {

                GameStop();
                // GameStop toggled audio through GameAudio; setting 0.01 outright leaves it muted
                // whatever the volume was before.
                AudioListener.volume = 0.01f;
                GameOver = true;
                GameOverPanel.SetActive(true);
                BannerAd.SetActive(true);
                AddsCalling.RewardedVideo();
                LeanTween.moveY(GameOverPanel.GetComponent<RectTransform>(), 0f, 1f).setDelay(0.1f);
                SkipBtn.SetActive(false);
                GoogleAnalyticsV4.instance.LogScreen("TimeUp Level" + (levelSelected + 1));
            }
            else
            {

                // Below 10 seconds the text turns red and stays red for the rest of the scene.
                if (Timer < 10)
                {

                    timertxt.color = Color.red;
                }
                timertxt.text = minutes + ":" + seconds;
            }
        }

        // Player back button
        if (Application.platform == RuntimePlatform.Android)
        {
            // One pause a press, and none once the race is over or already paused.
            if (Input.GetKeyDown(KeyCode.Escape) && !GameOver && !PausePanel.activeSelf)
            {
                PauseGame();

            }
        }
    }

    /// <summary>
    /// Shows 3, 2, 1 and Go over 0.9 + 1 + 1 + 0.7 = 3.6 s, then hides the countdown, enables
    /// controls and UI, and slides the timer panel to y -15.
    /// </summary>
    IEnumerator StartTimerCountDown()
    {
        StartTimer.text = "3";
        yield return new WaitForSeconds(0.9f);
        StartTimer.text = "2";
        yield return new WaitForSeconds(1);
        StartTimer.text = "1";
        yield return new WaitForSeconds(1);
        StartTimer.text = "Go..!!!";
        yield return new WaitForSeconds(.7f);
        StartTimer.enabled = false;
        StartTimer.transform.parent.gameObject.SetActive(false);
        GameStart = true;
        Controls.SetActive(true);
        // Fetched here because the bike exists only after Start; GameStop later uses this same
        // reference.
        BikeControls = FindObjectOfType<BikeControl>();
        BikeControls.activeControl = true;
        TimerPanel.SetActive(true);
        Arrow.SetActive(true);
        Pausebutton.SetActive(true);
        SkipBtn.SetActive(true);
        LeanTween.moveY(TimerPanel.GetComponent<RectTransform>(), -15f, 1f).setDelay(0.1f);
        StopCoroutine(StartTimerCountDown());
    }

    /// <summary>
    /// Shared end of race for time-up and finish: stops the timer, hides play UI, zeroes the
    /// Player's velocity, disables the follow camera in favour of the orbit and toggles audio.
    /// </summary>
    public void GameStop()
    {
        CamAnim = true;
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BikeCamera>().enabled = false;
        GameStart = false;
        GameOver = true;
        timertxt.text = "0:0";
        Timer = 0;
        GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>().velocity = Vector3.zero;
        Controls.SetActive(false);
        TimerPanel.SetActive(false);
        BikeControls.activeControl = false;
        Arrow.SetActive(false);
        Pausebutton.SetActive(false);
        GameAudio();

    }



    /// <summary>
    /// Slows time to 0.001 rather than 0 and toggles audio; ResumeGame toggles it back, so the two
    /// must be called in pairs.
    /// </summary>
    public void PauseGame()
    {
        AddsCalling.RewardedVideo();
        Time.timeScale = 0.001f;
        Controls.SetActive(false);
        Pausebutton.SetActive(false);
        PausePanel.SetActive(true);
        SkipBtn.SetActive(false);
        GameAudio();
        BannerAd1.SetActive(true);
        BannerAd2.SetActive(true);

    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        PausePanel.SetActive(false);
        Controls.SetActive(true);
        Pausebutton.SetActive(true);
        SkipBtn.SetActive(true);
        GameAudio();
        BannerAd1.SetActive(false);
        BannerAd2.SetActive(false);
    }

    /// <summary>
    /// Button handler taking 1 for main menu, 2 for restart or 3 for next level; any other code
    /// loads nothing.
    /// </summary>
    public void SceneLoading(int Scene)
    {
        // A 0.001 scale left by pause would stretch SceneLoad's 2 s wait to about 2000 s.
        Time.timeScale = 1;
        Loading.SetActive(true);
        LeanTween.moveX(Loading.GetComponent<RectTransform>(), 0f, 1f).setDelay(0.1f);
        StartCoroutine(SceneLoad(Scene));

    }

    /// <summary>
    /// Raises levelUnclock only when the level just won is the highest unlocked; e.g. winning level
    /// 3 with levelUnclock 3 stores 4, while replaying level 1 changes nothing. At index 14, the
    /// last level, it stays 14.
    /// </summary>
    public void NextLevelUnclock()
    {

        if (CurrentLevel == 14)
        {
            PlayerPrefs.SetInt("levelUnclock", CurrentLevel);
        } else if (CurrentLevel == LevelToUnclock)
        {
            PlayerPrefs.SetInt("levelUnclock", CurrentLevel + 1);
        }

    }

    IEnumerator SceneLoad(int Scene)
    {
        yield return new WaitForSeconds(2);

        if (PlayerPrefs.GetInt("isAdsoff") == 0)
        {
            
            
        }

        // Main Menu
        if (Scene == 1)
        {
            
            SceneManager.LoadScene("Main Menu");
        }
        // Reset
        if (Scene == 2)
        {
            
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        // Next Level

        if (Scene == 3)
        {
            
            
            if (CurrentLevel == 14)
            {
                SceneManager.LoadScene("Level Selection");
            }
            else
            {
                // The next level is passed through PlayerPrefs and the same scene reloads, so
                // Start picks it up.
                PlayerPrefs.SetInt("level", CurrentLevel + 1);
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
        

        StopCoroutine(SceneLoad(0));
    }

    /// <summary>
    /// Loads the next level at once, with no loading delay and without calling NextLevelUnclock, so
    /// skipping unlocks nothing.
    /// </summary>
    public void SkipLevel()
    {
        AddsCalling.RewardedVideo();
        if (CurrentLevel == 14)
        {
            SceneManager.LoadScene("Level Selection");
        }
        else
        {
            PlayerPrefs.SetInt("level", CurrentLevel + 1);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

    }


    /// <summary>
    /// Toggles between full volume and 0.01: exactly 1 goes to 0.01, and any other value goes to 1.
    /// </summary>
    public void GameAudio()
    {
        if (AudioListener.volume == 1)
        {
            AudioListener.volume = 0.01f;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }
}
