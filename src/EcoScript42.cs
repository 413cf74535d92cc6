/*
 * Shows article 21 and disables the action identified by actionId when succession reaches the year
 * 2015 and no research value is stored in the shared progression variables. Like EcoScript41, it
 * reads every model parameter and per-area list straight from scene.progression.variables through
 * typed properties and list fields, so both scripts work on one set of values. Only
 * FinalizeSuccession acts on that state; the constructor just caches the list references.
 */
using System.Collections.Generic;
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;

/// <summary>
/// Scenario script that shows an article in 2015 if the player has recorded no research by then.
/// </summary>
public class EcoScript42 : EcoBase
{
    /// <summary>
    /// Holds the ScriptAction this script runs under; the same object is also passed to the EcoBase
    /// constructor.
    /// </summary>
    public readonly ScriptAction action;

    /// <summary>
    /// These are the List objects stored under the matching keys. When EcoScript41 is built from
    /// the same scene and no entry is replaced in between, its fields of the same names refer to
    /// the very same lists, so a write through either script is seen by both.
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
    /// Each property passes straight through to the variables entry of the same name, with nothing
    /// cached. A wrong stored type makes the unboxing cast throw; for example, a boxed int under
    /// SnoekBorderCap fails the (float) cast.
    /// </summary>
    protected int ZBCarryingCap
    {
        get { return (int)scene.progression.variables["ZBCarryingCap"]; }
        set { scene.progression.variables["ZBCarryingCap"] = value; }
    }

    protected float JuvKPMort
    {
        get { return (float)scene.progression.variables["JuvKPMort"]; }
        set { scene.progression.variables["JuvKPMort"] = value; }
    }

    protected float ZBMort
    {
        get { return (float)scene.progression.variables["ZBMort"]; }
        set { scene.progression.variables["ZBMort"] = value; }
    }

    protected float DispersionVen0To1
    {
        get { return (float)scene.progression.variables["DispersionVen0To1"]; }
        set { scene.progression.variables["DispersionVen0To1"] = value; }
    }

    protected float DispersionVen1To0
    {
        get { return (float)scene.progression.variables["DispersionVen1To0"]; }
        set { scene.progression.variables["DispersionVen1To0"] = value; }
    }

    protected int JuvKPBorderCap
    {
        get { return (int)scene.progression.variables["JuvKPBorderCap"]; }
        set { scene.progression.variables["JuvKPBorderCap"] = value; }
    }

    protected int JuvKPCarryingCap
    {
        get { return (int)scene.progression.variables["JuvKPCarryingCap"]; }
        set { scene.progression.variables["JuvKPCarryingCap"] = value; }
    }

    protected float KPBirthRate
    {
        get { return (float)scene.progression.variables["KPBirthRate"]; }
        set { scene.progression.variables["KPBirthRate"] = value; }
    }

    protected float ZBPredate
    {
        get { return (float)scene.progression.variables["ZBPredate"]; }
        set { scene.progression.variables["ZBPredate"] = value; }
    }

    protected float ZBBirthRate
    {
        get { return (float)scene.progression.variables["ZBBirthRate"]; }
        set { scene.progression.variables["ZBBirthRate"] = value; }
    }

    protected float AdKPMort
    {
        get { return (float)scene.progression.variables["AdKPMort"]; }
        set { scene.progression.variables["AdKPMort"] = value; }
    }

    protected float JuvToAdRate
    {
        get { return (float)scene.progression.variables["JuvToAdRate"]; }
        set { scene.progression.variables["JuvToAdRate"] = value; }
    }

    protected float SnoekBirthRate
    {
        get { return (float)scene.progression.variables["SnoekBirthRate"]; }
        set { scene.progression.variables["SnoekBirthRate"] = value; }
    }

    protected float SnoekBorderCap
    {
        get { return (float)scene.progression.variables["SnoekBorderCap"]; }
        set { scene.progression.variables["SnoekBorderCap"] = value; }
    }

    protected float SnoekMort
    {
        get { return (float)scene.progression.variables["SnoekMort"]; }
        set { scene.progression.variables["SnoekMort"] = value; }
    }

    protected float ZBPredateOnSnoek
    {
        get { return (float)scene.progression.variables["ZBPredateOnSnoek"]; }
        set { scene.progression.variables["ZBPredateOnSnoek"] = value; }
    }

    /// <summary>
    /// Flags are stored as boxed bool. A null entry makes the cast throw instead of reading as
    /// false.
    /// </summary>
    protected bool GridIsPlaced
    {
        get { return (bool)scene.progression.variables["GridIsPlaced"]; }
        set { scene.progression.variables["GridIsPlaced"] = value; }
    }

