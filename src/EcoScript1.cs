/*
 * Steps population counts for three vens (indices 0 to 2) whose values live in the scene's shared
 * progression variables. Debug takes a text argument and either recounts each ven's tiles and
 * breeding tiles from map data, or runs one succession step. A succession step applies ZonneBaars
 * growth and predation to each ven in turn, moves ZonneBaars between vens 0 and 1, and then clears
 * the "ZB" data. The list fields are the same list objects held in the variables dictionary, so
 * writes through them change the shared state directly. CountTiles has to run before growth for
 * BreedingAreaZB to hold current values.
 */
using System;
using Ecosim.SceneData.Action;
using Ecosim.SceneData;
using UnityEngine;
using System.Collections.Generic;

public class EcoScript1 : Ecosim.EcoScript.EcoBase
{
    public readonly ScriptAction action;

    /// <summary>
    /// Per-ven lists indexed by ven number; the shown code uses indices 0 to 2, so each stored list
    /// needs at least three entries or indexing throws ArgumentOutOfRangeException.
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
    /// Each property reads or writes the variables dictionary on every access instead of caching.
    /// The cast unboxes, so a value boxed as another type (for example a Single under an Int32 key)
    /// throws InvalidCastException.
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
    /// Casting a reference type does not copy, so these fields alias the stored lists and later
    /// writes such as ZonneBaars[venNr] = ... need no write-back.
    /// </summary>
    public EcoScript1(Scene scene, ScriptAction action) : base(scene, action)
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

    private void PrepareSuccession()
    {
    }

    /// <summary>
    /// Dispersion reads the counts that growth has just written, so the ZonneBaars moved between
    /// vens are post-growth, post-predation numbers.
    /// </summary>
    private void DoSuccession()
    {
        CalculateGrowth(0);
        CalculateGrowth(1);
        CalculateGrowth(2);
        // Only vens 0 and 1 take part in dispersion; ven 2 only grows.
        DisperseBetweenVens();

        var ZB = progression.GetData("ZB");
        ZB.Clear();
    }

    /// <summary>
    /// Worked example: start 100 with ZBMort 0.1 loses 10. ZBBirthRate 0.5 gives 45 births, but 20
    /// breeding tiles times cap 2 makes maxZB 40, so 130 remain. With Snoek 10, SnoekPredateOnZB 1,
    /// ZBPredateOnZB 0.1 and JuvKP 0, snoekEating is about 9.29 and zbEating about 0.93, leaving
    /// 119.78, stored as 119.
    /// </summary>
    private void CalculateGrowth(int venNr)
    {
        var breedingAreaZB = BreedingAreaZB[venNr];
        // The cap is breeding tiles times the per-tile cap, so a ven with BreedingAreaZB 0 gets no
        // births at all.
        var maxZB = breedingAreaZB * ZBBorderCap[venNr];
        var start = ZonneBaars[venNr];
        var lostByConstant = ZBMort * start;
        // The cap limits births only, not the total; Math.Min here uses the float overload.
        var reproQ = Math.Min((start - lostByConstant) * ZBBirthRate, maxZB);
        var afterReproQ = Math.Max(start - lostByConstant + reproQ, 0);
        // The 0.01 keeps the denominator positive when both counts are zero, so the ratio becomes
        // 0 instead of NaN.
        var snoekEating = SnoekPredateOnZB * Snoek[venNr] * (afterReproQ / (afterReproQ + Snoek[venNr] + 0.01f));
        // The denominator is a float, so Snoek[venNr] divided by it is float division and the
        // ratio stays fractional instead of truncating to 0.
        var zbEating = ZBPredateOnZB * afterReproQ * (Snoek[venNr] / (afterReproQ + Snoek[venNr] + JuvKP[venNr] + 0.01f));
        // Both losses are taken from the same afterReproQ, so together they can exceed it; the
        // clamp then leaves zero.
        afterReproQ = Math.Max(afterReproQ - snoekEating - zbEating, 0);
        // The cast truncates toward zero, for example 119.78 becomes 119.
        ZonneBaars[venNr] = (int)afterReproQ;
    }

    private void DisperseBetweenVens()
    {
        // A placed grid stops movement in both directions.
        if (GridIsPlaced)
        {
            return; // don't disperse
        }
        // NextDouble returns values in [0,1), so each sum below lies in [0,2) with mean 1, making
        // the expected flow equal count times rate.
        System.Random rnd = new System.Random();
        double ZB0 = ZonneBaars[0];
        double ZB1 = ZonneBaars[1];

        // Both flows come from the counts before any move, so the two directions act at the same
        // time. Example: ZB0 200, DispersionVen0To1 0.05 and a random sum of 1.2 move 12.
        double ZB0to1 = (rnd.NextDouble() + rnd.NextDouble()) * ZB0 * DispersionVen0To1;
        double ZB1to0 = (rnd.NextDouble() + rnd.NextDouble()) * ZB1 * DispersionVen1To0;

        // preventive logic
        if (OverflowIsPlaced)
        {
            // Only the flow from ven 1 into ven 0 is stopped; flow from 0 to 1 continues.
            ZB1to0 = 0;
        }

        ZB0 = ZB0 - ZB0to1 + ZB1to0;
        ZB1 = ZB1 + ZB0to1 - ZB1to0;

        // Truncation can drop the combined total by up to one per ven.
        ZonneBaars[0] = (int)ZB0;
        ZonneBaars[1] = (int)ZB1;
    }

    private void CountTiles(int venNr)
    {
        var Ven = progression.GetData($"Ven{venNr}");
        var breedingZB = progression.GetData("BreedingZB");
        int tileCount = 0;
        int breedingCount = 0;
        // A tile counts for the ven when EnumerateNotZero yields its coordinate in "Ven{venNr}".
        // Breeding tiles are the subset also nonzero in "BreedingZB", so breeding tiles outside
        // the ven are not counted.
        foreach (var coor in Ven.EnumerateNotZero())
        {
            tileCount++;
            if (breedingZB.Get(coor) != 0)
            {
                breedingCount++;
            }
        }
        // CalculateGrowth reads this value to build maxZB.
        BreedingAreaZB[venNr] = breedingCount;
        TileCount[venNr] = tileCount;
        LogDebug($"Ven {venNr} tileCount = {tileCount} breeding area = {breedingCount}");
    }

    /// <summary>
    /// Copies the Border data into BreedingZB. CountTiles reads BreedingZB, so this copy must run
    /// before it for the breeding counts to reflect the border.
    /// </summary>
    private void CopyBorderToBreedingZB()
    {
        var border = progression.GetData("Border");
        border.CopyTo(progression.GetData("BreedingZB"));
    }



    /// <summary>
    /// Matches the argument exactly and case-sensitively. "setupcounts" refreshes TileCount and
    /// BreedingAreaZB for vens 0 to 2, and "succession" runs one step. Any other value, including
    /// null, only logs an error.
    /// </summary>
    private void Debug(string arg)
    {
        LogDebug($"Arg = '{arg}'");
        if (arg == "setupcounts")
        {
            CountTiles(0);
            CountTiles(1);
            CountTiles(2);
        }
        else if (arg == "succession")
        {
            DoSuccession();
        }
        else
        {
            LogError($"Unknown argument '{arg}' supported are 'setupcounts', 'succession'");
        }
    }
}
