/*
 * Reports juvenile counts from the shared "JuvKP" data layer as inventarisation results for three
 * areas named "Knoflookpad Ven 1" to "Knoflookpad Ven 3". The constructor binds shared list
 * variables from the scene progression, and the properties below read and write single progression
 * variables on each access. LoadProgress must run before DoSuccession or CanSelectTile, because it
 * fills the three area layers and the inventarisation array they use. DoSuccession turns each
 * area's selected tiles into a four-level class map plus a raw count map, records both under the
 * area's name and charges the cost to the budget. CanSelectTile limits selection to tiles inside
 * any of the three areas.
 */
using System;
using System.Collections.Generic;
using Ecosim;
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;

/// <summary>
/// Relies on scene, progression, budget and AddInventarisation, which are used here without being
/// declared in this class.
/// </summary>
public class EcoScript39 : EcoBase {
  protected const string AREA = "area39";

  /// <summary>
  /// The same action object is also handed to the base constructor.
  /// </summary>
  public readonly InventarisationAction action;

  // Variables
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
  /// Filled by LoadProgress and null until then, so CanSelectTile throws if it is called first.
  /// </summary>
  Data ven0, ven1, ven2;
  /// <summary>
  /// Holds one entry per area, in the order Ven 1, Ven 2, Ven 3, and DoSuccession walks them in
  /// that order.
  /// </summary>
  private Inventarisation[] inventarisations;

  /// <summary>
  /// Each list field is cast once, here, from the progression variable dictionary. A stored value
  /// of another type throws InvalidCastException during construction. Each field keeps the list
  /// object found now, so changes made inside that list are seen, but a later replacement of the
  /// dictionary entry is not.
  /// </summary>
  public EcoScript39(Scene scene, InventarisationAction action) : base(scene, action) {
    this.action = action;

    // Init global vars
    this.AdKP = (List<int>)scene.progression.variables["AdKP"];
    this.TileCount = (List<int>)scene.progression.variables["TileCount"];
    this.ZonneBaars = (List<int>)scene.progression.variables["ZonneBaars"];
    this.JuvKP = (List<int>)scene.progression.variables["JuvKP"];
    this.ZBBorderCap = (List<int>)scene.progression.variables["ZBBorderCap"];
    this.Snoek = (List<int>)scene.progression.variables["Snoek"];
    this.BreedingAreaKP = (List<int>)scene.progression.variables["BreedingAreaKP"];
    this.BreedingAreaZB = (List<int>)scene.progression.variables["BreedingAreaZB"];
    this.JuvKPCatched = (List<int>)scene.progression.variables["JuvKPCatched"];
    this.IsVerontdiept = (List<bool>)scene.progression.variables["IsVerontdiept"];
  }

  #region Variable definition
  /// <summary>
  /// Unlike the list fields, every property goes back to the progression dictionary on each get and
  /// set, so changes made elsewhere are seen at once. Each get unboxes with an exact cast, so a
  /// float-named value stored as a double throws InvalidCastException.
  /// </summary>
  protected int ZBCarryingCap { get => (int)scene.progression.variables["ZBCarryingCap"]; set => scene.progression.variables["ZBCarryingCap"] = value; }

  protected float JuvKPMort { get => (float)scene.progression.variables["JuvKPMort"]; set => scene.progression.variables["JuvKPMort"] = value; }

  protected float ZBMort { get => (float)scene.progression.variables["ZBMort"]; set => scene.progression.variables["ZBMort"] = value; }

  protected float DispersionVen0To1 { get => (float)scene.progression.variables["DispersionVen0To1"]; set => scene.progression.variables["DispersionVen0To1"] = value; }

  protected float DispersionVen1To0 { get => (float)scene.progression.variables["DispersionVen1To0"]; set => scene.progression.variables["DispersionVen1To0"] = value; }

  protected int JuvKPBorderCap { get => (int)scene.progression.variables["JuvKPBorderCap"]; set => scene.progression.variables["JuvKPBorderCap"] = value; }

  protected int JuvKPCarryingCap { get => (int)scene.progression.variables["JuvKPCarryingCap"]; set => scene.progression.variables["JuvKPCarryingCap"] = value; }

  protected float KPBirthRate { get => (float)scene.progression.variables["KPBirthRate"]; set => scene.progression.variables["KPBirthRate"] = value; }

  protected float ZBPredate { get => (float)scene.progression.variables["ZBPredate"]; set => scene.progression.variables["ZBPredate"] = value; }

  protected float ZBBirthRate { get => (float)scene.progression.variables["ZBBirthRate"]; set => scene.progression.variables["ZBBirthRate"] = value; }

  protected float AdKPMort { get => (float)scene.progression.variables["AdKPMort"]; set => scene.progression.variables["AdKPMort"] = value; }

  protected float JuvToAdRate { get => (float)scene.progression.variables["JuvToAdRate"]; set => scene.progression.variables["JuvToAdRate"] = value; }

  protected float SnoekBirthRate { get => (float)scene.progression.variables["SnoekBirthRate"]; set => scene.progression.variables["SnoekBirthRate"] = value; }

  protected float SnoekBorderCap { get => (float)scene.progression.variables["SnoekBorderCap"]; set => scene.progression.variables["SnoekBorderCap"] = value; }

  protected float SnoekMort { get => (float)scene.progression.variables["SnoekMort"]; set => scene.progression.variables["SnoekMort"] = value; }

