/*
 * Vehicle shop and picker. One bike preview is spawned at BikePosition; the arrow buttons destroy
 * it, spawn the neighbour and save the shown index as VehicleSelected for the gameplay scene.
 * VehicleLock mirrors the PlayerPrefs flags Vehicle2 to Vehicle5 for indexes 1 to 4, where 0 means
 * locked, and buying deducts the price from the saved Coins and stores a nonzero flag. Update
 * hides the arrows at either end and forces bike 0 to show as free.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VehicleSelectiion : MonoBehaviour {

    [Header("GUI")]
    [Space(10)]
    public Text BikePriceTxt;
    public GameObject RightButton;
    public GameObject LeftButton;
    public Text PlayerCoins;
    public GameObject NextButton;
    public GameObject BuyButton;
    public GameObject NotEnough;
    public GameObject BuyPanel;
    public GameObject Loading;
    public GameObject StatisticBar;
    public Sprite [] Statistics;

    [Header("Vehicle")]
    [Space(10)]
    public GameObject[] Bikes;
    public GameObject BikePosition;

    [Header("Vehicle Price")]
    [Space(10)]
    public int[] BikePrice;

    [Header("Vehicle Lock")]
    [Space(10)]
    public GameObject LockImage;
    /// <summary>
    /// Index 0 is never loaded from PlayerPrefs, and Start needs at least five entries.
    /// </summary>
    public int [] VehicleLock;

    int PLayerTotalCoins;
    int Bike;
    int CoinsUse;
    Image StatisticBarImage;

    void Awake()
    {
        AudioListener.volume = 1;
        Time.timeScale = 1;
    }

    void Start()
    {
        GoogleAnalyticsV4.instance.LogScreen(Application.loadedLevelName);
        PLayerTotalCoins = PlayerPrefs.GetInt("Coins");
        PlayerCoins.text = PLayerTotalCoins.ToString();
        Bike = 0;
        // Saved at once so the gameplay scene gets bike 0 even if the player never browses.
        PlayerPrefs.SetInt("VehicleSelected", Bike);
        StatisticBarImage = StatisticBar.GetComponent<Image>();
        Instantiate(Bikes[Bike], BikePosition.transform.position, BikePosition.transform.rotation);
        // A missing key reads as 0, so a bike never bought stays locked.
        VehicleLock[1] = PlayerPrefs.GetInt("Vehicle2");
        VehicleLock[2] = PlayerPrefs.GetInt("Vehicle3");
        VehicleLock[3] = PlayerPrefs.GetInt("Vehicle4");
        VehicleLock[4] = PlayerPrefs.GetInt("Vehicle5");
    }


    /// <summary>
    /// Update hides the right arrow at the last index, the guard that keeps Bike++ within Bikes.
    /// </summary>
    public void NextBike()
    {
        // Removes the current preview by its Player tag, so each bike prefab must carry that tag.
        Destroy(GameObject.FindGameObjectWithTag("Player"));
        Bike++;
        Instantiate(Bikes[Bike], BikePosition.transform.position, BikePosition.transform.rotation);
        BikePriceTxt.text =  BikePrice[Bike].ToString();
        StatisticBarImage.sprite = Statistics[Bike];
        // Saved even for a locked bike; hiding NextButton is what keeps the player from going on
        // with it.
        PlayerPrefs.SetInt("VehicleSelected", Bike);
        if (VehicleLock[Bike] == 0)
        {
            LockImage.SetActive(true);
            NextButton.SetActive(false);
            // Buy appears only when coins cover the price; e.g. 500 coins against 800 shows
            // NotEnough instead.
            if(PLayerTotalCoins >= BikePrice[Bike])
            {
                BuyButton.SetActive(true);
                NotEnough.SetActive(false);
            }
            else
            {
                BuyButton.SetActive(false);
                NotEnough.SetActive(true);
            }
        }
        else
        {
            BuyButton.SetActive(false);
            NotEnough.SetActive(false);
            LockImage.SetActive(false);
            NextButton.SetActive(true);
        }
    }

    /// <summary>
    /// Update hides the left arrow at index 0, which keeps Bike-- from going negative.
    /// </summary>
    public void PreviousBike()
    {
        Destroy(GameObject.FindGameObjectWithTag("Player"));
        Bike--;
        Instantiate(Bikes[Bike], BikePosition.transform.position, BikePosition.transform.rotation);
        BikePriceTxt.text = BikePrice[Bike].ToString();
        StatisticBarImage.sprite = Statistics[Bike];
        PlayerPrefs.SetInt("VehicleSelected", Bike);

        if (VehicleLock[Bike] == 0)
        {
            LockImage.SetActive(true);
            NextButton.SetActive(false);
            if (PLayerTotalCoins >= BikePrice[Bike])
            {
                BuyButton.SetActive(true);
                NotEnough.SetActive(false);
            }
            else
            {
                BuyButton.SetActive(false);
                NotEnough.SetActive(true);
            }
        }
        else
        {
            BuyButton.SetActive(false);
            NotEnough.SetActive(false);
            LockImage.SetActive(false);
            NextButton.SetActive(true);
        }

    }

    void Update()
    {
        Time.timeScale = 1;
        // Player back button
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BackScene();
                // Leaving the scene skips the button updates for this frame.
                return;
            }
        }

        if (Bike == Bikes.Length - 1)
        {
            RightButton.SetActive(false);
        }
        else
        {
            RightButton.SetActive(true);
        }

        // Bike 0 needs no purchase, so its price text, stats and buttons are set here every frame
        // rather than in the browse methods.
        if (Bike == 0)
        {
            StatisticBarImage.sprite = Statistics[Bike];
            NextButton.SetActive(true);
            BikePriceTxt.text = "Free";
            BuyButton.SetActive(false);
            NotEnough.SetActive(false);
            LeftButton.SetActive(false);
            LockImage.SetActive(false);
        }
        else
        {
            LeftButton.SetActive(true);
        }
    }
    public void Buybtn()
    {
        BuyButton.SetActive(false);
        BuyPanel.SetActive(true);
    }
    /// <summary>
    /// Stores the bike index as its flag; any nonzero value reads as unlocked in the browse
    /// methods.
    /// </summary>
    public void Yesbtn()
    {
        if (Bike == 1)
        {
            PlayerPrefs.SetInt("Vehicle2", 1);
            VehicleLock[Bike] = 1;
        }
        if (Bike == 2)
        {
            PlayerPrefs.SetInt("Vehicle3", 2);
            VehicleLock[Bike] = 2;
        }
        if (Bike == 3)
        {
            PlayerPrefs.SetInt("Vehicle4", 3);
            VehicleLock[Bike] = 3;
        }

        if (Bike == 4)
        {
            PlayerPrefs.SetInt("Vehicle5", 4);
            VehicleLock[Bike] = 4;
        }

        // Deducts the price, e.g. 1000 coins and a price of 800 save 200.
        CoinsDedict();
        LockImage.SetActive(false);
        BuyButton.SetActive(false);
        NextButton.SetActive(true);
        BuyPanel.SetActive(false);
    }
    public void NoBtn()
    {
        BuyButton.SetActive(true);
        BuyPanel.SetActive(false);
    }
    /// <summary>
    /// Reads the saved value back so the cached total and the shown text match what was stored.
    /// </summary>
    void CoinsDedict()
    {
        CoinsUse = PLayerTotalCoins - BikePrice[Bike];
        PlayerPrefs.SetInt("Coins", CoinsUse);
        PLayerTotalCoins = PlayerPrefs.GetInt("Coins");
        PlayerCoins.text = PLayerTotalCoins.ToString();
    }
    /// <summary>
    /// Loads level selection after 2 s while the loading panel slides to x 0.
    /// </summary>
    public void Nextscene()
    {
        Loading.SetActive(true);
        LeanTween.moveX(Loading.GetComponent<RectTransform>(), 0f, 1f).setDelay(0.1f);
        StartCoroutine(LevelSelection());
    }

    IEnumerator LevelSelection()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("Level Selection");
        StopCoroutine(LevelSelection());
    }

    /// <summary>
    /// Returns to the main menu after 1.5 s, with the same loading slide.
    /// </summary>
    public void BackScene()
    {
        Loading.SetActive(true);
        LeanTween.moveX(Loading.GetComponent<RectTransform>(), 0f, 1f).setDelay(0.1f);
        StartCoroutine(LoadBackScene());
    }

    IEnumerator LoadBackScene()
    {
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Main Menu");
    }

}
