/*
 * Advances the juvenile and adult KP counts of three vens by one step, reading rates from the
 * scene's progression variables and writing the new counts back into the shared lists.
 * DoSuccession calls CalculateGrowth for vens 0, 1 and 2, and each call touches only its own
 * index, so the order of vens does not change the result. Adult mortality, births, predation on
 * juveniles scaled by the ZonneBaars count, maturation and juvenile mortality are applied in a
 * fixed order. ForcePositive clamps each intermediate value at zero, and ZonneBaars is only read,
 * never written.
 */
using System;
using Ecosim.SceneData.Action;
using Ecosim.SceneData;
using UnityEngine;
using System.Collections.Generic;

public class EcoScript38 : Ecosim.EcoScript.EcoBase
{
    public readonly ScriptAction action;

    /// <summary>
    /// Per-ven lists indexed by ven number; DoSuccession uses indices 0 to 2, so AdKP, JuvKP and
    /// ZonneBaars each need at least three entries.
    /// </summary>
    protected readonly List<Int32> AdKP;
    protected readonly List<Int32> TileCount;
    protected readonly List<Int32> ZonneBaars;
    protected readonly List<Int32> JuvKP;
    protected readonly List<Int32> ZBBorderCap;
    protected readonly List<Int32> Snoek;
    protected readonly List<Int32> BreedingAreaKP;
    protected readonly List<Int32> BreedingAreaZB;
    protected readonly List<Int32> JuvKPCatched;
    protected readonly List<Boolean> IsVerontdiept;

    /// <summary>
    /// Each property goes back to the variables dictionary on every access. The unboxing cast
    /// throws InvalidCastException if the stored value is boxed as a different type.
    /// </summary>
    protected Int32 ZBCarryingCap { get => (Int32)scene.progression.variables["ZBCarryingCap"]; set => scene.progression.variables["ZBCarryingCap"] = (Int32)value; }
    protected Single JuvKPMort { get => (Single)scene.progression.variables["JuvKPMort"]; set => scene.progression.variables["JuvKPMort"] = (Single)value; }
    protected Single ZBMort { get => (Single)scene.progression.variables["ZBMort"]; set => scene.progression.variables["ZBMort"] = (Single)value; }
    protected Single DispersionVen0To1 { get => (Single)scene.progression.variables["DispersionVen0To1"]; set => scene.progression.variables["DispersionVen0To1"] = (Single)value; }
    protected Single DispersionVen1To0 { get => (Single)scene.progression.variables["DispersionVen1To0"]; set => scene.progression.variables["DispersionVen1To0"] = (Single)value; }
    protected Int32 JuvKPBorderCap { get => (Int32)scene.progression.variables["JuvKPBorderCap"]; set => scene.progression.variables["JuvKPBorderCap"] = (Int32)value; }
    protected Int32 JuvKPCarryingCap { get => (Int32)scene.progression.variables["JuvKPCarryingCap"]; set => scene.progression.variables["JuvKPCarryingCap"] = (Int32)value; }
    protected Single KPBirthRate { get => (Single)scene.progression.variables["KPBirthRate"]; set => scene.progression.variables["KPBirthRate"] = (Single)value; }
    protected Single ZBPredate { get => (Single)scene.progression.variables["ZBPredate"]; set => scene.progression.variables["ZBPredate"] = (Single)value; }
    protected Single ZBBirthRate { get => (Single)scene.progression.variables["ZBBirthRate"]; set => scene.progression.variables["ZBBirthRate"] = (Single)value; }
    protected Single AdKPMort { get => (Single)scene.progression.variables["AdKPMort"]; set => scene.progression.variables["AdKPMort"] = (Single)value; }
    protected Single JuvToAdRate { get => (Single)scene.progression.variables["JuvToAdRate"]; set => scene.progression.variables["JuvToAdRate"] = (Single)value; }
    protected Single SnoekBirthRate { get => (Single)scene.progression.variables["SnoekBirthRate"]; set => scene.progression.variables["SnoekBirthRate"] = (Single)value; }
    protected Single SnoekBorderCap { get => (Single)scene.progression.variables["SnoekBorderCap"]; set => scene.progression.variables["SnoekBorderCap"] = (Single)value; }
    protected Single SnoekMort { get => (Single)scene.progression.variables["SnoekMort"]; set => scene.progression.variables["SnoekMort"] = (Single)value; }
    protected Single ZBPredateOnSnoek { get => (Single)scene.progression.variables["ZBPredateOnSnoek"]; set => scene.progression.variables["ZBPredateOnSnoek"] = (Single)value; }
    protected Boolean GridIsPlaced { get => (Boolean)scene.progression.variables["GridIsPlaced"]; set => scene.progression.variables["GridIsPlaced"] = (Boolean)value; }
    protected Boolean PublicInformed { get => (Boolean)scene.progression.variables["PublicInformed"]; set => scene.progression.variables["PublicInformed"] = (Boolean)value; }
    protected Boolean PermitObtained { get => (Boolean)scene.progression.variables["PermitObtained"]; set => scene.progression.variables["PermitObtained"] = (Boolean)value; }
    protected Boolean OverflowIsPlaced { get => (Boolean)scene.progression.variables["OverflowIsPlaced"]; set => scene.progression.variables["OverflowIsPlaced"] = (Boolean)value; }
    protected Single ZBPredateOnZB { get => (Single)scene.progression.variables["ZBPredateOnZB"]; set => scene.progression.variables["ZBPredateOnZB"] = (Single)value; }
    protected Single SnoekPredateOnZB { get => (Single)scene.progression.variables["SnoekPredateOnZB"]; set => scene.progression.variables["SnoekPredateOnZB"] = (Single)value; }
    protected Single SnoekPredateOnSnoek { get => (Single)scene.progression.variables["SnoekPredateOnSnoek"]; set => scene.progression.variables["SnoekPredateOnSnoek"] = (Single)value; }
    protected Int32 SnoekCarryingCap { get => (Int32)scene.progression.variables["SnoekCarryingCap"]; set => scene.progression.variables["SnoekCarryingCap"] = (Int32)value; }
    protected String lastMeasure { get => (String)scene.progression.variables["lastMeasure"]; set => scene.progression.variables["lastMeasure"] = (String)value; }
    protected String lastMeasureGroup { get => (String)scene.progression.variables["lastMeasureGroup"]; set => scene.progression.variables["lastMeasureGroup"] = (String)value; }
    protected Int32 lastMeasureCount { get => (Int32)scene.progression.variables["lastMeasureCount"]; set => scene.progression.variables["lastMeasureCount"] = (Int32)value; }
    protected String lastResearch { get => (String)scene.progression.variables["lastResearch"]; set => scene.progression.variables["lastResearch"] = (String)value; }
    protected String lastResearchGroup { get => (String)scene.progression.variables["lastResearchGroup"]; set => scene.progression.variables["lastResearchGroup"] = (String)value; }
    protected Int32 lastResearchCount { get => (Int32)scene.progression.variables["lastResearchCount"]; set => scene.progression.variables["lastResearchCount"] = (Int32)value; }

