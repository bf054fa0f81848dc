/*
 * Builds each scene as a new list of objects for the engine to hold. Build starts an empty list in
 * the static scene field, fills it through Menu or Level, and returns it. Every object goes
 * through Put, which appends to that list, so Build has to run before any helper; each call starts
 * a new list and leaves an earlier scene's list as it was. Add and Row create named objects that
 * carry one behaviour, enabled or not, and return the behaviour so the script's fields can point
 * at it. Costs makes the price rows.
 */
using System.Collections.Generic;
using System.Linq;
using OnePF;
using UnityEngine;
using UnityEngine.UI;

// Builds the game's scenes as the engine would load them: the objects and field values the scripts
// use, and no art. Scene 0 is the menu, 1 to 5 the levels.
public static class Scenes
{
    public static readonly string[] names = { "Menu", "Level 1", "Level 2", "Level 3", "Level 4", "Level 5" };
    static List<GameObject> scene;

    public static List<GameObject> Build(int index)
    {
        scene = new List<GameObject>();
        // Every index other than 0 gives the same level objects, so levels 1 to 5 are told apart
        // only by the loaded index; Engine.Load turns away indexes outside names before it calls
        // here.
        if (index == 0)
        {
            Menu();
        }
        else
        {
            Level();
        }
        return scene;
    }

    static void Menu()
    {
        MainMenuScript menu = Add<MainMenuScript>("MainMenu");
        menu.loading = Add<Canvas>("Loading", false);
        menu.sureCanvas = Add<Canvas>("SureCanvas", false);
        menu.garageCanvas = Add<Canvas>("GarageCanvas");
        menu.shopCanvas = Add<Canvas>("ShopCanvas", false);
        menu.colorCanvas = Add<Canvas>("ColorCanvas");
        menu.levelsCanvas = Add<Canvas>("LevelsCanvas");
        menu.cashTXT = Add<Text>("Cash");
        menu.sureString = Add<Text>("SureText");
        menu.priceOfAll = Add<Text>("PriceOfAll");
        menu.priceOfTiny = Add<Text>("PriceOfTiny");
        menu.priceOfMedium = Add<Text>("PriceOfMedium");
        menu.priceOfLarge = Add<Text>("PriceOfLarge");
        menu.carButtons = Row<Button>("Car", 16);
        // The marks start disabled, and 16 matches the car buttons and prices, so each row index
        // is one car.
        menu.selectedCarImage = Row<Image>("CarMark", 16, false);
        menu.carUnlockText = Row<Text>("CarPrice", 16);
        // Prices rise by the step from zero: Costs(16, 1000) gives 0, 1000, up to 15000, so the
        // first car costs nothing.
        menu.carCost = Costs(16, 1000);
        menu.colorButtons = Row<Button>("Color", 12);
        menu.selectedColorImage = Row<Image>("ColorMark", 12, false);
        menu.colorUnlockText = Row<Text>("ColorPrice", 12);
        menu.colorCost = Costs(12, 300);
        menu.levelButtons = Row<Button>("Level", 5);
        menu.levelUnlockText = Row<Text>("LevelPrice", 5);
        menu.levelCost = Costs(5, 2000);
        menu.allAmount = 50000;
        menu.tinyAmount = 1000;
        menu.mediumAmount = 5000;
        menu.largeAmount = 20000;
        // Each slider starts at the field's default value of 0.
        foreach (string slider in new[] { "GraphicsSlider", "ChangeVolume", "SoundSlider", "ChangeCamera", "ChangeView" })
        {
            Add<Slider>(slider);
        }
        // The music script goes on the same object as the AudioSource, so its
        // GetComponent<AudioSource>() finds that one.
        Add<AudioSource>("Music").gameObject.AddComponent<MusicScript>();
        Add<OpenIABEventManager>("OpenIABEventManager");
    }

    static void Level()
    {
        GameScript game = Add<GameScript>("Level");
        game.pauseCanvas = Add<Canvas>("PauseCanvas", false);
        game.loadingCanvas = Add<Canvas>("Loading", false);
        game.tasksCanvas = Add<Canvas>("TasksCanvas", false);
        game.levelText = Add<Text>("LevelText");
        game.progressText = Add<Text>("ProgressText");
        game.sureText = Add<Text>("SureText");
        game.cashTXT = Add<Text>("Cash");
        game.pressedButton = new Color(1, 0.6f, 0);
        game.freeButton = new Color(1, 1, 1);
        game.reportScore = Add<Button>("Report").gameObject;
        // An inactive object is skipped by GameObject.Find and shown by the host as "inactive".
        game.reportScore.SetActive(false);
        // The prefabs are never added to the scene list, so FindGameObjectWithTag("CarGO") finds
        // no car until the level instantiates one.
        game.carPrefab = Enumerable.Range(0, 16).Select(Car).ToArray();
        game.startPosition = Put("StartPosition").transform;
        game.startPosition.position = new Vector3(0, 0.5f, 0);
        game.achievementsCodes = new[] { "achievement_scores_5000", "achievement_scores_50000", "achievement_signs_20", "achievement_bonuses_10" };
        game.achievementsReq = new[] { 5000, 50000, 20, 10 };
        game.achievementsDone = new bool[4];
        game.leaderboardCode = "leaderboard_drift_scores";
        Put("SlideScoresGO");
        Add<DriftScoreScript>("DriftScores");
        foreach (string button in new[] { "Left", "Right", "Throttle", "Brake", "Clutch", "Handbrake" })
        {
            Add<Image>(button);
        }
        Add<Button>("Resume");
        Add<SmoothFollow>("Camera");
        Add<AdScript>("Ads");
    }

    // A car prefab: outside the scene until the level places it.
    static GameObject Car(int index)
    {
        // SmoothFollow.GetTarget looks for this tag, and Instantiate copies it onto the clone.
        GameObject car = new GameObject("Car " + index) { tag = "CarGO" };
        car.AddComponent<Car>();
        return car;
    }

    static GameObject Put(string name)
    {
        GameObject o = new GameObject(name);
        scene.Add(o);
        return o;
    }

    static T Add<T>(string name, bool enabled = true) where T : Behaviour, new()
    {
        T part = Put(name).AddComponent<T>();
        part.enabled = enabled;
        return part;
    }

    /// <summary>
    /// Names are numbered from zero: Row&lt;Button&gt;("Level", 5) makes Level0 to Level4.
    /// </summary>
    static T[] Row<T>(string name, int count, bool enabled = true) where T : Behaviour, new() =>
        Enumerable.Range(0, count).Select(i => Add<T>(name + i, enabled)).ToArray();

    static int[] Costs(int count, int step) => Enumerable.Range(0, count).Select(i => i * step).ToArray();
}
