/*
 * Drives the game through its UI the way a player would and checks what shows, what is saved and
 * which sounds play; the later tests check the rules underneath: traffic spawning, braking,
 * payouts, the bank, XP and map loading. Each test starts with Boot, then advances simulated time
 * with Host.Run or Host.Frame and presses buttons with Tap. Counts come from GameEvents handlers
 * subscribed after Boot, so events fired during start-up are not counted. PlayRun and Screen set
 * up shared situations, and ContinuesOnce checks that a continue button only acts the first time.
 */
using System.Collections.Generic;
using System.Linq;
using BELROREN;
using Core.Utils;
using StandIn;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The game's jobs (G1-G12 in JOBS.md), started from the example's scene as a player would, then
/// the rules they rest on.
/// </summary>
public class GameTests : HostTest
{
    /// <summary>
    /// The camera position for the first layout, which sits at z 0; G4 expects the next layout at z
    /// 120 to put the camera 120 further along z, at (0, 50, 115).
    /// </summary>
    private static readonly Vector3 FIRST_CAMERA = new Vector3(0, 50, -5);

    /// <summary>
    /// Boots, lets traffic run, launches and waits until the collect screen shows.
    /// </summary>
    private static List<int> PlayRun()
    {
        Boot();
        // Three seconds lets the intro finish and lets traffic spawn, so there are cars to hit.
        Host.Run(3);
        List<int> scored = new List<int>();
        GameEvents.CarScored += (amount, car) => scored.Add(amount);
        Tap("TapToCrashButton");
        Host.Run(6);
        return scored;
    }

    [Fact]
    public void G1_BootShowsTheStartScreenAndWaitsForTheIntro()
    {
        Boot();
        // A fresh profile: no money, level 1 upgrades and their starting costs, and XP level 1.
        Assert.Equal("$0", Text("Best"));
        Assert.Equal("$0", Text("Money"));
        Assert.Equal("Level 1", Text("ExplosionLevel"));
        Assert.Equal("$1000", Text("ExplosionCost"));
        Assert.Equal("$6000", Text("CarCost"));
        Assert.Equal("$3 / min", Text("EarningsLevel"));
        Assert.Equal("$2000", Text("EarningsCost"));
        Assert.Equal("1", Text("LevelA"));
        Assert.Equal("2", Text("LevelB"));
        Assert.Equal("Level 1 ", Text("XPLevel"));
        Assert.True(SoundManager.IsMusicPlaying());
        Assert.True(SceneManager.GetSceneByName(GameScene.FIRST_LAYOUT).IsValid());
        Host.Frame();
        Assert.Equal(FIRST_CAMERA, Camera.main.transform.position);
        Assert.Equal(Vector3.zero, Host.Components<PlayerCar>().Single().transform.position);

        // The launch button stays disabled until the 1.1 s of the Intro animation have passed.
        Assert.False(CanTap("TapToCrashButton"));
        Assert.True(Host.Find("StartScreen").GetComponent<Animation>().IsPlaying("Intro"));
        Host.Run(1.1f);
        Assert.True(CanTap("TapToCrashButton"));
        Assert.True(Shown("TapToCrashText"));
    }

    [Fact]
    public void G2_TrafficDrivesIsRecycledAndIsDestroyedPastTheSecondEnd()
    {
        Boot();
        Host.Run(0.5f);
        // The car is picked on the negative x side so that it is heading towards +x, as the next
        // assertion expects.
        Car first = Host.Components<Car>().First(c => c.transform.position.x < 0);
        Host.Run(2.5f);
        Assert.Equal(20, first.Rigidbody.velocity.magnitude, 3);
        Assert.Equal(Vector3.right, first.Rigidbody.velocity.normalized);
        Assert.True(Host.Components<Car>().Count > 6);

        Host.Run(3);
        // About 6 s at 20 units/s covers roughly 120 units, enough to reach the recycling trigger,
        // which moves the car back to x < -200.
        Assert.True(first.transform.position.x < -200, "the ReciclingCube sends it back");
        Host.Run(7);
        Assert.True(first == null, "destroyed 8 s after its second EndCollider");
    }

