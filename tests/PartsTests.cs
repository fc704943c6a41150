/*
 * Checks the parts the game stands on, mostly by calling them directly rather than through the
 * cover panel. These parts are preference saving and loading, text fallback, the message and SDK
 * bridges, sea tiles by quality, self-removing effects, singleton lookup, and MUtils helpers for
 * timers, random draws, angles and language codes. The ad manager's guards are checked too. Tests
 * that skip Launch rely on GameTest's reset of preferences and static fields. The two nested
 * classes give Singleton_Camera one user that the test creates itself and one that Instance
 * creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using SDK = SOLDANO.Unity.SOLDANO;

public class PartsTests : GameTest
{
    // Singleton_Camera has no user in the game; these stand for one.
    public class MadeCameraPart : Singleton_Camera<MadeCameraPart> { }
    /// <summary>
    /// FoundCameraPart is made by the test before Instance is asked for; MadeCameraPart never is,
    /// so Instance has to create it.
    /// </summary>
    public class FoundCameraPart : Singleton_Camera<FoundCameraPart> { }

    /// <summary>
    /// Lists a sea's children in order, with "(Clone)" removed and commas between them. A sea with
    /// no children gives "".
    /// </summary>
    static string Tiles(GameObject sea)
    {
        return string.Join(",", sea.transform.Cast<Transform>().Select(t => t.name.Replace("(Clone)", "")));
    }

    [Fact]
    public void DataIsSavedLoadedOnRelaunchAndCleared()
    {
        Launch();
        // Music is turned off and quality set to 3, and both are saved to the preferences file.
        Play("click CoverPanel CoverPanel.Click_MusicButton", "click CoverPanel CoverPanel.Click_SetupButton", "wait 1",
            "click CoverPanel CoverPanel.ChangeQuality 3");
        string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
        string saved = File.ReadAllText(path);

        // A new process: the scene and the singletons start again, reading the preferences file.
        new PartsTests();
        // The constructor call resets the singletons and deletes the preferences. The saved file
        // is written back afterwards and the host reset, as a restarted game would find them.
        File.WriteAllText(path, saved);
        Host.Reset();
        Launch();
        // The relaunch reads music off, quality 3 and character 24 still owned, and the
        // first-launch gift message does not appear again.
        Assert.False(Data.isMusic);
        Assert.Equal(3, Data.GraphicQuality);
        Assert.Equal('1', Data.RolerConfig[24]);
        Assert.DoesNotContain("A new character joins you!", Program.Screen());

        // clearData empties the game data and the preferences. loadData then gives defaults: music
        // on, quality 2.
        GameDataManager.Instance.clearData();
        Assert.Null(Data);
        Assert.False(PlayerPrefs.HasKey("isMusic"));
        GameDataManager.Instance.loadData();
        Assert.True(Data.isMusic);
        Assert.Equal(2, Data.GraphicQuality);
    }

    [Fact]
    public void TextsFallBackToEnglishForAnotherSystemLanguage()
    {
        // A Japanese system sets the language to JP, yet the texts load in English.
        Launch(GameManager.VersionType.Google, SystemLanguage.Japanese);
        Assert.Equal("JP", Data.language);
        Assert.Contains("GiftPanel/Text_Title: A new character joins you!", Program.Screen());
        Assert.True(TextDataManager.Instance.IsLoaded);
        Assert.Equal("Tap LEFT to jump left", TextDataManager.Instance.TextDict["Tip_1"]);
    }

    [Fact]
    public void MessagesShowOnlyAfterInit()
    {
        // The Taptap build starts neither the store nor the message service.
        Launch(GameManager.VersionType.Taptap);
        // In the Taptap build, Buy_A shows no dialog until the message service is started. After
        // that it shows the connect failure, since the store was never started.
        Assert.DoesNotContain("UM dialog", Printed("click CoverPanel CoverPanel.Click_Buy_A"));
        MessageServerManager.Instance.Init();
        Assert.Contains("UM dialog: [] Could not connect. Please check your network and try again.",
            Printed("click CoverPanel CoverPanel.Click_Buy_A"));
    }

    [Fact]
    public void SdkCallsReachTheAndroidSide()
    {
        Launch();
        // The first-launch gift click reports gift_get with count 2, and the home key reports
        // game_time.
        Assert.Contains("[SDK] event gift_get {\"count_gift\":\"2\"}", Printed("click CoverPanel CoverPanel.Click_Gift"));
        Assert.Contains("[SDK] event game_time {\"time_game\":\"", Printed("key home"));

        // The SDK calls run inside the next frame, and their output is captured during the wait.
        Host.RunNextFrame(() =>
        {
            SDK.Feedback.Show();
            SDK.NativeAd.Show("12");
            SDK.NativeAd.Hide();
        });
        Assert.Contains("[SDK] score guide shown\n[SDK] pause ad shown: 12\n[SDK] pause ad hidden\n", Printed("wait 0.1"));
        string error = null;
        bool bought = false;
        List<SOLDANO.Unity.LFProduct> products = null;
        List<string> restored = null;
        // Each purchase call answers after a frame. With no store, Buy fails with an error, the
        // product fetch gives an empty list and restore gives an empty list.
        SDK.InAppPurchase.Buy("candy_300", "consumable", () => bought = true, e => error = e);
        Play("wait 0.1");
        SDK.InAppPurchase.FetchProducts("1", p => products = p);
        Play("wait 0.1");
        SDK.InAppPurchase.RestorePruchased(ids => restored = ids);
        Play("wait 0.1");
        Assert.False(bought);
        Assert.Equal("purchase failed: store not available", error);
        Assert.Empty(products);
        Assert.Empty(restored);
    }

    [Fact]
    public void SeaTilesFollowTheQuality()
    {
        Launch();
        BGManager bg = BGManager.get;
        // The default quality gives one medium tile.
        Assert.Equal("PrefSea_Medium", Tiles(bg.SeaA));
        // Quality 1 turns both seas to low tiles, and quality 3 to high ones.
        Play("click CoverPanel CoverPanel.Click_SetupButton", "wait 1", "click CoverPanel CoverPanel.ChangeQuality 1", "wait 0.1");
        Assert.Equal("PrefSea_Low", Tiles(bg.SeaA));
        Assert.Equal("PrefSea_Low", Tiles(bg.SeaB));
        Play("click CoverPanel CoverPanel.ChangeQuality 3", "wait 0.1");
        Assert.Equal("PrefSea_High", Tiles(bg.SeaA));
        Assert.Equal("PrefSea_High", Tiles(bg.SeaB));

        // Quality 0 followed by InitSea(true) leaves both seas with no tiles.
        Data.GraphicQuality = 0;
        bg.InitSea(true);
        Play("wait 0.1");
        Assert.Equal("", Tiles(bg.SeaA));
        Assert.Equal("", Tiles(bg.SeaB));
    }

    [Fact]
    public void EffectsGoOnceTheirParticlesEnd()
    {
        GameManager game = Launch();
        // Closing the first-launch gift brings the new character in with a star effect.
        Play("click CoverPanel CoverPanel.Click_CloseGift", "wait 0.1");
        GameObject star = Program.Find("GameManager/VFX_SP");
        Play("wait 4.5");
        Assert.True(star);
        Play("wait 1");
        Assert.False(star);

        // Choosing another unlocked character makes the effect again.
        game.VFX_SP.GetComponent<AutoDestructParticleSystem>().OnlyDeactivate = true;
        Play("click CoverPanel CoverPanel.Click_RolerButton", "wait 2", "click Select_RolerContent/0 CoverPanel.Click_RolerByView", "wait 0.1");
        star = Program.Find("GameManager/VFX_SP");
        Play("wait 5.5");
        Assert.True(star);
        Assert.False(star.activeSelf);
    }

    [Fact]
    public void SingletonsFindOrMakeTheirObject()
    {
        // An ExitController that exists before launch becomes the instance. AudioController, which
        // the test does not create, exists after launch under its type's name.
        ExitController mine = new GameObject("Exit").AddComponent<ExitController>();
        GameManager game = Launch();
        Assert.Same(mine, ExitController.Instance);
        Play("key escape");
        Assert.Contains("Quit the game?", Host.GuiText);
        Assert.Equal("AudioController", AudioController.Instance.name);
        // Destroying the object clears Instance by the next frame.
        UnityEngine.Object.Destroy(mine.gameObject);
        Play("wait 0.1");
        Assert.Null(ExitController.Instance);

        // A made camera part is named after its type and placed under the main camera; a found one
        // keeps no parent.
        Assert.Same(game.MCamera.transform, MadeCameraPart.Instance.transform.parent);
        Assert.Equal("MadeCameraPart", MadeCameraPart.Instance.name);
        FoundCameraPart found = new GameObject("Found").AddComponent<FoundCameraPart>();
        Assert.Same(found, FoundCameraPart.Instance);
        Assert.Null(found.transform.parent);
        UnityEngine.Object.Destroy(found.gameObject);
        Play("wait 0.1");
        Assert.Null(FoundCameraPart.Instance);
    }

    [Fact]
    public void TryGetGivesTheDefaultForAMissingKey()
    {
        // TryGet gives the stored value, or the type's default for a missing key: null for string,
        // 0 for int.
        Dictionary<int, string> names = new Dictionary<int, string> { { 1, "one" } };
        Dictionary<string, int> counts = new Dictionary<string, int> { { "a", 3 } };
        Assert.Equal("one", names.TryGet(1));
        Assert.Null(names.TryGet(2));
        Assert.Equal(3, counts.TryGet("a"));
        Assert.Equal(0, counts.TryGet("b"));
    }

    [Fact]
    public void DoBeforeTimeCountsItsCalls()
    {
        List<(int, int)> once = new List<(int, int)>(), onceNow = new List<(int, int)>(), three = new List<(int, int)>(),
            threeNow = new List<(int, int)>(), forever = new List<(int, int)>();
        // The callback receives (count, max). A plain timer calls once after the interval, giving
        // (1, 1).
        MUtils.Instance.DoBeforeTime("once", 0.5f, (c, m) => once.Add((c, m)));
        // With the true flag, onceNow is called at once with (1, 1) and again later with (2, 1).
        MUtils.Instance.DoBeforeTime("onceNow", 0.5f, (c, m) => onceNow.Add((c, m)), false, true);
        // Three calls come with max 3; threeNow starts at once and still makes three calls in all.
        MUtils.Instance.DoBeforeTime("three", 0.5f, (c, m) => three.Add((c, m)), 3);
        MUtils.Instance.DoBeforeTime("threeNow", 0.5f, (c, m) => threeNow.Add((c, m)), 3, true);
        // The repeating timer has max -1 and is called six times in 3.1 seconds, once every 0.5.
        MUtils.Instance.DoBeforeTime("forever", 0.5f, (c, m) => forever.Add((c, m)), true);
        Assert.Equal(new[] { (1, 1) }, onceNow);
        Assert.Equal(new[] { (1, 3) }, threeNow);
        Assert.Empty(once);
        Play("wait 3.1");
        Assert.Equal(new[] { (1, 1) }, once);
        Assert.Equal(new[] { (1, 1), (2, 1) }, onceNow);
        Assert.Equal(new[] { (1, 3), (2, 3), (3, 3) }, three);
        Assert.Equal(new[] { (1, 3), (2, 3), (3, 3) }, threeNow);
        Assert.Equal(Enumerable.Range(1, 6).Select(c => (c, -1)), forever);
    }

    [Fact]
    public void KillDoBeforeTimeStopsOnlyItsTimer()
    {
        int a = 0, b = 0;
        // Both timers share DefTag but get different returned tags. Killing A after 1.1 seconds
        // stops it at 2 calls, while B goes on to 4 by 2.1 seconds.
        string tagA = MUtils.Instance.DoBeforeTime(MUtils.DefTag, 0.5f, (c, m) => a++, true);
        string tagB = MUtils.Instance.DoBeforeTime(MUtils.DefTag, 0.5f, (c, m) => b++, true);
        Assert.NotEqual(tagA, tagB);
        Play("wait 1.1");
        MUtils.Instance.KillDoBeforeTime(tagA);
        Play("wait 1");
        Assert.Equal(2, a);
        Assert.Equal(4, b);
    }

    [Fact]
    public void RandomIntListDrawsDistinctNumbers()
    {
        // Four distinct numbers cannot be drawn from 1..3, so the result is null.
        Assert.Null(MUtils.Instance.getRandomIntList(1, 3, 4));
        UnityEngine.Random.InitState(7);
        // With isDec the list comes sorted, and five draws from 1..5 give every number once.
        List<int> sorted = MUtils.Instance.getRandomIntList(1, 5, 5, true);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, sorted);

        // Without isDec the numbers come in the reverse of their draw order.
        UnityEngine.Random.InitState(7);
        // With the same seed, the first number drawn ends up last in the four-number list. Every
        // number lies in 1..9, top included.
        int first = MUtils.Instance.getRandomIntList(1, 9, 1)[0];
        UnityEngine.Random.InitState(7);
        List<int> drawn = MUtils.Instance.getRandomIntList(1, 9, 4);
        Assert.Equal(4, drawn.Distinct().Count());
        Assert.All(drawn, n => Assert.InRange(n, 1, 9));
        Assert.Equal(first, drawn[3]);
    }

    [Fact]
    public void GetDegree2DMeasuresFromTheXAxis()
    {
        // Angles are in degrees from the x axis, counterclockwise positive. From (2, 3) to (3, 2)
        // the step is (1, -1), giving -45.
        Assert.Equal(90f, MUtils.Instance.GetDegree2D(new Vector2(0, 0), new Vector2(0, 1)), 3);
        Assert.Equal(0f, MUtils.Instance.GetDegree2D(new Vector2(0, 0), new Vector2(1, 0)), 3);
        Assert.Equal(180f, MUtils.Instance.GetDegree2D(new Vector2(0, 0), new Vector2(-1, 0)), 3);
        Assert.Equal(-45f, MUtils.Instance.GetDegree2D(new Vector2(2, 3), new Vector2(3, 2)), 3);
    }

    /// <summary>
    /// Italian falls back to EN. In these cases, only Chinese, Japanese, Korean, Russian and Greek
    /// count as big5.
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.Chinese, "CN", true)]
    [InlineData(SystemLanguage.ChineseSimplified, "CN", true)]
    [InlineData(SystemLanguage.ChineseTraditional, "HK", true)]
    [InlineData(SystemLanguage.Japanese, "JP", true)]
    [InlineData(SystemLanguage.Korean, "KO", true)]
    [InlineData(SystemLanguage.Russian, "RU", true)]
    [InlineData(SystemLanguage.Greek, "EL", true)]
    [InlineData(SystemLanguage.Portuguese, "PT", false)]
    [InlineData(SystemLanguage.Spanish, "ES", false)]
    [InlineData(SystemLanguage.German, "DE", false)]
    [InlineData(SystemLanguage.French, "FR", false)]
    [InlineData(SystemLanguage.Italian, "EN", false)]
    public void SystemLanguageGivesItsCodeAndBig5(SystemLanguage language, string code, bool big5)
    {
        Application.systemLanguage = language;
        Assert.Equal(code, MUtils.Instance.getSysLanguage());
        Assert.Equal(big5, MUtils.Instance.isLanguageBig5(code));
    }

    [Fact]
    public void GameDataStoresBoolsAsNumbersKeepsDefaultsAndTakesTheSystemLanguage()
    {
        // A saved 7 loads as true, and the saved CN is replaced by the system's FR. Missing keys
        // take defaults: quality 2 and scene config "10000000000".
        Application.systemLanguage = SystemLanguage.French;
        PlayerPrefs.SetInt("isMusic", 7);
        PlayerPrefs.SetInt("isSound", 0);
        PlayerPrefs.SetString("language", "CN");
        PlayerPrefs.SetInt("maxDis", 42);
        GameDataManager.Instance.loadData();
        Assert.True(Data.isMusic);
        Assert.False(Data.isSound);
        Assert.Equal("FR", Data.language);
        Assert.Equal(42, Data.maxDis);
        Assert.Equal(2, Data.GraphicQuality);
        Assert.Equal("10000000000", Data.SceneConfig);

        Data.isFirst = false;
        Data.giftTime = 1.5f;
        // writeData saves bools as 0 or 1 and floats as they are.
        GameDataManager.Instance.writeData();
        Assert.Equal(0, PlayerPrefs.GetInt("isFirst"));
        Assert.Equal(1, PlayerPrefs.GetInt("isShowAds"));
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("giftTime"));

        // Loaded data stays in memory: later loads don't reread the preferences.
        PlayerPrefs.SetInt("maxDis", 1);
        GameDataManager.Instance.loadData();
        Assert.Equal(42, Data.maxDis);
    }

    [Fact]
    public void AdsDoNothingUntilInitialisedAndReady()
    {
        List<bool> results = new List<bool>();
        // Before launch, no reward ad is ready, and both calls give nothing even after half a
        // second.
        Assert.False(AdServerManager.Instance.isRewardAdReady());
        AdServerManager.Instance.ShowAd_Normal();
        AdServerManager.Instance.ShowAd_Reward(r => results.Add(r));
        Play("wait 0.5");
        Assert.Empty(results);
    }

    [Fact]
    public void RewardAdClosedEarlyGivesFalse()
    {
        Launch();
        List<bool> results = new List<bool>();
        AdServerManager.Instance.ShowAd_Reward(r => results.Add(r));
        Play("wait 0.5");
        // A reward ad watched to the end gives true. CloseNextVideoEarly makes the next one close
        // early and give false.
        com.soldano.sdk.AdUtils.CloseNextVideoEarly = true;
        AdServerManager.Instance.ShowAd_Reward(r => results.Add(r));
        Play("wait 0.5");
        Assert.Equal(new[] { true, false }, results);
    }
}
