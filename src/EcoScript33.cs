/*
 * Turns player inventarisations over an area into per-tile population maps of one species group,
 * using counts kept in shared simulation state. The constructor and the property accessors bind
 * fields to entries of scene.progression.variables, so reads and writes go straight to that shared
 * store. LoadProgress must run before DoSuccession, because ProcessInventarisation reads the three
 * ven data layers that LoadProgress loads. DoSuccession passes each active inventarisation of
 * area33 to ProcessInventarisation. That method classifies each selected cell, records the maps,
 * charges the budget and stores the last research details.
 */
using System;
using System.Collections.Generic;

using Ecosim;
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;

public class EcoScript33 : EcoBase
{
     /// <summary>
     /// Key given to EnumerateActiveInventarisations, so a succession step processes the
     /// inventarisations registered under this area.
     /// </summary>
     protected const string AREA = "area33";
     
     public readonly Ecosim.SceneData.Action.InventarisationAction action;
     
     /// <summary>
     /// Each list field is fetched once here. The cast is a reference conversion, so the field and
     /// the progression entry are the same list object, and element changes show up in both. A
     /// stored value of another type makes the cast throw.
     /// </summary>
     public EcoScript33(Scene scene, InventarisationAction action):base(scene, action)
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
     
     /// <summary>
     /// Every property below reads or writes the progression store on each access and keeps no
     /// local copy. Getters unbox, so the stored object must be exactly the declared type, for
     /// example a boxed float for JuvKPMort, or the cast throws.
     /// </summary>
     protected int ZBCarryingCap { get {return (int)scene.progression.variables["ZBCarryingCap"];} set {scene.progression.variables["ZBCarryingCap"] = value;}}
     protected float JuvKPMort { get {return (float)scene.progression.variables["JuvKPMort"];} set {scene.progression.variables["JuvKPMort"] = value;}}
     protected float ZBMort { get {return (float)scene.progression.variables["ZBMort"];} set {scene.progression.variables["ZBMort"] = value;}}
     protected float DispersionVen0To1 { get {return (float)scene.progression.variables["DispersionVen0To1"];} set {scene.progression.variables["DispersionVen0To1"] = value;}}
     protected float DispersionVen1To0 { get {return (float)scene.progression.variables["DispersionVen1To0"];} set {scene.progression.variables["DispersionVen1To0"] = value;}}
     protected int JuvKPBorderCap { get {return (int)scene.progression.variables["JuvKPBorderCap"];} set {scene.progression.variables["JuvKPBorderCap"] = value;}}
     protected int JuvKPCarryingCap { get {return (int)scene.progression.variables["JuvKPCarryingCap"];} set {scene.progression.variables["JuvKPCarryingCap"] = value;}}
     protected float KPBirthRate { get {return (float)scene.progression.variables["KPBirthRate"];} set {scene.progression.variables["KPBirthRate"] = value;}}
     protected float ZBPredate { get {return (float)scene.progression.variables["ZBPredate"];} set {scene.progression.variables["ZBPredate"] = value;}}
     protected float ZBBirthRate { get {return (float)scene.progression.variables["ZBBirthRate"];} set {scene.progression.variables["ZBBirthRate"] = value;}}
     protected float AdKPMort { get {return (float)scene.progression.variables["AdKPMort"];} set {scene.progression.variables["AdKPMort"] = value;}}
     protected float JuvToAdRate { get {return (float)scene.progression.variables["JuvToAdRate"];} set {scene.progression.variables["JuvToAdRate"] = value;}}
     protected float SnoekBirthRate { get {return (float)scene.progression.variables["SnoekBirthRate"];} set {scene.progression.variables["SnoekBirthRate"] = value;}}
     protected float SnoekBorderCap { get {return (float)scene.progression.variables["SnoekBorderCap"];} set {scene.progression.variables["SnoekBorderCap"] = value;}}
     protected float SnoekMort { get {return (float)scene.progression.variables["SnoekMort"];} set {scene.progression.variables["SnoekMort"] = value;}}
     protected float ZBPredateOnSnoek { get {return (float)scene.progression.variables["ZBPredateOnSnoek"];} set {scene.progression.variables["ZBPredateOnSnoek"] = value;}}
     protected bool GridIsPlaced { get {return (bool)scene.progression.variables["GridIsPlaced"];} set {scene.progression.variables["GridIsPlaced"] = value;}}
     protected bool PublicInformed { get {return (bool)scene.progression.variables["PublicInformed"];} set {scene.progression.variables["PublicInformed"] = value;}}
     protected bool PermitObtained { get {return (bool)scene.progression.variables["PermitObtained"];} set {scene.progression.variables["PermitObtained"] = value;}}
     protected bool OverflowIsPlaced { get {return (bool)scene.progression.variables["OverflowIsPlaced"];} set {scene.progression.variables["OverflowIsPlaced"] = value;}}
     protected float ZBPredateOnZB { get {return (float)scene.progression.variables["ZBPredateOnZB"];} set {scene.progression.variables["ZBPredateOnZB"] = value;}}
     protected float SnoekPredateOnZB { get {return (float)scene.progression.variables["SnoekPredateOnZB"];} set {scene.progression.variables["SnoekPredateOnZB"] = value;}}
     protected float SnoekPredateOnSnoek { get {return (float)scene.progression.variables["SnoekPredateOnSnoek"];} set {scene.progression.variables["SnoekPredateOnSnoek"] = value;}}
     protected int SnoekCarryingCap { get {return (int)scene.progression.variables["SnoekCarryingCap"];} set {scene.progression.variables["SnoekCarryingCap"] = value;}}
     protected string lastMeasure { get {return (string)scene.progression.variables["lastMeasure"];} set {scene.progression.variables["lastMeasure"] = value;}}
     protected string lastMeasureGroup { get {return (string)scene.progression.variables["lastMeasureGroup"];} set {scene.progression.variables["lastMeasureGroup"] = value;}}
     protected int lastMeasureCount { get {return (int)scene.progression.variables["lastMeasureCount"];} set {scene.progression.variables["lastMeasureCount"] = value;}}
     protected string lastResearch { get {return (string)scene.progression.variables["lastResearch"];} set {scene.progression.variables["lastResearch"] = value;}}
     protected string lastResearchGroup { get {return (string)scene.progression.variables["lastResearchGroup"];} set {scene.progression.variables["lastResearchGroup"] = value;}}
     protected int lastResearchCount { get {return (int)scene.progression.variables["lastResearchCount"];} set {scene.progression.variables["lastResearchCount"] = value;}}
     
