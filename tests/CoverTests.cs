using System;
using System.Collections.Generic;
using SA.CrossPlatform;
using SA.CrossPlatform.GameServices;
using SA.CrossPlatform.InApp;
using SA.Foundation.Templates;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The cover panel's jobs (characters, scenes, settings, gift, store, game center, exit) and the
/// rules they rest on.
/// </summary>
public class CoverTests : GameTest
{
    /// <summary>
    /// Reads the text of the first Text component on the object at a scene path; if that object has
    /// no Text, First throws and the test fails.
    /// </summary>
    static string Label(string path)
    {
        return Find<Text>(path).text;
    }

    [Fact]
    public void SelectionChoosesAnUnlockedCharacterAndBuysALockedOne()
    {
        Launch();
        // Character 24 is the first launch's gift, so it is unlocked; 1 costs 20 candy, 2 costs 50.
        Play("click CoverPanel CoverPanel.Click_RolerButton", "wait 1", "click Select_RolerContent/24 CoverPanel.Click_RolerByView", "wait 1");
        // Choosing an unlocked character makes it current, labels it Selected and puts its model
        // under CoverPref/Roler.
        Assert.Equal(24, Data.curRoler);
        Assert.Equal("Selected", Label("Select_RolerContent/24/Text"));
        Assert.NotNull(Program.Find("CoverPref/Roler/RolerList24"));

        // With 30 candy, buying character 1 for 20 leaves 30 - 20 = 10, saves '1' at position 1 of
        // RolerConfig and shows 10 in the candy panel.
        Data.curSuger = 30;
        Play("click Select_RolerContent/1 CoverPanel.Click_RolerByView", "wait 1");
        Assert.Equal(10, Data.curSuger);
        Assert.Equal('1', PlayerPrefs.GetString("RolerConfig")[1]);
        Assert.Equal("10", Label("Select_SugerInfoPanel/Text"));
        // Character 2 costs 50, more than the 10 left, so the click leaves it locked and the candy
        // unchanged.
        Play("click Select_RolerContent/2 CoverPanel.Click_RolerByView", "wait 1");
        Assert.Equal('0', Data.RolerConfig[2]);
        Assert.Equal(10, Data.curSuger);
    }

    [Fact]
    public void LevelUnlocksALockedSceneWithCandy()
    {
        Launch();
        // Scene 2 costs 100 candy, scene 1 (Click_Level 0) 200.
        Data.curSuger = 150;
        // Unlocking scene 2 takes 150 - 100 = 50 candy and sets the third character of SceneConfig
        // to '1', giving "101".
        Play("click CoverPanel CoverPanel.Click_Play", "wait 1", "click MapSelectPanel CoverPanel.Click_Level 2", "wait 1");
        Assert.Equal(50, Data.curSuger);
        Assert.Equal("101", PlayerPrefs.GetString("SceneConfig").Substring(0, 3));
        Assert.Equal("50", Label("MapSelectPanel/SugerPanel/Text"));
        // Click_Level 0 costs 200, more than the 50 left, so position 1 of SceneConfig stays '0'.
        Play("click MapSelectPanel CoverPanel.Click_Level 0", "wait 1");
        Assert.Equal('0', Data.SceneConfig[1]);
        // Clicking a scene that is already unlocked starts it: after the four-second wait the
        // scene index is 2 and the game state is 1.
        Play("click MapSelectPanel CoverPanel.Click_Level 2", "wait 4");
        Assert.Equal(2, Data.curSenceIndex);
        Assert.Equal(1, GameManager.get.CurState);
    }

