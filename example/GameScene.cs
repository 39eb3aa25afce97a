/*
 * Start registers a builder delegate per scene name and then loads Main, so each scene's objects
 * are created only when it loads. BuildMain makes the managers and the LevelData list that names
 * the layout scenes. It builds the traffic and player car prefabs, and the canvas with its start,
 * game and tutorial screens. It writes each component's serialized fields by name through Set and
 * wires button clicks by method name through Wire. BuildLayout places two car generators, end
 * triggers and a recycling cube around a launch point, for a given lane count. The helpers in the
 * last region create the objects the builders wire together.
 */
using System;
using System.Reflection;
using BELROREN;
using StandIn;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's main scene, its prefabs and its layout scenes hold, with the
/// game's own components and their serialized fields set as the scene files would. Art and sound
/// are blank placeholders: named clips, empty sprites, and a text on each icon.
/// </summary>
public static class GameScene
{
    public const string MAIN = "Main";
    /// <summary>
    /// No Level built in BuildMain names this layout; the four LevelData objects use the other four
    /// registered names, while this one still gets a two-lane builder in Start.
    /// </summary>
    public const string FIRST_LAYOUT = "World_1_Level_1___1x1_model";

    /// <summary>
    /// Layer indices used as bit positions: the cars' front masks are 1 &lt;&lt; 8 | 1 &lt;&lt; 9 =
    /// 256 | 512 = 768, so objects on either layer are detected.
    /// </summary>
    public const int CAR_LAYER = 8;
    public const int CRASHED_LAYER = 9;

    /// <summary>
    /// Registers the scenes and loads the main one.
    /// </summary>
    public static void Start()
    {
        // Each name maps to a delegate, so nothing is built here; the lambdas fix the lane count
        // each layout gets, two or three.
        Host.RegisterScene(MAIN, BuildMain);
        Host.RegisterScene(FIRST_LAYOUT, () => BuildLayout(2));
        Host.RegisterScene("World_1_Level_2", () => BuildLayout(2));
        Host.RegisterScene("World_1_Level_3", () => BuildLayout(3));
        Host.RegisterScene("World_2_Level_1", () => BuildLayout(3));
        Host.RegisterScene("World_2_Level_2", () => BuildLayout(2));
        // Comes after every registration, so all six names have builders before the first load.
        SceneManager.LoadScene(MAIN);
    }

    #region Main scene
    private static void BuildMain()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        // The MainCamera tag is what Camera.main looks up.
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        GameCamera gameCamera = cameraObject.AddComponent<GameCamera>();
        // Curve makes a two-key curve: (0, 0) to (1, 1) is a straight ramp for m_curve and
        // m_zoomOutCurve, while m_zoomInCurve climbs only to 0.3 at time 1.
        Set(gameCamera, "m_curve", Curve(0, 0, 1, 1));
        Set(gameCamera, "m_speed", 60f);
        Set(gameCamera, "m_zoomInCurve", Curve(0, 0, 1, 0.3f));
        Set(gameCamera, "m_zoomOutCurve", Curve(0, 0, 1, 1));

        XPManager xpManager = new GameObject("XPManager").AddComponent<XPManager>();
        Set(xpManager, "m_saveBetweenBoots", true);
        // No line here adds XP; it is looked up on the XPManager's object right after
        // AddComponent. The five thresholds rise from 200 to 15000.
        Set(xpManager.GetComponent<XP>(), "m_xpPerLevel", new[] { 200, 800, 2500, 6000, 15000 });

        new GameObject("Bank").AddComponent<Bank>();
        BuildSound();
        new GameObject("Analytics").AddComponent<Analytics>();

        // Order matters: Weighted gives index 0, the sedan, weight 3 and index 1, the truck,
        // weight 1. The third argument is the body length, 4.4 or 6, which sizes the collider and
        // places the Front marker.
        Car[] east = { TrafficCar("Sedan", 90, 4.4f), TrafficCar("Truck", 90, 6) };
        Car[] west = { TrafficCar("SedanWest", -90, 4.4f), TrafficCar("TruckWest", -90, 6) };
        LevelManager levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        // Two worlds of two levels each; every Level names a registered layout scene and a spawn
        // delay range, and all four share the same four car prefabs.
        Set(levelManager, "m_worlds", new[]
        {
            World(Level("World_1_Level_2", east, west, 0.25f, 0.5f), Level("World_1_Level_3", east, west, 0.3f, 0.6f)),
            World(Level("World_2_Level_1", east, west, 0.2f, 0.4f), Level("World_2_Level_2", east, west, 0.2f, 0.35f)),
        });

