/*
 * Registers one builder per scene name with Host, which runs a builder inside Load and wakes the
 * built objects once every field is set, so each script's Awake already sees what the builder
 * assigned. Ui makes a RectTransform object with an optional Text, Label hangs an active text
 * under a panel, and OffScreen parks a panel where Program's OnScreen hides it. Bike and level
 * prefabs pass through Host.Prefab, so they leave the live scene and are reached only through the
 * script fields until instantiated. Ride stands in for the trigger events that no physics engine
 * raises here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the editor's part: builds each scene's objects with the values the scripts read, plain
/// values and blank sprites, and registers the builders with the host.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sizes the GameManager level arrays and the number of level buttons, so both scenes agree on
    /// 15 levels.
    /// </summary>
    public const int LevelCount = 15;

    public static void Register()
    {
        Host.Scenes["Splash"] = () => new GameObject("Splash").AddComponent<Splash>();
        Host.Scenes["Main Menu"] = () => new GameObject("Main Menu").AddComponent<MainMenu>().Loading = Loading();
        Host.Scenes["Vehicle Selection"] = VehicleScene;
        Host.Scenes["Level Selection"] = LevelScene;
        Host.Scenes["Game Play"] = RaceScene;
    }

    /// <summary>Sends the bike through a trigger as the physics engine does: enter, then exit.</summary>
    public static bool Ride(string name)
    {
        // Find returns only active objects, so a ring that CheckPoint has hidden can't be ridden
        // again and Ride returns false. Clones keep their children's names, so "Ring 1" is found
        // inside "Level 1(Clone)".
        GameObject gate = GameObject.Find(name);
        GameObject bike = GameObject.FindGameObjectWithTag("Player");
        if (gate == null || bike == null) return false;
        // Enter and exit arrive in the same call, with no frame in between.
        gate.SendMessage("OnTriggerEnter", bike.GetComponent<Collider>());
        gate.SendMessage("OnTriggerExit", bike.GetComponent<Collider>());
        return true;
    }

    static void VehicleScene()
    {
        var shop = new GameObject("Vehicle Selection").AddComponent<VehicleSelectiion>();
        shop.PlayerCoins = Label("Coins", null);
        shop.BikePriceTxt = Label("BikePrice", null);
        shop.RightButton = Ui("RightButton", ">", true);
        shop.LeftButton = Ui("LeftButton", "<", true);
        shop.NextButton = Ui("NextButton", "Next", true);
        // These four start inactive, and FindObjectsOfType skips inactive objects, so Show prints
        // none of them until something activates them.
        shop.BuyButton = Ui("BuyButton", "Buy");
        shop.NotEnough = Ui("NotEnough", "Not enough coins");
        shop.BuyPanel = Ui("BuyPanel", "Buy this bike? Yesbtn / NoBtn");
        shop.LockImage = Ui("LockImage", "Locked");
        shop.Loading = Loading();
        shop.StatisticBar = new GameObject("StatisticBar");
        shop.StatisticBar.AddComponent<Image>();
        shop.Statistics = new Sprite[5];
        // One blank sprite per bike, named "Statistics 1" to "Statistics 5".
        for (int i = 0; i < 5; i++) shop.Statistics[i] = new Sprite { name = "Statistics " + (i + 1) };
        shop.Bikes = Bikes();
        shop.BikePosition = new GameObject("BikePosition");
        // Indexed like Bikes(): "Bike 1" costs 0 and "Bike 5" costs 1500.
        shop.BikePrice = new[] { 0, 300, 600, 1000, 1500 };
        // All zeros, as a fresh lock table.
        shop.VehicleLock = new int[5];
    }

    static void LevelScene()
    {
        new GameObject("Level Selection").AddComponent<LevelSelection>().Loading = Loading();
        var buttons = new GameObject("Levels");
        buttons.AddComponent<LevelUnlock>();
        // Named after the click each one makes, so the host can tell a locked button.
        for (int i = 0; i < LevelCount; i++)
        {
            // For example, the typed command "Levels 3" finds the button "Levels 3" and calls a
            // public one-argument Levels method with 3; while interactable stays false, Press
            // prints "that button is locked" instead.
            var button = new GameObject("Levels " + i);
            button.transform.parent = buttons.transform;
            button.AddComponent<Button>().interactable = false;
        }
    }

    static void RaceScene()
    {
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.StartTimer = Label("StartTimer", Ui("TimerImage", null, true));
        // Both inactive and at y -700, so OnScreen hides the panel and the Timer label under it.
        game.TimerPanel = OffScreen(Ui("TimerPanel", null), 0, -700);
        game.timertxt = Label("Timer", game.TimerPanel);
        game.Controls = Ui("Controls", "Controls");
        game.Pausebutton = Ui("Pausebutton", "Pause");
        game.SkipBtn = Ui("SkipBtn", "Skip Level");
        game.LevelCompletePanel = OffScreen(Ui("LevelCompletePanel", "Level Complete"), 0, -700);
        game.TotalTimeTxt = Label("TotalTime", game.LevelCompletePanel);
        game.TimeLeftTxt = Label("TimeLeft", game.LevelCompletePanel);
        game.GetCoins = Label("GetCoins", game.LevelCompletePanel);
        game.GameOverPanel = OffScreen(Ui("GameOverPanel", "Game Over"), 0, -700);
        game.AlertPanel = OffScreen(Ui("AlertPanel", "Ride through every ring first"), 0, -700);
        // Inactive but at 0,0, so it is on screen as soon as it is activated.
        game.PausePanel = Ui("PausePanel", "Paused");
        game.Loading = Loading();
        game.BannerAd = Ui("BannerAd", "Banner ad");
        game.BannerAd1 = Ui("BannerAd1", "Banner ad");
        game.BannerAd2 = Ui("BannerAd2", "Banner ad");
        game.Arrow = new GameObject("Arrow");
        game.Arrow.SetActive(false);
        game.Bikes = Bikes();
        game.Level = new GameObject[LevelCount];
        game.LevelTime = new float[LevelCount];
        game.LevelPoints = new int[LevelCount];
        game.BikeSpawanPoint = new GameObject[LevelCount];
        game.RampSpawnPoint = new GameObject[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            // Rings "Ring 1".."Ring n" 30 m apart ahead of the spawn point, then the finish line.
            int rings = 2 + i % 3;
            var level = new GameObject("Level " + (i + 1));
            for (int r = 0; r <= rings; r++)
            {
                // The last pass (r == rings) makes the finish line.
                var gate = new GameObject(r < rings ? "Ring " + (r + 1) : "Finish");
                gate.transform.parent = level.transform;
                gate.transform.position = new Vector3(0, 0, 30 * (r + 1));
                gate.AddComponent<Collider>();
                if (r < rings)
                {
                    // The "Circle" tag is what CheckPoint searches for to find the next ring.
                    gate.tag = "Circle";
                    gate.AddComponent<CheckPoint>();
                }
                else gate.AddComponent<LevelComplete>();
            }
            // Removes the level and all its gates from the scene, so no ring can be found or
            // ridden before the level is instantiated.
            game.Level[i] = Host.Prefab(level);
            // Grows by 5 s a level: 60 for the first, 130 for the fifteenth.
            game.LevelTime[i] = 60 + 5 * i;
            // Equal to that level's ring count.
            game.LevelPoints[i] = rings;
            // Spawn points stay in the scene, 100 apart along x, each with its ramp point 5
            // further along z.
            game.BikeSpawanPoint[i] = new GameObject("BikeSpawanPoint " + i);
            game.BikeSpawanPoint[i].transform.position = new Vector3(100 * i, 0, 0);
            game.RampSpawnPoint[i] = new GameObject("RampSpawnPoint " + i);
            game.RampSpawnPoint[i].transform.position = new Vector3(100 * i, 0, 5);
        }
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<BikeCamera>();
        camera.AddComponent<StartCamAnimation>().Speed = 30;
    }

    /// <summary>The bike prefabs, the same in the shop and the race.</summary>
    static GameObject[] Bikes()
    {
        var bikes = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Each call makes new prefabs, and Prefab removes them, so
            // FindGameObjectWithTag("Player") finds only a spawned clone.
            var bike = new GameObject("Bike " + (i + 1)) { tag = "Player" };
            bike.AddComponent<Rigidbody>();
            bike.AddComponent<Collider>();
            bike.AddComponent<BikeControl>();
            bikes[i] = Host.Prefab(bike);
        }
        return bikes;
    }

    /// <summary>A UI object, with its label as a Text where it has one.</summary>
    static GameObject Ui(string name, string label, bool active = false)
    {
        var ui = new GameObject(name);
        // Replaces the plain Transform, which gives the object the anchoredPosition that OffScreen
        // and OnScreen use.
        ui.AddComponent<RectTransform>();
        if (label != null) ui.AddComponent<Text>().text = label;
        // Deactivated last; objects left inactive are skipped by Find and FindObjectsOfType.
        ui.SetActive(active);
        return ui;
    }

    static Text Label(string name, GameObject parent)
    {
        GameObject label = Ui(name, "", true);
        // A null parent leaves the label a root object.
        label.transform.parent = parent?.transform;
        return label.GetComponent<Text>();
    }

    /// <summary>A panel that waits off screen (1000 to the side or 700 below) and slides in.</summary>
    static GameObject OffScreen(GameObject panel, float x, float y)
    {
        // Needs the RectTransform that Ui adds; a plain GameObject has none here.
        panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return panel;
    }

    /// <summary>
    /// At x -1000 and inactive, so OnScreen hides it until it slides in.
    /// </summary>
    static GameObject Loading() => OffScreen(Ui("Loading", "Loading..."), -1000, 0);
}
