/*
 * Drives the game through scripted input to check a run from the cover to the over panel. Each
 * test launches through the GameTest base, usually enters a level with StartRun, then steers with
 * key presses and waits while reading GameManager, MapManager and Data state. The map helpers edit
 * the tile vectors in MapV4Data in place, where w holds the tile's type, so a test can put plain
 * tiles, items, specials or giants ahead of the character before hopping onto them. Random is
 * seeded before launch so the draws taken during a run repeat.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The run: launch, hops, tutorial, flight, giant, revives, the over panel, and the rules under them.
/// </summary>
public class RunTests : GameTest
{
    /// <summary>
    /// Fetched anew on each access rather than held in a field.
    /// </summary>
    static GameManager Game
    {
        get { return GameManager.get; }
    }

    static MapManager Map
    {
        get { return MapManager.get; }
    }

    // From the cover's play button into a scene (level 1 is the free one), until the character has landed.
    void StartRun(int level = 1, bool tutorial = false, GameManager.VersionType version = GameManager.VersionType.Google)
    {
        // Seeding before Launch makes the run's random draws the same each time, which the fixed
        // tile indexes and counts in the tests rely on.
        Random.InitState(1);
        Launch(version);
        // Both flags follow the tutorial choice; the tutorial test expects the joystick flag to
        // stay true until the tutorial ends.
        Data.isFirst = tutorial;
        Data.isChangedJoystickType = tutorial;
        Data.SceneConfig = "11100000000";
        // The waits let the cover's transition and the landing finish before the test reads any
        // state.
        Play("click CoverPanel CoverPanel.Click_Play", "wait 1", "click CoverPanel CoverPanel.Click_Level " + level, "wait 4");
    }

    // The key for the side the next tile lies on (or the other side, for a fall).
    static string Key(bool wrong = false)
    {
        // The next tile counts as left when its z is greater than the current tile's: current z 0
        // and next z 10 gives left.
        bool left = Map.MapV4Data[Map.CurIndex + 1].z > Map.MapV4Data[Map.CurIndex].z;
        // left != wrong flips the side for a fall: with left true and wrong true the result is
        // "key d".
        return left != wrong ? "key a" : "key d";
    }

    static void Hop()
    {
        // 0.4 seconds lets one hop finish before the next key is read.
        Play(Key(), "wait 0.4");
    }

    static void Fall()
    {
        // The wrong-side key sends the character off the path, and 3 seconds cover the fall and
        // the death handling after it.
        Play(Key(true), "wait 3");
    }

    // Hops up to the tile; the tiles before it are made plain.
    static void HopTo(int index)
    {
        while (Map.CurIndex < index)
        {
            // Only tiles strictly before the target are cleared, so the target keeps its type:
            // with CurIndex 3 and index 5, tile 4 is made 0, but tile 5 is left as it is.
            if (Map.CurIndex + 1 < index)
            {
                SetType(Map.CurIndex + 1, 0);
            }
            Hop();
        }
    }

    static void SetType(int index, int type)
    {
        // The vector is a value type, so it is read out, its w changed and stored back into the
        // map.
        Vector4 v = Map.MapV4Data[index];
        v.w = type;
        Map.MapV4Data[index] = v;
    }

    // The next tile from the given one that carries an item (trap, candy, special or giant), made the
    // given type: the map's effects act on the tile's item, so only such tiles change type.
    static int ItemTile(int from, int type)
    {
        int i = from;
        // Types 0 and 1 are skipped; the scan includes from itself, so from is returned when it
        // already carries an item.
        while (Map.MapV4Data[i].w < 2)
        {
            i++;
        }
        SetType(i, type);
        return i;
    }

    static GameObject Relive(string button)
    {
        // Transform.Find returns null for a missing child, so a wrong button name fails here on
        // .gameObject.
        return Game.RelivePanel.transform.Find("BGPanel").Find("BasePanel").Find(button).gameObject;
    }

    [Fact]
    public void LaunchShowsTheCoverPanel()
    {
        Launch();
        Assert.Contains("panels: Canvas/CoverPanel", Program.Screen());
        // CurState 0 is the cover; the run tests expect 1 once a level is entered.
        Assert.Equal(0, Game.CurState);
        Assert.True(Game.IsStart);
    }

    [Fact]
    public void ARunCountsCandyAndEndsWithAFallShowingTheDistance()
    {
        StartRun();
        Assert.Equal(1, Game.CurState);
        Assert.True(Game.IsStart);
        // The landed character casts a shadow.
        Assert.True(Game.Shadow.GetComponent<MeshRenderer>().material.color.a > 0);
        // Type 3 is candy, as the counts below show: two eaten tiles give addSuger 2.
        int first = ItemTile(1, 3);
        HopTo(first);
        int second = ItemTile(first + 1, 3);
        HopTo(second);
        // Each hop advances one tile from 0, so the distance equals the index reached.
        Assert.Equal(second, Data.curDis);
        // An eaten candy leaves its tile plain.
        Assert.Equal(0f, Map.MapV4Data[second].w);
        Fall();
        Assert.False(Game.IsStart);
        Assert.Contains("panels: Canvas/OverPanel", Program.Screen());
        OverPanel over = Find<OverPanel>("OverPanel");
        // With fresh data this run's distance is also the best, so score and maxDis both equal it.
        Assert.Equal(second.ToString(), over.ScoreText.text);
        Assert.Equal(second, Data.maxDis);
        Assert.Equal(2, Data.addSuger);
        Assert.Equal(2, Data.curSuger);
    }

    [Fact]
    public void TheTutorialRefusesWrongDirectionsAndAdvancesOnTheRightOnes()
    {
        StartRun(tutorial: true);
        Assert.Equal(1, Game.inGuid);
        // Each step pairs a refused key with the accepted one; "key s" at the third step moves
        // back from tile 2 to 1, as the tiles array shows.
        string[] wrong = { "key d", "key a", "key a", "key a", "key d" };
        string[] right = { "key a", "key d", "key s", "key d", "key a" };
        int[] tiles = { 1, 2, 1, 2, 3 };
        for (int i = 0; i < right.Length; i++)
        {
            int at = Map.CurIndex;
            Play(wrong[i], "wait 0.4");
            Assert.Equal(at, Map.CurIndex);
            Assert.Equal(i + 1, Game.inGuid);
            Play(right[i], "wait 0.4");
            Assert.Equal(tiles[i], Map.CurIndex);
            Assert.Equal(i + 2, Game.inGuid);
        }
        Assert.True(Data.isChangedJoystickType);
        // One ordinary hop after the fifth step ends the tutorial: inGuid returns to 0 and the
        // joystick flag is cleared.
        Hop();
        Assert.Equal(0, Game.inGuid);
        Assert.Equal(4, Map.CurIndex);
        Assert.False(Data.isChangedJoystickType);
        Assert.True(Game.IsStart);
    }

    [Fact]
    public void AFullPowerBarAndASpecialTileEachStartAFlight()
    {
        StartRun(0);
        // Flight must not start before the 43rd hop; clearing each tile keeps items from changing
        // the bar or ending the run.
        for (int i = 1; i <= 43; i++)
        {
            Assert.False(Game.IsFly);
            SetType(i, 0);
            Hop();
        }
        Assert.True(Game.IsFly);
        Play("wait 3");
        Assert.False(Game.IsFly);
        Assert.True(Game.IsStart);
        // Flight carries the character on: from tile 43 to at least 53.
        Assert.True(Data.curDis >= 53);
        Assert.Equal(1, Data.maxFly);

        // Type 4 is the special tile; the 0.5 second wait lets its flight start after the landing.
        int special = ItemTile(Map.CurIndex + 1, 4);
        HopTo(special);
        Play("wait 0.5");
        Assert.True(Game.IsFly);
        Play("wait 3");
        Assert.False(Game.IsFly);
        Assert.True(Data.curDis >= special + 10);
        Assert.Equal(2, Data.maxFly);
    }

    [Fact]
    public void AGiantTileGrowsTheCharacterAndATrapIsThenEatenAsCandy()
    {
        StartRun();
        // Type 5 is the giant tile; the growth takes up to 1.5 seconds.
        int giant = ItemTile(1, 5);
        HopTo(giant);
        Play("wait 1.5");
        Assert.True(Game.IsSuper);
        Assert.Equal(1, Data.maxBig);
        // The scale is compared to two decimal places.
        Assert.Equal(Game.RoleSize_Super, Game.RolerContent.transform.GetChild(0).localScale.x, 2);
        // Type 2 is a trap; while giant the character stays on it and the tile is cleared like
        // candy.
        int trap = ItemTile(giant + 1, 2);
        HopTo(trap);
        Play("wait 0.5");
        Assert.Equal(trap, Map.CurIndex);
        Assert.Equal(0f, Map.MapV4Data[trap].w);
        Fall();
        Assert.Equal(2, Data.addSuger);
    }

    [Fact]
    public void TheFirstDeathRevivesFreeThenAnAdRevivesOnceThenTheRunIsOver()
    {
        StartRun();
        // Set after StartRun so this death, not the tutorial, sees the first-death flag.
        Data.isFirst = true;
        HopTo(2);
        Fall();
        Assert.False(Data.isFirst);
        Assert.True(Game.RelivePanel.activeSelf);
        Assert.True(Relive("FreeButton").activeSelf);
        Assert.False(Relive("MediaButton").activeSelf);
        Play("click FreeButton GameManager.FreeRelife", "wait 3");
        Assert.False(Game.RelivePanel.activeSelf);
        Assert.True(Game.IsStart);
        Assert.False(Game.IsFly);
        // A revive moves the character forward: from tile 2 to at least 12.
        Assert.True(Data.curDis >= 12);

        Fall();
        Assert.True(Relive("MediaButton").activeSelf);
        Assert.False(Relive("FreeButton").activeSelf);
        // Printed returns the output of the clicks, where the ad call logs its message.
        string printed = Printed("click MediaButton GameManager.OverSelect true", "wait 3");
        Assert.Contains("激励式广告", printed);
        Assert.Equal(1, Data.adsTime);
        Assert.False(Game.RelivePanel.activeSelf);
        Assert.True(Game.IsStart);
        Assert.True(Data.curDis >= 22);

        // After the free revive and one ad revive, a third death goes straight to the over panel.
        Fall();
        Assert.False(Game.RelivePanel.activeSelf);
        Assert.Contains("panels: Canvas/OverPanel", Program.Screen());
    }

    [Fact]
    public void TheOverPanelGivesAGiftThenPlaysAgainAndGoesHome()
    {
        StartRun();
        Fall();
        OverPanel over = Find<OverPanel>("OverPanel");
        Assert.True(over.MediaPanel.activeSelf);
        string printed = Printed("click MediaOK OverPanel.Click_MediaOK", "wait 5");
        Assert.Contains("激励式广告", printed);
        // The gift's amount is random, so only its range is checked.
        Assert.InRange(Data.curSuger, 15, 49);
        Assert.Equal(Data.curSuger.ToString(), over.SugerText.text);
        Assert.False(over.MediaPanel.activeSelf);

        Play("click OverPanel OverPanel.Click_Play", "wait 3");
        Assert.DoesNotContain("OverPanel", Program.Screen());
        Assert.Equal(1, Game.CurState);
        Assert.True(Game.IsStart);
        // resetTime counts starts: the first run plus this replay.
        Assert.Equal(2, Data.resetTime);

        Fall();
        // Cancelling the gift panel exposes the home button; 6 seconds cover the return to the
        // cover.
        Play("click MediaCancel OverPanel.Click_MediaCancel", "wait 3", "click HomeButton OverPanel.Click_HomeButton", "wait 6");
        Assert.Contains("panels: Canvas/CoverPanel", Program.Screen());
        Assert.Equal(0, Game.CurState);
        Assert.True(Game.IsStart);
    }

    // Over's revive rule: "free" and "ad" show the revive panel with that button, "over" the over panel.
    // The seed is set as the fall starts: the death's Random.Range(0, 100) then draws 72 (seed 0) or 24 (seed 1).
    [Theory]
    [InlineData(true, 0, true, "free")]
    [InlineData(false, 9, true, "over")]
    [InlineData(false, 10, true, "ad")]
    [InlineData(false, 20, false, "free")]
    [InlineData(false, 19, false, "over")]
    [InlineData(false, 30, false, "over", 1)]
    public void ADeathRevivesByTheFirstDeathTheDistanceAndTheAd(bool first, int distance, bool ads, string outcome, int seed = 0)
    {
        // In the rows, a first death gives free; with ads on, distance 10 gives ad and 9 over;
        // with ads off, distance 20 with the draw 72 gives free, 19 over, and 30 with the draw 24
        // over.
        StartRun();
        Data.isFirst = first;
        Data.isShowAds = ads;
        // Set directly so the death rule reads this distance rather than the one hopped.
        Data.curDis = distance;
        // The key alone starts the fall; reseeding between it and the wait fixes the death's draw
        // whatever draws the run already used.
        Play(Key(true));
        Random.InitState(seed);
        Play("wait 3");
        // The four checks together require exactly the listed outcome and no other.
        Assert.Equal(outcome != "over", Game.RelivePanel.activeSelf);
        Assert.Equal(outcome == "free", Game.RelivePanel.activeSelf && Relive("FreeButton").activeSelf);
        Assert.Equal(outcome == "ad", Game.RelivePanel.activeSelf && Relive("MediaButton").activeSelf);
        Assert.Equal(outcome == "over", Program.Screen().Contains("panels: Canvas/OverPanel"));
    }

    [Fact]
    public void OnThePcBuildADeathShowsTheScoreAndBestAndHomeReturnsToTheCover()
    {
        StartRun(version: GameManager.VersionType.PC);
        Hop();
        Hop();
        Fall();
        OverPanel over = Find<OverPanel>("OverPanel");
        // Two hops from tile 0 give a score of 2, which is also the best with fresh data.
        Assert.Equal("2", over.ScoreText.text);
        Assert.Equal("2", over.BestText.text);
        // The PC over panel shows no gift panel.
        Assert.DoesNotContain("MediaTitle", Program.Screen());
        // With no leaderboards here, the rank button stays usable.
        Assert.DoesNotContain("not interactable", Printed("click RankButton OverPanel.Click_RankButton", "click RankButton OverPanel.Click_RankButton"));
        Play("click HomeButton OverPanel.Click_HomeButton", "wait 6");
        Assert.Contains("panels: Canvas/CoverPanel", Program.Screen());
    }

    [Fact]
    public void GoNextAndGetTypeFollowsThePathAndKeepsTheFurthestTile()
    {
        Launch();
        // Distance starts at 0 so the furthest-tile checks below begin fresh.
        Data.curDis = 0;
        Vector3 start = Map.InitAndGetBeginPos();
        // A wrong direction from tile 0 returns a point off the path, x plus 10 and z minus 10,
        // with type 1, and does not advance.
        Vector4 wrong = Map.GoNextAndGetType("R", 1);
        Assert.Equal(new Vector4(start.x + 10, start.y, start.z - 10, 1), wrong);
        Assert.Equal(0, Map.CurIndex);
        // "W" from tile 0 returns a point behind the start, x minus 10, and stays on tile 0.
        Vector4 back = Map.GoNextAndGetType("W", 1);
        Assert.Equal(new Vector4(start.x - 10, start.y, start.z, 1), back);
        Assert.Equal(0, Map.CurIndex);

        // L, R, L follow the path onto tiles 1, 2 and 3, raising the distance to 3.
        Assert.Equal(Map.MapV4Data[1], Map.GoNextAndGetType("L", 1));
        Assert.Equal(Map.MapV4Data[2], Map.GoNextAndGetType("R", 1));
        Assert.Equal(Map.MapV4Data[3], Map.GoNextAndGetType("L", 1));
        Assert.Equal(3, Data.curDis);
        // "W" with 2 moves back two tiles, from 3 to 1, while the distance keeps the furthest
        // tile, 3.
        Assert.Equal(Map.MapV4Data[1], Map.GoNextAndGetType("W", 2));
        Assert.Equal(1, Map.CurIndex);
        Assert.Equal(3, Data.curDis);
        // A second "W" with 2 from tile 1 does not move and returns type 1.
        Assert.Equal(1f, Map.GoNextAndGetType("W", 2).w);
        Assert.Equal(1, Map.CurIndex);
        // Stepping onto tile 2 again does not raise the distance above the furthest tile reached.
        Assert.Equal(Map.MapV4Data[2], Map.GoNextAndGetType("R", 1));
        Assert.Equal(3, Data.curDis);
    }
}
