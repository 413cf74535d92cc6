/*
 * Tests the marker actions through GameControl: select an action, click tiles to toggle their
 * marks, close it either keeping the clicks (false) or putting the marks back (true), then play a
 * year and check the marker maps, cost estimate, budget and per-pond count lists. Marked is the
 * shared setup, so a failed select or click stops a test before anything is played. Marker values
 * go from 1 (shown) to 2 (marked) on a click and return to 1 once the year has run. The budget
 * assertions take a new game as starting at 100000.
 */
using System.Linq;
using Xunit;

/// <summary>The marker measures: select, click, deselect, and their effect at the year's end.</summary>
public class MarkerMeasureTests
{
    /// <summary>Selects the action, clicks the tiles and closes the action, keeping the clicks.</summary>
    private static Game Marked(int id, params (int x, int y)[] tiles)
    {
        var game = new Game(id);
        game.scene.GetAction(id).isActive = true;
        // SelectAction returns false for a switched-off action or while measures are locked, so
        // this assert catches a setup that would otherwise test nothing.
        Assert.True(game.control.SelectAction(id));
        foreach (var (x, y) in tiles)
        {
            // ClickTile returns true only for a tile where this action shows a marker, so a wrong
            // coordinate fails here rather than later.
            Assert.True(game.control.ClickTile(x, y));
        }
        // False keeps the marks; the cancel path with true is checked at the top of the Script5
        // test.
        game.control.DeselectAction(false);
        return game;
    }

    /// <summary>Marks five tiles of pond 1, holding a million of each fish, and plays a year, ten times.</summary>
    private static bool AnyFishLeftAfterFiveMarksInPond1(int id) =>
        Enumerable.Range(0, 10).Any(_ =>
        {
            // Five neighbouring tiles of pond 1 on row 130, x from 97 to 101.
            var game = Marked(id, (97, 130), (98, 130), (99, 130), (100, 130), (101, 130));
            var species = new[] { "JuvKP", "Snoek", "ZonneBaars" };
            foreach (var name in species)
            {
                // Index 1 of each count list is pond 1, so only that pond is loaded with a million
                // fish.
                game.List(name)[1] = 1000000;
            }
            game.control.PlayYear();
            // The test passes if any of the ten runs leaves a fish in pond 1, so a single run that
            // empties the pond does not fail it.
            return species.Any(name => game.List(name)[1] > 0);
        });

    [Fact]
    public void Script5_DrainsMarkedPondsOnceAndCancelPutsBackTheMarks()
    {
        // Cancel path: one click, then closing with true.
        var cancelled = new Game(5);
        cancelled.control.SelectAction(5);
        cancelled.control.ClickTile(85, 130);
        // One marked tile puts 300 into the year's estimate.
        Assert.Equal(300, cancelled.scene.GetAction(5).uiList[0].estimatedTotalCostForYear);
        cancelled.control.DeselectAction(true);
        // Cancelling clears the estimate and turns the marker from 2 back to 1.
        Assert.Equal(0, cancelled.scene.GetAction(5).uiList[0].estimatedTotalCostForYear);
        Assert.Equal(1, cancelled.Map("droogleggenmarker").Get(85, 130));

        var game = Marked(5, (85, 130));
        Assert.Equal(2, game.Map("droogleggenmarker").Get(85, 130));
        game.control.PlayYear();
        // One drained tile is charged 300 once.
        Assert.Equal(100000 - 300, game.progression.budget);
        Assert.InRange(game.List("ZonneBaars")[0], 0, 12);
        Assert.InRange(game.List("JuvKP")[0], 0, 10);
        Assert.Equal(0, game.List("Snoek")[0]);
        // Ponds 1 and 2 keep their counts of 100 and 60; only pond 0 is drained.
        Assert.Equal(new[] { 100, 60 }, game.List("ZonneBaars").Skip(1));
        // After the year the mark is gone and nothing is estimated for the next year, so the drain
        // runs once.
        Assert.Equal(1, game.Map("droogleggenmarker").Get(85, 130));
        Assert.Equal(0, game.scene.GetAction(5).uiList[0].estimatedTotalCostForYear);

        // Each cut keeps at most a few percent, so cuts repeated per marked tile would leave nothing.
        Assert.True(AnyFishLeftAfterFiveMarksInPond1(5));
    }

