/*
 * Tests the survey actions: SelectTiles(id, option, tiles) queues a survey on the tiles it accepts
 * and returns their count, and PlayYear then charges the budget, adds named layers to surveyLayers
 * and may record the research in progression variables. Each layer pairs a class or display map
 * with a map of the raw values it was graded from. Several surveys grade a tile by totals over the
 * tile's whole pond rather than by the tile alone.
 */
using System.Linq;
using Ecosim.SceneData;
using Xunit;

/// <summary>The surveys: selection, their layers and costs, and what they record as research.</summary>
public class SurveyTests
{
    /// <summary>
    /// Single fails the test if the named layer is missing or was added more than once.
    /// </summary>
    private static (Data map, Data values) Layer(Game game, string name) =>
        game.progression.surveyLayers.Where(l => l.name == name).Select(l => (l.map, l.values)).Single();

    /// <summary>
    /// Checks the three research variables that the surveys write at the year's end.
    /// </summary>
    private static void AssertResearch(Game game, string name, int count)
    {
        Assert.Equal(name, game.progression.variables["lastResearch"]);
        Assert.Equal("Inventarisation", game.progression.variables["lastResearchGroup"]);
        Assert.Equal(count, game.progression.variables["lastResearchCount"]);
    }

    [Fact]
    public void Scripts22And23_ClassAndCountEachSelectedTile()
    {
        var game = new Game(22, 23);
        game.Map("JuvKP").Set(85, 130, 2);
        game.Map("JuvKP").Set(86, 130, 30);
        game.Map("ZB").Set(85, 130, 11);
        // Tile 10,10 lies outside the ponds and is refused, so three of the four tiles are
        // accepted.
        Assert.Equal(3, game.control.SelectTiles(22, 0, Game.Tiles((85, 130), (86, 130), (87, 130), (10, 10))));
        Assert.Equal(1, game.control.SelectTiles(23, 0, Game.Tiles((85, 130))));
        game.control.PlayYear();

        var (juvClasses, juvCounts) = Layer(game, "juvenile toad count");
        // Counts 2, 30 and 0 are classed as 1, 4 and 0.
        Assert.Equal(new[] { 1, 4, 0 }, new[] { juvClasses.Get(85, 130), juvClasses.Get(86, 130), juvClasses.Get(87, 130) });
        Assert.Equal(30, juvCounts.Get(86, 130));
        var (zbClasses, zbCounts) = Layer(game, "sunfish count");
        Assert.Equal(3, zbClasses.Get(85, 130));
        Assert.Equal(11, zbCounts.Get(85, 130));
        // Two surveys of 400 each, whatever the number of tiles each one covers.
        Assert.Equal(100000 - 2 * 400, game.progression.budget);
        // The queued surveys are cleared once the year has run.
        Assert.Empty(game.progression.activeInventarisations);
    }

    [Fact]
    public void Script28_ClassesPikeAndChargesEachSelectedTile()
    {
        var game = new Game(28);
        game.Map("Snoek").Set(110, 145, 26);
        game.control.SelectTiles(28, 0, Game.Tiles((110, 145), (111, 145), (112, 145)));
        game.control.PlayYear();
        var (classes, counts) = Layer(game, "pike count");
        Assert.Equal(4, classes.Get(110, 145));
        Assert.Equal(26, counts.Get(110, 145));
        // This survey charges 10 per tile, so three tiles cost 30.
        Assert.Equal(100000 - 3 * 10, game.progression.budget);
    }

    [Fact]
    public void Scripts30And32_GradeEachSelectedTileByItsPondsTotalsAndRecordTheResearch()
    {
        var game = new Game(30, 32);
        game.Map("JuvKP").Set(85, 130, 5);
        game.Map("JuvKP").Set(86, 131, 6);
        game.Map("Snoek").Set(90, 135, 30);
        // A biocide marker makes tile 10,10 selectable for the fish traps, while 20,20 stays
        // refused.
        game.Map("biocidenmarker").Set(10, 10, 1);
        Assert.Equal(3, game.control.SelectTiles(30, 0, Game.Tiles((85, 130), (100, 130), (10, 10), (20, 20))));
        game.control.SelectTiles(32, 0, Game.Tiles((85, 130)));
        game.control.PlayYear();

        var toads = Layer(game, "fish traps Spadefoot").map;
        // Tile 85,130 is graded by its pond's toad total, 5 + 6 = 11, which gives class 4; tile
        // 10,10 holds no toads and gets 0.
        Assert.Equal(new[] { 4, 1, 0 }, new[] { toads.Get(85, 130), toads.Get(100, 130), toads.Get(10, 10) });
        Assert.Equal(11, Layer(game, "fish traps Spadefoot").values.Get(85, 130));
        Assert.Equal(1, Layer(game, "fish traps Pumpkinseed Sunfish").map.Get(85, 130));
        // The 30 pike at 90,135 count toward the grade of 85,130 because the two tiles share a
        // pond.
        Assert.Equal(5, Layer(game, "fish traps Pike").map.Get(85, 130));
        Assert.Equal(5, Layer(game, "scoop nets Pike").map.Get(85, 130));
        Assert.Equal(100000 - 600 - 500, game.progression.budget);
        // Scoop nets run last and record 210, the tile count of pond 0.
        AssertResearch(game, "scoop nets", 210);
    }

