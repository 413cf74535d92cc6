/*
 * Gives a dialog-triggered script the same typed access to the shared progression variables, plus
 * handlers for succession and for the dialog being checked or unchecked. The integer and boolean
 * lists are read once in the constructor. Each scalar property reads or writes its key in
 * scene.progression.variables on every access. Of the handlers, only FinalizeSuccession changes
 * state. It charges the cost estimated for the first entry of action.uiList against the inherited
 * budget, clears that estimate and deselects the action.
 */
using System.Collections.Generic;
using Ecosim.SceneData.Action;
using UnityEngine;

public class EcoScript52 : Ecosim.EcoScript.EcoBase
{
    /// <summary>
    /// The dialog action received by the constructor, which also passes it to the base class;
    /// FinalizeSuccession reads its uiList and writes its isSelected flag.
    /// </summary>
    public readonly DialogAction action;

    #region globals
    /// <summary>
    /// The field is readonly, but the list is not: items can still change through it, and it stays
    /// the object fetched under "AdKP" at construction.
    /// </summary>
    protected readonly List<int> AdKP;
    protected readonly List<int> TileCount;
    protected readonly List<int> ZonneBaars;
    protected readonly List<int> JuvKP;
    protected readonly List<int> ZBBorderCap;
    protected readonly List<int> Snoek;
    protected readonly List<int> BreedingAreaKP;
    protected readonly List<int> BreedingAreaZB;
    protected readonly List<int> JuvKPCatched;
    protected readonly List<bool> IsVerontdiept;

    /// <summary>
    /// Passes straight through to the shared store on every get and set, with nothing cached, so
    /// each read sees the latest value written by any script. The stored entry must hold an int for
    /// the cast to succeed.
    /// </summary>
    protected int ZBCarryingCap
    {
        get => (int)scene.progression.variables["ZBCarryingCap"];
        set => scene.progression.variables["ZBCarryingCap"] = value;
    }

    protected float JuvKPMort
    {
        get => (float)scene.progression.variables["JuvKPMort"];
        set => scene.progression.variables["JuvKPMort"] = value;
    }

    protected float ZBMort
    {
        get => (float)scene.progression.variables["ZBMort"];
        set => scene.progression.variables["ZBMort"] = value;
    }

    protected float DispersionVen0To1
    {
        get => (float)scene.progression.variables["DispersionVen0To1"];
        set => scene.progression.variables["DispersionVen0To1"] = value;
    }

    protected float DispersionVen1To0
    {
        get => (float)scene.progression.variables["DispersionVen1To0"];
        set => scene.progression.variables["DispersionVen1To0"] = value;
    }

    protected int JuvKPBorderCap
    {
        get => (int)scene.progression.variables["JuvKPBorderCap"];
        set => scene.progression.variables["JuvKPBorderCap"] = value;
    }

    protected int JuvKPCarryingCap
    {
        get => (int)scene.progression.variables["JuvKPCarryingCap"];
        set => scene.progression.variables["JuvKPCarryingCap"] = value;
    }

    protected float KPBirthRate
    {
        get => (float)scene.progression.variables["KPBirthRate"];
        set => scene.progression.variables["KPBirthRate"] = value;
    }

    protected float ZBPredate
    {
        get => (float)scene.progression.variables["ZBPredate"];
        set => scene.progression.variables["ZBPredate"] = value;
    }

    protected float ZBBirthRate
    {
        get => (float)scene.progression.variables["ZBBirthRate"];
        set => scene.progression.variables["ZBBirthRate"] = value;
    }

    protected float AdKPMort
    {
        get => (float)scene.progression.variables["AdKPMort"];
        set => scene.progression.variables["AdKPMort"] = value;
    }

    protected float JuvToAdRate
    {
        get => (float)scene.progression.variables["JuvToAdRate"];
        set => scene.progression.variables["JuvToAdRate"] = value;
    }

    protected float SnoekBirthRate
    {
        get => (float)scene.progression.variables["SnoekBirthRate"];
        set => scene.progression.variables["SnoekBirthRate"] = value;
    }

    /// <summary>
    /// Stored and read as a float, while the other border and carrying caps in this set are ints.
    /// </summary>
    protected float SnoekBorderCap
    {
        get => (float)scene.progression.variables["SnoekBorderCap"];
        set => scene.progression.variables["SnoekBorderCap"] = value;
    }

    protected float SnoekMort
    {
        get => (float)scene.progression.variables["SnoekMort"];
        set => scene.progression.variables["SnoekMort"] = value;
    }

    protected float ZBPredateOnSnoek
    {
        get => (float)scene.progression.variables["ZBPredateOnSnoek"];
        set => scene.progression.variables["ZBPredateOnSnoek"] = value;
    }

    /// <summary>
    /// The flags are read from the store on each access, so a value set by another script is seen
    /// here at once.
    /// </summary>
    protected bool GridIsPlaced
    {
        get => (bool)scene.progression.variables["GridIsPlaced"];
        set => scene.progression.variables["GridIsPlaced"] = value;
    }