    [Fact]
    public void G3_LaunchCrashesPaysAndShowsTheCollectScreen()
    {
        Boot();
        Host.Run(3);
        List<int> scored = new List<int>();
        GameEvents.CarScored += (amount, car) => scored.Add(amount);
        Tap("TapToCrashButton");
        PlayerCar player = Host.Components<PlayerCar>().Single();
        float speed = 0;
        // Up to 300 frames; speed keeps the last speed seen before the crash frame, so the ratio
        // below compares speed just before and just after the impact.
        for (int i = 0; i < 300 && !player.Crashed; i++)
        {
            speed = player.body.velocity.magnitude;
            Host.Frame();
        }
        // The impact leaves about a third of the launch speed, for example 60 before and about 19
        // after.
        Assert.InRange(player.body.velocity.magnitude / speed, 0.3f, 0.34f);
        Assert.Contains(Host.Components<CrashVFX>(), vfx => vfx.gameObject.activeInHierarchy);
        Assert.Contains(Host.Components<TMPro.TextMeshPro>(), text => text.text == "+$100");
        Assert.Contains("Crash", Effects());

        Host.Run(6);
        int total = scored.Sum();
        Assert.True(scored.Count >= 2 && scored.All(amount => amount == 100));
        Assert.Equal("$" + total.ToString("#,##0"), Text("DamageText"));
        Assert.Equal(total, PlayerPrefs.GetInt("best"));
        int[] table = { 200, 800, 2500 };
        // XP carries over across levels: the total equals the thresholds already passed plus the
        // current XP, for example a total of 300 at level 1 is 200 + 100.
        Assert.Equal(total, table.Take(XPManager.Instance.Level).Sum() + XPManager.Instance.CurrentXP);
        Assert.True(Shown("CollectScreen"));
    }

    [Fact]
    public void G4_CollectBanksTheRunAndMovesToTheNextLayout()
    {
        List<int> scored = PlayRun();
        int run = scored.Sum();
        scored.Clear();
        Tap("CollectButton");
        int explosion = scored.Sum();
        Assert.True(explosion > 0, "cars near the player are blown up and paid");
        // BonusDamage banks each payout, and DamagePopUp's total counts them too.
        Assert.Equal(run + 2 * explosion, Bank.Instance.Money);
        Assert.Equal("$" + Bank.Instance.Money.ToString("#,##0"), Text("Money"));

        Host.Run(5);
        Level level = Host.Components<Level>().Single();
        // The next layout is placed 120 along z, and both the player and the camera move with it.
        Assert.Equal(new Vector3(0, 0, 120), level.transform.position);
        Assert.Equal(new Vector3(0, 50, 115), Camera.main.transform.position);
        Assert.True(Shown("StartScreen"));
        Assert.True(CanTap("TapToCrashButton"));
        Assert.Equal(new Vector3(0, 0, 120), Host.Components<PlayerCar>().Single().transform.position);

        // The second run can be finished with tap to finish, as the first one can.
        long money = Bank.Instance.Money;
        Tap("TapToCrashButton");
        Host.Run(1);
        // The second launch is cut short after 1 s, and the finish still banks money and returns
        // to the start screen.
        Tap("TapToFinishButton");
        Host.Run(3);
        Assert.True(Shown("StartScreen"));
        Assert.True(Bank.Instance.Money > money);
    }

    [Fact]
    public void G5_UpgradesCostMoneyAndRaiseTheirLevel()
    {
        // 7000 is enough for the 6000 car upgrade, leaving exactly the 1000 that the explosion
        // upgrade costs.
        PlayerPrefsExtension.SetLong("money", 7000);
        Boot();
        Assert.True(Shown("CarHint"));
        Tap("UpgradeCar");
        Host.Frame();
        Assert.Equal("Level 2", Text("CarLevel"));
        // The displayed cost after buying level 2 matches GetCost(3, CAR_UPGRADE) in the Cash
        // test, so the card shows the price of the next level.
        Assert.Equal("$20250", Text("CarCost"));
        Assert.Equal("$1,000", Text("Money"));
        Assert.Equal(2, PlayerPrefs.GetInt("car_upgrade"));
        // A car upgrade swaps the player prefab for the one numbered after the new level.
        Assert.Equal("PlayerCar2(Clone)", Host.Components<PlayerCar>().Single().name);

        Assert.True(CanTap("UpgradeExplosion"), "the exact money is enough");
        // Earnings costs 2000, which is more than the 1000 left.
        Assert.False(CanTap("UpgradeEarnings"));
        Tap("UpgradeExplosion");
        Assert.Equal("Level 2", Text("ExplosionLevel"));
        Assert.Equal(0, Bank.Instance.Money);
        Assert.Equal(10.2f, UpgradeManager.Instance.GetExplosionForce(), 4);
        Assert.False(CanTap("UpgradeCar"));
    }