    [Fact]
    public void Script6_FykeNetsCutPikeAndSunfishEveryYearWhileMarked()
    {
        var game = Marked(6, (85, 130));
        game.control.PlayYear();
        // Pond 0 pike go from the 10 the other tests start from down to 4; ponds 1 and 2 are
        // untouched.
        Assert.Equal(new[] { 4, 6, 4 }, game.List("Snoek"));
        Assert.Equal(new[] { 67, 100, 60 }, game.List("ZonneBaars"));
        game.control.PlayYear();
        // The nets stay in place and cut pond 0 again in the second year.
        Assert.Equal(1, game.List("Snoek")[0]);
        // 100 is charged in each of the two years.
        Assert.Equal(100000 - 2 * 100, game.progression.budget);
    }

    [Fact]
    public void Script7_BiocidesShowTheirArticlesAndCutMarkedPonds()
    {
        var game = Marked(7, (100, 130));
        // Marking alone shows article 11, and the played year then shows article 10.
        Assert.Equal(11, game.progression.articlesShown.Last());
        game.control.PlayYear();
        Assert.Equal(10, game.progression.articlesShown.Last());
        Assert.InRange(game.List("ZonneBaars")[1], 0, 5);
        // Pond 0 keeps its 150 sunfish; only the marked pond 1 is cut.
        Assert.Equal(150, game.List("ZonneBaars")[0]);
        Assert.Equal(100000 - 250, game.progression.budget);
        Assert.True(AnyFishLeftAfterFiveMarksInPond1(7));
    }

    [Fact]
    public void Script14_GridTurnsBuilding140AndGridIsPlacedOnAndOff()
    {
        var game = Marked(14, (95, 132));
        game.control.PlayYear();
        // The grid is built as building 140, and GridIsPlaced tells the dispersion scripts about
        // it.
        Assert.Contains(140, game.progression.buildingsOn);
        Assert.True((bool)game.progression.variables["GridIsPlaced"]);
        Assert.Equal(100000 - 5000, game.progression.budget);

        // Clicking the same tile again and keeping the click takes the grid away at the next
        // year's end.
        game.control.SelectAction(14);
        game.control.ClickTile(95, 132);
        game.control.DeselectAction(false);
        game.control.PlayYear();
        Assert.DoesNotContain(140, game.progression.buildingsOn);
        Assert.False((bool)game.progression.variables["GridIsPlaced"]);
        // Removing the grid costs nothing more than the 5000 already spent.
        Assert.Equal(100000 - 5000, game.progression.budget);
    }

    [Fact]
    public void Script15_CatchesHalfTheJuvenilesOfAMarkedPondOnce()
    {
        var game = Marked(15, (85, 130));
        // The catch runs only with the permit, which the year then uses up and sets back to false.
        game.Set("PermitObtained", true);
        game.control.PlayYear();
        // Half of pond 0's 200 juveniles, 100, is moved into the caught list and taken from the
        // pond.
        Assert.Equal(new[] { 100, 0, 0 }, game.List("JuvKPCatched"));
        Assert.Equal(new[] { 100, 120, 80 }, game.List("JuvKP"));
        Assert.False((bool)game.progression.variables["PermitObtained"]);
        Assert.Equal(100000 - 200, game.progression.budget);
    }

    [Fact]
    public void Script24_ElectricFishingTakesTheTilesWeightOfPikeAndSunfish()
    {
        var game = Marked(24, (85, 130));
        game.control.PlayYear();
        // Pike end the same as with the fyke nets, but pond 0 keeps 74 sunfish instead of 67.
        Assert.Equal(new[] { 4, 6, 4 }, game.List("Snoek"));
        Assert.Equal(new[] { 74, 100, 60 }, game.List("ZonneBaars"));
        Assert.Equal(100000 - 150, game.progression.budget);
    }