    protected bool PublicInformed
    {
        get => (bool)scene.progression.variables["PublicInformed"];
        set => scene.progression.variables["PublicInformed"] = value;
    }

    protected bool PermitObtained
    {
        get => (bool)scene.progression.variables["PermitObtained"];
        set => scene.progression.variables["PermitObtained"] = value;
    }

    protected bool OverflowIsPlaced
    {
        get => (bool)scene.progression.variables["OverflowIsPlaced"];
        set => scene.progression.variables["OverflowIsPlaced"] = value;
    }

    protected float ZBPredateOnZB
    {
        get => (float)scene.progression.variables["ZBPredateOnZB"];
        set => scene.progression.variables["ZBPredateOnZB"] = value;
    }

    protected float SnoekPredateOnZB
    {
        get => (float)scene.progression.variables["SnoekPredateOnZB"];
        set => scene.progression.variables["SnoekPredateOnZB"] = value;
    }

    protected float SnoekPredateOnSnoek
    {
        get => (float)scene.progression.variables["SnoekPredateOnSnoek"];
        set => scene.progression.variables["SnoekPredateOnSnoek"] = value;
    }

    protected int SnoekCarryingCap
    {
        get => (int)scene.progression.variables["SnoekCarryingCap"];
        set => scene.progression.variables["SnoekCarryingCap"] = value;
    }

    /// <summary>
    /// The name, group and count for measures, and the same three for research, each sit under
    /// their own key and are updated independently.
    /// </summary>
    protected string lastMeasure
    {
        get => (string)scene.progression.variables["lastMeasure"];
        set => scene.progression.variables["lastMeasure"] = value;
    }

    protected string lastMeasureGroup
    {
        get => (string)scene.progression.variables["lastMeasureGroup"];
        set => scene.progression.variables["lastMeasureGroup"] = value;
    }

    protected int lastMeasureCount
    {
        get => (int)scene.progression.variables["lastMeasureCount"];
        set => scene.progression.variables["lastMeasureCount"] = value;
    }

    protected string lastResearch
    {
        get => (string)scene.progression.variables["lastResearch"];
        set => scene.progression.variables["lastResearch"] = value;
    }

    protected string lastResearchGroup
    {
        get => (string)scene.progression.variables["lastResearchGroup"];
        set => scene.progression.variables["lastResearchGroup"] = value;
    }

    protected int lastResearchCount
    {
        get => (int)scene.progression.variables["lastResearchCount"];
        set => scene.progression.variables["lastResearchCount"] = value;
    }

    #endregion

    #region targets
    #endregion

    #region Switches
    #endregion
    /// <summary>
    /// Fetches each list-valued variable once, after the base constructor has run; the scalar
    /// properties look up their keys lazily and need no setup here.
    /// </summary>
    public EcoScript52(Ecosim.SceneData.Scene scene, DialogAction action) : base(scene, action)
    {
        this.action = action;

        AdKP = (List<int>)scene.progression.variables["AdKP"];
        TileCount = (List<int>)scene.progression.variables["TileCount"];
        ZonneBaars = (List<int>)scene.progression.variables["ZonneBaars"];
        JuvKP = (List<int>)scene.progression.variables["JuvKP"];
        ZBBorderCap = (List<int>)scene.progression.variables["ZBBorderCap"];
        Snoek = (List<int>)scene.progression.variables["Snoek"];
        BreedingAreaKP = (List<int>)scene.progression.variables["BreedingAreaKP"];
        BreedingAreaZB = (List<int>)scene.progression.variables["BreedingAreaZB"];
        JuvKPCatched = (List<int>)scene.progression.variables["JuvKPCatched"];
        IsVerontdiept = (List<bool>)scene.progression.variables["IsVerontdiept"];
    }

    #region UI

    /// <summary>
    /// Empty body: a call leaves the budget, the action and every variable unchanged.
    /// </summary>
    private void DoSuccession()
    {

    }

    /// <summary>
    /// Requires action.uiList to have at least one entry; only entry 0 is charged. Example: with a
    /// budget of 10000 and an estimate of 2500, the first call leaves a budget of 7500 and an
    /// estimate of 0. A second call then subtracts 0, so the budget stays at 7500.
    /// </summary>
    private void FinalizeSuccession()
    {
        budget -= action.uiList[0].estimatedTotalCostForYear;
        // Zeroing must come after the subtraction. In the other order nothing would be charged,
        // and without it each repeated call would charge the same cost again.
        action.uiList[0].estimatedTotalCostForYear = 0;
        // Deselects the action once its cost has been charged.
        action.isSelected = false;
    }

    /// <summary>
    /// Empty body: checking the dialog changes no state in this script.
    /// </summary>
    private void DialogChecked()
    {

    }
    /// <summary>
    /// Empty body: unchecking the dialog changes no state either, including any cost already
    /// charged by FinalizeSuccession.
    /// </summary>
    private void DialogUnchecked()
    {

    }

    #endregion
}
