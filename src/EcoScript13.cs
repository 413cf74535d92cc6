/*
 * Handles an area action that removes canals. CanSelectTile allows only cells whose canal value is
 * above zero. FinalizeSuccession charges the year's estimated cost of each user interaction to the
 * budget and zeroes those estimates. It then clears the canal value at each cell marked in the
 * "area13" data and deletes that data. Model parameters and population lists are read from and
 * written to scene.progression.variables through the same keys as EcoScript11, so both scripts see
 * each other's changes.
 */
using System.Collections.Generic;
using Ecosim;
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;

public class EcoScript13 : EcoBase {

    /// <summary>
    /// Key of the per-area data that FinalizeSuccession both reads and deletes.
    /// </summary>
    protected const string AREA = "area13";
	public readonly AreaAction action;
    /// <summary>
    /// These fields alias the shared lists rather than copying them, so changes made here are
    /// visible to every holder of the same key, including EcoScript11.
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
	/// If a key holds a value that is not of the cast list type, construction throws
	/// InvalidCastException.
	/// </summary>
	public EcoScript13(Scene scene, AreaAction action) : base(scene, action) {
        this.action = action;
        AdKP = (List<int>) scene.progression.variables["AdKP"];
        TileCount = (List<int>) scene.progression.variables["TileCount"];
        ZonneBaars = (List<int>) scene.progression.variables["ZonneBaars"];
        JuvKP = (List<int>) scene.progression.variables["JuvKP"];
        ZBBorderCap = (List<int>) scene.progression.variables["ZBBorderCap"];
        Snoek = (List<int>) scene.progression.variables["Snoek"];
        BreedingAreaKP = (List<int>) scene.progression.variables["BreedingAreaKP"];
        BreedingAreaZB = (List<int>) scene.progression.variables["BreedingAreaZB"];
        JuvKPCatched = (List<int>) scene.progression.variables["JuvKPCatched"];
        IsVerontdiept = (List<bool>) scene.progression.variables["IsVerontdiept"];
	}
    /// <summary>
    /// Each access goes back to the variables store, so a value that EcoScript11 sets under the
    /// same key is read here on the next get.
    /// </summary>
    protected int ZBCarryingCap
    {
        get => (int)scene.progression.variables["ZBCarryingCap"];
        set { scene.progression.variables["ZBCarryingCap"] = value; }
    }
    protected float JuvKPMort
    {
        get => (float)scene.progression.variables["JuvKPMort"];
        set { scene.progression.variables["JuvKPMort"] = value; }
    }
    protected float ZBMort
    {
        get => (float)scene.progression.variables["ZBMort"];
        set { scene.progression.variables["ZBMort"] = value; }
    }
    protected float DispersionVen0To1
    {
        get => (float)scene.progression.variables["DispersionVen0To1"];
        set { scene.progression.variables["DispersionVen0To1"] = value; }
    }
    protected float DispersionVen1To0
    {
        get => (float)scene.progression.variables["DispersionVen1To0"];
        set { scene.progression.variables["DispersionVen1To0"] = value; }
    }
    protected int JuvKPBorderCap
    {
        get => (int)scene.progression.variables["JuvKPBorderCap"];
        set { scene.progression.variables["JuvKPBorderCap"] = value; }
    }
    protected int JuvKPCarryingCap
    {
        get => (int)scene.progression.variables["JuvKPCarryingCap"];
        set { scene.progression.variables["JuvKPCarryingCap"] = value; }
    }
    protected float KPBirthRate
    {
        get => (float)scene.progression.variables["KPBirthRate"];
        set { scene.progression.variables["KPBirthRate"] = value; }
    }
    protected float ZBPredate
    {
        get => (float)scene.progression.variables["ZBPredate"];
        set { scene.progression.variables["ZBPredate"] = value; }
    }
    protected float ZBBirthRate
    {
        get => (float)scene.progression.variables["ZBBirthRate"];
        set { scene.progression.variables["ZBBirthRate"] = value; }
    }
    protected float AdKPMort
    {
        get => (float)scene.progression.variables["AdKPMort"];
        set { scene.progression.variables["AdKPMort"] = value; }
    }
    protected float JuvToAdRate
    {
        get => (float)scene.progression.variables["JuvToAdRate"];
        set { scene.progression.variables["JuvToAdRate"] = value; }
    }
    protected float SnoekBirthRate
    {
        get => (float)scene.progression.variables["SnoekBirthRate"];
        set { scene.progression.variables["SnoekBirthRate"] = value; }
    }
    protected float SnoekBorderCap
    {
        get => (float)scene.progression.variables["SnoekBorderCap"];
        set { scene.progression.variables["SnoekBorderCap"] = value; }
    }
    protected float SnoekMort
    {
        get => (float)scene.progression.variables["SnoekMort"];
        set { scene.progression.variables["SnoekMort"] = value; }
    }
    protected float ZBPredateOnSnoek
    {
        get => (float)scene.progression.variables["ZBPredateOnSnoek"];
        set { scene.progression.variables["ZBPredateOnSnoek"] = value; }
    }
    /// <summary>
    /// Unboxing a stored null to bool throws, as with the numeric properties.
    /// </summary>
    protected bool GridIsPlaced
    {
        get => (bool)scene.progression.variables["GridIsPlaced"];
        set { scene.progression.variables["GridIsPlaced"] = value; }
    }
    protected bool PublicInformed
    {
        get => (bool)scene.progression.variables["PublicInformed"];
        set { scene.progression.variables["PublicInformed"] = value; }
    }
    protected bool PermitObtained
    {
        get => (bool)scene.progression.variables["PermitObtained"];
        set { scene.progression.variables["PermitObtained"] = value; }
    }
    protected bool OverflowIsPlaced
    {
        get => (bool)scene.progression.variables["OverflowIsPlaced"];
        set { scene.progression.variables["OverflowIsPlaced"] = value; }
    }
    protected float ZBPredateOnZB
    {
        get => (float)scene.progression.variables["ZBPredateOnZB"];
        set { scene.progression.variables["ZBPredateOnZB"] = value; }
    }
    protected float SnoekPredateOnZB
    {
        get => (float)scene.progression.variables["SnoekPredateOnZB"];
        set { scene.progression.variables["SnoekPredateOnZB"] = value; }
    }
    protected float SnoekPredateOnSnoek
    {
        get => (float)scene.progression.variables["SnoekPredateOnSnoek"];
        set { scene.progression.variables["SnoekPredateOnSnoek"] = value; }
    }
    protected int SnoekCarryingCap
    {
        get => (int)scene.progression.variables["SnoekCarryingCap"];
        set { scene.progression.variables["SnoekCarryingCap"] = value; }
    }
    /// <summary>
    /// Strings use a reference cast, so a stored null reads back as null instead of throwing.
    /// </summary>
    protected string lastMeasure
    {
        get => (string)scene.progression.variables["lastMeasure"];
        set { scene.progression.variables["lastMeasure"] = value; }
    }
    protected string lastMeasureGroup
    {
        get => (string)scene.progression.variables["lastMeasureGroup"];
        set { scene.progression.variables["lastMeasureGroup"] = value; }
    }
    protected int lastMeasureCount
    {
        get => (int)scene.progression.variables["lastMeasureCount"];
        set { scene.progression.variables["lastMeasureCount"] = value; }
    }
    protected string lastResearch
    {
        get => (string)scene.progression.variables["lastResearch"];
        set { scene.progression.variables["lastResearch"] = value; }
    }
    protected string lastResearchGroup
    {
        get => (string)scene.progression.variables["lastResearchGroup"];
        set { scene.progression.variables["lastResearchGroup"] = value; }
    }
    protected int lastResearchCount
    {
        get => (int)scene.progression.variables["lastResearchCount"];
        set { scene.progression.variables["lastResearchCount"] = value; }
    }
    /// <summary>
    /// Costs are charged before the map is touched. Resetting each estimate to 0 right after
    /// subtracting it keeps the same amount from being charged twice if the method runs again
    /// before new estimates are set. Example: two interactions estimated at 100 and 250 lower the
    /// budget by 350 and leave both estimates at 0.
    /// </summary>
    private void FinalizeSuccession()
    {
        foreach (UserInteraction ui in action.uiList)
        {
            budget -= ui.estimatedTotalCostForYear;
            ui.estimatedTotalCostForYear = 0;
        }
        // Canal cells are cleared before the area is deleted, because this loop reads the area
        // data. Reversing the two blocks would leave nothing to enumerate.
        if (progression.HasData(AREA))
        {
            Data canal = progression.GetData("canals");
            // remove area, note that this could be done even more efficiently by using one of the bitmaps!
            foreach (ValueCoordinate c in progression.GetData(AREA).EnumerateNotZero())
            {
                // Writing 0 removes the canal at this cell. Cells whose area value is zero are not
                // enumerated, so they keep their canal.
                canal.Set(c, 0);
            }
        }
        // Once the area is deleted, a later call finds no area data and skips both blocks, so the
        // same cells are not processed twice.
        if (progression.HasData(AREA))
        {
            progression.DeleteData(AREA);
        }
    }

    /// <summary>
    /// Only cells that currently hold a canal can be selected. A canal value of 2 at (x, y) allows
    /// selection, while 0 does not, so every cell in the area later cleared had a canal when it was
    /// picked.
    /// </summary>
    private bool CanSelectTile(int x, int y, UserInteraction ui)
    {
        return progression.GetData("canals").Get(x, y) > 0;
    }
}