    /// <summary>
    /// The casts keep references to the stored lists, not copies, so the assignments in
    /// CalculateGrowth update the progression variables in place.
    /// </summary>
    public EcoScript38(Scene scene, ScriptAction action) : base(scene, action)
    {
        this.action = action;
        // init protected fields
        AdKP = (List<Int32>)scene.progression.variables["AdKP"];
        TileCount = (List<Int32>)scene.progression.variables["TileCount"];
        ZonneBaars = (List<Int32>)scene.progression.variables["ZonneBaars"];
        JuvKP = (List<Int32>)scene.progression.variables["JuvKP"];
        ZBBorderCap = (List<Int32>)scene.progression.variables["ZBBorderCap"];
        Snoek = (List<Int32>)scene.progression.variables["Snoek"];
        BreedingAreaKP = (List<Int32>)scene.progression.variables["BreedingAreaKP"];
        BreedingAreaZB = (List<Int32>)scene.progression.variables["BreedingAreaZB"];
        JuvKPCatched = (List<Int32>)scene.progression.variables["JuvKPCatched"];
        IsVerontdiept = (List<Boolean>)scene.progression.variables["IsVerontdiept"];
    }

    /// <summary>
    /// Worked example: AdKP 50 with AdKPMort 0.2 leaves 40 adults, and KPBirthRate 2 gives 80
    /// births. JuvKP 100 minus ZonneBaars 30 times ZBPredate 1 leaves 70; JuvToAdRate 0.1 matures
    /// 7, and JuvKPMort 0.5 leaves 35. The stored results are JuvKP 115 and AdKP 47.
    /// </summary>
    private void CalculateGrowth(int venNr)
    {
        float AdKPChange = AdKP[venNr];
        float JuvKPChange = JuvKP[venNr];
        float ZBChange = ZonneBaars[venNr];
        float newKP = 0;
        float newAdKP = 0;
        float newJuvKP = 0;
        float KPReproduction = 0;

        // Mortality is applied first, so births below come only from surviving adults.
        AdKPChange = ForcePositive(AdKPChange - AdKPChange * AdKPMort);
        KPReproduction = ForcePositive(AdKPChange * KPBirthRate);

        // Predation removes a fixed amount, ZonneBaars count times ZBPredate, not a fraction of
        // the juveniles. When it exceeds the juveniles present, the clamp leaves zero.
        JuvKPChange = ForcePositive(JuvKPChange - ZBChange * ZBPredate);
        // Maturation is computed before juvenile mortality, so it uses the count after predation
        // but before deaths.
        newKP = ForcePositive(JuvKPChange * JuvToAdRate);
        // Mortality acts on the post-predation count, giving the surviving juveniles that are
        // added to births below.
        JuvKPChange = ForcePositive(JuvKPChange - JuvKPChange * JuvKPMort);

        // The next juvenile total: surviving juveniles plus this
        // year's births.
        newJuvKP = ForcePositive(JuvKPChange + KPReproduction);
        // The next adult total: surviving adults plus the newly
        // matured juveniles.
        newAdKP = ForcePositive(AdKPChange + newKP);

        // The casts truncate toward zero, so fractional fish are dropped each step.
        AdKP[venNr] = (int)newAdKP;
        JuvKP[venNr] = (int)newJuvKP;
    }

    /// <summary>
    /// Clamps at zero so that a negative intermediate value cannot reduce a later sum; Math.Max
    /// uses the float overload here.
    /// </summary>
    private float ForcePositive(float value)
    {
        return Math.Max(value, 0);
    }

    /// <summary>
    /// Runs only the KP growth for vens 0, 1 and 2; there is no dispersion and no ZonneBaars update
    /// in this step.
    /// </summary>
    private void DoSuccession()
    {
        CalculateGrowth(0);
        CalculateGrowth(1);
        CalculateGrowth(2);
    }
}
