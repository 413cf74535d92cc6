/*
 * Moves JuvKP counts between two vens and keeps per-ven tile tallies, with all state stored in
 * scene.progression.variables so it outlives any one script instance. The constructor fetches the
 * shared per-ven lists once, and the scalar parameters are re-read or rewritten through properties
 * on every access. DoSuccession runs DisperseBetweenVens on the JuvKP list for vens 0 and 1, then
 * clears the data layer named "JuvKP". CalculateGrowth and CountTiles each rewrite one ven's
 * entries. Debug maps a text argument to either CountTiles for vens 0–2 or to DoSuccession.
 */
using System.Collections.Generic;
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.SceneData.VariableData;
using Coordinate = Ecosim.Coordinate;
using ValueCoordinate = Ecosim.ValueCoordinate;


public class EcoScript2 : EcoBase
{

    public readonly ScriptAction action;
    
    /// <summary>
    /// These lists are indexed by ven number. Casting a stored List to List&lt;int&gt; is a
    /// reference conversion, so writes through these fields change the stored progression values
    /// directly.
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

    
    // constructor
    public EcoScript2(Scene scene, ScriptAction action)
        : base(scene, action)
    {
        this.action = action;

        // A stored value of another list type makes the cast throw when the script is constructed,
        // so every key must hold a list of exactly the declared element type.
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

    /// <summary>
    /// Each property unboxes on every read, so the stored value must be exactly that type; an int
    /// stored under a float key such as "JuvKPMort" would throw here. A value set through a
    /// property is immediately visible to any other script reading the same key.
    /// </summary>
    protected int ZBCarryingCap { get { return (int)scene.progression.variables["ZBCarryingCap"]; } set { scene.progression.variables["ZBCarryingCap"] = value; } }
    protected float JuvKPMort { get { return (float)scene.progression.variables["JuvKPMort"]; } set { scene.progression.variables["JuvKPMort"] = value; } }
    protected float ZBMort { get { return (float)scene.progression.variables["ZBMort"]; } set { scene.progression.variables["ZBMort"] = value; } }
    protected float DispersionVen0To1 { get { return (float)scene.progression.variables["DispersionVen0To1"]; } set { scene.progression.variables["DispersionVen0To1"] = value; } }
    protected float DispersionVen1To0 { get { return (float)scene.progression.variables["DispersionVen1To0"]; } set { scene.progression.variables["DispersionVen1To0"] = value; } }
    protected int JuvKPBorderCap { get { return (int)scene.progression.variables["JuvKPBorderCap"]; } set { scene.progression.variables["JuvKPBorderCap"] = value; } }
    protected int JuvKPCarryingCap { get { return (int)scene.progression.variables["JuvKPCarryingCap"]; } set { scene.progression.variables["JuvKPCarryingCap"] = value; } }
    protected float KPBirthRate { get { return (float)scene.progression.variables["KPBirthRate"]; } set { scene.progression.variables["KPBirthRate"] = value; } }
    protected float ZBPredate { get { return (float)scene.progression.variables["ZBPredate"]; } set { scene.progression.variables["ZBPredate"] = value; } }
    protected float ZBBirthRate { get { return (float)scene.progression.variables["ZBBirthRate"]; } set { scene.progression.variables["ZBBirthRate"] = value; } }
    protected float AdKPMort { get { return (float)scene.progression.variables["AdKPMort"]; } set { scene.progression.variables["AdKPMort"] = value; } }
    protected float JuvToAdRate { get { return (float)scene.progression.variables["JuvToAdRate"]; } set { scene.progression.variables["JuvToAdRate"] = value; } }
    protected float SnoekBirthRate { get { return (float)scene.progression.variables["SnoekBirthRate"]; } set { scene.progression.variables["SnoekBirthRate"] = value; } }
    protected float SnoekBorderCap { get { return (float)scene.progression.variables["SnoekBorderCap"]; } set { scene.progression.variables["SnoekBorderCap"] = value; } }
    protected float SnoekMort { get { return (float)scene.progression.variables["SnoekMort"]; } set { scene.progression.variables["SnoekMort"] = value; } }
    protected float ZBPredateOnSnoek { get { return (float)scene.progression.variables["ZBPredateOnSnoek"]; } set { scene.progression.variables["ZBPredateOnSnoek"] = value; } }
    protected bool GridIsPlaced { get { return (bool)scene.progression.variables["GridIsPlaced"]; } set { scene.progression.variables["GridIsPlaced"] = value; } }
    protected bool PublicInformed { get { return (bool)scene.progression.variables["PublicInformed"]; } set { scene.progression.variables["PublicInformed"] = value; } }
    protected bool PermitObtained { get { return (bool)scene.progression.variables["PermitObtained"]; } set { scene.progression.variables["PermitObtained"] = value; } }
    protected bool OverflowIsPlaced { get { return (bool)scene.progression.variables["OverflowIsPlaced"]; } set { scene.progression.variables["OverflowIsPlaced"] = value; } }
    protected float ZBPredateOnZB { get { return (float)scene.progression.variables["ZBPredateOnZB"]; } set { scene.progression.variables["ZBPredateOnZB"] = value; } }
    protected float SnoekPredateOnZB { get { return (float)scene.progression.variables["SnoekPredateOnZB"]; } set { scene.progression.variables["SnoekPredateOnZB"] = value; } }
    protected float SnoekPredateOnSnoek { get { return (float)scene.progression.variables["SnoekPredateOnSnoek"]; } set { scene.progression.variables["SnoekPredateOnSnoek"] = value; } }
    protected int SnoekCarryingCap { get { return (int)scene.progression.variables["SnoekCarryingCap"]; } set { scene.progression.variables["SnoekCarryingCap"] = value; } }
    protected string lastMeasure { get { return (string)scene.progression.variables["lastMeasure"]; } set { scene.progression.variables["lastMeasure"] = value; } }
    protected string lastMeasureGroup { get { return (string)scene.progression.variables["lastMeasureGroup"]; } set { scene.progression.variables["lastMeasureGroup"] = value; } }
    protected int lastMeasureCount { get { return (int)scene.progression.variables["lastMeasureCount"]; } set { scene.progression.variables["lastMeasureCount"] = value; } }
    protected string lastResearch { get { return (string)scene.progression.variables["lastResearch"]; } set { scene.progression.variables["lastResearch"] = value; } }
    protected string lastResearchGroup { get { return (string)scene.progression.variables["lastResearchGroup"]; } set { scene.progression.variables["lastResearchGroup"] = value; } }
    protected int lastResearchCount { get { return (int)scene.progression.variables["lastResearchCount"]; } set { scene.progression.variables["lastResearchCount"] = value; } }

    private void PrepareSuccession()
    {
    }
    /// <summary>
    /// Dispersal reads and writes the JuvKP list. The clear only affects the data returned by
    /// GetData("JuvKP"), so the list entries keep the values dispersal just gave them.
    /// </summary>
    private void DoSuccession()
    {
        DisperseBetweenVens();
        var data = progression.GetData("JuvKP"); data.Clear();
    }
    /// <summary>
    /// Worked example: BreedingAreaKP 10 and JuvKPBorderCap 5 give a birth cap of 50. JuvKP 100
    /// with JuvKPMort 0.2 loses 20. AdKP 40 with KPBirthRate 2 would give 80 births, which is
    /// capped to 50. ZonneBaars 30 with ZBPredate 0.5 removes 15. The new JuvKP is 100 − 20 + 50 −
    /// 15 = 115.
    /// </summary>
    private void CalculateGrowth(int venNr)
    {
        var BreedingArea = BreedingAreaKP[venNr];
        var MaxJuvKPBirths = BreedingArea * JuvKPBorderCap;
        float juv = JuvKP[venNr];
        float juvMortality = JuvKPMort * juv;
        float ad = AdKP[venNr];
        float adBirths = System.Math.Min(ad * KPBirthRate, MaxJuvKPBirths);
        float zb = ZonneBaars[venNr];
        float zbConsumption = ZBPredate * zb;
        // Max clamps a net loss to zero, and the int cast then truncates the fraction, so 12.9 is
        // stored as 12.
        float newJuv = System.Math.Max(juv - juvMortality + adBirths - zbConsumption, 0);
        JuvKP[venNr] = (int)(newJuv);
    }

    /// <summary>
    /// Only vens 0 and 1 take part. Both flows are computed from the counts before either is
    /// applied, so the order of the two updates does not matter.
    /// </summary>
    private void DisperseBetweenVens()
    {
        // When GridIsPlaced is set, no exchange happens in either direction.
        if(GridIsPlaced)
        {
            return;
        }
        System.Random rnd = new System.Random();
        double jVan = JuvKP[0];
        double jNaar = JuvKP[1];
        // Each sum of two NextDouble values lies in [0, 2), so a flow ranges from zero to almost
        // twice count × rate. For example, 100 fish at rate 0.1 with a sum of 1.3 move 13 fish.
        double jDisp = ((rnd.NextDouble() + rnd.NextDouble()) * jVan) * DispersionVen0To1;
        double jDisp2 = ((rnd.NextDouble() + rnd.NextDouble()) * jNaar) * DispersionVen1To0;

        if(OverflowIsPlaced)
        {
            // Only the flow from ven 0 to ven 1 is blocked. Fish still move from ven 1 to ven 0.
            jDisp = 0;
        }

        jVan = jVan - jDisp + jDisp2;
        jNaar = jNaar + jDisp - jDisp2;

        // Before truncation the two-ven total is conserved. Truncating each side can lose up to
        // one fish per ven; for example, 86.4 and 113.6 become 86 and 113, a total of 199.
        JuvKP[0] = (int)jVan;
        JuvKP[1] = (int)jNaar;
    }
    /// <summary>
    /// Reads the grid layer named "Ven" plus the number, for example "Ven2". Every nonzero cell of
    /// that layer counts as a tile. A tile also counts as breeding area when the same coordinate is
    /// nonzero in "BreedingKP", so breeding cells outside the ven are ignored.
    /// </summary>
    private void CountTiles(int venNr)
    {
        var ven = progression.GetData("Ven" + venNr.ToString());
        var breedingKP = progression.GetData("BreedingKP");
        var tiles = 0;
        var breedingArea = 0;
        foreach (var tile in ven.EnumerateNotZero())
        {
            tiles++;
            if (breedingKP.Get(tile) != 0)
            {
                breedingArea++;
            }
        }

        // These writes replace the previous counts rather than add to them, so running the method
        // again gives the same result for unchanged grids.
        BreedingAreaKP[venNr] = breedingArea;
        TileCount[venNr] = tiles;
        LogDebug("Ven " + venNr + " tileCount = " + tiles + " breeding area = " + breedingArea);
    }
    /// <summary>
    /// String matching with == is exact and case-sensitive, so "SetupCounts" falls through to the
    /// error branch.
    /// </summary>
    private void Debug(string arg)
    {
        LogDebug("Arg = '" + arg + "'");
        if (arg == "setupcounts")
        {
            // Vens 0–2 are counted, so BreedingAreaKP and TileCount must each hold at least three
            // entries.
            CountTiles(0);
            CountTiles(1);
            CountTiles(2);
        }
        else if(arg == "succession")
        {
            DoSuccession();
        }
        else
        {
            LogError("Unknown argument '" + arg + "' supported are 'setupcounts', 'succession'");
            return;
        }
    }
}
