/*
 * Checks dialogs 18, 20 and 52, the map value conversion of script 12 and the cheats of script 31.
 * CheckDialog sets a checked dialog's estimate to its cost, or 0 when unchecked, and calls
 * DialogChecked or DialogUnchecked. The asserts after PlayYear read the budget, variables and
 * action states.
 */
using System.Globalization;
using Xunit;

/// <summary>The dialogs, the map value conversion and the cheats.</summary>
public class DialogConversionCheatTests
{
    [Fact]
    public void Script18_ACheckedPermitIsChargedGrantedAndEnablesTheCatch()
    {
        var game = new Game(18);
        Assert.True(game.control.CheckDialog(18, true));
        game.control.PlayYear();
        Assert.Equal(100000 - 1000, game.progression.budget);
        Assert.True((bool)game.progression.variables["PermitObtained"]);
        Assert.True(game.scene.GetAction(15).isActive);
        Assert.False(((Ecosim.SceneData.Action.DialogAction)game.scene.GetAction(18)).isSelected);
        // Action 15 is now active and allowMeasures is still on, so Allowed lets it be selected.
        Assert.True(game.control.SelectAction(15));
    }

    [Fact]
    public void Script20_InformingThePublicTakesEffectBeforeTheYearsStep()
    {
        // EcoScript17 runs in the same year and releases sunfish only while the public is not informed.
        var game = new Game(20, 17);
        game.control.CheckDialog(20, true);
        // Over 30 years the single check is charged once, 2000, and the dialog is no longer
        // selected afterwards.
        for (int i = 0; i < 30; i++)
        {
            game.control.PlayYear();
        }
        Assert.True((bool)game.progression.variables["PublicInformed"]);
        Assert.Equal(new[] { 150, 100, 60 }, game.List("ZonneBaars"));
        Assert.Equal(100000 - 2000, game.progression.budget);
        Assert.False(((Ecosim.SceneData.Action.DialogAction)game.scene.GetAction(20)).isSelected);
    }

    [Fact]
    public void Script52_ACheckedDialogIsChargedOnce()
    {
        var game = new Game(52);
        game.control.CheckDialog(52, true);
        game.control.PlayYear();
        game.control.PlayYear();
        Assert.Equal(100000 - 1500, game.progression.budget);
        Assert.False(((Ecosim.SceneData.Action.DialogAction)game.scene.GetAction(52)).isSelected);
    }

    [Fact]
    public void AnUncheckedDialogChargesNothingAndSetsNothing()
    {
        var game = new Game(18, 20, 52);
        game.control.CheckDialog(18, true);
        // Unchecking resets the estimate to 0, so the year charges nothing.
        game.control.CheckDialog(18, false);
        game.control.PlayYear();
        Assert.Equal(100000, game.progression.budget);
        Assert.False((bool)game.progression.variables["PermitObtained"]);
        Assert.False((bool)game.progression.variables["PublicInformed"]);
        Assert.False(game.scene.GetAction(15).isActive);
    }

    [Fact]
    public void Script12_ShowsPhOnAScaleOf14AndOtherValuesAsTheyAre()
    {
        // The expected strings use a dot as the decimal sign, which depends on the culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var game = new Game();
        // 128 × 14 / 255 ≈ 7.027, shown as 7.03; 255 maps to exactly 14.
        Assert.Equal("7.03", game.control.ConvertToString(12, "ph", 128));
        Assert.Equal(14f, game.control.ConvertToFloat(12, "ph", 255));
        Assert.Equal("3.00", game.control.ConvertToString(12, "JuvKP", 3));
        Assert.Equal(200f, game.control.ConvertToFloat(12, "JuvKP", 200));
    }

    [Fact]
    public void Script31_CheatsShowTheVariablesAndCancelTheQuestionnaire()
    {
        var game = new Game();
        game.control.Cheat(31, 1);
        Assert.True(game.progression.showVariablesInGame);
        // NewGame calls LoadProgress(true) on every script, which turns showVariablesInGame off
        // again.
        game.control.NewGame();
        Assert.False(game.progression.showVariablesInGame);

        // currentQuestionnaire is static, so this value stays set across tests until something
        // cancels it.
        ShowReports.currentQuestionnaire = "pond survey";
        game.control.Cheat(31, 2);
        Assert.Null(ShowReports.currentQuestionnaire);
    }
}
