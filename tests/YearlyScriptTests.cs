/*
 * Tests the scripts that run at each year's end or on an event, either through PlayYear or by
 * calling one script directly with control.Debug(id, argument). Rates and switches are set as
 * progression variables first so the results are fixed or bounded numbers; each count list holds
 * one entry per pond, 0 to 2. A script given an argument it does not handle adds one entry to
 * progression.errors, which several tests check with a second call.
 */
using System.Linq;
using Xunit;

/// <summary>The scripts that run each year or on events.</summary>
public class YearlyScriptTests
{
    /// <summary>Growth without losses: each pond gains half its count, within the breeding cap.</summary>
    private static Game SunfishWithoutLosses(float from0To1, float from1To0)
    {
        // With mortality and predation at zero and a birth rate of 0.5, the starting 150, 100 and
        // 60 sunfish grow to 225, 150 and 90.
        var game = new Game();
        game.Set("ZBMort", 0f);
        game.Set("ZBBirthRate", 0.5f);
        game.Set("SnoekPredateOnZB", 0f);
        game.Set("ZBPredateOnZB", 0f);
        game.Set("DispersionVen0To1", from0To1);
        game.Set("DispersionVen1To0", from1To0);
        return game;
    }

    private static void Clear(System.Collections.Generic.List<int> counts)
    {
        for (int i = 0; i < counts.Count; i++)
        {
            counts[i] = 0;
        }
    }

    [Fact]
    public void Script1_GrowsSunfishThenDispersesBetweenPonds0And1AndClearsTheMap()
    {
        var game = SunfishWithoutLosses(0.5f, 0f);
        // A tile value is set only to check that the script clears the ZB map.
        game.Map("ZB").Set(85, 130, 7);

        game.control.Debug(1, "succession");

        var zb = game.List("ZonneBaars");
        // Pond 2 takes no part in dispersion and keeps its grown 90.
        Assert.Equal(90, zb[2]);
        Assert.InRange(zb[0], 0, 225);
        // Dispersion moves fish between ponds 0 and 1, so their sum stays at 225 + 150 = 375, give
        // or take rounding.
        Assert.InRange(zb[0] + zb[1], 374, 375);
        Assert.Empty(game.Map("ZB").EnumerateNotZero());
    }

    [Fact]
    public void Script1_GridStopsBothFlowsAndOverflowStopsPond1To0()
    {
        var grid = SunfishWithoutLosses(0.5f, 0.5f);
        grid.Set("GridIsPlaced", true);
        grid.control.Debug(1, "succession");
        // With the grid placed, even a 0.5 flow each way moves nothing.
        Assert.Equal(new[] { 225, 150, 90 }, grid.List("ZonneBaars"));

        var overflow = SunfishWithoutLosses(0f, 0.5f);
        overflow.Set("OverflowIsPlaced", true);
        overflow.control.Debug(1, "succession");
        // The overflow stops the only flow set, from pond 1 to pond 0.
        Assert.Equal(new[] { 225, 150, 90 }, overflow.List("ZonneBaars"));
    }

    [Fact]
    public void Script1_DebugRecountsTilesFromThePondMapsAndRejectsOtherArguments()
    {
        var game = new Game();
        game.Map("BreedingZB").Set(100, 130, 1);
        // The tile at 5,5 lies outside every pond, so only the mark at 100,130 is counted.
        game.Map("BreedingZB").Set(5, 5, 1);
        // Pond 0's tile count is zeroed so the recount has to rebuild it as 210.
        game.List("TileCount")[0] = 0;

        game.control.Debug(1, "setupcounts");
        Assert.Equal(new[] { 210, 104, 144 }, game.List("TileCount"));
        Assert.Equal(new[] { 60, 27, 36 }, game.List("BreedingAreaZB"));

        game.control.Debug(1, "grow");
        // Script 1 does not handle "grow", which adds one error.
        Assert.Single(game.progression.errors);
    }

