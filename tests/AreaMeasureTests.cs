/*
 * Drives area actions 8, 9 and 13 and the water rebuild of script 11 through GameControl.
 * SelectTiles returns how many tiles were accepted and adds new tiles times cost to the entry's
 * estimate. PlayYear then runs the scripts' phases, and the asserts read maps, list variables and
 * the budget after that year.
 */
using Ecosim.SceneData;
using Xunit;

/// <summary>The area measures and the water heights.</summary>
public class AreaMeasureTests
{
    [Fact]
    public void Script8_AddsOnePikePerSelectedPondTile()
    {
        var game = new Game(8);
        // Three of the four tiles are accepted, so (10, 10) fails CanSelectTile or the selectable
        // area; the estimate of 60 is 3 tiles times a cost of 20.
        Assert.Equal(3, game.control.SelectTiles(8, 0, Game.Tiles((85, 130), (86, 130), (100, 130), (10, 10))));
        Assert.Equal(60, game.scene.GetAction(8).uiList[0].estimatedTotalCostForYear);
        game.control.PlayYear();
        // Against the untouched 10, 6, 4, pond 0 gains two pike and pond 1 one, while pond 2 is
        // unchanged.
        Assert.Equal(new[] { 12, 7, 4 }, game.List("Snoek"));
        Assert.Equal(100000 - 60, game.progression.budget);
        // Once the year has been played, the selection map no longer exists.
        Assert.False(game.progression.HasData("addsnoekarea"));
    }

    [Fact]
    public void Script9_DredgedTilesBecomeSunfishBreedingArea()
    {
        var game = new Game(9);
        // All three tiles are accepted, including (5, 5), so 150 is 3 tiles at 50 each.
        Assert.Equal(3, game.control.SelectTiles(9, 0, Game.Tiles((90, 126), (91, 126), (5, 5))));
        game.control.PlayYear();
        Assert.Equal(1, game.Map("BreedingZB").Get(90, 126));
        Assert.Equal(1, game.Map("BreedingZB").Get(5, 5));
        Assert.Equal(new[] { 62, 26, 36 }, game.List("BreedingAreaZB"));
        Assert.Equal(new[] { 210, 104, 144 }, game.List("TileCount"));
        Assert.Equal(100000 - 150, game.progression.budget);
        Assert.False(game.progression.HasData("uitbaggerarea"));
    }

    [Fact]
    public void Script13_RemovesTheSelectedCanalTiles()
    {
        var game = new Game(13);
        // (50, 50) is refused, and 60 is 2 tiles at 30 each; the next assert on (94, 112) shows
        // that only the chosen tiles change.
        Assert.Equal(2, game.control.SelectTiles(13, 0, Game.Tiles((94, 110), (94, 111), (50, 50))));
        game.control.PlayYear();
        Assert.Equal(0, game.Map("canals").Get(94, 110));
        Assert.Equal(0, game.Map("canals").Get(94, 111));
        Assert.Equal(2, game.Map("canals").Get(94, 112));
        Assert.Equal(100000 - 60, game.progression.budget);
        Assert.False(game.progression.HasData("area13"));
    }

    [Fact]
    public void Script11_RebuildsTheWaterHeightsOnlyWhenTheCanalsChanged()
    {
        var game = new Game(11, 13);
        game.control.PlayYear();
        var water = game.progression.GetData<HeightMap>("calculatedwaterheightmap");
        Assert.Equal(9.7f, water.GetHeight(94, 110), 4);
        Assert.Equal(9.75f, water.GetHeight(95, 110), 4);
        Assert.Equal(9.8f, water.GetHeight(98, 110), 4);
        Assert.Equal(9.6f, water.GetHeight(70, 130), 4);

        // Canals did not change this year, so the hand-set tile survives, showing the heights are
        // left alone.
        water.SetHeight(0, 0, 1f);
        game.control.PlayYear();
        Assert.Equal(1f, water.GetHeight(0, 0));

        game.control.SelectTiles(13, 0, Game.Tiles((94, 110)));
        // Two years are played so that a canal change made after DoSuccession can reach the next
        // year's rebuild.
        game.control.PlayYear();
        game.control.PlayYear();
        Assert.Equal(9.8f, water.GetHeight(0, 0), 4);
        Assert.Equal(9.75f, water.GetHeight(94, 110), 4);
    }

    [Fact]
    public void NoAreaNoEffectAndNoCharge()
    {
        var game = new Game(8, 9, 13);
        // (50, 50) is refused, and with allowMeasures off Allowed fails, so both selections return
        // 0 and nothing is charged.
        Assert.Equal(0, game.control.SelectTiles(13, 0, Game.Tiles((50, 50))));
        game.progression.allowMeasures = false;
        Assert.Equal(0, game.control.SelectTiles(8, 0, Game.Tiles((85, 130))));
        game.control.PlayYear();
        Assert.Equal(100000, game.progression.budget);
        Assert.Equal(new[] { 10, 6, 4 }, game.List("Snoek"));
        Assert.False(game.progression.HasData("area13"));
        Assert.False(game.progression.HasData("addsnoekarea"));
    }
}