  protected float ZBPredateOnSnoek { get => (float)scene.progression.variables["ZBPredateOnSnoek"]; set => scene.progression.variables["ZBPredateOnSnoek"] = value; }

  protected bool GridIsPlaced { get => (bool)scene.progression.variables["GridIsPlaced"]; set => scene.progression.variables["GridIsPlaced"] = value; }

  protected bool PublicInformed { get => (bool)scene.progression.variables["PublicInformed"]; set => scene.progression.variables["PublicInformed"] = value; }

  protected bool PermitObtained { get => (bool)scene.progression.variables["PermitObtained"]; set => scene.progression.variables["PermitObtained"] = value; }

  protected bool OverflowIsPlaced { get => (bool)scene.progression.variables["OverflowIsPlaced"]; set => scene.progression.variables["OverflowIsPlaced"] = value; }

  protected float ZBPredateOnZB { get => (float)scene.progression.variables["ZBPredateOnZB"]; set => scene.progression.variables["ZBPredateOnZB"] = value; }

  protected float SnoekPredateOnZB { get => (float)scene.progression.variables["SnoekPredateOnZB"]; set => scene.progression.variables["SnoekPredateOnZB"] = value; }

  protected float SnoekPredateOnSnoek { get => (float)scene.progression.variables["SnoekPredateOnSnoek"]; set => scene.progression.variables["SnoekPredateOnSnoek"] = value; }

  protected int SnoekCarryingCap { get => (int)scene.progression.variables["SnoekCarryingCap"]; set => scene.progression.variables["SnoekCarryingCap"] = value; }
  /// <summary>
  /// The string properties read back a stored null as null. The int, float and bool properties
  /// instead throw NullReferenceException when they unbox a null.
  /// </summary>
  protected string lastMeasure { get => (string)scene.progression.variables["lastMeasure"]; set => scene.progression.variables["lastMeasure"] = value; }

  protected string lastMeasureGroup { get => (string)scene.progression.variables["lastMeasureGroup"]; set => scene.progression.variables["lastMeasureGroup"] = value; }

  protected int lastMeasureCount { get => (int)scene.progression.variables["lastMeasureCount"]; set => scene.progression.variables["lastMeasureCount"] = value; }

  protected string lastResearch { get => (string)scene.progression.variables["lastResearch"]; set => scene.progression.variables["lastResearch"] = value; }

  protected string lastResearchGroup { get => (string)scene.progression.variables["lastResearchGroup"]; set => scene.progression.variables["lastResearchGroup"] = value; }

  protected int lastResearchCount { get => (int)scene.progression.variables["lastResearchCount"]; set => scene.progression.variables["lastResearchCount"] = value; }
  #endregion


  /// <summary>
  /// Pairs name suffixes with layers as given: Ven 1 with ven1, Ven 2 with ven0 and Ven 3 with
  /// ven2.
  /// </summary>
  void LoadProgress(bool initScene) {

    ven0 = progression.GetData("Ven0");
    ven1 = progression.GetData("Ven1");
    ven2 = progression.GetData("Ven2");

    // The area number is appended to this prefix, and DoSuccession uses the resulting name as the
    // result title.
    String start = "Knoflookpad Ven ";

    inventarisations = new [] {
      new Inventarisation(start+"1", ven1, 0, 0),
      new Inventarisation(start+"2", ven0, 0, 0),
      new Inventarisation(start+"3", ven2, 0, 0),
    };
  }

  /// <summary>
  /// For each area, classifies the juvenile count on every selected tile, records one result and
  /// subtracts that area's Cost from budget. The cost is charged once per area even when none of
  /// its tiles are selected.
  /// </summary>
  void DoSuccession() {
    foreach (var inv in inventarisations) {
      var presence = inv.SelectionMap;
      // The same layer name is looked up for every area, so all three areas read the one shared
      // count layer.
      var juvData = progression.GetData("JuvKP");
      // map receives the class for each tile and data receives the raw count. Both are created
      // fresh for each area so that results do not mix.
      var map = new SparseBitMap8(scene);
      var data = new SparseBitMap8(scene);
      // Only tiles with a non-zero selection value are visited, and every other tile stays absent
      // from both maps.
      foreach(ValueCoordinate val in presence.EnumerateNotZero()) {
        Coordinate coord = val;
        int juv = juvData.Get(coord);
        // Class 1 covers counts 1 to 3, class 2 covers 4 to 10, class 3 covers 11 to 25 and class
        // 4 covers anything above 25. A count of 0 or less leaves the class map unset. For
        // example, a count of 7 fails the first two tests, passes juv <= 10 and gets class 2.
        if (juv <= 0) { }
        else if (juv <= 3) map.Set(coord, 1);
        else if (juv <= 10) map.Set(coord, 2);
        else if (juv <= 25) map.Set(coord, 3);
        else map.Set(coord, 4);
        // The raw count is written for every visited tile, including counts of 0 or less.
        data.Set(coord, juv);
      }
      // Each area produces its own entry, named after the area.
      AddInventarisation(inv.Name, map, data);
      budget -= inv.Cost;
    }
  }

  bool CanSelectTile(int x, int y, UserInteraction ui) {
    // Stops at the first layer with a positive value at (x, y), so a tile that lies in several
    // areas is accepted after one check.
    return ven0.Get(x, y) > 0 || ven1.Get(x, y) > 0 || ven2.Get(x, y) > 0;
  }
}