    [Fact]
    public void Script2_DispersesJuvenilesUnlessBlockedAndClearsTheirMap()
    {
        var game = new Game();
        game.Set("DispersionVen0To1", 0.5f);
        game.Set("DispersionVen1To0", 0f);
        game.Map("JuvKP").Set(85, 130, 7);
        game.control.Debug(2, "succession");
        var juv = game.List("JuvKP");
        Assert.Equal(80, juv[2]);
        Assert.InRange(juv[0], 0, 200);
        // Juveniles start at 200, 120 and 80, so ponds 0 and 1 together hold 320 after the flow.
        Assert.InRange(juv[0] + juv[1], 319, 320);
        Assert.Empty(game.Map("JuvKP").EnumerateNotZero());

        var grid = new Game();
        grid.Set("DispersionVen1To0", 0.5f);
        grid.Set("GridIsPlaced", true);
        grid.control.Debug(2, "succession");
        // The grid blocks the 0.5 flow from pond 1 to pond 0.
        Assert.Equal(new[] { 200, 120, 80 }, grid.List("JuvKP"));

        var overflow = new Game();
        overflow.Set("DispersionVen0To1", 0.5f);
        overflow.Set("DispersionVen1To0", 0f);
        overflow.Set("OverflowIsPlaced", true);
        overflow.control.Debug(2, "succession");
        // With the overflow placed, the 0.5 flow from pond 0 to pond 1 moves no juveniles.
        Assert.Equal(new[] { 200, 120, 80 }, overflow.List("JuvKP"));
    }

    [Fact]
    public void Script2_DebugRecountsBreedingAreaAndRejectsOtherArguments()
    {
        var game = new Game();
        game.Map("BreedingKP").Set(85, 130, 1);
        game.control.Debug(2, "setupcounts");
        // The mark at 85,130 adds to pond 0's breeding area.
        Assert.Equal(new[] { 46, 26, 24 }, game.List("BreedingAreaKP"));

        game.control.Debug(2, "distribute");
        Assert.Single(game.progression.errors);
    }

    [Fact]
    public void Script3_DispersesAdultsBetweenPonds0And1()
    {
        var game = new Game();
        game.Set("DispersionVen0To1", 0.5f);
        game.Set("DispersionVen1To0", 0f);
        // The grid is placed, yet adults still move, so it does not stop this flow.
        game.Set("GridIsPlaced", true);
        game.control.Debug(3, "succession");
        var adults = game.List("AdKP");
        Assert.Equal(40, adults[2]);
        Assert.InRange(adults[0], 0, 100);
        // Adults start at 100, 60 and 40, so ponds 0 and 1 together still hold 160.
        Assert.InRange(adults[0] + adults[1], 159, 160);

        game.control.Debug(3, "setupcounts");
        Assert.Single(game.progression.errors);
    }

    /// <summary>Pike without mortality, cannibalism or dispersion.</summary>
    private static Game Pike(float birthRate, float eatenBySunfish)
    {
        // Every rate but birth and predation by sunfish is zeroed, so each run changes the counts
        // by growth and that predation alone.
        var game = new Game();
        game.Set("SnoekMort", 0f);
        game.Set("SnoekBirthRate", birthRate);
        game.Set("SnoekPredateOnSnoek", 0f);
        game.Set("ZBPredateOnSnoek", eatenBySunfish);
        game.Set("DispersionVen0To1", 0f);
        game.Set("DispersionVen1To0", 0f);
        return game;
    }

    [Fact]
    public void Script4_GrowsPikeThenDispersesThem()
    {
        var game = Pike(0.5f, 0f);
        game.control.Debug(4, "succession");
        // A birth rate of 0.5 takes 10, 6 and 4 pike to 15, 9 and 6.
        Assert.Equal(new[] { 15, 9, 6 }, game.List("Snoek"));

        game.Set("DispersionVen0To1", 0.5f);
        game.control.Debug(4, "succession");
        var pike = game.List("Snoek");
        Assert.InRange(pike[0], 0, 22);
        // The split between ponds 0 and 1 varies, so only a range and their sum are checked.
        Assert.InRange(pike[0] + pike[1], 34, 35);

        game.control.Debug(4, "distribute");
        Assert.Single(game.progression.errors);

        // Sunfish eat pike by the pike's share of the prey: 0.1 x 150 x 10 / 360 = 0.42 in pond 0.
        var eaten = Pike(0f, 0.1f);
        eaten.control.Debug(4, "succession");
        // In pond 0 the 0.42 eaten takes 10 pike to 9, and ponds 1 and 2 fall from 6 and 4 to 5
        // and 3.
        Assert.Equal(new[] { 9, 5, 3 }, eaten.List("Snoek"));
    }

    [Fact]
    public void Script16_PutsBackLastYearsCaughtJuveniles()
    {
        var game = new Game(16);
        game.List("JuvKPCatched")[0] = 12;
        game.control.PlayYear();
        // The 12 caught last year return to pond 0, 200 + 12 = 212, and the caught list is
        // cleared.
        Assert.Equal(new[] { 212, 120, 80 }, game.List("JuvKP"));
        Assert.Equal(new[] { 0, 0, 0 }, game.List("JuvKPCatched"));
    }