     /// <summary>
     /// Lists indexed by ven number. ProcessInventarisation reads AdKP at index 0, 1 or 2, so AdKP
     /// needs an entry for each ven index that a selected cell reaches.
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
     
	 private void ProcessInventarisation (Inventarisation inv)
	 {
          Data selection = inv.SelectionMap;
          // map holds a legend class from 1 to 5 per cell, and unbiasedMap holds the count after
          // ProcessBias. Both are written only for selected cells that lie in a ven.
          SparseBitMap8 map = new SparseBitMap8(scene);
          BitMap16 unbiasedMap = new BitMap16(scene);
          int count = 0;
          
          foreach (ValueCoordinate el in selection.EnumerateNotZero())
          {
			  Coordinate c = el;
			  int vId = -1;
          // Ven layers are checked in the order 0, 1, 2, so a cell set in more than one layer is
          // attributed to the lowest-numbered one. Cells in none of them are skipped and not
          // counted.
          if (ven0.Get(c.x, c.y) > 0) {
			  vId = 0;
		  } else if (ven1.Get(c.x, c.y) > 0) {
			  vId = 1;
		  } else if (ven2.Get(c.x, c.y) > 0) {
			  vId = 2;
		  } else {
			  continue;
		  }
		  // Tallies only cells inside a ven; the total becomes lastResearchCount.
		  count++;
		  
      int AdKp = this.AdKP[vId];
      string log = "Total (non-biased) species in Ven " + vId;
      log += "\nTotal AdKP : " + AdKp;
      LogDebug(log);
      // The bias step can change the count read from AdKP. Both the thresholds below and
      // unbiasedMap use the result of this step, not the raw list value.
      AdKp = this.ProcessBias(AdKp, this.basicAction, inv.UIIndex);
      LogDebug("Biased total of AdKP : " + AdKp);
      // Classes use inclusive upper bounds of 3, 10 and 25. A biased count of 0 or less gives 1, 2
      // gives 2, 7 gives 3, 25 gives 4 and 30 gives 5.
      if (AdKp <= 0) {
        map.Set(c, 1);
      } 
      else if (AdKp <= this.legendIcon1Value) {
        map.Set(c, 2);
      } 
      else if (AdKp <= this.legendIcon2Value) {
        map.Set(c, 3);
      } 
      else if (AdKp <= this.legendIcon3Value) {
        map.Set(c, 4);
      } else {
        map.Set(c, 5);
      }

      unbiasedMap.Set(c, AdKp);
		  
          }
          // Registered once per inventarisation, after all cells are done, under the
          // inventarisation name followed by the species label.
          AddInventarisation(inv.Name + " " + knoflookpadNaam, map, unbiasedMap);
          // With PublicInformed set, the charge is 70% of the cost truncated toward zero. For
          // example, a cost of 105 charges (int)73.5 = 73; otherwise the full 105 is charged.
          if (PublicInformed)
          {
			  budget -= (int)(inv.Cost * 0.7f);
		  }
		  else
		  {
			  budget -= inv.Cost;
		  }
		  
		  // These values persist in progression. They are written after the budget is charged and
		  // before ResearchConducted is called.
		  lastResearch = inv.Name;
		  lastResearchGroup = "Inventarisation";
		  lastResearchCount = count;
		  ResearchConducted();
	  }
	  
	  private void DoSuccession ()
	  {
		  foreach(Inventarisation inv in EnumerateActiveInventarisations(AREA))
          {
              ProcessInventarisation(inv);
          }
	  }
	 
	 /// <summary>
	 /// Set by LoadProgress and null until then; ProcessInventarisation calls Get on them for every
	 /// selected cell.
	 /// </summary>
	 private Data ven0;
	 private Data ven1;
	 private Data ven2;
	 
	 private void LoadProgress (bool initScene)
	 {
		 ven0 = progression.GetData("Ven0");
		 ven1 = progression.GetData("Ven1");
		 ven2 = progression.GetData("Ven2");
	 }
	 
	 private string selectableArea = "biocidenmarker";
	 
	 /// <summary>
	 /// returns an area where one can create new inventarisations
	 /// </summary>
     private Data GetSelectableArea(UserInteraction ui)
     {
         // The data layer is named by the key in selectableArea; the ui argument is not consulted.
         return progression.GetData(selectableArea);
     }

     /// <summary>
	 /// Is used to test if a tile is selectable for new inventarisations
	 /// </summary>
     private bool CanSelectTile(int x, int y, UserInteraction ui)
     {
         // Every tile passes regardless of its coordinates or ui, so this check filters nothing.
         return true;
     }

     private string knoflookpadNaam = "Spadefoot";
     /// <summary>
     /// Inclusive upper bounds for legend classes 2, 3 and 4 in ProcessInventarisation; counts
     /// above legendIcon3Value get class 5.
     /// </summary>
     private int legendIcon1Value = 3;
     private int legendIcon2Value = 10;
     private int legendIcon3Value = 25; 
}