    [Fact]
    public void Scripts33And34_GradeAdultToadsOfEachSelectedTilesPond()
    {
        var game = new Game(33, 34);
        // Pond 1 is set to 7 adult toads.
        game.List("AdKP")[1] = 7;
        game.control.SelectTiles(33, 0, Game.Tiles((85, 130), (100, 130)));
        game.control.PlayYear();
        var (grades, counts) = Layer(game, "adult toad count Spadefoot");
        // Pond 0's 100 adults grade 5 and pond 1's 7 adults grade 3.
        Assert.Equal(new[] { 5, 3 }, new[] { grades.Get(85, 130), grades.Get(100, 130) });
        Assert.Equal(new[] { 100, 7 }, new[] { counts.Get(85, 130), counts.Get(100, 130) });
        // The count recorded is the number of selected tiles, 2.
        AssertResearch(game, "adult toad count", 2);

        game.control.SelectTiles(34, 0, Game.Tiles((110, 145)));
        game.control.PlayYear();
        Assert.Equal(5, Layer(game, "calling toads Spadefoot").map.Get(110, 145));
        AssertResearch(game, "calling toads", 1);
        Assert.Equal(100000 - 300 - 300, game.progression.budget);
    }

    [Fact]
    public void Script35_ShowsPresenceOfTheChosenSpecies()
    {
        var game = new Game(35);
        game.List("Snoek")[1] = 0;
        // Option 2 picks pike as the species.
        game.control.SelectTiles(35, 2, Game.Tiles((85, 130), (100, 130)));
        game.control.PlayYear();
        var (display, present) = Layer(game, "pike presence");
        // Pond 0 has pike and shows 2, and pond 1, emptied above, shows 1, while the presence map
        // holds 1 and 0.
        Assert.Equal(new[] { 2, 1 }, new[] { display.Get(85, 130), display.Get(100, 130) });
        Assert.Equal(new[] { 1, 0 }, new[] { present.Get(85, 130), present.Get(100, 130) });
        AssertResearch(game, "pike presence", 2);
        Assert.Equal(100000 - 200, game.progression.budget);
    }

    [Fact]
    public void Surveys_CostSeventyPercentOnceThePublicIsInformedExceptPresence()
    {
        var game = new Game(30, 32, 33, 34, 35);
        game.Set("PublicInformed", true);
        foreach (var id in new[] { 30, 32, 33, 34, 35 })
        {
            game.control.SelectTiles(id, 0, Game.Tiles((85, 130)));
        }
        game.control.PlayYear();
        // The graded surveys cost 70% of 600, 500, 300 and 300, which is 420, 350, 210 and 210,
        // while presence stays at 200.
        Assert.Equal(100000 - 420 - 350 - 210 - 210 - 200, game.progression.budget);
    }

    [Fact]
    public void Scripts39To41_SurveyTheThreeWholePondsEachYear()
    {
        var game = new Game(39, 40, 41);
        game.Map("JuvKP").Set(85, 130, 12);
        game.Map("ZB").Set(100, 130, 30);
        game.Map("Snoek").Set(110, 145, 2);
        game.control.PlayYear();
        // Nine layers, one for each of three species in each of three ponds, are added without any
        // selection.
        Assert.Equal(9, game.progression.surveyLayers.Count);
        Assert.Equal(3, Layer(game, "Knoflookpad Ven 2").map.Get(85, 130));
        Assert.Equal(12, Layer(game, "Knoflookpad Ven 2").values.Get(85, 130));
        Assert.Equal(4, Layer(game, "Zonnebaars Ven 1").map.Get(100, 130));
        Assert.Equal(1, Layer(game, "Snoek Ven 3").map.Get(110, 145));
        // Tile 111,145 holds no pike and gets class 0.
        Assert.Equal(0, Layer(game, "Snoek Ven 3").map.Get(111, 145));
        // These surveys are free.
        Assert.Equal(100000, game.progression.budget);
    }

    [Fact]
    public void Script49_ShowsItsArticleOnceAfterFishTrapsThatCountedSomething()
    {
        var game = new Game(30, 49);
        game.Map("biocidenmarker").Set(10, 10, 1);
        // Fish traps on 10,10 count nothing, so the article stays hidden.
        game.control.SelectTiles(30, 0, Game.Tiles((10, 10)));
        game.control.PlayYear();
        Assert.DoesNotContain(26, game.progression.articlesShown);

        game.control.SelectTiles(30, 0, Game.Tiles((85, 130)));
        game.control.PlayYear();
        game.control.SelectTiles(30, 0, Game.Tiles((85, 130)));
        game.control.PlayYear();
        // Two counting years show article 26 only once, because the action switches itself off
        // after the first.
        Assert.Single(game.progression.articlesShown, 26);
        Assert.False(game.scene.GetAction(49).isActive);
    }

    [Fact]
    public void ASurveyNeedsResearchAllowedAndTilesItCanSelect()
    {
        var game = new Game(22, 30);
        // Without a marker, tile 10,10 can be selected by neither survey.
        Assert.Equal(0, game.control.SelectTiles(22, 0, Game.Tiles((10, 10))));
        Assert.Equal(0, game.control.SelectTiles(30, 0, Game.Tiles((10, 10))));
        game.progression.allowResearch = false;
        // With research locked even a pond tile is refused, so the year adds no layer and charges
        // nothing.
        Assert.Equal(0, game.control.SelectTiles(22, 0, Game.Tiles((85, 130))));
        game.control.PlayYear();
        Assert.Empty(game.progression.surveyLayers);
        Assert.Equal(100000, game.progression.budget);
    }
}
