/*
 * Moves AdKP counts between vens 0 and 1 and can advance one ven's AdKP count, reading and writing
 * the same progression variables through the same field and property layout as EcoScript2. The
 * constructor fetches the shared lists once, and the properties re-read or rewrite the scalar
 * parameters on each access. DoSuccession runs only the AdKP dispersal. CalculateGrowth combines
 * adult losses with intake from JuvKP for one ven. Debug accepts only "succession".
 */
using System.Linq;
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.SceneData.VariableData;
using System;
using System.Collections.Generic;
using Coordinate = Ecosim.Coordinate;
using ValueCoordinate = Ecosim.ValueCoordinate;

public class EcoScript3 : EcoBase
{

    public readonly ScriptAction action;
    
    /// <summary>
    /// The casts give references to the stored lists themselves, so changing an entry here changes
    /// the progression state that any other script using the same keys reads.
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
    public EcoScript3(Scene scene, ScriptAction action)
        : base(scene, action)
    {
        this.action = action;

        // If the value stored under a key has another type, the cast throws during construction,
        // before any method runs.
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
    /// Each get unboxes to the declared type, so a value stored as a different numeric type throws
    /// on access. A set replaces the stored value for every script that shares the progression.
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
    /// Unlike the JuvKP dispersal, this step checks neither GridIsPlaced nor OverflowIsPlaced and
    /// clears no data layer.
    /// </summary>
    private void DoSuccession()
    {

        DisperseBetweenVens();
    }

    private void FinalizeSuccession()
    {

    }
    /// <summary>
    /// Worked example: AdKP 200 with AdKPMort 0.1 loses 20, and JuvKP 50 with JuvToAdRate 0.4 adds
    /// 20, leaving 200. The JuvKP entry is only read here and stays unchanged.
    /// </summary>
    private void CalculateGrowth(int venNr)
    {
        float ad = AdKP[venNr];
        float adDeath = AdKPMort * ad;
        float juv = JuvKP[venNr] * JuvToAdRate;

        // Max keeps the count from going negative when losses exceed intake, and the int cast
        // drops the fraction.
        float newAd = System.Math.Max(ad - adDeath + juv, 0);
        AdKP[venNr] = (int)(newAd);
    }

    /// <summary>
    /// Applies to AdKP the same dispersion rates, DispersionVen0To1 and DispersionVen1To0, that the
    /// JuvKP dispersal uses, so changing either rate affects both scripts.
    /// </summary>
    private void DisperseBetweenVens()
    {
        System.Random rnd = new System.Random();
        double jVan = AdKP[0];
        double jNaar = AdKP[1];
        // Each flow is count × rate × a random factor in [0, 2). For example, 50 fish at rate 0.2
        // with a factor of 0.5 move 5 fish. Both flows use the counts from before the exchange.
        double jDisp = ((rnd.NextDouble() + rnd.NextDouble()) * jVan) * DispersionVen0To1;
        double jDisp2 = ((rnd.NextDouble() + rnd.NextDouble()) * jNaar) * DispersionVen1To0;

        jVan = jVan - jDisp + jDisp2;
        jNaar = jNaar + jDisp - jDisp2;

        // The total across both vens is kept until truncation, which can drop up to one fish per
        // ven.
        AdKP[0] = (int)jVan;
        AdKP[1] = (int)jNaar;
    }
    /// <summary>
    /// The argument must match "succession" exactly, including case. Any other text only logs an
    /// error and changes nothing.
    /// </summary>
    private void Debug(string arg)
    {
        LogDebug("Arg = '" + arg + "'");
        if(arg == "succession")
        {
            DoSuccession();
        }
        else
        {
            LogError("Unknown argument '" + arg + "' supported are 'succession'");
            return;
        }
    }
}