    [Fact]
    public void G6_TimeAwayPaysEarningsOnlyPastAMinute()
    {
        Boot();
        Host.Broadcast("OnApplicationPause", true);
        // Exactly 60 s away pays nothing and opens no pop-up.
        PlayerPrefs.SetInt("timestamp", (int)Date.GetEpochTimeSeconds() - 60);
        Host.Broadcast("OnApplicationPause", false);
        Assert.Empty(Host.Components<WhileYouWereAwayPopUp>());

        Host.Broadcast("OnApplicationPause", true);
        PlayerPrefs.SetInt("timestamp", (int)Date.GetEpochTimeSeconds() - 150);
        Host.Broadcast("OnApplicationPause", false);
        WhileYouWereAwayPopUp popup = Host.Components<WhileYouWereAwayPopUp>().Single();
        Assert.Equal(GameManager.Instance.Canvas.transform, popup.transform.parent);
        // This matches $3 per minute for 150 s, counting only two whole minutes: 2 × 3 = $6.
        Assert.Equal("$6", Text("AwayAmount"));
        Tap("AwayCollectButton");
        Host.Frame();
        Assert.Equal("$6", Text("Money"));
        Assert.Empty(Host.Components<WhileYouWereAwayPopUp>());
    }

    [Fact]
    public void G7_XPLevelsUpToTheNextWorld()
    {
        Boot();
        Host.Run(1.1f);
        bool completed = false;
        GameEvents.LevelComplete += () => completed = true;
        for (int i = 0; i < 40; i++)
        {
            // Forty presses of S give enough XP to pass the first threshold.
            Host.PressKey(KeyCode.S);
        }
        // Level counts from 0, as the displayed number shows: Level 1 appears as "2".
        Assert.Equal(1, XPManager.Instance.Level);
        Assert.Equal(1, PlayerPrefs.GetInt(XPManager.CURRENT_LEVEL));
        Assert.True(completed);
        Assert.True(Host.Find("LevelBar").GetComponent<Animation>().IsPlaying("LevelBarLevelUp"));
        Assert.Equal("2", Text("LevelA"));
        Assert.Equal("Level 2 ", Text("XPLevel"));
        Assert.StartsWith("World_2", LevelManager.GetCurrentLayout());

        Tap("TapToCrashButton");
        Host.Run(0.5f);
        GameManager.Instance.Restart();
        Assert.True(Shown("WorldUnlocked"));
        // The crash's slow motion stretches the pop-up's 2 s.
        Host.Run(4);
        Assert.False(Shown("WorldUnlocked"));
        GameManager.Instance.StartGame();
        GameManager.Instance.Restart();
        Assert.False(Shown("WorldUnlocked"));
    }

    [Fact]
    public void G8_SoundEffectsMusicAndTheToggle()
    {
        // The run starts with effects muted and music on, so the toggle steps through states from
        // there.
        PlayerPrefs.SetInt("MuteEffects", 1);
        Boot();
        Assert.Equal("MenuMusic", Get<AudioSource>(SoundManager.Instance, "m_musicSource").clip.name);
        // The toggle cycles through states: the first tap unmutes effects and mutes music, the
        // second mutes effects and silences the listener, and the third moves on again.
        Tap("SoundToggle");
        Assert.False(SoundManager.IsEffectMuted());
        Assert.True(SoundManager.IsMusicMuted());
        Assert.False(SoundManager.IsMusicPlaying());
        Assert.Equal(1, PlayerPrefs.GetInt("MuteMusic"));
        Assert.True(Shown("SoundOnIcon"));
        Tap("SoundToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("MuteMusic"));
        Assert.Equal(1, PlayerPrefs.GetInt("MuteEffects"));
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Shown("SoundOffIcon"));
        Tap("SoundToggle");

        foreach (string clip in new[] { "A", "B", "C", "D" })
        {
            SoundManager.PlayEffect(new AudioClip { name = clip });
        }
        // Effects rotate through three sources, so the fourth clip, D, replaces A in the first
        // slot.
        Assert.Equal(new[] { "D", "B", "C" }, Effects());
        Host.Run(1.1f);
        Tap("TapToCrashButton");
        Host.Run(1.1f);
        // Launching turns the music down to 0.6.
        Assert.Equal(0.6f, SoundManager.GetMusicVolume(), 3);
    }