    protected bool PublicInformed
    {
        get { return (bool)scene.progression.variables["PublicInformed"]; }
        set { scene.progression.variables["PublicInformed"] = value; }
    }

    protected bool PermitObtained
    {
        get { return (bool)scene.progression.variables["PermitObtained"]; }
        set { scene.progression.variables["PermitObtained"] = value; }
    }

    protected bool OverflowIsPlaced
    {
        get { return (bool)scene.progression.variables["OverflowIsPlaced"]; }
        set { scene.progression.variables["OverflowIsPlaced"] = value; }
    }

    protected float ZBPredateOnZB
    {
        get { return (float)scene.progression.variables["ZBPredateOnZB"]; }
        set { scene.progression.variables["ZBPredateOnZB"] = value; }
    }

    protected float SnoekPredateOnZB
    {
        get { return (float)scene.progression.variables["SnoekPredateOnZB"]; }
        set { scene.progression.variables["SnoekPredateOnZB"] = value; }
    }

    protected float SnoekPredateOnSnoek
    {
        get { return (float)scene.progression.variables["SnoekPredateOnSnoek"]; }
        set { scene.progression.variables["SnoekPredateOnSnoek"] = value; }
    }

    protected int SnoekCarryingCap
    {
        get { return (int)scene.progression.variables["SnoekCarryingCap"]; }
        set { scene.progression.variables["SnoekCarryingCap"] = value; }
    }

    /// <summary>
    /// Not read in FinalizeSuccession, which checks lastResearch: no script sets lastMeasure.
    /// </summary>
    protected string lastMeasure
    {
        get { return (string)scene.progression.variables["lastMeasure"]; }
        set { scene.progression.variables["lastMeasure"] = value; }
    }

    protected string lastMeasureGroup
    {
        get { return (string)scene.progression.variables["lastMeasureGroup"]; }
        set { scene.progression.variables["lastMeasureGroup"] = value; }
    }

    protected int lastMeasureCount
    {
        get { return (int)scene.progression.variables["lastMeasureCount"]; }
        set { scene.progression.variables["lastMeasureCount"] = value; }
    }

    /// <summary>
    /// A null entry casts to null without throwing, and FinalizeSuccession treats that as no
    /// research recorded. Assigning an empty string has the same effect there.
    /// </summary>
    protected string lastResearch
    {
        get { return (string)scene.progression.variables["lastResearch"]; }
        set { scene.progression.variables["lastResearch"] = value; }
    }

    protected string lastResearchGroup
    {
        get { return (string)scene.progression.variables["lastResearchGroup"]; }
        set { scene.progression.variables["lastResearchGroup"] = value; }
    }

    /// <summary>
    /// Unlike lastResearch, this int cannot represent absence, so a null entry makes the getter
    /// throw.
    /// </summary>
    protected int lastResearchCount
    {
        get { return (int)scene.progression.variables["lastResearchCount"]; }
        set { scene.progression.variables["lastResearchCount"] = value; }
    }

    /// <summary>
    /// Each cast requires the entry to hold a List of the stated element type; IsVerontdiept is the
    /// only list of bool.
    /// </summary>
    public EcoScript42(Scene scene, ScriptAction action)
      : base(scene, action)
    {
        this.action = action;

        AdKP = (List<int>)scene.progression.variables["AdKP"]; ;
        TileCount = (List<int>)scene.progression.variables["TileCount"]; ;
        ZonneBaars = (List<int>)scene.progression.variables["ZonneBaars"]; ;
        JuvKP = (List<int>)scene.progression.variables["JuvKP"]; ;
        ZBBorderCap = (List<int>)scene.progression.variables["ZBBorderCap"]; ;
        Snoek = (List<int>)scene.progression.variables["Snoek"];
        BreedingAreaKP = (List<int>)scene.progression.variables["BreedingAreaKP"]; ;
        BreedingAreaZB = (List<int>)scene.progression.variables["BreedingAreaZB"]; ;
        JuvKPCatched = (List<int>)scene.progression.variables["JuvKPCatched"]; ;
        IsVerontdiept = (List<bool>)scene.progression.variables["IsVerontdiept"];
    }

    /// <summary>
    /// Checks its condition on every call but acts only when year equals 2015 exactly. For example,
    /// year 2015 with lastResearch null shows article 21, while a non-empty lastResearch or any
    /// other year does nothing.
    /// </summary>
    private void FinalizeSuccession()
    {
        // IsNullOrEmpty is used so that a missing (null) value and a cleared ("") value of
        // lastResearch are treated the same.
        if (year == 2015 && string.IsNullOrEmpty(lastResearch))
        {
            // Dit artikel gebruiken we op 2015, alleen als de speler geen nulmeting heeft gedaan.
            ShowArticle(21);
            EnableAction(actionId, false);
        }
    }
}
