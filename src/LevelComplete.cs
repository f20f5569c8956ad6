/*
 * Finishing shows total and remaining time plus a coin reward, adds the coins to the saved total
 * and ends the race through GameManager. An unmet checkpoint count instead shows an alert that
 * slides away after 2 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Finish-line trigger. The level counts as complete only when the bike leaves the trigger while the
/// race runs, with CheckPoints equal to the level's required points.
/// </summary>
public class LevelComplete : MonoBehaviour {

    int CoinsPlayerGet;
    float TimeLeft;
    float TotalTime;
    int levelSelected;

    void Start()
    {
        Time.timeScale = 1;
        levelSelected = PlayerPrefs.GetInt("level");
        // Captured before the race starts, while Timer still holds the level's full time, provided
        // GameManager.Start has already filled it.
        TotalTime = GameManager.Instance.Timer;
    }

    void OnTriggerExit(Collider Player)
    {
        // Requiring GameStart makes the finish count once, since GameStop below clears it.
        if(Player.tag== "Player" && GameManager.Instance.GameStart)
        {
            if(GameManager.Instance.CheckPoints == GameManager.Instance.points)
            {
                GameManager.Instance.LevelCompletePanel.SetActive(true);
                LeanTween.moveY(GameManager.Instance.LevelCompletePanel.GetComponent<RectTransform>(), 0f, 1f).setDelay(0.1f);
                string minutes = ((int)TotalTime / 60).ToString();
                // Seconds are not zero-padded, so 65 s shows as 1:5.
                string seconds = ((int)TotalTime % 60).ToString();
                GameManager.Instance.TotalTimeTxt.text = minutes+":"+ seconds;

                TimeLeft = GameManager.Instance.Timer;
                string minutes2 = ((int)TimeLeft / 60).ToString();
                string seconds2 = ((int)TimeLeft % 60).ToString();
                GameManager.Instance.TimeLeftTxt.text = minutes2 + ":" + seconds2;

                int CoinWin = Coins(TimeLeft, TotalTime);
                GameManager.Instance.GetCoins.text = CoinWin.ToString();
                PlayerCoins(CoinWin);
                GameManager.Instance.NextLevelUnclock();
                GameManager.Instance.GameStop();
                // GameStop already toggled audio once, so this second toggle returns it to the
                // earlier level, e.g. 1 to 0.01 and back to 1.
                GameManager.Instance.GameAudio();
                GameManager.Instance.BannerAd.SetActive(true);
                AddsCalling.RewardedVideo();
                GameManager.Instance.SkipBtn.SetActive(false);
                GoogleAnalyticsV4.instance.LogScreen("Complete Level" + (levelSelected + 1));
            }
            else
            {
                GameManager.Instance.AlertPanel.SetActive(true);
                LeanTween.moveY(GameManager.Instance.AlertPanel.GetComponent<RectTransform>(), 0f, 1f).setDelay(0.1f);
                Invoke("AlertCancel", 2f);
            }
        }
    }

    void AlertCancel()
    {
        LeanTween.moveY(GameManager.Instance.AlertPanel.GetComponent<RectTransform>(), -700f, 1f).setDelay(0.1f);
    }


    /// <summary>
    /// Rewards by share of time left: with 120 s total, 90 left is 75% and gives 300, 70 left is
    /// 58% and gives 200, and 30 left is 25% and gives 100.
    /// </summary>
    int Coins(float left, float Total)
    {

        float Percentage = (left / Total) * 100;
        print(Percentage);
        if (Percentage > 70)
        {
            CoinsPlayerGet = 300;
        }
        else if (Percentage > 50 && Percentage < 70)
        {
            CoinsPlayerGet = 200;
        }
        else if (Percentage < 50)
        {
            CoinsPlayerGet = 100;
        }
        return CoinsPlayerGet;
    }


    /// <summary>
    /// Adds to the saved Coins total, which reads as 0 while the key is absent.
    /// </summary>
    void PlayerCoins(int Coin)
    {
        int PlayerTotalCoins = PlayerPrefs.GetInt("Coins");
        PlayerPrefs.SetInt("Coins", PlayerTotalCoins + Coin);
    }
}
