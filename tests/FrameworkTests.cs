/*
 * Exercises the framework's components one per test, each assembled as a scene would assemble it.
 * Objects come from Make, Host.Prefab or inactive GameObjects, and their private serialized fields
 * are filled by name with Host.SetField. Only then is an object activated, so its startup code
 * sees those fields. Time moves only through Host.Frame (one frame) and Host.Run (a span of
 * seconds), so each assertion says what a component must show after an exact amount of simulated
 * time. Checks read back visible state: label text by object name, whether an object is shown,
 * PlayerPrefs values and the names of played effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROREN;
using Core.Ads;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The framework's parts (B1-B14 in JOBS.md), each placed on objects as a scene would place it.
/// </summary>
public class FrameworkTests : HostTest
{
    /// <summary>
    /// Creates a Text on an object called name, optionally under parent; that name is what
    /// Text(...) and Shown(...) later look the label up by.
    /// </summary>
    private static Text Label(string name, Transform parent = null)
    {
        return Make<Text>(name, parent);
    }

    /// <summary>
    /// An inactive object, so its scripts wake only once their fields are set.
    /// </summary>
    private static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void B1_ScoresPerPlacementAndTheGameOverWidgetCommitsOnce()
    {
        // Seeds the stored best at 100 under the key that GetBestScore("Detaulf") reads back
        // below, so a session score of 150 is a new record.
        PlayerPrefs.SetInt("bestScoreDetaulf", 100);
        ScoreManager scores = Make<ScoreManager>("ScoreManager");
        scores.AddScore(150);
        GameObject go = Inactive("GameOver");
        ScoreWidget widget = go.AddComponent<ScoreWidget>();
        Host.SetField(widget, "m_where", ScoreWidget.TYPE.GAMEOVER);
        Host.SetField(widget, "m_score", Label("Score", go.transform));
        Host.SetField(widget, "m_bestScore", Label("BestScore", go.transform));
        Host.SetField(widget, "m_bestTag", new GameObject("BestTag"));
        Host.SetField(widget, "m_dailyBestTag", new GameObject("DailyBestTag"));
        // Activated only after every field is set. Showing the widget is expected to commit the
        // 150: the label still shows the old best of 100, while prefs and BestSessionScore move to
        // 150 and Score goes back to 0.
        go.SetActive(true);
        Host.Frame();
        Assert.True(Shown("BestTag"));
        Assert.False(Shown("DailyBestTag"));
        Assert.Equal("150", Text("Score"));
        Assert.Equal("100", Text("BestScore"));
        Assert.Equal(150, PlayerPrefs.GetInt("bestScoreDetaulf"));
        Assert.Equal(150, scores.BestSessionScore);
        Assert.Equal(0, scores.Score);

        // 120 does not beat the stored 150, so showing the widget again must hide both record
        // tags.
        scores.AddScore(120);
        Host.Frame();
        Assert.Equal(120, scores.Score);
        go.SetActive(false);
        go.SetActive(true);
        Assert.False(Shown("BestTag"));
        Assert.False(Shown("DailyBestTag"));

        // A new placement starts with no best (0) and keeps its records apart: 30 becomes arcade's
        // best while the Detaulf placement keeps 150.
        scores.ChangePlacement("arcade");
        Assert.Equal(0, scores.BestScore);
        scores.AddScore(30);
        scores.UpdateScores();
        Assert.Equal(30, scores.GetBestScore());
        Assert.Equal(150, scores.GetBestScore("Detaulf"));

        // With m_useUpdatedRecords set, the widget must show the best after committing the pending
        // 50, which beats arcade's 30. Above it showed the best from before the commit (100).
        Host.SetField(widget, "m_useUpdatedRecords", true);
        scores.AddScore(50);
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal("50", Text("BestScore"));
    }

    /// <summary>
    /// Builds the prefab the ranking widget copies once per player. The colour settings make the
    /// local player's row green and the third place's position text red.
    /// </summary>
    private static RankingCell CellModel()
    {
        GameObject go = Host.Prefab("Cell");
        RankingCell cell = go.AddComponent<RankingCell>();
        Host.SetField(cell, "m_renderer", go.AddComponent<Image>());
        Host.SetField(cell, "m_name", Label("Name", go.transform));
        Host.SetField(cell, "m_points", Label("Points", go.transform));
        Host.SetField(cell, "m_position", Label("Position", go.transform));
        Host.SetField(cell, "m_colorLocalPlayerDifferent", true);
        Host.SetField(cell, "m_playerColor", Color.green);
        Host.SetField(cell, "m_thirdColor", Color.red);
        return cell;
    }

    [Fact]
    public void B2_RankingsBuildCellsAndTheRealTimeBoardShowsThePlayersPlace()
    {
        // Four players in descending points, with the local player (third argument true) in third
        // place. The last one gets a random name, which is checked below to come from
        // Names.nameList.
        Ranking.RankedPlayers = new List<RankedPlayer>
        {
            new RankedPlayer("Ann", 30, false), new RankedPlayer("Bob", 20, false), new RankedPlayer("Me", 10, true), new RankedPlayer(Names.GetRandomName(), 5, false)
        };
        RankingWidget widget = Make<RankingWidget>("Ranking");
        Host.SetField(widget, "m_cellModel", CellModel());
        Host.SetField(widget, "m_layout", Make<VerticalLayoutGroup>("Layout"));
        Host.Frame();
        Transform layout = Host.Find("Layout").transform;
        // One cell per ranked player, in list order, so index 2 is the local player; its three
        // child labels are the name, the points with a pts suffix and the one-based rank.
        Assert.Equal(4, layout.childCount);
        RankingCell me = layout.GetChild(2).GetComponent<RankingCell>();
        Assert.Equal(new[] { "Me", "10pts", "3" }, Enumerable.Range(0, 3).Select(i => me.transform.GetChild(i).GetComponent<Text>().text));
        Assert.Equal(Color.red, me.transform.GetChild(2).GetComponent<Text>().color);
        Assert.Equal(Color.green, me.GetComponent<Image>().color);
        Assert.Contains(Ranking.RankedPlayers[3].Name, Names.nameList);

        // A board with two rows: Ann and Bob fill them, so the local player, ranked third, goes to
        // the extra element with rank "3-". The board is filled on activation, so no frame is
        // needed before the checks.
        GameObject go = Inactive("Board");
        RealTimeRankingWidget board = go.AddComponent<RealTimeRankingWidget>();
        Host.SetField(board, "m_rankingNames", new[] { Label("Name0"), Label("Name1") });
        Host.SetField(board, "m_rankingPoints", new[] { Label("Points0"), Label("Points1") });
        Host.SetField(board, "m_rankingRenderers", new[] { Make<Image>("Row0"), Make<Image>("Row1") });
        Host.SetField(board, "m_colorLocalPlayerDifferent", true);
        Host.SetField(board, "m_extraElement", new GameObject("Extra"));
        Host.SetField(board, "m_rankingExtraName", Label("ExtraName"));
        Host.SetField(board, "m_rankingExtraPoints", Label("ExtraPoints"));
        Host.SetField(board, "m_extraRank", Label("ExtraRank"));
        go.SetActive(true);
        Assert.Equal("Bob", Text("Name1"));
        Assert.Equal("3-", Text("ExtraRank"));
        Assert.Equal("Me", Text("ExtraName"));

        // Reversing the same list in place gives points 5, 10, 20, 30 and puts the local player
        // second, inside the two rows. RankingChanged makes the board redraw, so the extra element
        // hides and row 1 shows 10pts.
        Ranking.RankedPlayers.Reverse();
        Ranking.RankingChanged();
        Assert.False(Shown("Extra"));
        Assert.Equal("10pts", Text("Points1"));
    }

    [Fact]
    public void B3_ResourcesLoadSaveBroadcastAndRejectUnknownOrRepeatedIds()
    {
        // Stores 40 gold before the manager exists, so registering gold must load it from prefs.
        PlayerPrefsExtension.SetLong(ResourcesManager.PREFS_RESOURCE + "gold", 40);
        ResourcesManager manager = Make<ResourcesManager>("Resources");
        GameObject go = Inactive("Gold");
        ResourcesWidget widget = go.AddComponent<ResourcesWidget>();
        Host.SetField(widget, "m_currentValue", Label("GoldText", go.transform));
        Host.SetField(widget, "m_resource", "gold");
        Host.SetField(widget, "m_resourcePrefix", "$");
        go.SetActive(true);
        Host.Frame();
        // The widget is active before the resource is registered. It shows $0 at first and counts
        // up over frames, reaching the loaded $40 within a second rather than jumping.
        manager.RegisterResource("gold");
        Assert.Equal("$0", Text("GoldText"));
        Host.Frame();
        Assert.Equal("$10", Text("GoldText"));
        Host.Run(1);
        Assert.Equal("$40", Text("GoldText"));

        // Every change is saved at once: 40 + 10 is in prefs as 50 without a frame passing.
        manager.Add("gold", 10);
        Assert.Equal(50, PlayerPrefsExtension.GetLong(ResourcesManager.PREFS_RESOURCE + "gold"));
        manager.OverrideValue("gold", 7);
        // Buying 8 with only 7 is refused and leaves 7 to spend, so spending exactly 7 then
        // succeeds and saves 0. The -1 default in the read proves the key was written rather than
        // missing.
        Assert.False(manager.Purchase("gold", 8));
        Assert.True(manager.CanAfford("gold", 7));
        Assert.True(manager.Purchase("gold", 7));
        Assert.Equal(0, PlayerPrefsExtension.GetLong(ResourcesManager.PREFS_RESOURCE + "gold", -1));
        Host.Run(1);
        Assert.Equal("$0", Text("GoldText"));

        // Unknown ids throw KeyNotFoundException for reads and changes alike, and registering an
        // id twice throws ArgumentException.
        Assert.Throws<KeyNotFoundException>(() => manager.GetResource("silver"));
        Assert.Throws<KeyNotFoundException>(() => manager.Add("silver", 1));
        Assert.Throws<ArgumentException>(() => manager.RegisterResource("gold"));
    }

    [Fact]
    public void B4_TimerCountsDownPausesResetsAndShowsItsFormats()
    {
        Text display = Label("Display");
        TimerWidget timer = display.gameObject.AddComponent<TimerWidget>();
        Host.SetField(timer, "m_display", display);
        Host.SetField(timer, "m_displayFormat", TimerWidget.Format.SECONDS_PLUS_1);
        bool finished = false;
        // Counting down from 2 s with SECONDS_PLUS_1: after 0.5 s, the 1.5 s left is shown as 2,
        // the whole seconds plus one.
        timer.StartCountDown(2, () => finished = true);
        Host.Run(0.5f);
        Assert.Equal("2", display.text);
        // While paused the time holds at 1.5 through a full second; the 2 in the assertion is the
        // decimal precision of the comparison.
        timer.PauseTimer();
        Host.Run(1);
        Assert.Equal(1.5f, timer.GetTime(), 2);
        timer.ResumeTimer();
        // Adding 1 s after resuming gives 2.5; 0.4 s later 2.1 is left, shown as 3.
        timer.AddTime(1);
        Host.Run(0.4f);
        Assert.Equal("3", display.text);
        // Reset returns to the 2 s the countdown started with, dropping the added second. Running
        // 1.9 s then leaves 0.1, and only the next 0.2 s finishes the countdown, stops it and
        // clamps the time to 0 rather than below.
        timer.Reset();
        Assert.Equal(2, timer.GetTime());
        Host.Run(1.9f);
        Assert.False(finished);
        Host.Run(0.2f);
        Assert.True(finished);
        Assert.False(timer.IsRunning());
        Assert.Equal(0, timer.GetTime());

        // A plain timer with 125.7 s added: MINUTES_SECONDS shows 2 minutes and 5 whole seconds as
        // 02:05, and SECONDS shows the whole 125. Reset brings a timer started this way back to 0.
        timer.StartTimer();
        timer.AddTime(125.7f);
        Host.SetField(timer, "m_displayFormat", TimerWidget.Format.MINUTES_SECONDS);
        Host.Frame();
        Assert.Equal("02:05", display.text);
        Host.SetField(timer, "m_displayFormat", TimerWidget.Format.SECONDS);
        Host.Frame();
        Assert.Equal("125", display.text);
        timer.Reset();
        Assert.Equal(0, timer.GetTime());
    }

    [Fact]
    public void B5_TextWriterTypesLettersAndTagPairsAtOnce()
    {
        GameScene.Start();
        Text text = Label("Message");
        TextWriter writer = text.gameObject.AddComponent<TextWriter>();
        bool done = false;
        // SetText shows the first letter at once. On the next frame the closed pair <b>bc</b>
        // arrives whole, tags and contents together, with a Talk effect. The unmatched <x> is then
        // typed one character at a time like plain text, and within 0.1 s the rest is out and the
        // callback has run.
        writer.SetText("a<b>bc</b><x>d", () => done = true);
        Assert.Equal("a", text.text);
        Host.Frame();
        Assert.Equal("a<b>bc</b>", text.text);
        Assert.Equal("Talk", Effects()[0]);
        Host.Frame();
        Assert.Equal("a<b>bc</b><", text.text);
        Host.Run(0.1f);
        Assert.Equal("a<b>bc</b><x>d", text.text);
        Assert.True(done);

        done = false;
        writer.SetText("hello", () => done = true);
        // FinishMessage shows the whole text at once, and the completion callback must not run
        // then, not even after 0.2 s more.
        writer.FinishMessage();
        Host.Run(0.2f);
        Assert.Equal("hello", text.text);
        Assert.False(done);
    }

    /// <summary>
    /// Adds one 2 s PatternMovement to go, with start and end taken from the first and last of
    /// points and the full list also set.
    /// </summary>
    private static PatternMovement Movement(GameObject go, PatternMovement.TYPE type, params Vector3[] points)
    {
        PatternMovement movement = go.AddComponent<PatternMovement>();
        Host.SetField(movement, "m_type", type);
        Host.SetField(movement, "m_duration", 2f);
        Host.SetField(movement, "m_start", points[0]);
        Host.SetField(movement, "m_end", points[points.Length - 1]);
        Host.SetField(movement, "m_points", points);
        return movement;
    }

    [Fact]
    public void B6_PatternPlaysFromItsOffsetPingPongsAndIsDrawn()
    {
        GameObject go = Inactive("Mover");
        // Two legs of 2 s each, 4 s in all: a straight one along x, then a spline through three
        // points.
        Movement(go, PatternMovement.TYPE.POSITION, Vector3.zero, new Vector3(10, 0, 0));
        Movement(go, PatternMovement.TYPE.SPLINE, new Vector3(10, 0, 0), new Vector3(10, 0, 10), new Vector3(0, 0, 10));
        Pattern pattern = go.AddComponent<Pattern>();
        // A 3 s offset starts the pattern 1 s, half-way, into the spline. The expected (7.5, 0,
        // 7.5) equals a quadratic Bezier at t = 0.5: 0.25·(10,0,0) + 0.5·(10,0,10) +
        // 0.25·(0,0,10).
        Host.SetField(pattern, "m_timeOffset", 3f);
        Host.SetField(pattern, "m_pingpong", true);
        Host.SetField(go.AddComponent<PatternDrawer>(), "m_accuracy", 4f);
        go.SetActive(true);
        Host.Frame();
        Assert.Equal(new Vector3(7.5f, 0, 7.5f), go.transform.position);
        // One more second reaches t = 4, the end of the spline.
        Host.Run(1);
        Assert.True(Vector3.Distance(new Vector3(0, 0, 10), go.transform.position) < 0.2f);
        // With ping-pong, 3 s more is t = 7. The spline runs back over 4–6 and the first leg back
        // over 6–8, so t = 7 is half-way back along x, at (5, 0, 0).
        Host.Run(3);
        Assert.True(Vector3.Distance(new Vector3(5, 0, 0), go.transform.position) < 0.2f, "back along the first movement");

        // The drawer adds one child LineRenderer per leg. The straight leg needs only its 2 ends,
        // while accuracy 4 samples the spline at 5 points; both lines end at their leg's end
        // point.
        LineRenderer[] lines = { go.transform.GetChild(0).GetComponent<LineRenderer>(), go.transform.GetChild(1).GetComponent<LineRenderer>() };
        Assert.Equal(new[] { 2, 5 }, lines.Select(line => line.positionCount));
        Assert.Equal(new Vector3(10, 0, 0), lines[0].GetPosition(1));
        Assert.Equal(new Vector3(0, 0, 10), lines[1].GetPosition(4));
    }

    [Fact]
    public void B7_ABTestCellSelectsOneOptionPerCode()
    {
        // The option prefab the cell copies under m_optionItemRoot, one copy per code in order.
        GameObject option = Host.Prefab("Option");
        Host.SetField(option.AddComponent<ABTestOptionItem>(), "m_background", option.AddComponent<Image>());
        Host.SetField(option.GetComponent<ABTestOptionItem>(), "m_text", Label("Code", option.transform));
        ABTestSelectionCell cell = Make<ABTestSelectionCell>("Cell");
        Host.SetField(cell, "m_prefabOption", option);
        Host.SetField(cell, "m_testName", Label("TestName"));
        Host.SetField(cell, "m_optionItemRoot", new GameObject("Options").transform);
        // After Initialise, the first code is selected and shown green and the others white.
        // OnSelected on another option moves both the selection and the green to it alone.
        cell.Initialise("color", new[] { "A", "B", "C" });
        Transform options = Host.Find("Options").transform;
        Func<Color[]> colors = () => Enumerable.Range(0, 3).Select(i => options.GetChild(i).GetComponent<Image>().color).ToArray();
        Assert.Equal(new[] { Color.green, Color.white, Color.white }, colors());
        Assert.Equal("A", cell.GetSelectedCode());
        options.GetChild(1).GetComponent<ABTestOptionItem>().OnSelected();
        Assert.Equal(new[] { Color.white, Color.green, Color.white }, colors());
        Assert.Equal("B", cell.GetSelectedCode());
        Assert.Equal("color", cell.GetABTest());
    }

    [Fact]
    public void B8_ScenesLoadByKnownNameReloadAndUnload()
    {
        // Each registered scene builds one named root object, so finding that object tells whether
        // the scene is loaded.
        Host.RegisterScene("Menu", () => new GameObject("MenuRoot"));
        Host.RegisterScene("Extra", () => new GameObject("ExtraRoot"));
        // An unregistered name is refused with false instead of loading.
        Assert.False(CWSceneManager.LoadSceneByName("Nowhere"));
        Assert.True(CWSceneManager.LoadSceneByName("Menu"));
        Assert.True(CWSceneManager.LoadSceneByName("Extra", LoadSceneMode.Additive));
        GameObject extra = Host.Find("ExtraRoot");
        // Unloading removes the additive scene's root by the end of the frame; extra == null then
        // holds by Unity's destroyed-object equality. A second unload of the same scene returns
        // false.
        Assert.True(CWSceneManager.UnloadScene("Extra"));
        Host.Frame();
        Assert.True(extra == null);
        Assert.False(CWSceneManager.UnloadScene("Extra"));

        GameObject menu = Host.Find("MenuRoot");
        // ReloadScene reloads the Menu scene that was loaded singly. The old root is already gone
        // when the call returns, without a frame, and a fresh MenuRoot exists.
        CWSceneManager.ReloadScene();
        Assert.True(menu == null);
        Assert.NotNull(Host.Find("MenuRoot"));
    }

    [Fact]
    public void B9_PaletteForALevelWrapsAround()
    {
        // Three palettes: level 4 must give index 1 and level 2 index 2, which is the level modulo
        // the count, zero-based.
        List<PaletteScriptable> palettes = Enumerable.Range(0, 3).Select(i => ScriptableObject.CreateInstance<PaletteScriptable>()).ToList();
        Host.SetField(PaletteManager.Instance, "m_palettes", palettes);
        Assert.Same(palettes[1], PaletteManager.Instance.GetPaletteForLevel(4));
        Assert.Same(palettes[2], PaletteManager.Instance.GetPaletteForLevel(2));
    }

    [Fact]
    public void B10_PrefsLongsAndBoolsWithDefaultsAndUnparsableText()
    {
        // A missing key gives the default, and a value beyond int range (5,000,000,000)
        // round-trips.
        Assert.Equal(7, PlayerPrefsExtension.GetLong("missing", 7));
        PlayerPrefsExtension.SetLong("big", 5000000000);
        Assert.Equal(5000000000, PlayerPrefsExtension.GetLong("big", 7));
        // Text that does not parse as a number reads as 0, not as the default 7.
        PlayerPrefs.SetString("bad", "abc");
        Assert.Equal(0, PlayerPrefsExtension.GetLong("bad", 7));
        Assert.True(PlayerPrefsExtension.GetBool("missing", true));
        PlayerPrefsExtension.SetBool("flag", true);
        Assert.True(PlayerPrefsExtension.GetBool("flag"));
        // Once the key holds the int 2, GetBool reads false: the default of true is not used for a
        // key that exists.
        PlayerPrefs.SetInt("flag", 2);
        Assert.False(PlayerPrefsExtension.GetBool("flag", true));
    }

    [Fact]
    public void B11_HapticAsksForSupportOnceAndFiresNothingWithoutADevice()
    {
        // Console captures what is written during both triggers. With no haptic device nothing is
        // logged, the support check is recorded as done, no feedback is cached and haptics stay
        // disabled.
        string log = Console(() =>
        {
            Haptic.Trigger(Haptic.Type.LIGHT);
            Haptic.Trigger(Haptic.Type.HEAVU);
        });
        Assert.Equal(string.Empty, log);
        Assert.True(Get<bool>(typeof(Haptic), "s_supportCheckDone"));
        Assert.Empty(Get<Dictionary<Haptic.Type, HapticFeedback>>(typeof(Haptic), "s_haptics"));
        Assert.False(Haptic.Enabled);
    }

    [Fact]
    public void B12_AdPlacementDescribesItself()
    {
        // ToString joins the three constructor arguments with " : ".
        Assert.Equal("p1 : coins : 50", new AdPlacement("p1", "coins", 50).ToString());
    }

    [Fact]
    public void B13_TouchAreaRebroadcastsAndTheMouseIsScaledByWidth()
    {
        TouchArea area = Make<TouchArea>("Touch");
        List<TouchArea.PressType> presses = new List<TouchArea.PressType>();
        // Input is a static event, so a TouchArea's presses reach every subscriber, here DOWN then
        // UP in the order the pointer handlers ran.
        TouchArea.Input += presses.Add;
        area.OnPointerDown(new PointerEventData());
        area.OnPointerUp(new PointerEventData());
        Assert.Equal(new[] { TouchArea.PressType.DOWN, TouchArea.PressType.UP }, presses);
        // Both coordinates are divided by Screen.width (1080 here): x 540 becomes 0.5 and y 1920
        // becomes about 1.7778, compared to 4 places.
        Host.SetMousePosition(new Vector3(540, 1920, 0));
        Assert.Equal(0.5f, InputExtension.unescaledMousePosition.x);
        Assert.Equal(1920 / 1080f, InputExtension.unescaledMousePosition.y, 4);
    }

    [Fact]
    public void B14_SmallParts()
    {
        GameScene.Start();
        GameObject prefab = Host.Prefab("MoneyEarned");
        Host.SetField(prefab.AddComponent<MoneyEarned>(), "m_money", Label("Earned", prefab.transform));
        // A copy configured with 50 shows +$50 and must be gone after just over a second.
        MoneyEarned first = UnityEngine.Object.Instantiate(prefab).GetComponent<MoneyEarned>();
        first.Configure(50);
        Assert.Equal("+$50", first.GetComponentInChildren<Text>().text);
        Host.Run(1.05f);
        Assert.True(first == null);
        // An unconfigured copy is instead removed by the car-launched game event, once the next
        // frame has passed.
        MoneyEarned second = UnityEngine.Object.Instantiate(prefab).GetComponent<MoneyEarned>();
        GameEvents.CarLaunched();
        Host.Frame();
        Assert.True(second == null);

        // DestroyMe leaves its object in place until the first frame, then removes it.
        GameObject destroyMe = Make<DestroyMe>("DestroyMe").gameObject;
        Assert.False(destroyMe == null);
        Host.Frame();
        Assert.True(destroyMe == null);

        VertexHelper mesh = new VertexHelper();
        mesh.AddVert(Vector3.zero, Color.white, new Vector2(0, 0));
        // OnPopulateMesh is protected, so reflection calls it; NonDrawingGraphic must empty the
        // mesh, leaving none of the one vertex added.
        typeof(NonDrawingGraphic).GetMethod("OnPopulateMesh", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Make<NonDrawingGraphic>("Hit"), new object[] { mesh });
        Assert.Equal(0, mesh.currentVertCount);

        ApplicationQuitting quitting = Make<ApplicationQuitting>("Quitting");
        // Host.Broadcast sends the quit message to the scripts, after which quitting must read
        // true.
        Host.Broadcast("OnApplicationQuit");
        Assert.True(quitting.quitting);

        AnimationSounds sounds = Make<AnimationSounds>("Countdown");
        // Each method plays the effect of its own name, in call order.
        sounds.CountDownX();
        sounds.CountDown0();
        Assert.Equal(new[] { "CountDownX", "CountDown0" }, Effects().Take(2));

        BallGizmo gizmo = Make<BallGizmo>("Gizmo");
        gizmo.m_color = Color.red;
        // OnDrawGizmos is non-public, so reflection invokes it; it must set Gizmos.color to
        // m_color.
        typeof(BallGizmo).GetMethod("OnDrawGizmos", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(gizmo, null);
        Assert.Equal(Color.red, Gizmos.color);
    }
}
