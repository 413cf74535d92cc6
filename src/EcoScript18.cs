/*
 * Moves the yearly cost and outcome of a dialog choice into the shared scene state. The
 * constructor binds lists stored in scene.progression.variables, and the properties read and write
 * scalar entries of the same dictionary, so the values live in the progression state rather than
 * in this object. At the end of a succession step, FinalizeSuccession charges the cost estimated
 * for the year on the first UI entry against the budget. If the dialog was selected, it also sets
 * PermitObtained and calls EnableAction(15, true). It then clears the selection, so one selection
 * is acted on once.
 */
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using System;
using System.Collections.Generic;
using UnityEngine;


public class EcoScript18 : EcoBase
{
  /// <summary>
  /// Kept so that FinalizeSuccession can read and reset the first UI entry's yearly cost and this
  /// dialog's selection flag.
  /// </summary>
  public readonly DialogAction action;

  /// <summary>
  /// These fields hold references to the list objects stored in scene.progression.variables, not
  /// copies. Any element written through them changes the shared progression state that other
  /// scripts read under the same keys.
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

 
  public EcoScript18(Scene scene, DialogAction action)
      : base(scene, action)
  {
    this.action = action;
    // Each key must hold a List<int>; IsVerontdiept is the one list that must hold a List<bool>.
    // If another object type is stored under a key, the cast throws InvalidCastException here, in
    // the constructor.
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
  /// Every property in this region maps to the dictionary entry whose key is the property's own
  /// name. Each get unboxes with an exact-type cast, so the stored object must already be of that
  /// type.
  /// </summary>
  protected int ZBCarryingCap
  {
    get { return (int)scene.progression.variables["ZBCarryingCap"]; }
    set { scene.progression.variables["ZBCarryingCap"] = value; }
  }

  /// <summary>
  /// A float property needs a boxed float. A boxed double or int under the same key fails the
  /// unboxing cast, even when the number itself would fit.
  /// </summary>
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
  /// Typed float, unlike the int caps ZBCarryingCap, JuvKPBorderCap, JuvKPCarryingCap and
  /// SnoekCarryingCap, so its entry must be stored as a float.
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

  /// <summary>
  /// The bool flags follow the same pattern. In this class only FinalizeSuccession writes one of
  /// them, PermitObtained.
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
  /// A (string) cast passes a stored null through unchanged, so this property and the other string
  /// properties can return null. A stored non-string value throws.
  /// </summary>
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

  private void DoSuccession()
  {
  }

  private void FinalizeSuccession()
  {
    // The cost is charged whether or not the dialog is selected. The estimate is zeroed right
    // after, so a second call in the same year subtracts nothing more.
    budget -= action.uiList[0].estimatedTotalCostForYear;
    action.uiList[0].estimatedTotalCostForYear = 0;

    // The selection is tested before it is cleared below. Reversing these steps would leave the
    // permit branch unreachable.
    if (action.isSelected)
    {
      PermitObtained = true;
      // Action 15 is enabled only on the selected path. An unselected dialog leaves it as it was.
      EnableAction(15, true);
    }
    // Cleared on both paths, so the next FinalizeSuccession grants nothing unless the dialog is
    // selected again.
    action.isSelected = false;
  }

  private void DialogChecked()
  {
  }

  private void DialogUnchecked()
  {
  }
}
