/*
 * Drives the game headlessly through Host, loading scenes and stepping fixed 1/60 s frames, then
 * checks scene names, UI active flags, PlayerPrefs, text and transforms. The constructor resets
 * the shared saved data, time, volume, platform and input before each test. The helpers build on
 * one another. Load runs the first frame, Race adds the countdown, Finish rides every ring and the
 * finish, and Back presses and releases Escape. V converts Unity vectors to System.Numerics ones
 * so tests can use Length and Dot.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using N = System.Numerics;

// The engine stand-in's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, then the rules they rest on. Each loads the real scenes
/// through example/'s builders and steps frames through the host, as the game runs.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Runs once before the first test, so the scene builders are registered with Host before any
    /// Host.Load call.
    /// </summary>
    static GameTests() => Scenes.Register();

    /// <summary>
    /// xUnit makes a new instance for every test, so this reset runs before each one. Every test
    /// then starts with no saved coins, unlocks or level, normal time and volume, a desktop
    /// platform and no keys, axes, touches or tilt.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        // A non-Android platform gives the bike simple controls, and Back on the main menu does
        // not quit; tests that need Android set it themselves.
        Host.Platform = RuntimePlatform.LinuxPlayer;
        Host.Keys.Clear();
        Host.Axes.Clear();
        Host.TouchCount = 0;
        Host.Acceleration = default;
        Host.Quit = false;
    }

    static void Run(float seconds)
    {
        // Turns seconds into a frame count, rounding rather than truncating so a float product
        // just under a whole number still gives the intended count. For example, 1.9 gives 114
        // frames, 0.45 gives 27 and 1/60f gives 1.
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Host.Step(1 / 60f);
    }

    // Loads a scene and runs its first frame, where Start runs.
    static T Load<T>(string scene) where T : Component
    {
        Host.Load(scene);
        Run(1 / 60f);
        // Returns the first such component found; Load<Component> is used only to load the scene
        // and run its first frame.
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static GameManager Race(int level, float afterGo = 0.2f)
    {
        // The game scene reads this key to pick the spawn point and level prefab.
        PlayerPrefs.SetInt("level", level);
        Load<GameManager>("Game Play");
        // 3.6 seconds covers the 3-2-1 count and the "Go" display until control is handed over, as
        // the race start test shows at 3.0 and 3.7 seconds; afterGo is extra riding time counted
        // against the level timer.
        Run(3.6f + afterGo);
        return GameManager.Instance;
    }

    // Races the level, rides through every ring after the given seconds, then leaves the finish.
    static GameManager Finish(int level, float riding = 0.2f)
    {
        GameManager game = Race(level, riding);
        // Rings are named from 1 to game.points, and each Ride must find its ring, so a missing
        // ring fails here rather than at the finish.
        for (int ring = 1; ring <= game.points; ring++) Assert.True(Scenes.Ride("Ring " + ring));
        Scenes.Ride("Finish");
        return game;
    }

    // Holds the back key for the given seconds, then runs a frame with it released.
    static void Back(float seconds)
    {
        // The frame run after release lets the next Back count as a fresh press instead of a key
        // still held down.
        Host.Keys.Add(KeyCode.Escape);
        Run(seconds);
        Host.Keys.Clear();
        Run(1 / 60f);
    }

    /// <summary>
    /// The spawned bike carries the Player tag, so this finds the current clone after a bike swap
    /// or reload.
    /// </summary>
    static Transform Bike => GameObject.FindGameObjectWithTag("Player").transform;

    /// <summary>
    /// Reads only the object's own active flag, not whether its parents are active.
    /// </summary>
    static bool Shown(GameObject ui) => ui.activeSelf;

    /// <summary>
    /// Relies on the implicit conversion from Unity's Vector3 to the numerics Vector3.
    /// </summary>
    static N.Vector3 V(Vector3 v) => v;

    [Fact]
    public void Start_KeepsTheScreenAwakeAndOpensTheMainMenuHalfASecondLater()
    {
        // Loads without Load's extra frame so timing counts from frame zero: 27 frames (0.45 s)
        // still show the splash, and 33 frames (0.55 s) show the menu.
        Host.Load("Splash");
        Run(0.45f);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal("Splash", Host.Scene);
        Run(0.1f);
        Assert.Equal("Main Menu", Host.Scene);
    }

    [Fact]
    public void MainMenu_PlaySlidesTheLoadingPanelInAndOpensTheShopTwoSecondsLater_BackQuitsOnAndroid()
    {
        MainMenu menu = Load<MainMenu>("Main Menu");
        // At 1.9 s the loading panel's x is 0, so it has slid fully in; the shop opens between 1.9
        // and 2.1 s.
        menu.Play();
        Run(1.9f);
        Assert.Equal(0, menu.Loading.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal("Main Menu", Host.Scene);
        Run(0.2f);
        Assert.Equal("Vehicle Selection", Host.Scene);

        Load<MainMenu>("Main Menu");
        // Escape stays held across the platform switch, so the quit comes from the key being down
        // on Android, not from a new press.
        Host.Keys.Add(KeyCode.Escape);
        Run(0.1f);
        Assert.False(Host.Quit);
        Host.Platform = RuntimePlatform.Android;
        Run(0.1f);
        Assert.True(Host.Quit);
    }

    [Fact]
    public void StoreLinks_OpenTheDevelopersPageAndTheGamesPage()
    {
        MainMenu menu = Load<MainMenu>("Main Menu");
        // Captures what the host writes to the console when a URL is opened. The writer is
        // restored before the assert so a failing comparison still leaves Console.Out as it was.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        menu.MG();
        menu.Rate();
        Console.SetOut(console);
        Assert.Equal("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio\n" +
            "OpenURL https://play.google.com/store/apps/details?id=com.examplestudio.StuntBikeRacing\n", output.ToString());
    }

    [Fact]
    public void ChooseABike_ShowsPriceStatisticsAndLockAndBuyOnlyWhenTheCoinsSuffice()
    {
        // With 400 coins, bike 1 is free, bike 2 costs 300 and so shows Buy, and bike 3 costs more
        // and shows Not Enough; five bikes span indexes 0 to 4.
        PlayerPrefs.SetInt("Coins", 400);
        VehicleSelectiion shop = Load<VehicleSelectiion>("Vehicle Selection");
        Assert.Equal("400", shop.PlayerCoins.text);
        Assert.Equal("Free", shop.BikePriceTxt.text);
        Assert.True(Shown(shop.NextButton) && Shown(shop.RightButton));
        Assert.False(Shown(shop.LockImage) || Shown(shop.LeftButton) || Shown(shop.BuyButton));

        shop.NextBike();
        // Button states change at once, but the frame lets the newly spawned bike clone be the one
        // that the Player tag finds.
        Run(1 / 60f);
        Assert.Equal("300", shop.BikePriceTxt.text);
        Assert.Same(shop.Statistics[1], shop.StatisticBar.GetComponent<Image>().sprite);
        Assert.True(Shown(shop.LockImage) && Shown(shop.BuyButton) && Shown(shop.LeftButton));
        Assert.False(Shown(shop.NotEnough) || Shown(shop.NextButton));
        // The selection is saved while browsing, even for a bike that is still locked.
        Assert.Equal(1, PlayerPrefs.GetInt("VehicleSelected"));
        Assert.Equal("Bike 2(Clone)", Bike.gameObject.name);

        shop.NextBike();
        Assert.True(Shown(shop.NotEnough));
        Assert.False(Shown(shop.BuyButton));

        shop.NextBike();
        shop.NextBike();
        Run(1 / 60f);
        Assert.False(Shown(shop.RightButton));
        Assert.Equal(4, PlayerPrefs.GetInt("VehicleSelected"));

        // Four steps back from index 4 return to the free first bike, where the left button hides.
        for (int i = 0; i < 4; i++) shop.PreviousBike();
        Run(1 / 60f);
        Assert.Equal("Free", shop.BikePriceTxt.text);
        Assert.False(Shown(shop.LeftButton));
        Assert.Equal(0, PlayerPrefs.GetInt("VehicleSelected"));
        Assert.Equal("Bike 1(Clone)", Bike.gameObject.name);
    }

    [Fact]
    public void BuyABike_NoGoesBackToBuy_YesMarksItOwnedAndTakesThePrice()
    {
        PlayerPrefs.SetInt("Coins", 1000);
        VehicleSelectiion shop = Load<VehicleSelectiion>("Vehicle Selection");
        shop.NextBike();
        // Buy opens a confirm panel, and No hides it and brings the Buy button back without
        // spending anything.
        shop.Buybtn();
        Assert.True(Shown(shop.BuyPanel));
        shop.NoBtn();
        Assert.True(Shown(shop.BuyButton));
        Assert.False(Shown(shop.BuyPanel));

        shop.Buybtn();
        shop.Yesbtn();
        // The owned flag is keyed by the 1-based bike number, so index 1 sets Vehicle2. The price
        // of 300 leaves 1000 − 300 = 700 coins.
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle2"));
        Assert.Equal(700, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("700", shop.PlayerCoins.text);
        Assert.True(Shown(shop.NextButton));
        Assert.False(Shown(shop.LockImage) || Shown(shop.BuyPanel));

        // Owned from then on, in a later visit too.
        shop = Load<VehicleSelectiion>("Vehicle Selection");
        // The reloaded shop reads Vehicle2 from saved data, so the second bike shows as owned.
        shop.NextBike();
        Assert.True(Shown(shop.NextButton));
        Assert.False(Shown(shop.LockImage));
    }

    [Fact]
    public void LeaveTheShop_NextToLevelsAfterTwoSeconds_BackToTheMenuAfterOneAndAHalf()
    {
        // Next switches scenes between 1.9 and 2.1 s; Back switches between 1.4 and 1.6 s.
        Load<VehicleSelectiion>("Vehicle Selection").Nextscene();
        Run(1.9f);
        Assert.Equal("Vehicle Selection", Host.Scene);
        Run(0.2f);
        Assert.Equal("Level Selection", Host.Scene);

        Load<VehicleSelectiion>("Vehicle Selection").BackScene();
        Run(1.4f);
        Assert.Equal("Vehicle Selection", Host.Scene);
        Run(0.2f);
        Assert.Equal("Main Menu", Host.Scene);
    }

    [Fact]
    public void ChooseALevel_OnlyUnlockedButtonsWork_ALevelStartsTheRace_BackGoesToTheShop()
    {
        // An unlock value of 2 enables buttons 0 to 2. The loop assumes FindObjectsOfType returns
        // the buttons in level order.
        PlayerPrefs.SetInt("levelUnclock", 2);
        LevelSelection levels = Load<LevelSelection>("Level Selection");
        Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>();
        Assert.Equal(Scenes.LevelCount, buttons.Length);
        for (int i = 0; i < buttons.Length; i++) Assert.Equal(i <= 2, buttons[i].interactable);

        // The chosen level is saved at once, while the Game Play load waits about two seconds.
        levels.Levels(2);
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Run(1.9f);
        Assert.Equal("Level Selection", Host.Scene);
        Run(0.2f);
        Assert.Equal("Game Play", Host.Scene);

        Load<LevelSelection>("Level Selection").BackScene();
        Run(1.6f);
        Assert.Equal("Vehicle Selection", Host.Scene);
    }

    [Fact]
    public void RaceStart_CountsDownThenSpawnsAtTheLevelsPointsAndHandsOverControl()
    {
        // Level 3 uses spawn point index 3 and the "Level 4" prefab, and vehicle 2 spawns "Bike
        // 3", so indexes are 0-based and names are 1-based.
        PlayerPrefs.SetInt("level", 3);
        PlayerPrefs.SetInt("VehicleSelected", 2);
        GameManager game = Load<GameManager>("Game Play");
        Assert.Equal("3", game.StartTimer.text);
        Assert.Equal("Bike 3(Clone)", Bike.gameObject.name);
        Assert.Equal(game.BikeSpawanPoint[3].transform.position, Bike.position);
        Assert.Equal(game.RampSpawnPoint[3].transform.position, GameObject.Find("Level 4(Clone)").transform.position);
        Assert.Same(Bike, UnityEngine.Object.FindObjectOfType<BikeCamera>().target);

        Run(1.0f);
        Assert.Equal("2", game.StartTimer.text);
        Run(1.0f);
        Assert.Equal("1", game.StartTimer.text);
        Run(1.0f);
        Assert.Equal("Go..!!!", game.StartTimer.text);
        // "Go" shows at 3.0 s, but the bike stays inert until after 3.7 s, when the text hides and
        // the HUD appears.
        Assert.False(Bike.GetComponent<BikeControl>().activeControl);
        Run(0.7f);
        Assert.False(game.StartTimer.enabled);
        Assert.True(Shown(game.TimerPanel) && Shown(game.Controls) && Shown(game.Arrow) && Shown(game.Pausebutton) && Shown(game.SkipBtn));
        Assert.True(Bike.GetComponent<BikeControl>().activeControl);
        Assert.Equal(ControlMode.simple, Bike.GetComponent<BikeControl>().controlMode);
    }

    [Fact]
    public void Ride_ThrottleAndSteeringMoveTheBikeOnlyWhileInControl_CameraBehind_ArrowOnTheRing()
    {
        // Input is set before loading, so it is held through the countdown; the bike must not move
        // during it.
        Host.Axes["Vertical"] = 1;
        Host.Axes["Horizontal"] = 0.5f;
        PlayerPrefs.SetInt("level", 1);
        Load<GameManager>("Game Play");
        Vector3 start = Bike.position;
        Run(3f);
        Assert.Equal(start, Bike.position);

        Run(1.5f);
        N.Vector3 moved = V(Bike.position) - V(start);
        // After 1.5 s of throttle the bike has travelled over 5 units, and the positive horizontal
        // axis turned it toward +x.
        Assert.True(moved.Length() > 5);
        Assert.True(Bike.forward.x > 0.1f);
        Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        // The camera trails more than 4 units behind the bike along its heading, sits above it,
        // and faces it within about 8 degrees (cos 0.99).
        Assert.True(N.Vector3.Dot(V(Bike.position) - V(camera.position), Bike.forward) > 4);
        Assert.True(camera.position.y > Bike.position.y);
        Assert.True(N.Vector3.Dot(N.Vector3.Normalize(V(Bike.position) - V(camera.position)), camera.forward) > 0.99f);
        Transform arrow = GameManager.Instance.Arrow.transform;
        N.Vector3 toRing = N.Vector3.Normalize(V(GameObject.Find("Ring 1").transform.position) - V(arrow.position));
        // The arrow faces the first ring within about 2.6 degrees (cos 0.999).
        Assert.True(N.Vector3.Dot(toRing, arrow.forward) > 0.999f);

        GameManager.Instance.GameStop();
        Vector3 stopped = Bike.position;
        Run(1f);
        Assert.Equal(stopped, Bike.position);
    }

    [Fact]
    public void TimeUp_TimerCountsDownRedUnderTenThenHaltsTheBikeAndShowsGameOver()
    {
        Host.Axes["Vertical"] = 1;
        // Level 5 with throttle held: about 1.2 s after Go the timer reads 1:23 or 1:24. The timer
        // is minutes:seconds with unpadded seconds, as "0:0" shows.
        GameManager game = Race(5);
        Run(1f);
        Assert.Matches("^1:2[34]$", game.timertxt.text);
        Assert.NotEqual(Color.red, game.timertxt.color);
        Run(75f);
        // After 75 more seconds fewer than ten remain, so the text is red.
        Assert.Equal(Color.red, game.timertxt.color);
        Assert.Matches("^0:[0-9]$", game.timertxt.text);

        Run(10f);
        Assert.Equal("0:0", game.timertxt.text);
        // When time runs out the bike is stopped, the race HUD hides, and the game over panel sits
        // at y = 0 with a banner.
        Assert.Equal(Vector3.zero, Bike.GetComponent<Rigidbody>().velocity);
        Assert.False(Shown(game.Controls) || Shown(game.TimerPanel) || Shown(game.Arrow) || Shown(game.Pausebutton) || Shown(game.SkipBtn));
        Assert.True(Shown(game.GameOverPanel) && Shown(game.BannerAd));
        Assert.Equal(0, game.GameOverPanel.GetComponent<RectTransform>().anchoredPosition.y);

        Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        Vector3 before = camera.position;
        float distance = (V(before) - V(Bike.position)).Length();
        Run(1f);
        // After game over the camera keeps moving while staying the same distance from the bike
        // (to 3 decimals), so it circles rather than following.
        Assert.NotEqual(before, camera.position);
        Assert.Equal(distance, (V(camera.position) - V(Bike.position)).Length(), 3);
    }

    [Fact]
    public void RingsAndFinish_EachRingCountsOnce_TheFinishPaysAndUnlocksTheNextLevel()
    {
        GameManager game = Race(0);
        // The arrow targets the lowest remaining ring. A ridden ring is destroyed and the target
        // moves on, so riding it again finds nothing and the count stays at 1.
        Assert.Same(GameObject.Find("Ring 1").transform, game.ArrowTarget);
        Scenes.Ride("Ring 1");
        Assert.Equal(1, game.CheckPoints);
        Assert.Null(GameObject.Find("Ring 1"));
        Assert.Same(GameObject.Find("Ring 2").transform, game.ArrowTarget);
        Assert.False(Scenes.Ride("Ring 1"));
        Assert.Equal(1, game.CheckPoints);

        Scenes.Ride("Ring 2");
        Scenes.Ride("Finish");
        Assert.True(Shown(game.LevelCompletePanel));
        // Level 0 gives 60 s: 1:0 total, 0.2 s ridden leaves 0:59, and 300 coins are paid with
        // unlocks raised from 0 to 1.
        Assert.Equal("1:0", game.TotalTimeTxt.text);
        Assert.Equal("0:59", game.TimeLeftTxt.text);
        Assert.Equal("300", game.GetCoins.text);
        Assert.Equal(300, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("levelUnclock"));
        Assert.True(game.CamAnim);
    }

    [Theory]
    [InlineData(25f, 200)]
    [InlineData(35f, 100)]
    public void Coins_TwoHundredOverHalfTheTimeLeft_OneHundredUnder(float riding, int coins)
    {
        PlayerPrefs.SetInt("Coins", 50);
        // With 60 s, riding 25 s leaves 35, over half, for 200 coins; riding 35 s leaves 25 for
        // 100. Both add to the starting 50.
        GameManager game = Finish(0, riding);
        Assert.Equal(coins.ToString(), game.GetCoins.text);
        Assert.Equal(50 + coins, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void Finish_WithARingMissed_AlertSlidesInAndOut_NoCoinsNothingUnlocked()
    {
        GameManager game = Race(0);
        Scenes.Ride("Ring 1");
        // Ring 2 is skipped. The alert slides to y = 0 within 1.2 s and back to −700 by 3.2 s, and
        // the race keeps going.
        Scenes.Ride("Finish");
        RectTransform alert = game.AlertPanel.GetComponent<RectTransform>();
        Run(1.2f);
        Assert.Equal(0, alert.anchoredPosition.y);
        Run(2f);
        Assert.Equal(-700, alert.anchoredPosition.y);
        Assert.False(Shown(game.LevelCompletePanel));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelUnclock"));
        Assert.True(game.GameStart);
    }

    [Theory]
    [InlineData(2, 5)]
    [InlineData(14, 14)]
    public void Finish_BelowTheHighestUnlockedOrOnTheLastLevel_LeavesTheUnlockAsItIs(int level, int unlocked)
    {
        // Finishing level 2 with 5 unlocked, or the last level 14 with 14 unlocked, leaves the
        // unlock unchanged.
        PlayerPrefs.SetInt("levelUnclock", unlocked);
        Assert.True(Shown(Finish(level).LevelCompletePanel));
        Assert.Equal(unlocked, PlayerPrefs.GetInt("levelUnclock"));
    }

    [Fact]
    public void PauseAndResume_SlowTimeHideControlsShowAdsToggleAudio_ThenUndoEach()
    {
        GameManager game = Race(0);
        game.PauseGame();
        // Pause slows time to 0.001 rather than zero and drops the volume to 0.01; Resume sets
        // both back to 1.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.False(Shown(game.Controls) || Shown(game.Pausebutton) || Shown(game.SkipBtn));
        Assert.True(Shown(game.PausePanel) && Shown(game.BannerAd1) && Shown(game.BannerAd2));
        Assert.Equal(0.01f, AudioListener.volume);

        game.ResumeGame();
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown(game.Controls) && Shown(game.Pausebutton) && Shown(game.SkipBtn));
        Assert.False(Shown(game.PausePanel) || Shown(game.BannerAd1) || Shown(game.BannerAd2));
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void AfterARace_MenuRetryAndNextLevelLoadAfterTwoSeconds_SkipMovesOnAtOnce()
    {
        // SceneLoading 1 goes to the menu, 2 retries the same level, and 3 saves level + 1 and
        // reloads. The loading panel shows at once, and the load follows after about two seconds.
        Race(3).SceneLoading(1);
        Assert.True(Shown(GameManager.Instance.Loading));
        Run(1.9f);
        Assert.Equal("Game Play", Host.Scene);
        Run(0.2f);
        Assert.Equal("Main Menu", Host.Scene);

        Race(3).SceneLoading(2);
        Run(2.1f);
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Assert.NotNull(GameObject.Find("Level 4(Clone)"));

        Race(3).SceneLoading(3);
        Run(2.1f);
        Assert.Equal(4, PlayerPrefs.GetInt("level"));
        Assert.Equal("Game Play", Host.Scene);

        // Skip saves the next level and reloads within two frames, without the two-second wait.
        Race(3).SkipLevel();
        Run(2 / 60f);
        Assert.Equal(4, PlayerPrefs.GetInt("level"));
        Assert.NotNull(GameObject.Find("Level 5(Clone)"));
    }

    [Fact]
    public void AfterTheLastLevel_NextAndSkipGoToLevelSelection()
    {
        // On the last level, Next and Skip go to Level Selection and leave the saved level at 14.
        Race(14).SceneLoading(3);
        Run(2.1f);
        Assert.Equal("Level Selection", Host.Scene);
        Assert.Equal(14, PlayerPrefs.GetInt("level"));

        Race(14).SkipLevel();
        Run(1 / 60f);
        Assert.Equal("Level Selection", Host.Scene);
    }

    [Fact]
    public void Android_TouchControlsInTheRace_BackKeyLeavesTheShopAndLevelsAndPausesTheRace()
    {
        Host.Platform = RuntimePlatform.Android;
        GameManager game = Race(0);
        BikeControl control = Bike.GetComponent<BikeControl>();
        // On Android the bike uses touch mode, so the keyboard's vertical axis leaves it at its
        // spawn point. A single touch drives it, and sideways tilt steers it.
        Assert.Equal(ControlMode.touch, control.controlMode);
        Host.Axes["Vertical"] = 1;
        Run(1f);
        Assert.Equal(Vector3.zero, Bike.position);
        Host.TouchCount = 1;
        Host.Acceleration = new Vector3(0.5f, 0, 0);
        Run(1f);
        Assert.True(Bike.position.z > 5 && Bike.forward.x > 0.1f);

        // Held for half a second, then pressed again while paused: one pause, audio toggled once.
        Back(0.5f);
        Back(1 / 60f);
        Assert.True(Shown(game.PausePanel));
        Assert.Equal(0.01f, AudioListener.volume);
        game.ResumeGame();
        // After GameStop, Back no longer opens the pause panel.
        game.GameStop();
        Back(1 / 60f);
        Assert.False(Shown(game.PausePanel));

        foreach ((string scene, string back) in new[] { ("Vehicle Selection", "Main Menu"), ("Level Selection", "Vehicle Selection") })
        {
            // Escape is held only through the scene's first frame, which is enough for the shop
            // and level screens to go back within 1.6 s.
            Host.Keys.Add(KeyCode.Escape);
            Load<Component>(scene);
            Host.Keys.Clear();
            Run(1.6f);
            Assert.Equal(back, Host.Scene);
        }
    }
}