    [Fact]
    public void SettingsAreSaved()
    {
        Launch();
        // Music and sound start on, and each toggle saves 0 at once, with no wait between the
        // click and the check.
        Play("click CoverPanel CoverPanel.Click_MusicButton");
        Assert.Equal(0, PlayerPrefs.GetInt("isMusic"));
        Play("click CoverPanel CoverPanel.Click_SoundButton");
        Assert.Equal(0, PlayerPrefs.GetInt("isSound"));
        // Quality 3 is shown as "Quality: High" and saved under GraphicQuality.
        Play("click CoverPanel CoverPanel.Click_SetupButton", "wait 1", "click CoverPanel CoverPanel.ChangeQuality 3");
        Assert.Equal("Quality: High", Label("SetupPanel/Panel/Quality/Text"));
        Assert.Equal(3, PlayerPrefs.GetInt("GraphicQuality"));
        // Joystick A is saved as type 0, and choosing it closes the joystick panel.
        Play("click CoverPanel CoverPanel.Click_Joystick", "wait 1", "click JoySelect_A CoverPanel.Click_Joystick_A true", "wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt("joystickType"));
        Assert.Null(Program.Find("JoySelectPanel"));
    }

    [Fact]
    public void GiftGivesCandyOnceTheTimeHasRunOutAndRestartsTheTimer()
    {
        // Character 24 already given (no character gift), the last gift two hours ago.
        PlayerPrefs.SetString("RolerConfig", "1000000000000000000000001000");
        // The time is saved with DateTime.ToString, in the current culture. The gift timer counts
        // down from 60:00, so two hours back is past the wait.
        PlayerPrefs.SetString("curGiftTime", DateTime.Now.AddHours(-2).ToString());
        Launch();
        Assert.True(Find<Button>("GiftButton").interactable);
        // The gift gives 50, 80 or 100 candy. It is saved at once and shown as "+" followed by the
        // amount.
        Play("click GiftButton CoverPanel.Click_Gift", "wait 4");
        Assert.Equal(Data.curSuger, PlayerPrefs.GetInt("curSuger"));
        Assert.Contains(Data.curSuger, new[] { 50, 80, 100 });
        Assert.Equal("+" + Data.curSuger, Label("GiftPanel/SugerImage/Text"));
        // Closing the gift restarts the timer: the button locks, and within the two seconds waited
        // its text reads 60:00 or 59:xx.
        Play("click GiftPanel CoverPanel.Click_CloseGift", "wait 2");
        Assert.False(Find<Button>("GiftButton").interactable);
        Assert.Matches("^(60:00|59:[0-5][0-9])$", Label("GiftButton/Text"));
        int candy = Data.curSuger;
        // A click on the locked button gives no candy.
        Play("click GiftButton CoverPanel.Click_Gift", "wait 4");
        Assert.Equal(candy, Data.curSuger);
    }

    [Fact]
    public void PurchasesAnsweredUnpaidGiveNothingAndPaidOnesAreGiven()
    {
        Launch();
        string unpaid = Printed("click CoverPanel CoverPanel.Click_Buy_A", "wait 1", "click CoverPanel CoverPanel.Click_RemoveAds", "wait 1");
        Assert.Equal(2, unpaid.Split("UM dialog: [] The purchase was cancelled.").Length - 1);
        Assert.Equal(0, Data.curSuger);
        Assert.True(Data.isShowAds);

        // PayNextPayment covers only the next payment, so it is called again before the ad
        // removal. The candy pack takes the count from 0 to 300.
        UM_StandIn.PayNextPayment();
        Assert.Contains("Purchase complete", Printed("click CoverPanel CoverPanel.Click_Buy_A", "wait 1"));
        Assert.Equal(300, PlayerPrefs.GetInt("curSuger"));
        UM_StandIn.PayNextPayment();
        // A paid ad removal saves isShowAds as 0 and disables the button.
        Assert.Contains("Ads removed", Printed("click CoverPanel CoverPanel.Click_RemoveAds", "wait 1"));
        Assert.Equal(0, PlayerPrefs.GetInt("isShowAds"));
        Assert.False(Find<Button>("RemoveAdsButton").interactable);
    }

    [Fact]
    public void RestoreFailsUnpaidAndRemovesAdsForAnOwnedPurchase()
    {
        Launch();
        // With nothing bought, restore reports failure and the ads stay on.
        Assert.Contains("No purchases could be restored.", Printed("click CoverPanel CoverPanel.Click_Restore", "wait 1"));
        Assert.True(Data.isShowAds);

        UM_StandIn.PayNextPayment();
        Play("click CoverPanel CoverPanel.Click_RemoveAds", "wait 1");
        // As after a reinstall: the purchase is owned but the game shows ads again.
        Data.isShowAds = true;
        // adsTime is reset to 0 so that the 5 checked below can only come from the restore.
        Data.adsTime = 0;
        // A successful restore of the owned purchase turns ads off and saves 5 as adsTime.
        UM_StandIn.SucceedNextRestore();
        Assert.Contains("Your purchases have been restored.", Printed("click CoverPanel CoverPanel.Click_Restore", "wait 1"));
        Assert.False(Data.isShowAds);
        Assert.Equal(5, PlayerPrefs.GetInt("adsTime"));
    }

    [Fact]
    public void AchievementsButtonSignsInAndTheNextCheckUnlocksWhatWasEarned()
    {
        Launch();
        // A distance of 120 meets the 50 and 100 achievements but not the 200 one.
        Data.maxDis = 120;
        // The first click only signs in and opens the achievements UI; nothing is unlocked until
        // CheckAchievements runs.
        string signIn = Printed("click RankButton CoverPanel.Click_AchievementsButton", "wait 1");
        Assert.True(GameServerManager.Instance.IsWorking);
        Assert.Contains("UM achievements UI:", signIn);
        Assert.DoesNotContain("achievement unlocked", signIn);

        // The check reports each earned achievement and sets the new-achievement flag.
        string check = Printed("click GameManager GameManager.CheckAchievements", "wait 1");
        Assert.Contains("achievement unlocked ACHIEVEMENT_ID_DIS_50", check);
        Assert.Contains("achievement unlocked ACHIEVEMENT_ID_DIS_100", check);
        Assert.DoesNotContain("ACHIEVEMENT_ID_DIS_200", check);
        Assert.True(Data.hasNewAchievement);
    }

    [Fact]
    public void OnIosTheAchievementsButtonOpensTheAchievementsEachTime()
    {
        // The assert covers the second click, so being signed in does not skip opening the
        // achievements on iOS.
        Launch(GameManager.VersionType.Ios);
        Play("click RankButton CoverPanel.Click_AchievementsButton", "wait 1");
        Assert.Contains("UM achievements UI:", Printed("click RankButton CoverPanel.Click_AchievementsButton", "wait 1"));
    }

    [Fact]
    public void AFailedSignInIsReportedAndASignOutLetsTheServiceReconnect()
    {
        Launch();
        // A failed sign-in prints "Could not connect." and leaves the service off.
        UM_StandIn.FailNextSignIn();
        string failed = Printed("click RankButton CoverPanel.Click_AchievementsButton", "wait 1");
        Assert.Contains("Could not connect.", failed);
        Assert.False(GameServerManager.Instance.IsWorking);
        // After the failure the service can still be reached: within the two later clicks the
        // achievements UI appears.
        Assert.Contains("UM achievements UI:", Printed("click RankButton CoverPanel.Click_AchievementsButton", "wait 1", "click RankButton CoverPanel.Click_AchievementsButton", "wait 3"));

        // CloseServer and OpenServer take effect within a short wait, so each state check follows
        // a Play.
        GameServerManager.Instance.CloseServer();
        Play("wait 0.1");
        Assert.False(GameServerManager.Instance.IsWorking);
        GameServerManager.Instance.OpenServer();
        Play("wait 0.1");
        Assert.True(GameServerManager.Instance.IsWorking);
    }

    [Fact]
    public void LeaderboardKeepsTheBestScore()
    {
        Launch();
        Data.maxDis = 120;
        Play("click RankButton CoverPanel.Click_AchievementsButton", "wait 1");
        // The 80 submitted after sign-in does not replace the 120 read back, which matches the
        // maxDis set before signing in; a higher 150 does replace it.
        GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_DISTANCE_ID", 80);
        long best = 0;
        // The score arrives through the callback after a frame, hence the wait before reading it.
        GameServerManager.Instance.GetLeaderBoardScore("YOUR_LEADERBOARD_DISTANCE_ID", s => best = s.Value);
        Play("wait 0.1");
        Assert.Equal(120, best);
        GameServerManager.Instance.SubmitScore("YOUR_LEADERBOARD_DISTANCE_ID", 150);
        GameServerManager.Instance.GetLeaderBoardScore("YOUR_LEADERBOARD_DISTANCE_ID", s => best = s.Value);
        Play("wait 0.1");
        Assert.Equal(150, best);
    }

    [Fact]
    public void ExitDialogOpensOnEscapeClosesOnNoAndQuitsOnYes()
    {
        Launch();
        // Escape draws the quit dialog as GUI text.
        Play("key escape");
        Assert.Contains("Quit the game? | [YES] | [NO]", Program.Screen());
        // NO closes the dialog without requesting a quit.
        Play("gui NO", "wait 0.1");
        Assert.DoesNotContain("[YES]", Program.Screen());
        Assert.False(Host.QuitRequested);

        Play("key escape");
        // YES sends the play time to the SDK as game_time and requests the quit.
        string yes = Printed("gui YES");
        Assert.Contains("[SDK] event game_time {\"time_game\":", yes);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void CheckRolerUnlockAppliesRulesAToE()
    {
        Launch();
        // The test writes into this array later, and the assert after it shows that
        // CheckRolerUnlock reads the same array.
        string[][] rules = GameManager.get.AllUnlockParam;
        bool Check(int i, Action arrange)
        {
            // Every character is unlocked except i; for example, i = 3 gives "1110" followed by
            // twenty-four '1's. Candy, distance and ad count are zeroed and ads shown, so only the
            // arranged value can unlock character i. Check returns whether the run flagged
            // something new.
            Data.RolerConfig = new string('1', 28).Remove(i, 1).Insert(i, "0");
            Data.hasNew = false;
            Data.curSuger = Data.maxDis = Data.adsTime = 0;
            Data.isShowAds = true;
            arrange();
            GameManager.get.CheckRolerUnlock();
            return Data.hasNew;
        }
        // Character 0 unlocks with no condition, and the unlock is saved.
        Assert.True(Check(0, () => { }));
        Assert.Equal('1', PlayerPrefs.GetString("RolerConfig")[0]);
        // Character 1 is flagged at 20 candy but not at 19. RolerConfig still holds '0' for it
        // afterwards, so it must still be bought by selection, as in the first test.
        Assert.False(Check(1, () => Data.curSuger = 19));
        Assert.True(Check(1, () => Data.curSuger = 20));
        Assert.Equal('0', Data.RolerConfig[1]);
        // Character 3 needs a distance of 50, and character 5 needs 5 ads watched or ads removed.
        Assert.False(Check(3, () => Data.maxDis = 49));
        Assert.True(Check(3, () => Data.maxDis = 50));
        Assert.False(Check(5, () => Data.adsTime = 4));
        Assert.True(Check(5, () => Data.adsTime = 5));
        Assert.True(Check(5, () => Data.isShowAds = false));
        // No character uses rule E, so one is given it.
        rules[1] = new[] { "E" };
        // Under rule E, even 1000 candy does not flag the character.
        Assert.False(Check(1, () => Data.curSuger = 1000));
        Assert.Equal('0', Data.RolerConfig[1]);
    }

    [Fact]
    public void BillingIgnoresCallsBeforeConnectingAndInactiveProductsAndFailsRestoreWithoutProducts()
    {
        // The scene is laid out without Launch's eight-second wait, so the calls below come before
        // the cover is up.
        Scene.Layout(GameManager.VersionType.Google, SystemLanguage.English);
        Play("wait 0.02"); // Start has asked the store to connect; it answers next frame.
        List<string> results = new List<string>();
        BillingServerManager billing = BillingServerManager.Instance;
        billing.AddPurchaseResulCalFun((id, r) => results.Add(id + " " + r));
        // The first Buy gets no answer even after a second. The second Buy is answered True with
        // the arranged payment.
        UM_StandIn.PayNextPayment();
        billing.Buy("candy_300");
        Play("wait 1");
        Assert.Empty(results);
        billing.Buy("candy_300");
        Play("wait 0.1");
        Assert.Equal(new[] { "candy_300 True" }, results);
        // This wait lets the cover panel come up before it is clicked.
        Play("wait 8");

        // Inactive candy_900: the cover reports the store busy, and Buy never answers.
        typeof(UM_iProduct).GetProperty("IsActive").SetValue(UM_InAppService.Client.Products.Find(p => p.Id == "candy_900"), false);
        // The flag is cleared on the client's own product entry through reflection. The cover then
        // shows the busy message for candy_900.
        Assert.Contains("A purchase is in progress.", Printed("click CoverPanel CoverPanel.Click_Buy_B", "wait 1"));
        billing.AddPurchaseResulCalFun((id, r) => results.Add(id + " " + r));
        billing.Buy("candy_900");
        Play("wait 1");
        // The results still hold only the candy_300 entry: neither result callback was called for
        // candy_900.
        Assert.Single(results);

        // No products: restore fails at once, and only once.
        UM_InAppService.Client.Products.Clear();
        // With an empty product list, the first restore answers False without waiting a frame. The
        // second restore adds nothing, even after a second.
        billing.AddRestoreResulCalFun((id, r) => results.Add(id + " " + r));
        billing.RestorePurchases("removeads_01");
        Assert.Equal("removeads_01 False", results[1]);
        billing.RestorePurchases("removeads_01");
        Play("wait 1");
        Assert.Equal(2, results.Count);
    }

    /// <summary>
    /// Builds a transaction whose state and product id are set through reflection.
    /// </summary>
    static UM_iTransaction Transaction(UM_TransactionState state, string id)
    {
        UM_iTransaction t = new UM_iTransaction();
        typeof(UM_iTransaction).GetProperty("State").SetValue(t, state);
        typeof(UM_iTransaction).GetProperty("ProductId").SetValue(t, id);
        return t;
    }

    [Fact]
    public void TransactionObserverReportsEachStateOnceToItsCallback()
    {
        List<string> results = new List<string>();
        // The observer is made directly, with no launch. Each callback field is set before the
        // updates it should receive.
        MyTransactionObserver observer = new MyTransactionObserver();
        // A transaction without a product id is reported under the id last bought.
        BillingServerManager.Instance._InnerTempID = "candy_900";
        // Two updates are sent per state, but only the first is reported, so each callback is used
        // once. A COMPLETE with no id reports candy_900 True; FAILED and DEFERRED each report
        // False.
        foreach (var state in new[] { UM_TransactionState.COMPLETE, UM_TransactionState.FAILED, UM_TransactionState.DEFERRED })
        {
            observer._BuyR = (id, r) => results.Add("buy " + id + " " + r);
            observer.OnTransactionUpdated(Transaction(state, state == UM_TransactionState.COMPLETE ? null : "candy_300"));
            observer.OnTransactionUpdated(Transaction(state, "candy_300"));
        }
        // RESTORED reports True, and the success completion that follows adds nothing. After the
        // callback is set again, a failed completion reports False under the last bought id.
        observer._RestoreR = (id, r) => results.Add("restore " + id + " " + r);
        observer.OnTransactionUpdated(Transaction(UM_TransactionState.RESTORED, "removeads_01"));
        observer.OnRestoreTransactionsComplete(new SA_Result());
        observer._RestoreR = (id, r) => results.Add("restore " + id + " " + r);
        observer.OnRestoreTransactionsComplete(new SA_Result("failed"));
        Assert.Equal(new[] { "buy candy_900 True", "buy candy_300 False", "buy candy_300 False",
            "restore removeads_01 True", "restore candy_900 False" }, results);
    }

    [Fact]
    public void AchievementProgressIsUnknownUntilLoadedThenLockedOrUnlocked()
    {
        Launch();
        GameServerManager server = GameServerManager.Instance;
        // Progress is -1 before sign-in.
        Assert.Equal(-1, server.GetAchievementProgress("ACHIEVEMENT_ID_DIS_50"));
        // Unlocked on the service in an earlier session.
        UM_GameService.AchievementsClient.Unlock("ACHIEVEMENT_ID_DIS_50", r => { });
        int whenSigned = 0;
        // The sign-in callback still reads -1. Just after it, an unlocked achievement reads 1, a
        // known locked one 0 and an unknown id -1.
        server.OpenServer(r => whenSigned = server.GetAchievementProgress("ACHIEVEMENT_ID_DIS_50"));
        Play("wait 0.1");
        Assert.Equal(-1, whenSigned);
        Assert.Equal(1, server.GetAchievementProgress("ACHIEVEMENT_ID_DIS_50"));
        Assert.Equal(0, server.GetAchievementProgress("ACHIEVEMENT_ID_DIS_100"));
        Assert.Equal(-1, server.GetAchievementProgress("ACHIEVEMENT_ID_UNKNOWN"));
    }
}
