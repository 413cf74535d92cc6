/*
 * Updates the Snoek counts held in scene.progression.variables once per succession step.
 * DoSuccession runs CalculateGrowth on indices 0, 1 and 2 of the shared lists, then
 * DisperseBetweenVens. Growth uses each index's Snoek, ZonneBaars, JuvKP and TileCount values
 * together with the rate properties. Dispersal moves random amounts of Snoek between indices 0 and
 * 1 unless GridIsPlaced is set. Results go back through the list references and are truncated to
 * int. Debug lets a script argument run the same step.
 */
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EcoScript4 : EcoBase
{
  public readonly ScriptAction action;

  /// <summary>
  /// These are references to the stored lists, so writes to Snoek update the shared state directly.
  /// CalculateGrowth indexes up to 2, so Snoek, ZonneBaars, JuvKP and TileCount each need at least
  /// three entries, otherwise an ArgumentOutOfRangeException is thrown.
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


  public EcoScript4(Scene scene, ScriptAction action)
      : base(scene, action)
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

  #region properties
  /// <summary>
  /// Same key-per-property pattern with exact-type unboxing. Here only the Snoek rates,
  /// ZBPredateOnSnoek, the two dispersion rates and GridIsPlaced are read.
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

  /// <summary>
  /// Typed float, and multiplied by TileCount to give each index's birth cap.
  /// </summary>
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

  protected String lastMeasure
  {
    get { return (string)scene.progression.variables["lastMeasure"]; }
    set { scene.progression.variables["lastMeasure"] = value; }
  }

  protected String lastMeasureGroup
  {
    get { return (string)scene.progression.variables["lastMeasureGroup"]; }
    set { scene.progression.variables["lastMeasureGroup"] = value; }
  }

  protected int lastMeasureCount
  {
    get { return (int)scene.progression.variables["lastMeasureCount"]; }
    set { scene.progression.variables["lastMeasureCount"] = value; }
  }

  protected String lastResearch
  {
    get { return (string)scene.progression.variables["lastResearch"]; }
    set { scene.progression.variables["lastResearch"] = value; }
  }
  protected String lastResearchGroup
  {
    get { return (string)scene.progression.variables["lastResearchGroup"]; }
    set { scene.progression.variables["lastResearchGroup"] = value; }
  }
  protected int lastResearchCount
  {
    get { return (int)scene.progression.variables["lastResearchCount"]; }
    set { scene.progression.variables["lastResearchCount"] = value; }
  }
  #endregion properties

  private void PrepareSuccession()
  {
  }
  /// <summary>
  /// Growth runs first, so dispersal moves the post-growth counts. Index 2 grows but never takes
  /// part in dispersal.
  /// </summary>
  private void DoSuccession()
  {
    CalculateGrowth(0);
    CalculateGrowth(1);
    CalculateGrowth(2);
    DisperseBetweenVens();
  }
  
  private void FinalizeSuccession()
  {
  }

  /// <summary>
  /// Example: Snoek 100 with SnoekMort 0.2 gives 20 deaths. SnoekBirthRate 0.5 on the 80 survivors
  /// gives 40 births, capped to 30 by TileCount 10 times SnoekBorderCap 3, for a total of 110. With
  /// ZonneBaars 90, JuvKP 0, SnoekPredateOnSnoek 0.1 and ZBPredateOnSnoek 0.05, the losses are
  /// about 5.5 and 2.5, leaving 102.
  /// </summary>
  private void CalculateGrowth(int venNr)
  {
    ///Snoek
    float juvonadSnoek        = Snoek[venNr];
    float totSnoek            = SnoekMort * juvonadSnoek;
    // Births are computed from the survivors only, not from the starting count.
    float oversnoek           = SnoekBirthRate * (juvonadSnoek - totSnoek);
  
    // Only births are capped, and the cap scales with the tile count. Deaths and predation are not
    // capped.
    oversnoek = Math.Min(oversnoek, TileCount[venNr] * SnoekBorderCap);

    // Clamped at zero before predation. Each predation term that follows multiplies a predator
    // count by a rate and by Snoek's share of the prey pool. For the Snoek term the predator count
    // is the pre-growth Snoek value. JuvKP joins the prey pool only in the ZonneBaars term. The
    // 0.01f in each denominator keeps it nonzero when all counts are zero.
    float juvonadsnoekTotal = Math.Max(juvonadSnoek - totSnoek + oversnoek, 0);

    // PredatedBySnoek
    float totSnoekSnoek = SnoekPredateOnSnoek * Snoek[venNr] * (juvonadsnoekTotal / (ZonneBaars[venNr] + juvonadsnoekTotal + 0.01f));

    // PredatedByZonneBaars
    float totSnoekZonnebaars = ZBPredateOnSnoek * ZonneBaars[venNr] * (juvonadsnoekTotal / (ZonneBaars[venNr] + juvonadsnoekTotal + JuvKP[venNr] + 0.01f));

    // totLeft
    juvonadsnoekTotal = Math.Max(juvonadsnoekTotal - totSnoekSnoek - totSnoekZonnebaars, 0);

    // Both losses are taken from the same post-growth total, which is clamped again and then
    // truncated, so 102.02 becomes 102.
    Snoek[venNr] = (int)juvonadsnoekTotal;
  }

  private void DisperseBetweenVens()
  {
    // With GridIsPlaced true, no Snoek moves and the counts stay as growth left them.
    if (GridIsPlaced)
    {
      return;
    }
    System.Random rand = new System.Random();
    double snoekVen0 = Snoek[0];
    double snoekVen1 = Snoek[1];

    // The sum of two NextDouble draws is a factor between 0 and 2 centred on 1. On average a flow
    // equals the count times the rate, but it can reach twice that. Both flows use the counts from
    // before any move.
    double snoekVen0_1 = ((rand.NextDouble() + rand.NextDouble()) * snoekVen0 * DispersionVen0To1);
    double snoekVen1_0 = ((rand.NextDouble() + rand.NextDouble()) * snoekVen1 * DispersionVen1To0);

    // Example: Snoek 50 and 20 with rates 0.1 and 0.2, and both draw sums equal to 1.0, give flows
    // of 5 and 4, so the new counts are 49 and 21.
    snoekVen0 -= snoekVen0_1;
    snoekVen1 += snoekVen0_1;
    snoekVen1 -= snoekVen1_0;
    snoekVen0 += snoekVen1_0;

    // The int cast drops any fraction, so each index can lose just under one Snoek per call.
    Snoek[0] = (int)snoekVen0;
    Snoek[1] = (int)snoekVen1;
    return;
  }

  /// <summary>
  /// Only the exact, case-sensitive argument "succession" runs DoSuccession, and that changes the
  /// stored counts just as a normal step does. Any other argument, including null, only logs an
  /// error.
  /// </summary>
  private void Debug(string arg)
  {
    LogDebug("Arg = '" + arg + "'");
    if (arg == "succession")
    {
      DoSuccession();
    }
    else
    {
      LogError("Unknown argument '" + arg + "' supported are 'succession'");
    }

  }
}