    [Fact]
    public void Script25_OverflowTurnsBuilding141AndOverflowIsPlacedOn()
    {
        var game = Marked(25, (104, 132));
        game.control.PlayYear();
        // Exactly one building is on, so the overflow switches on nothing else.
        Assert.Equal(new[] { 141 }, game.progression.buildingsOn);
        Assert.True((bool)game.progression.variables["OverflowIsPlaced"]);
        Assert.Equal(100000 - 4000, game.progression.budget);
    }

    [Fact]
    public void Script27_AShallowerPondLosesItsFishInADrought()
    {
        var game = Marked(27, (100, 130));
        game.control.PlayYear();
        Assert.Equal(100000 - 400, game.progression.budget);
        Assert.Equal(new[] { false, true, false }, (System.Collections.Generic.List<bool>)game.progression.variables["IsVerontdiept"]);
        // The shallowing marker is cleared after use, and the area map exists but holds no tiles.
        Assert.Equal(0, game.Map("shallowermarker").Get(100, 130));
        Assert.True(game.progression.HasData("verontdieparea"));
        Assert.Empty(game.Map("verontdieparea").EnumerateNotZero());

        // Years are played until the drought article 13 appears, capped at 200 so the test cannot
        // loop forever.
        for (int i = 0; i < 200 && !game.progression.articlesShown.Contains(13); i++)
        {
            game.control.PlayYear();
        }
        Assert.Contains(13, game.progression.articlesShown);
        // After the drought only pond 1's fish and juveniles are zero; ponds 0 and 2 keep their
        // starting counts because every other script is off.
        Assert.Equal(new[] { 150, 0, 60 }, game.List("ZonneBaars"));
        Assert.Equal(new[] { 10, 0, 4 }, game.List("Snoek"));
        Assert.Equal(new[] { 200, 0, 80 }, game.List("JuvKP"));
        // Adult toads in pond 1 keep their 60.
        Assert.Equal(60, game.List("AdKP")[1]);
    }

    [Fact]
    public void Script37_ReintroducesJuvenilesPerMarkedTile()
    {
        var game = Marked(37, (110, 145), (111, 145));
        // Two marked tiles at 500 each give 1000.
        Assert.Equal(1000, game.scene.GetAction(37).uiList[0].estimatedTotalCostForYear);
        game.control.PlayYear();
        // Pond 2 juveniles go from 80 to 1080, 500 for each marked tile.
        Assert.Equal(new[] { 200, 120, 1080 }, game.List("JuvKP"));
        Assert.Equal(100000 - 1000, game.progression.budget);
        Assert.Equal(1, game.Map("herintroductiejuvkpmarker").Get(110, 145));
    }

    [Fact]
    public void AClickWhereNoMarkerIsShownReachesNoScript()
    {
        // Every action is on here.
        var game = new Game();
        game.control.SelectAction(5);
        // Tile 10,10 shows no marker for action 5, so the click reaches no script.
        Assert.False(game.control.ClickTile(10, 10));
        game.control.DeselectAction(false);
        // With no action selected a click on a marker tile does nothing, and the marker stays 1.
        Assert.False(game.control.ClickTile(85, 130));
        Assert.Equal(1, game.Map("droogleggenmarker").Get(85, 130));
    }

    [Fact]
    public void ADisabledActionOrALockedMeasureCantBeSelected()
    {
        var game = new Game();
        // Action 15 is switched off when a new game starts.
        Assert.False(game.control.SelectAction(15));
        game.progression.allowMeasures = false;
        Assert.False(game.control.SelectAction(5));
        // Neither failed selection put any markers on the map.
        Assert.Empty(game.progression.gameMarkers);
    }
}