    [Fact]
    public void G9_TutorialPagesWithTimeFrozen()
    {
        Boot();
        Tap("HelpButton");
        // Opening the tutorial stops game time, and closing it sets the time scale back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("TutorialPrevious"));
        Assert.False(Shown("TutorialClose"));
        Tap("TutorialNext");
        Tap("TutorialNext");
        Assert.False(Shown("TutorialNext"));
        Assert.True(Host.Find("TutorialScreen").GetComponent<Animation>().IsPlaying("Tutorial2"));
        Tap("TutorialPrevious");
        Assert.True(Shown("TutorialNext"));
        Tap("TutorialClose");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("TutorialScreen"));
        Assert.True(TutorialScreen.IsTutorialCompleted());

        Tap("HelpButton");
        Assert.True(Shown("TutorialClose"));
    }

    [Fact]
    public void G10_CollectionShowsUnlockedItemsAndClearsBadges()
    {
        PlayerPrefsExtension.SetBool("NewBadge", true);
        PlayerPrefsExtension.SetBool("UnlockedSedan", true);
        PlayerPrefsExtension.SetBool("UnlockedNewSedan", true);
        Boot();
        Assert.True(Shown("CollectionNewBadge"));
        Tap("CollectionButton");
        // Opening the collection clears the saved NewBadge flag. The default of true in GetBool
        // shows that a false value was actually written.
        Assert.False(Shown("CollectionNewBadge"));
        Assert.False(PlayerPrefsExtension.GetBool("NewBadge", true));
        // Unlocked items are drawn white and locked ones black.
        Assert.Equal(Color.white, Host.Find("ItemSedan").GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(Color.black, Host.Find("ItemTruck").GetComponent<UnityEngine.UI.Image>().color);
        Assert.True(Shown("ItemSedanNew"));
        Tap("CloseCollectionButton");
        Tap("CollectionButton");
        // An item's "new" marker shows only the first time the collection is opened after the item
        // is unlocked.
        Assert.False(Shown("ItemSedanNew"));
    }

    /// <summary>
    /// A screen with its UIAnimator clips, woken as a scene would when it is shown.
    /// </summary>
    private static T Screen<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(GameManager.Instance.Canvas.transform, false);
        go.AddComponent<UIAnimator>();
        go.GetComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "Intro");
        go.GetComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "Outro");
        T screen = go.AddComponent<T>();
        if (screen is ResultScreen)
        {
            // ResultScreen reads m_completedText, so it is given a Text before it wakes.
            Host.SetField(screen, "m_completedText", go.AddComponent<UnityEngine.UI.Text>());
        }
        go.SetActive(true);
        return screen;
    }

    [Fact]
    public void G11_ResultAndLevelCompleteScreensContinueOnce()
    {
        Boot();
        Host.Run(1.1f);
        Tap("TapToCrashButton");
        ResultScreen result = Screen<ResultScreen>("ResultScreen");
        ContinuesOnce(result.ContinuePressed);
        // 0.25 s lets the 0.5 s Outro run long enough for the start screen to be shown.
        Host.Run(0.25f);
        Assert.True(Shown("StartScreen"));

        LevelCompleteScreen complete = Screen<LevelCompleteScreen>("LevelCompleteScreen");
        ContinuesOnce(complete.ContinuePressed);
    }

    private static void ContinuesOnce(System.Action continuePressed)
    {
        continuePressed();
        Assert.Contains("Blip", Effects());
        Assert.Contains("Explossion", Effects());
        // The index of the next sound source; if it is unchanged after the second press, no sound
        // was played.
        int next = Get<int>(SoundManager.Instance, "m_currentSource");
        continuePressed();
        Assert.Equal(next, Get<int>(SoundManager.Instance, "m_currentSource"));
    }

    [Fact]
    public void G12_AnalyticsActivatesOnStartAndEveryResume()
    {
        string log = Console(Boot);
        // Boot activates analytics exactly once.
        Assert.Single(log.Split('\n'), line => line.Contains("Facebook: app activated"));
        // Pausing does not activate analytics, and each resume activates it again.
        Assert.DoesNotContain("activated", Console(() => Host.Broadcast("OnApplicationPause", true)));
        Assert.Contains("Facebook: app activated", Console(() => Host.Broadcast("OnApplicationPause", false)));
    }

    [Fact]
    public void Generator_LanesNeverRepeatSpacingAndTheWeightedPick()
    {
        Boot();
        List<float> lanes = new List<float>();
        GameEvents.CarGenerated += () =>
        {
            Transform car = Host.Components<Car>().Last().transform;
            // Only cars from the generator on the negative x side are recorded, so consecutive
            // entries come from the same generator.
            if (car.position.x < 0)
            {
                lanes.Add(car.position.z);
            }
        };
        Host.Run(5);
        Assert.True(lanes.Count > 10);
        // No two cars in a row use the same lane.
        Assert.DoesNotContain(lanes.Zip(lanes.Skip(1)), pair => pair.First == pair.Second);

        CarGenerator left = Host.Components<CarGenerator>().First();
        // Stopping the spawn coroutines means only the GenerateCar calls below create cars.
        Host.Components<CarGenerator>().ForEach(generator => generator.StopAllCoroutines());
        Host.Run(0.5f);
        Dictionary<string, int> picks = new Dictionary<string, int> { { "Sedan", 0 }, { "Truck", 0 } };
        for (int i = 0; i < 400; i++)
        {
            left.GenerateCar(1);
            Car car = Host.Components<Car>().Last();
            picks[car.name]++;
            int cars = Host.Components<Car>().Count;
            // A second call while the lane's last car still exists creates nothing.
            left.GenerateCar(1);
            Assert.Equal(cars, Host.Components<Car>().Count);
            // Once destroyed the lane's last car is Unity-null, and the lane is free again.
            Object.Destroy(car.gameObject);
            Host.Frame();
        }
        // Over 400 picks, sedans come out two to four times as often as trucks.
        Assert.InRange(picks["Sedan"] / (float)picks["Truck"], 2.2f, 4f);
    }

    /// <summary>
    /// A traffic car placed off the roads, driving along x.
    /// </summary>
    private static Car Traffic(float x)
    {
        Car car = Object.Instantiate(LevelManager.GetCurrentLevelData().allowedCars[0].carObject);
        // z of -100 keeps the car off the roads, so only the cars the test places can meet.
        car.transform.position = new Vector3(x, 0, -100);
        return car;
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void Traffic_BrakesBehindAStoppedCarOnceAnAccidentIsNoticedElseCrashesOnTheSameSide(bool noticed, bool sameSide)
    {
        Boot();
        Host.Frame();
        Car stopped = Traffic(0);
        Host.Frame();
        stopped.Halt();
        // 0.6 s lets the halt slowdown finish before the second car arrives.
        Host.Run(0.6f);
        Car behind = Traffic(-40);
        behind.SetSide(!sameSide);
        int crashes = 0;
        GameEvents.CarCrashed += () => crashes++;
        if (noticed)
        {
            CarManager.Instance.ForceAwareAccident();
        }
        Host.Run(3);
        // A car that notices the accident stops while still 6 or more units short of the stopped
        // car.
        Assert.Equal(noticed, behind.Rigidbody.velocity == Vector3.zero && behind.transform.position.x < -6);
        Assert.Equal(!noticed, crashes > 0);
        Assert.Equal(!noticed && sameSide, Get<bool>(behind, "m_crashed"));
    }

    [Fact]
    public void Traffic_AcceleratingDuringTheHaltSlowdownDrivesOnFromWhereItIs()
    {
        Boot();
        Host.Frame();
        Car car = Traffic(0);
        Host.Frame();
        car.Halt();
        // 0.2 s is short enough that the car is still slowing down when Accelerate is called.
        Host.Run(0.2f);
        car.Accelerate();
        Host.Run(1);
        Assert.Equal(-100, car.transform.position.z, 3);
        Assert.True(car.Rigidbody.velocity.magnitude > 20);
        // A car that stopped fully would have gravity turned on and could tip over; this one never
        // stopped.
        Assert.False(car.Rigidbody.useGravity, "not stopped and tipped over");
    }

    [Fact]
    public void Cash_IsTheBaseTimesTheCarMultiplierAndCostsGrowPerType()
    {
        PlayerPrefs.SetInt("car_upgrade", 3);
        Boot();
        Host.Frame();
        UpgradeManager upgrades = UpgradeManager.Instance;
        // Costs at level 3 grow differently for each type: 2250 for explosion, 20250 for the car
        // and 4500 for earnings.
        Assert.Equal(2250, upgrades.GetCost(3, UpgradeManager.Type.EXPLOSION));
        Assert.Equal(20250, upgrades.GetCost(3, UpgradeManager.Type.CAR_UPGRADE));
        Assert.Equal(4500, upgrades.GetCost(3, UpgradeManager.Type.EARNINGS));
        Assert.Equal(3, upgrades.GetLevel(UpgradeManager.Type.CAR_UPGRADE));
        Assert.Equal("PlayerCar3(Clone)", Host.Components<PlayerCar>().Single().name);

        int scored = 0;
        GameEvents.CarScored += (amount, car) => scored = amount;
        Traffic(0).ExplodeActions();
        // A crash pays 100 with the level 1 car (G3), and this level 3 car pays 120.
        Assert.Equal(120, scored);
        Assert.Contains(Host.Components<TMPro.TextMeshPro>(), text => text.text == "+$120");
    }

    [Fact]
    public void Bank_PurchaseWithoutEnoughMoneyChangesNothing()
    {
        PlayerPrefsExtension.SetLong(Bank.PREFS_MONEY, 500);
        Boot();
        List<long> changes = new List<long>();
        Bank.MoneyValueChanged += changes.Add;
        // A purchase one unit over the balance fails, leaves the money unchanged and raises no
        // change event.
        Assert.False(Bank.Instance.Purchase(501));
        Assert.Equal(500, Bank.Instance.Money);
        Assert.Empty(changes);
        Assert.True(Bank.Instance.Purchase(500));
        Bank.Instance.AddMoney(30);
        // Each change reports the new balance: 500 − 500 = 0, then 0 + 30 = 30, and the saved
        // value matches.
        Assert.Equal(new long[] { 0, 30 }, changes);
        Assert.Equal(30, PlayerPrefsExtension.GetLong(Bank.PREFS_MONEY));
    }

    [Fact]
    public void XP_CarriesTheRestOverAndStopsAtTheLastLevel()
    {
        XP xp = Make<XP>("XP");
        Host.SetField(xp, "m_xpPerLevel", new[] { 100, 200 });
        // With thresholds 100 and 200, 250 XP passes the first threshold and carries 150 over, and
        // 150 / 200 = 0.75.
        Assert.True(xp.GiveXP(250));
        Assert.Equal(1, xp.Level);
        Assert.Equal(150, xp.CurrentXP);
        Assert.Equal(0.75f, xp.CurrentXPNormalized);
        Assert.True(xp.GiveXP(1000));
        Assert.Equal(xp.MaxLevel, xp.Level);
        // At the last level GiveXP returns false, and the bar stays full at 1.
        Assert.False(xp.GiveXP(10));
        Assert.Equal(1, xp.CurrentXPNormalized);
    }

    [Fact]
    public void Maps_FirstEverMapThenTheWorldsLayoutsEachAtTheEndOfTheLast()
    {
        Boot();
        Assert.True(PlayerPrefsExtension.GetBool("FirstMap", true));
        // The first call uses the first map and clears FirstMap; later calls load the current
        // world's numbered layouts.
        GameManager.Instance.GoNextMap();
        Assert.False(PlayerPrefsExtension.GetBool("FirstMap", true));
        Assert.StartsWith("World_1_Level_", LevelManager.GetCurrentLayout());
        Assert.True(SceneManager.GetSceneByName(LevelManager.GetCurrentLayout()).IsValid());
        GameManager.Instance.GoNextMap();
        // Each new layout is placed 120 past the previous one.
        Assert.Equal(new[] { 0f, 120f, 240f }, Host.Components<Level>().Select(level => level.transform.position.z));

        // Fresh starts a new profile so that FirstMap can be preset before the next Boot.
        Fresh();
        PlayerPrefsExtension.SetBool("FirstMap", false);
        Boot();
        // Without the first map flag, Boot skips the first layout and loads the world layout
        // straight away.
        Assert.False(SceneManager.GetSceneByName(GameScene.FIRST_LAYOUT).IsValid());
        Assert.True(SceneManager.GetSceneByName(LevelManager.GetCurrentLayout()).IsValid());
    }
}