        CarManager carManager = new GameObject("CarManager").AddComponent<CarManager>();
        Set(carManager, "m_carPlayerModel", new[] { PlayerCar("PlayerCar1"), PlayerCar("PlayerCar2"), PlayerCar("PlayerCar3") });
        Set(carManager, "m_carContainer", new GameObject("Cars").transform);
        // carEntranceCurve is assigned directly, unlike the fields written by name through Set.
        carManager.carEntranceCurve = Curve(0, 0, 1, 1);

        MapLoader mapLoader = new GameObject("MapLoader").AddComponent<MapLoader>();
        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();

        // The canvas is 1080 by 1920, a portrait layout, and every screen built below is its
        // child.
        GameObject canvasObject = new GameObject("Canvas", typeof(RectTransform));
        ((RectTransform)canvasObject.transform).sizeDelta = new Vector2(1080, 1920);
        // Canvas is assigned before the screens are built. The start screen builder also receives
        // the GameManager, so its Help button can be wired to it.
        gameManager.Canvas = canvasObject.AddComponent<Canvas>();
        Set(gameManager, "m_startScreen", BuildStartScreen(canvasObject.transform, gameManager));
        Set(gameManager, "m_gameScreen", BuildGameScreen(canvasObject.transform));
        Set(gameManager, "m_tutorialScreen", BuildTutorial(canvasObject.transform));
        Set(gameManager, "m_scoreModel", ScoreModel());
        Set(gameManager, "m_mapLoader", mapLoader);
        // Registers the prefabs that are looked up by resource path rather than held in a field.
        BuildResources();
    }

    private static void BuildSound()
    {
        GameObject soundObject = new GameObject("SoundManager");
        // Three AudioSources sit on the manager object itself, and a fourth, on the Music child,
        // becomes m_musicSource.
        for (int i = 0; i < 3; i++)
        {
            soundObject.AddComponent<AudioSource>();
        }
        SoundManager soundManager = soundObject.AddComponent<SoundManager>();
        Set(soundManager, "m_musicSource", Child("Music", soundObject.transform).AddComponent<AudioSource>());
        Set(soundManager, "m_stopMusicOnMute", true);

        SoundList soundList = new GameObject("SoundList").AddComponent<SoundList>();
        // Reflection fills every instance AudioClip field, private ones too, with a clip named
        // after the field. An AudioClip[] field gets two clips, so a field named x holds x1 and
        // x2. Fields of other types keep their values.
        foreach (FieldInfo field in typeof(SoundList).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(soundList, new AudioClip { name = field.Name });
            }
            else if (field.FieldType == typeof(AudioClip[]))
            {
                field.SetValue(soundList, new[] { new AudioClip { name = field.Name + "1" }, new AudioClip { name = field.Name + "2" } });
            }
        }
    }

    private static StartScreen BuildStartScreen(Transform canvas, GameManager gameManager)
    {
        GameObject screen = Child("StartScreen", canvas);
        StartScreen startScreen = screen.AddComponent<StartScreen>();
        // Animator takes name, length pairs: Intro 1 s, FromGame 0.5 s and idle 1 s.
        Animator(screen, "Intro", 1, "FromGame", 0.5f, "idle", 1);
        Set(startScreen, "m_best", Label("Best", screen.transform));
        Set(startScreen, "m_tapToCrashButton", MakeButton("TapToCrashButton", screen.transform, startScreen, "StartPressed"));
        Set(startScreen, "m_tapToCrashText", Label("TapToCrashText", screen.transform, "TAP TO CRASH").gameObject);
        // The collection button is wired but not stored; only the badge and the collection panel
        // are kept.
        MakeButton("CollectionButton", screen.transform, startScreen, "OnCollectionPressed");
        Set(startScreen, "m_collectionNewBadge", Label("CollectionNewBadge", screen.transform, "NEW").gameObject);

        // The collection panel is a child of the start screen, so hiding the start screen hides it
        // too.
        GameObject collection = Child("CollectionScreen", screen.transform);
        foreach (string item in new[] { "Sedan", "Truck", "Bus" })
        {
            CollectionItem collectionItem = Child("Item" + item, collection.transform).AddComponent<CollectionItem>();
            // m_trackItem is a plain string, one per item name, and the icon Image sits on the
            // item object itself.
            Set(collectionItem, "m_trackItem", item);
            Set(collectionItem, "m_icon", collectionItem.gameObject.AddComponent<Image>());
            Set(collectionItem, "m_newBadge", Label("Item" + item + "New", collectionItem.transform, "NEW").gameObject);
        }
        MakeButton("CloseCollectionButton", collection.transform, startScreen, "OnCloseCollectionPressed");
        // Hidden only after everything is wired. Engine.Wake skips components in an inactive
        // hierarchy, so these get no Awake until the panel is shown.
        collection.SetActive(false);
        Set(startScreen, "m_collectionScreen", collection);

        GameObject unlocked = Child("WorldUnlocked", screen.transform);
        Label("WorldUnlockedText", unlocked.transform, "NEW WORLD UNLOCKED!");
        // The stored value is the UIAnimator, holding a single 2 s NewWorldPopUp clip.
        Set(startScreen, "m_worldUnlocked", Animator(unlocked, "NewWorldPopUp", 2));
        unlocked.SetActive(false);

        // MoneyUI sits on its own child, while its Money label is a sibling under the start
        // screen, not under MoneyUI.
        Set(Child("MoneyUI", screen.transform).AddComponent<MoneyUI>(), "m_bankBalance", Label("Money", screen.transform));
        // One button per UpgradeManager.Type. The name prefixes its labels, so Car gives CarLevel,
        // CarCost and CarHint.
        Upgrade("Explosion", UpgradeManager.Type.EXPLOSION, screen.transform);
        Upgrade("Car", UpgradeManager.Type.CAR_UPGRADE, screen.transform);
        Upgrade("Earnings", UpgradeManager.Type.EARNINGS, screen.transform);

        XPWidget xpWidget = Child("XPWidget", screen.transform).AddComponent<XPWidget>();
        Set(xpWidget, "m_levelText", Label("XPLevel", xpWidget.transform));
        Set(xpWidget, "m_prefix", "Level");
        Set(xpWidget, "m_progressImage", xpWidget.gameObject.AddComponent<Image>());

        GameObject bar = Child("LevelBar", screen.transform);
        LevelBar levelBar = bar.AddComponent<LevelBar>();
        // Two 1 s clips for the bar: LevelBarLevelUp and LevelBarIdle.
        Animator(bar, "LevelBarLevelUp", 1, "LevelBarIdle", 1);
        Set(levelBar, "m_progress", bar.AddComponent<Image>());
        Set(levelBar, "m_levelA", Label("LevelA", bar.transform));
        Set(levelBar, "m_levelB", Label("LevelB", bar.transform));
        GameObject particle = Child("LevelUpParticle", bar.transform);
        // The particle object starts hidden and is handed over as a GameObject, not a component.
        particle.SetActive(false);
        Set(levelBar, "m_particle", particle);

        SoundToggleWidget toggle = Child("SoundToggle", screen.transform).AddComponent<SoundToggleWidget>();
        // Here the Button sits on the widget's own object rather than on a child, so the
        // SoundToggle object itself is the one tapped.
        Wire(toggle.gameObject.AddComponent<Button>(), toggle, "OnMusicTooglePressed");
        Set(toggle, "m_on", Label("SoundOnIcon", toggle.transform, "sound on").gameObject);
        Set(toggle, "m_off", Label("SoundOffIcon", toggle.transform, "sound off").gameObject);

        // The only start-screen button aimed at the GameManager rather than at a screen component.
        MakeButton("HelpButton", screen.transform, gameManager, "ActivateTutorial");
        return startScreen;
    }

    /// <summary>
    /// The Button shares the UpgradeButton's object, is wired to its OnPressed and is also stored
    /// in m_button. The three labels are children of that object, and the hint is stored as a
    /// GameObject.
    /// </summary>
    private static void Upgrade(string name, UpgradeManager.Type type, Transform parent)
    {
        GameObject go = Child("Upgrade" + name, parent);
        UpgradeButton upgradeButton = go.AddComponent<UpgradeButton>();
        Button button = go.AddComponent<Button>();
        Wire(button, upgradeButton, "OnPressed");
        Set(upgradeButton, "m_button", button);
        Set(upgradeButton, "m_type", type);
        Set(upgradeButton, "m_level", Label(name + "Level", go.transform));
        Set(upgradeButton, "m_cost", Label(name + "Cost", go.transform));
        Set(upgradeButton, "m_ftueHand", Label(name + "Hint", go.transform, "tap to upgrade").gameObject);
    }

    private static GameScreen BuildGameScreen(Transform canvas)
    {
        GameObject screen = Child("GameScreen", canvas);
        GameScreen gameScreen = screen.AddComponent<GameScreen>();
        Set(gameScreen, "m_best", Label("GameBest", screen.transform));

        GameObject tapToFinish = Child("TapToFinish", screen.transform);
        // TapToFinishButton and CollectButton both call OnTapToFinishPressed on the same
        // GameScreen.
        MakeButton("TapToFinishButton", tapToFinish.transform, gameScreen, "OnTapToFinishPressed");
        Set(gameScreen, "m_tapToFinish", tapToFinish);

        GameObject collect = Child("CollectScreen", screen.transform);
        MakeButton("CollectButton", collect.transform, gameScreen, "OnTapToFinishPressed");
        // DamageText is created under the collect panel but handed to the DamagePopUp, a sibling
        // object, so hiding the collect panel also hides the popup's text.
        Text damage = Label("DamageText", collect.transform, "$0");
        collect.SetActive(false);
        Set(gameScreen, "m_collectScreen", collect);

        BonusDamage bonus = Child("BonusDamage", screen.transform).AddComponent<BonusDamage>();
        Set(bonus, "m_bonusText", Label("BonusText", bonus.transform));
        // Hidden like the collect panel, and given to GameScreen as a GameObject.
        bonus.gameObject.SetActive(false);
        Set(gameScreen, "m_bonusDamage", bonus.gameObject);

        DamagePopUp damagePopUp = Child("DamagePopUp", screen.transform).AddComponent<DamagePopUp>();
        Set(damagePopUp, "m_damageDone", damage);
        Set(gameScreen, "m_damagePopup", damagePopUp);
        return gameScreen;
    }

    private static TutorialScreen BuildTutorial(Transform canvas)
    {
        GameObject screen = Child("TutorialScreen", canvas);
        TutorialScreen tutorial = screen.AddComponent<TutorialScreen>();
        Label("TutorialTitle", screen.transform, "HOW TO PLAY");
        // Three 1 s clips, Tutorial0 to Tutorial2. The three buttons below are stored as
        // GameObjects, not Buttons.
        Set(tutorial, "m_anim", Animator(screen, "Tutorial0", 1, "Tutorial1", 1, "Tutorial2", 1));
        Set(tutorial, "m_buttonNext", MakeButton("TutorialNext", screen.transform, tutorial, "PressecNext").gameObject);
        Set(tutorial, "m_buttonPrev", MakeButton("TutorialPrevious", screen.transform, tutorial, "PressedPrevious").gameObject);
        Set(tutorial, "m_buttonClose", MakeButton("TutorialClose", screen.transform, tutorial, "OnClosePressed").gameObject);
        // The whole tutorial starts hidden.
        screen.SetActive(false);
        return tutorial;
    }
    #endregion

    #region Prefabs and Resources
    /// <summary>
    /// A traffic car turned to drive along x (yaw 90) or against it (yaw -90).
    /// </summary>
    private static Car TrafficCar(string name, float yaw, float length)
    {
        GameObject go = Host.Prefab(name);
        // Yaw 90 turns local z toward world +x and yaw -90 toward -x, matching the east and west
        // sets.
        go.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        go.tag = "Car";
        go.layer = CAR_LAYER;
        Rigidbody body = go.AddComponent<Rigidbody>();
        // Freezing rotation on all axes lets collisions push the car without tipping or spinning
        // it.
        body.constraints = RigidbodyConstraints.FreezeRotation;
        go.AddComponent<ParticleSystem>();
        Car car = go.AddComponent<Car>();
        // The tag is set on the Body child too, because the BoxCollider is there and contacts
        // report that child's object.
        Body(go, length).tag = "Car";
        // Front sits just past the nose at mid-height: z = length / 2 + 0.2, so 2.4 for the
        // sedan's 4.4 and 3.2 for the truck's 6; y 0.75 is the box's centre.
        Set(car, "m_front", Child("Front", go.transform, new Vector3(0, 0.75f, length / 2 + 0.2f)));
        // Initial and top speed are both 20, with an acceleration force of 20.
        Set(car, "m_initialSpeed", 20f);
        Set(car, "m_maxSpeed", 20f);
        Set(car, "m_accelerationForce", 20f);
        Set(car, "m_frontCollistionMask", (LayerMask)(1 << CAR_LAYER | 1 << CRASHED_LAYER));
        return car;
    }

    private static PlayerCar PlayerCar(string name)
    {
        GameObject go = Host.Prefab(name);
        go.tag = "Car";
        go.layer = CAR_LAYER;
        // The player car keeps free rotation and gets drag 1.5 instead. Its Body is not tagged,
        // and Front at 2.4 matches a 4.4 body.
        go.AddComponent<Rigidbody>().drag = 1.5f;
        PlayerCar car = go.AddComponent<PlayerCar>();
        Body(go, 4.4f);
        Set(car, "m_front", Child("Front", go.transform, new Vector3(0, 0.75f, 2.4f)));
        Set(car, "m_frontCollistionMask", (LayerMask)(1 << CAR_LAYER | 1 << CRASHED_LAYER));
        return car;
    }

    private static GameObject Body(GameObject car, float length)
    {
        GameObject body = Child("Body", car.transform);
        body.layer = CAR_LAYER;
        BoxCollider box = body.AddComponent<BoxCollider>();
        // The box is 2 wide, 1.5 tall and length deep; centred at y 0.75, its bottom rests on the
        // object's origin.
        box.size = new Vector3(2, 1.5f, length);
        box.center = new Vector3(0, 0.75f, 0);
        return body;
    }

    private static ScoreEffect ScoreModel()
    {
        GameObject go = Host.Prefab("ScoreEffect");
        ScoreEffect scoreEffect = go.AddComponent<ScoreEffect>();
        // ScoreFeedback and PenaltyFeedback, 2 s each, sit on the prefab root; the TextMeshPro
        // text is on a child.
        Set(scoreEffect, "m_anim", Animator(go, "ScoreFeedback", 2, "PenaltyFeedback", 2));
        Set(scoreEffect, "m_text", Child("ScoreText", go.transform).AddComponent<TMPro.TextMeshPro>());
        return scoreEffect;
    }

    private static void BuildResources()
    {
        // Each resource prefab is registered under the path it is loaded by; the popup uses its
        // class's PREFAB_NAME constant instead of a literal.
        GameObject vfx = Host.Prefab("CrashVFX");
        CrashVFX crashVFX = vfx.AddComponent<CrashVFX>();
        Set(crashVFX, "m_image", vfx.AddComponent<Image>());
        Set(crashVFX, "m_animator", Animator(vfx, "intro", 0.5f));
        Set(crashVFX, "m_randomSprite", new[] { new Sprite { name = "Boom" }, new Sprite { name = "Crash" } });
        Host.RegisterResource("Prefabs/CrashVFX", vfx);

        GameObject explosion = Host.Prefab("Explosion");
        explosion.AddComponent<ParticleSystem>();
        Host.RegisterResource("Prefabs/Explosion", explosion);

        GameObject popup = Host.Prefab("WhileYouWereAwayPopUp");
        WhileYouWereAwayPopUp away = popup.AddComponent<WhileYouWereAwayPopUp>();
        Label("AwayTitle", popup.transform, "WHILE YOU WERE AWAY");
        Set(away, "m_amountUI", Label("AwayAmount", popup.transform));
        MakeButton("AwayCollectButton", popup.transform, away, "OnCollectPressed");
        Host.RegisterResource(WhileYouWereAwayPopUp.PREFAB_NAME, popup);
    }

    private static WorldData World(params LevelData[] levels)
    {
        WorldData world = ScriptableObject.CreateInstance<WorldData>();
        // The params array becomes the levels array itself, in argument order.
        world.levels = levels;
        return world;
    }

    /// <summary>
    /// Both kinds of car, the sedan three times as often; the right road has its own cars, turned
    /// the other way.
    /// </summary>
    private static LevelData Level(string layout, Car[] east, Car[] west, float minDelay, float maxDelay)
    {
        LevelData level = ScriptableObject.CreateInstance<LevelData>();
        level.layout = layout;
        // allowedCars uses the east set. The left override is an empty array, not null, while the
        // right lane overrides with the west set. Both lanes share one delay range, for example
        // 0.25 to 0.5 for World_1_Level_2.
        level.allowedCars = Weighted(east);
        level.left = new LevelData.LaneData { overrideAllowedCars = new LevelData.CarData[0], delaySpawnTimeMin = minDelay, delaySpawnTimeMax = maxDelay };
        level.right = new LevelData.LaneData { overrideAllowedCars = Weighted(west), delaySpawnTimeMin = minDelay, delaySpawnTimeMax = maxDelay };
        return level;
    }

    private static LevelData.CarData[] Weighted(Car[] cars)
    {
        // Only cars[0] and cars[1] are read. Weights 3 and 1 give the first car three quarters of
        // the total weight. An array shorter than two throws IndexOutOfRangeException.
        return new[] { new LevelData.CarData { weight = 3, carObject = cars[0] }, new LevelData.CarData { weight = 1, carObject = cars[1] } };
    }
    #endregion

    #region Layout scenes
    /// <summary>
    /// The player launches along z from the origin across two roads: the LEFT generator's lanes
    /// (z 12, 16, 20) drive along x, the RIGHT generator's (z 28, 32, 36) against it. Each road has
    /// an EndCollider past both ends; the left road's ReciclingCube sends cars far back.
    /// </summary>
    private static void BuildLayout(int lanes)
    {
        GameObject root = new GameObject("Level");
        // Bounds at z -30 and 90 bracket the launch point at the origin and both roads.
        Transform initialBound = Child("InitialBound", root.transform, new Vector3(0, 0, -30)).transform;
        Transform finalBound = Child("FinalBound", root.transform, new Vector3(0, 0, 90)).transform;
        GameObject launchPoint = Child("CarLaunchPoint", root.transform);
        launchPoint.AddComponent<CarLaunchPoint>();

        // Fifty up and five back, tilted 60 degrees down toward +z.
        GameObject sceneCamera = Child("InSceneCamera", root.transform, new Vector3(0, 50, -5));
        sceneCamera.transform.localRotation = Quaternion.Euler(60, 0, 0);
        sceneCamera.AddComponent<Camera>();
        sceneCamera.AddComponent<InSceneCamera>();

        // LEFT sits at x -45 facing +x (yaw 90) with lanes from z 12; RIGHT sits at x 45 facing -x
        // with lanes from z 28.
        Generator(root.transform, CarGenerator.TYPE.LEFT, -45, 90, 12, lanes);
        Generator(root.transform, CarGenerator.TYPE.RIGHT, 45, -90, 28, lanes);
        // Road centre: lanes are 4 apart, so the middle is first + 2 * (lanes - 1). That is 14 for
        // two lanes (12, 16) and 16 for three (12, 16, 20).
        float leftRoad = 12 + 2 * (lanes - 1);
        float rightRoad = 28 + 2 * (lanes - 1);
        // EndColliders stand at x -40 and 40 on each road's centre. With Trigger's depth of 4 *
        // lanes, three lanes span z 10 to 22 on the left road.
        Trigger("EndCollider", root.transform, new Vector3(-40, 0, leftRoad), lanes).tag = "EndCollider";
        Trigger("EndCollider", root.transform, new Vector3(40, 0, leftRoad), lanes).tag = "EndCollider";
        Trigger("EndCollider", root.transform, new Vector3(40, 0, rightRoad), lanes).tag = "EndCollider";
        Trigger("EndCollider", root.transform, new Vector3(-40, 0, rightRoad), lanes).tag = "EndCollider";
        // The cube is at x 60 on the left road only, beyond that road's x 40 EndCollider.
        GameObject cube = Trigger("ReciclingCube", root.transform, new Vector3(60, 0, leftRoad), lanes);
        cube.AddComponent<ReciclingCube>();
        // Exit is 360 back in the cube's local x, world x -300, turned yaw 90 so it faces +x like
        // the left road's traffic.
        GameObject exit = Child("Exit", cube.transform, new Vector3(-360, 0, 0));
        exit.transform.localRotation = Quaternion.Euler(0, 90, 0);

        // Added last, so every generator is listening when the level announces itself.
        Level level = root.AddComponent<Level>();
        Set(level, "m_initialBound", initialBound);
        Set(level, "m_finalBound", finalBound);
        Set(level, "m_carLaunchPoint", launchPoint.transform);
    }

    private static void Generator(Transform root, CarGenerator.TYPE type, float x, float yaw, float firstLane, int lanes)
    {
        // The object is named from the enum, for example LEFTGenerator. Lanes are its children at
        // local z firstLane + 4 * i, each turned by yaw.
        GameObject go = Child(type + "Generator", root, new Vector3(x, 0, 0));
        for (int i = 0; i < lanes; i++)
        {
            Child("Lane" + i, go.transform, new Vector3(0, 0, firstLane + 4 * i)).transform.localRotation = Quaternion.Euler(0, yaw, 0);
        }
        // CarGenerator is added only after its lane children exist.
        Set(go.AddComponent<CarGenerator>(), "m_type", type);
    }

    private static GameObject Trigger(string name, Transform root, Vector3 position, int lanes)
    {
        GameObject go = Child(name, root, position);
        BoxCollider box = go.AddComponent<BoxCollider>();
        // As a trigger, cars pass through and raise trigger events instead of colliding. Size is 1
        // by 4 by 4 * lanes, so 8 deep for two lanes.
        box.isTrigger = true;
        box.size = new Vector3(1, 4, 4 * lanes);
        return go;
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Every serialized field in the builders goes through this one call, by name as a string, so
    /// the name must match the component's declared field.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        Host.SetField(target, field, value);
    }

    /// <summary>
    /// Clicks are wired by method name, so the string must match the target's method exactly.
    /// </summary>
    private static void Wire(Button button, UnityEngine.Object target, string method)
    {
        Host.Wire(button, target, method);
    }

    private static GameObject Child(string name, Transform parent, Vector3 localPosition = default(Vector3))
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false the local values are kept, so localPosition below is
        // relative to the parent; the default puts the child at the parent's origin.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        // Text defaults to empty.
        Text label = Child(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button MakeButton(string name, Transform parent, UnityEngine.Object target, string method)
    {
        Button button = Child(name, parent).AddComponent<Button>();
        Wire(button, target, method);
        return button;
    }

    /// <summary>
    /// A UIAnimator with clips given as name, length pairs.
    /// </summary>
    private static UIAnimator Animator(GameObject go, params object[] clips)
    {
        UIAnimator animator = go.AddComponent<UIAnimator>();
        for (int i = 0; i < clips.Length; i += 2)
        {
            go.GetComponent<Animation>().AddClip(new AnimationClip { name = (string)clips[i], length = Convert.ToSingle(clips[i + 1]) }, (string)clips[i]);
        }
        return animator;
    }

    private static AnimationCurve Curve(float t0, float v0, float t1, float v1)
    {
        // Two keyframes, (t0, v0) and (t1, v1), with default tangents.
        return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
    }
    #endregion
}