    [Fact]
    public void Script17_ReleasesSunfishOnlyWhileThePublicIsNotInformed()
    {
        var game = new Game(17);
        for (int i = 0; i < 30; i++)
        {
            game.control.PlayYear();
        }
        var zb = game.List("ZonneBaars");
        Assert.True(zb.Sum() > 310);
        // From a start of 150 + 100 + 60 = 310, at most 6 sunfish are released per pond each year.
        Assert.InRange(zb.Sum(), 311, 310 + 30 * 3 * 6);

        var informed = new Game(17);
        informed.Set("PublicInformed", true);
        for (int i = 0; i < 30; i++)
        {
            informed.control.PlayYear();
        }
        // Once the public is informed no sunfish are released in any of the 30 years.
        Assert.Equal(new[] { 150, 100, 60 }, informed.List("ZonneBaars"));
    }

    [Fact]
    public void Script19_NewGameShowsTheOpeningArticlesAndLocksTheCatch()
    {
        var game = new Game();
        // A new game shows these seven articles and switches the catch action 15 off.
        Assert.Equal(new[] { 3, 0, 4, 8, 18, 19, 20 }, game.progression.articlesShown);
        Assert.False(game.scene.GetAction(15).isActive);
    }

    [Fact]
    public void Script19_EndsTheGameWhenToadsOrSunfishAreGoneAndLocksAtNoBudget()
    {
        var toads = new Game(19);
        Clear(toads.List("AdKP"));
        Clear(toads.List("JuvKP"));
        toads.control.PlayYear();
        // With no adult or juvenile toads the game ends with article 9 and locks measures.
        Assert.Equal(9, toads.progression.articlesShown.Last());
        Assert.True(toads.progression.gameEnded);
        Assert.False(toads.progression.allowMeasures);

        var sunfish = new Game(19);
        Clear(sunfish.List("ZonneBaars"));
        sunfish.control.PlayYear();
        Assert.Equal(16, sunfish.progression.articlesShown.Last());
        Assert.True(sunfish.progression.gameEnded);

        var budget = new Game(19);
        budget.progression.budget = 0;
        budget.control.PlayYear();
        // A budget of 0 shows article 15 and locks measures and research, but the game goes on.
        Assert.Equal(15, budget.progression.articlesShown.Last());
        Assert.False(budget.progression.gameEnded);
        Assert.False(budget.progression.allowMeasures);
        Assert.False(budget.progression.allowResearch);
    }

    [Fact]
    public void Script26_SpreadsEachPondsCountsOverItsTilesWithinTheCaps()
    {
        var game = new Game();
        game.List("ZonneBaars")[0] = 5000;
        // Pond 1 has 104 tiles, so 100 of each averages 0.96 a tile and should place about 100.
        game.List("JuvKP")[1] = 100;
        game.List("Snoek")[1] = 100;
        game.control.Debug(26, "distribute");

        for (int pond = 0; pond < 3; pond++)
        {
            // Each pond's count is set to what the tiles of its area map actually hold, so capped
            // counts are lowered.
            Assert.Equal(game.List("ZonneBaars")[pond], game.Sum("ZB", "Ven" + pond));
            Assert.Equal(game.List("JuvKP")[pond], game.Sum("JuvKP", "Ven" + pond));
            Assert.Equal(game.List("Snoek")[pond], game.Sum("Snoek", "Ven" + pond));
        }
        // Pond 0's 5000 sunfish cannot all be placed on 210 tiles holding at most 20 each, which
        // is 4200.
        Assert.InRange(game.List("ZonneBaars")[0], 1, 210 * 20);
        Assert.All(new[] { "ZonneBaars", "JuvKP", "Snoek" }, name => Assert.InRange(game.List(name)[1], 60, 140));
        Assert.All(game.Map("ZB").EnumerateNotZero(), c => Assert.InRange(c.v, 1, 20));
        // Each tile takes 1 to 20 sunfish and 1 to 2 pike.
        Assert.All(game.Map("Snoek").EnumerateNotZero(), c => Assert.InRange(c.v, 1, 2));

        game.control.Debug(26, "succession");
        Assert.Single(game.progression.errors);
    }

    [Fact]
    public void Script29_CopiesTheSpeciesMapsIntoTheShownLayers()
    {
        var game = new Game(29);
        game.Map("Pike").Set(10, 10, 9);
        game.Map("Snoek").Set(85, 130, 3);
        game.Map("ZB").Set(90, 130, 4);
        game.Map("JuvKP").Set(100, 130, 5);
        game.control.PlayYear();
        Assert.Equal(3, game.Map("Pike").Get(85, 130));
        // The copy overwrites the shown layer, so the old 9 at 10,10 is gone.
        Assert.Equal(0, game.Map("Pike").Get(10, 10));
        Assert.Equal(4, game.Map("PumpkinseedSunfish").Get(90, 130));
        Assert.Equal(5, game.Map("Spadefoot").Get(100, 130));
    }

