/*
 * Drives the whole game through the Player stub, with no engine running. Before each test the
 * instance constructor rebuilds a known state: empty prefs, random seed 7, reward videos that
 * finish, freshly loaded and initialised player data, cleared clone lists, and then scene 0 built
 * by the registered builders. Tests move time with Player.Wait at 60 frames a second. They act
 * with Player.Tap, with Player.Release, or by calling scripts directly, and they assert on
 * PlayerData, PlayerPrefs and the objects GameObject.Find returns. Parallel runs are off because
 * the player data, prefs, scene and random generator are static and shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new player on its own prefs file, in the scene that Game builds.
public class GameTests
{
    readonly PlayerData data;

    /// <summary>
    /// This runs once before the first test, so every later PlayerPrefs access, including the
    /// constructor's DeleteAll and LoadSave, uses the temp file rather than playerprefs.txt in the
    /// working folder.
    /// </summary>
    static GameTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
    }

    public GameTests()
    {
        data = PlayerData.Instance;
        // This clears only the in-memory prefs, so LoadSave then reads an empty save; the file
        // itself changes only when Save runs.
        PlayerPrefs.DeleteAll();
        // A fixed seed makes every Random.Range draw repeat from run to run, which keeps counts
        // such as the bonus-roll test's stable.
        UnityEngine.Random.InitState(7);
        Advertisement.result = ShowResult.Finished;
        // BaseAttack is set between LoadSave and Initialize because the saved-state test expects
        // Initialize to give Attack 28 at level 27 with BaseAttack 1.
        data.LoadSave();
        data.BaseAttack = 1;
        data.Initialize();
        data.language = 1;
        data.DailyLoginPanelShowStatus = 0;
        // data is the one shared Instance, so the chests, raws and ores listed by the previous
        // test's scene are dropped before the new scene fills the lists.
        data.ChestCloneList.Clear();
        data.RawCloneList.Clear();
        data.OreCloneList.Clear();
        // LoadScene looks up scene 0's builder in a dictionary and throws if it is missing, so
        // registration must come first.
        Game.Register();
        SceneManager.LoadScene(0);
    }

    static T Find<T>(string name)
    {
        // GameObject.Find gives null for a missing name, so a missing object fails the test here
        // with a NullReferenceException.
        return GameObject.Find(name).GetComponent<T>();
    }

    static void WaitUntil(Func<bool> done, float seconds)
    {
        // Polls in steps of 0.1 s (six frames) and stops early once done holds; the final assert
        // fails the test on a timeout.
        for (float t = 0; t < seconds && !done(); t += 0.1f) Player.Wait(0.1f);
        Assert.True(done());
    }

    [Fact]
    public void DailyLoginOffersTheDaysTileAndPaysIt()
    {
        Player.Wait(2.5f);
        Transform row1 = GameObject.Find("Row1").transform, row2 = GameObject.Find("Row2").transform;
        Assert.Equal(7, row1.childCount + row2.childCount);
        DayTh day1 = row1.GetChild(0).GetComponent<DayTh>(), day2 = row1.GetChild(1).GetComponent<DayTh>();
        Assert.True(day1.moneyImage.enabled && !day1.gouImage.enabled);
        Assert.True(day2.wenHaoImage.enabled && !day2.moneyText.enabled);

        // Several tiles share this name, so Tap takes the first active one that has a Button.
        Assert.Equal("tapped DayTh(Clone)", Player.Tap("DayTh(Clone)"));
        Assert.Equal(1100, data.money);
        Assert.Equal(1, data.loginTimes);
        Assert.Contains("not interactable", Player.Tap("DayTh(Clone)"));
        Player.Wait(2);
        Assert.Null(GameObject.Find("DailyLogin"));
    }

    [Fact]
    public void NoDailyLoginLaterTheSameDay()
    {
        // Marks today as already rewarded, recomputes isNewDay and rebuilds the scene, because the
        // constructor's scene was built while the day still counted as new.
        PlayerPrefs.SetString("lastDayLoginTime", PlayerData.getNowDateStr());
        data.LoadDayLogin();
        data.calaIsNewDay();
        SceneManager.LoadScene(0);
        Player.Wait(0.5f);
        Assert.Null(GameObject.Find("DailyLogin"));
    }

    [Fact]
    public void ShopOpensUpgradesWithCoinsOrVideoAndCloses()
    {
        Player.Wait(0.1f);
        Player.Tap("ShopButton");
        Player.Wait(1);
        // 736 is the panel's open position; 1480, checked below, is where it rests when closed.
        Assert.Equal(736, GameObject.Find("ShopPanel").transform.position.x, 1);

        UpPanel row = data.ShopUpPanelDict["chest1"];
        // After the coin upgrade, money ends at 900, the level reads 2, the next price shows 200,
        // and the new level is already in PlayerPrefs.
        Assert.Equal("tapped UpButton1", Player.Tap("UpButton1"));
        Assert.Equal(900, data.money);
        Assert.Equal("2", row.LevelText.text);
        Assert.Equal("200", row.UpButton1Text.text);
        Assert.Equal("2", PlayerPrefs.GetString("chest1"));

        // A skipped video leaves the level at 2; a finished one raises it to 3 without touching
        // the coins.
        Advertisement.result = ShowResult.Skipped;
        Player.Tap("UpButton2");
        Assert.Equal(2, data.LevelDict["chest1"]);
        Advertisement.result = ShowResult.Finished;
        Player.Tap("UpButton2");
        Assert.Equal(3, data.LevelDict["chest1"]);
        Assert.Equal(900, data.money);

        // A release at x 500 keeps the open panel in place, while one at 100 sends it back to
        // 1480.
        Player.Release(500);
        Player.Wait(1);
        Assert.Equal(736, GameObject.Find("ShopPanel").transform.position.x, 1);
        Player.Release(100);
        Player.Wait(1);
        Assert.Equal(1480, GameObject.Find("ShopPanel").transform.position.x, 1);
    }

    [Fact]
    public void ShopRefusesTooFewCoinsShowsMaxPastTheLastPriceAndMeasuresTapsOnAScaledCanvas()
    {
        // Levels are set before any frame runs, so the shop rows are built from them: chest2
        // starts at the top level and chest1 one step below it.
        data.LevelDict["chest2"] = 10;
        data.LevelDict["chest1"] = 9;
        // A canvas scaled to half size: the 800 wide panel covers 400 screen pixels.
        ((RectTransform)GameObject.Find("ShopPanel").transform).lossyScale = new Vector3(0.5f, 0.5f, 1);
        Player.Wait(0.1f);
        ShopPanel shop = Find<ShopPanel>("ShopPanel");
        Assert.Equal("MAX", data.ShopUpPanelDict["chest2"].UpButton1Text.text);

        // The last step costs 100000. One coin short is refused with nothing changed; the exact
        // amount is taken down to 0, and the row turns to MAX with its coin button locked.
        data.money = 99999;
        shop.UpButtonClick("chest1");
        Assert.Equal(9, data.LevelDict["chest1"]);
        Assert.Equal(99999, data.money);

        data.money = 100000;
        shop.UpButtonClick("chest1");
        UpPanel row = data.ShopUpPanelDict["chest1"];
        Assert.Equal("MAX", row.UpButton1Text.text);
        Assert.False(row.UpButton1.interactable);
        Assert.Equal(0, data.money);

        shop.SwitchShop();
        Player.Wait(1);
        Assert.False(row.UpButton2.interactable);
        // At half scale the panel covers only 400 screen pixels, so the same release at 500 now
        // misses it and closes the shop.
        Player.Release(500);
        Player.Wait(1);
        Assert.Equal(1480, GameObject.Find("ShopPanel").transform.position.x, 1);
    }

    [Fact]
    public void SpawnDropsFromTheLevelsRowAtStartAndAfterItsInterval()
    {
        Spawn spawn = Find<Spawn>("Spawn");
        // With only one nonzero entry in the drop table, every drop at level 50 is expected to be
        // chest3, as the final assert checks.
        spawn.levelDropMap = new int[13, 4];
        spawn.levelDropMap[2, 2] = 1;
        data.level = 50;
        Player.Wait(0.1f);
        int first = data.ChestCloneList.Count;
        Assert.True(first >= 1);
        // No second drop within 19 s but one by 23 s places the spawn interval between those
        // times.
        Player.Wait(19);
        Assert.Equal(first, data.ChestCloneList.Count);
        Player.Wait(4);
        Assert.True(data.ChestCloneList.Count > first);
        Assert.All(data.ChestCloneList, c => Assert.Equal("chest3", c.key));
    }

    [Fact]
    public void SpawnsBonusRollAddsAChestOnceInTwenty()
    {
        Player.Wait(0.1f);
        Spawn spawn = Find<Spawn>("Spawn");
        data.ChestCloneList.Clear();
        // Each call adds one chest, and the bonus roll sometimes adds one more. A one-in-twenty
        // roll over 1000 calls expects about 1050, and the seeded generator keeps the count inside
        // 1020 to 1090.
        for (int i = 0; i < 1000; i++) spawn.spawnChest();
        Assert.InRange(data.ChestCloneList.Count, 1020, 1090);
        Assert.DoesNotContain(data.ChestCloneList, c => c.key == "chest4");
    }

    [Fact]
    public void HammersBreakChestsIntoRawOresThenOresThatPayAtTheTarget()
    {
        // At level 2 a broken chest leaves two raw ores and these become two ores, as the counts
        // below check; Attack 100 makes the hammers break things quickly.
        foreach (string key in new[] { "chest1", "chest2", "chest3", "chest4" }) data.LevelDict[key] = 2;
        data.Attack = 100;
        Player.Wait(0.1f);
        Chest chest = data.ChestCloneList[0];
        WaitUntil(() => !data.ChestCloneList.Contains(chest), 10);
        Assert.Equal(2, data.RawCloneList.Count);
        WaitUntil(() => data.RawCloneList.Count == 0, 3);
        Assert.Equal(2, data.OreCloneList.Count);

        int money = data.money, exp = data.exp;
        WaitUntil(() => data.OreCloneList.Count == 0, 12);
        Assert.True(data.money > money);
        // Ores that reach the target pay coins and experience in equal amounts.
        Assert.Equal(data.money - money, data.exp - exp);
    }

    [Fact]
    public void PowerUpsChargeThenSpeedHammersDropChestsAndHitEverything()
    {
        RewardPanel panel = Find<RewardPanel>("RewardPanel");
        Player.Wait(1);
        // The second power-up is still charging one second in, so its button is disabled; by about
        // 30.5 s it is ready.
        Assert.Contains("disabled", Player.Tap("btn2"));
        Player.Wait(29.5f);
        int chests = data.ChestCloneList.Count;
        Assert.Equal("tapped btn2", Player.Tap("btn2"));
        Player.Wait(1);
        Assert.True(data.ChestCloneList.Count >= chests + 3);

        Player.Wait(29.6f);
        Assert.Equal("tapped btn1", Player.Tap("btn1"));
        // The first power-up doubles the speed of every hammer animation, and about ten seconds
        // later the up animations are back at 1.
        Assert.All(panel.ZzUp.Cast<AnimationState>().Concat(panel.ZzDown.Cast<AnimationState>()), s => Assert.Equal(2, s.speed));
        Player.Wait(10.5f);
        Assert.All(panel.ZzUp.Cast<AnimationState>(), s => Assert.Equal(1, s.speed));

        // 299 plus the 1.1 s wait carries the third power-up past its charge. Attack 0 stops the
        // hammers from changing HP, so each listed chest and raw loses exactly the 100 that the
        // tap deals.
        data.RewardPanelReadyTime3 = 299;
        Player.Wait(1.1f);
        data.Attack = 0;
        Breakable[] all = data.ChestCloneList.Concat<Breakable>(data.RawCloneList).ToArray();
        int[] hp = all.Select(b => b.HP).ToArray();
        Assert.Equal("tapped btn3", Player.Tap("btn3"));
        Assert.Equal(hp.Select(h => h - 100), all.Select(b => b.HP));
    }

    [Fact]
    public void BonusBoxPaysWhenTappedAndTheButtonAddsTenThousand()
    {
        RewardBox box = Find<RewardBox>("RewardBox");
        Player.Wait(0.1f);
        box.Spawn();
        Player.Wait(2);
        int before = data.money;
        Assert.Equal("tapped RewardBoxButton", Player.Tap("RewardBoxButton"));
        // The payout varies, so it is read back rather than fixed; the label shows it with a plus
        // sign.
        int paid = data.money - before;
        Assert.True(paid > 0);
        Assert.Equal("+" + paid, box.moneyText.text);
        Assert.Contains("not interactable", Player.Tap("RewardBoxButton"));
        Assert.Equal(before + paid, data.money);
        Player.Wait(1.5f);
        // After 1.5 s the box has moved past the right edge of the 1080-wide screen.
        Assert.True(box.button.transform.position.x > Screen.width);

        Player.Tap("AddMoneyButton");
        Assert.Equal(before + paid + 10000, data.money);
        // Spawning again re-enables the button that the earlier tap locked.
        box.Spawn();
        Assert.True(box.button.interactable);
    }

    [Fact]
    public void SoundToggleFlipsSavesAndIconsFollowTheSettingAtStart()
    {
        Player.Wait(0.1f);
        Assert.Null(GameObject.Find("sound_off"));
        // The toggle saves sound as 0 at once and hides the on icon; the reload shows that the
        // icons follow the saved value.
        Player.Tap("SoundButton");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Null(GameObject.Find("sound_on"));

        SceneManager.LoadScene(0);
        Player.Wait(0.1f);
        Assert.Null(GameObject.Find("sound_on"));
        Assert.NotNull(GameObject.Find("sound_off"));
    }

    [Fact]
    public void ScoreShowsTheCoins()
    {
        data.money = 4321;
        Player.Wait(0.1f);
        Assert.Equal("4321", Find<Score>("Score").moneyText.text);
    }

    [Fact]
    public void SavedStateRoundTripsAndOfflineTimeEarnsAndCharges()
    {
        data.exp = 600;
        data.money = 777;
        data.LevelDict["rawGold"] = 4;
        data.RewardPanelReadyTime2 = 12;
        data.Save();
        // Backdating the save by an hour makes Initialize count about 3600 offline seconds; the
        // range allows for the time the test itself takes.
        PlayerPrefs.SetString("lastSaveDate", PlayerData.formatDateStr(DateTime.Now.AddHours(-1)));
        data.LoadSave();
        data.BaseAttack = 1;
        data.Initialize();

        Assert.Equal(777, data.money);
        Assert.Equal(4, data.LevelDict["rawGold"]);
        // 600 exp gives level 27 and, with BaseAttack 1, Attack 28. Offline money is seconds times
        // level over ten, so 3600 seconds at level 27 gives 9720, and the second power-up's charge
        // grows by the same seconds.
        Assert.Equal(27, data.level);
        Assert.Equal(28, data.Attack);
        Assert.InRange(data.lxSeconds, 3599, 3610);
        Assert.Equal((int)(data.lxSeconds * 27 / 10), data.lxMoney);
        Assert.InRange(data.RewardPanelReadyTime2, 12 + 3599, 12 + 3610);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(499, 24)]
    [InlineData(500, 25)]
    [InlineData(600, 27)]
    [InlineData(157250, 300)]
    [InlineData(159250, 301)]
    public void LevelBands(int exp, int level)
    {
        // The cases sit at band edges: 499 is still level 24 while 500 reaches 25, and 157250 and
        // 159250 give levels 300 and 301.
        Assert.Equal(level, PlayerData.FxLevel(exp));
    }

    [Fact]
    public void NewDayCountsAcrossAMonthsEnd()
    {
        // The first of this month minus a minute is the last minute of the previous month, so the
        // new day must be seen even though the day of the month goes down, for example from 31 to
        // 1.
        DateTime monthEnd = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMinutes(-1);
        data.lastDayLoginTime = PlayerData.formatDateStr(monthEnd);
        data.calaIsNewDay();
        Assert.True(data.isNewDay);
    }

    [Fact]
    public void BeltCarriesBodiesOnItAndItsTilesWrapRound()
    {
        Player.Wait(1.5f);
        Transform chest = data.ChestCloneList[0].transform;
        float x = chest.position.x;
        // Bodies ride the belt at height 0.5 and move 0.18 to the left each second; after nine
        // more seconds a tile has wrapped round to an x above 2.
        Assert.Equal(0.5f, chest.position.y, 2);
        Player.Wait(1);
        Assert.Equal(x - 0.18f, chest.position.x, 2);

        Transform tile = GameObject.Find("Tile").transform;
        Player.Wait(9);
        Assert.True(tile.position.x > 2);
    }

    [Fact]
    public void FrameAnimationStepsThroughItsSprites()
    {
        Image image = Find<Image>("FrameAnim");
        string seen = "";
        for (int i = 0; i < 4; i++)
        {
            // One frame passes first, then 0.05 s (three frames) per step; each step shows the
            // next of three sprites and wraps back to frame1 on the fourth.
            Player.Wait(i == 0 ? 1 / 60f : 0.05f);
            seen += image.sprite.name + " ";
        }
        Assert.Equal("frame1 frame2 frame3 frame1 ", seen);
    }

    [Fact]
    public void AnimBehaviourResetsItsBoolOnStateExit()
    {
        Animator animator = new GameObject("animator").AddComponent<Animator>();
        animator.SetBool("smash", true);
        // Exiting the state clears the bool that the behaviour's parameter names.
        new AnimBehaviour { parameter = "smash" }.OnStateExit(animator, new AnimatorStateInfo(), 0);
        Assert.False(animator.GetBool("smash"));
    }

    [Fact]
    public void RestartRebuildsTheScene()
    {
        Player.Wait(1);
        GameObject spawn = GameObject.Find("Spawn");
        Assert.Equal("tapped RestartButton", Player.Tap("RestartButton"));
        // Restart destroys the old scene, so Find returns a new Spawn and Show lists exactly one.
        Assert.NotSame(spawn, GameObject.Find("Spawn"));
        Assert.Single(Player.Show().Split('\n'), l => l.Contains(" Spawn "));
    }

    [Fact]
    public void LabelsAreChineseWhereLanguageIsOne()
    {
        Player.Wait(0.1f);
        // Language 1 gives the Chinese labels; after switching to 0, the scene must be rebuilt
        // before the English ones show.
        Assert.Equal("登陆奖励", Find<Text>("titleLabel").text);
        Assert.Equal("等级", data.ShopUpPanelDict["chest1"].LevelLabel.text);

        data.language = 0;
        SceneManager.LoadScene(0);
        Player.Wait(0.1f);
        Assert.Equal("Daily login", Find<Text>("titleLabel").text);
    }
}