    [Fact]
    public void Script38_GrowsAdultAndJuvenileToads()
    {
        // The worked example in the script: 100 adults, 50 juveniles and 100 sunfish.
        var game = new Game(38);
        game.List("AdKP")[0] = 100;
        game.List("JuvKP")[0] = 50;
        game.List("ZonneBaars")[0] = 100;
        game.control.PlayYear();
        Assert.Equal(90, game.List("AdKP")[0]);
        // 100 adults become 90 and 50 juveniles become 60.
        Assert.Equal(60, game.List("JuvKP")[0]);
    }

    [Fact]
    public void Script42_ShowsItsArticleIn2015OnlyWhenNoResearchWasRecorded()
    {
        var none = new Game(42);
        // The game starts in 2015, so the article shows in the first year played.
        none.control.PlayYear();
        Assert.Contains(21, none.progression.articlesShown);
        Assert.False(none.scene.GetAction(42).isActive);

        var researched = new Game(42);
        researched.Set("lastResearch", "fish traps");
        researched.control.PlayYear();
        Assert.DoesNotContain(21, researched.progression.articlesShown);
        // After research is recorded the action stays on for later years.
        Assert.True(researched.scene.GetAction(42).isActive);
    }

    [Fact]
    public void Script44_EndsTheGameFrom2025()
    {
        var game = new Game(44);
        game.progression.year = 2024;
        // Playing from 2024 does not end the game; the next year's play does.
        game.control.PlayYear();
        Assert.False(game.progression.gameEnded);
        game.control.PlayYear();
        Assert.True(game.progression.gameEnded);
    }

    [Fact]
    public void Scripts45And47_ShowTheirArticlesInTheirYearThenSwitchOff()
    {
        var game = new Game(45, 47);
        game.progression.year = 2023;
        game.control.PlayYear();
        game.control.PlayYear();
        game.control.PlayYear();
        // The first seven articles are the opening ones, so the three years add 23, 24 and 25 in
        // turn.
        Assert.Equal(new[] { 23, 24, 25 }, game.progression.articlesShown.Skip(7));
        Assert.False(game.scene.GetAction(45).isActive);
        Assert.False(game.scene.GetAction(47).isActive);
    }

    [Fact]
    public void Script48_LocksMeasuresAndResearchWithoutBudgetAndUnlocksWithIt()
    {
        var game = new Game(48);
        game.progression.budget = 0;
        game.control.PlayYear();
        Assert.Equal(22, game.progression.articlesShown.Last());
        Assert.False(game.progression.allowMeasures);
        Assert.False(game.progression.allowResearch);

        // Any positive budget unlocks both again.
        game.progression.budget = 10;
        game.control.PlayYear();
        Assert.True(game.progression.allowMeasures);
        Assert.True(game.progression.allowResearch);
        Assert.False(game.progression.gameEnded);
    }

    [Fact]
    public void Script50_EndsTheGameWithoutBudget()
    {
        var game = new Game(50);
        // A negative budget ends the game, where script 48 only locks it.
        game.progression.budget = -5;
        game.control.PlayYear();
        Assert.Equal(22, game.progression.articlesShown.Last());
        Assert.False(game.progression.allowMeasures);
        Assert.True(game.progression.gameEnded);
    }

    [Fact]
    public void AnEndedGamePlaysNoMoreYears()
    {
        var game = new Game();
        game.progression.gameEnded = true;
        // PlayYear returns false and neither moves the year nor runs any script.
        Assert.False(game.control.PlayYear());
        Assert.Equal(2015, game.progression.year);
        Assert.Equal(150, game.List("ZonneBaars")[0]);
    }

    [Fact]
    public void ADisabledActionGetsNoCalls()
    {
        var game = new Game(19);
        // Action 19 would end the game once the sunfish are gone, but switched off it is not
        // called.
        game.scene.GetAction(19).isActive = false;
        Clear(game.List("ZonneBaars"));
        game.control.PlayYear();
        // A bad argument to a switched-off script adds no error, so it is not called at all.
        game.control.Debug(1, "bogus");
        Assert.False(game.progression.gameEnded);
        Assert.Empty(game.progression.errors);
        // The year still advances from 2015 to 2016.
        Assert.Equal(2016, game.progression.year);
    }
}
