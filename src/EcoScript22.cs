/*
 * Builds inventory results for area22 by reading the JuvKP data layer at every tile selected by
 * each active inventarisation, sorting each count into one of four bands, and recording both the
 * band and the raw count before charging the inventarisation's cost to the budget. The constructor
 * casts ten list variables out of scene.progression.variables once, while every scalar property
 * reads or writes that same store on each access, so changes made elsewhere are seen at once.
 * LoadProgress must run before CanSelectTile, because it alone assigns the three layers that
 * CanSelectTile tests.
 */
using UnityEngine;
using System.Collections.Generic;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;

/// <summary>
/// Uses scene, progression, budget, EnumerateActiveInventarisations and AddInventarisation from
/// EcoBase.
/// </summary>
public class EcoScript22 : Ecosim.EcoScript.EcoBase {

	/// <summary>
	/// Passed to EnumerateActiveInventarisations, so DoSuccession only handles inventarisations
	/// registered under area22.
	/// </summary>
	protected const string AREA = "area22";

	/// <summary>
	/// The same action object given to the base constructor, fixed once the constructor assigns it.
	/// </summary>
	public readonly InventarisationAction action;

	// Read values from scene files
	// =========================
	protected readonly System.Collections.Generic.List<int> AdKP;
	/// <summary>
	/// Each list field is cast once in the constructor, so the stored object must really be a
	/// List&lt;int&gt; (List&lt;bool&gt; for IsVerontdiept) or the cast throws.
	/// </summary>
	protected readonly System.Collections.Generic.List<int> TileCount;
	protected readonly System.Collections.Generic.List<int> ZonneBaars;
	protected readonly System.Collections.Generic.List<int> JuvKP;
	protected readonly System.Collections.Generic.List<int> ZBBorderCap;
	protected readonly System.Collections.Generic.List<int> Snoek;
	protected readonly System.Collections.Generic.List<int> BreedingAreaKP;
	protected readonly System.Collections.Generic.List<int> BreedingAreaZB;
	protected readonly System.Collections.Generic.List<int> JuvKPCatched;
	protected readonly System.Collections.Generic.List<bool> IsVerontdiept;
	// =========================

	private Ecosim.SceneData.Data ven0;
	/// <summary>
	/// ven0, ven1 and ven2 stay null until LoadProgress fills them from the Ven0, Ven1 and Ven2
	/// layers, and CanSelectTile reads them without a null check.
	/// </summary>
	private Ecosim.SceneData.Data ven1;
	private Ecosim.SceneData.Data ven2;

	/// <summary>
	/// Looks up each list by its exact name; a stored value of another type makes the matching cast
	/// fail and construction stops there.
	/// </summary>
	public EcoScript22(Ecosim.SceneData.Scene scene, InventarisationAction action) : base(scene, action) {
		this.action = action;
		AdKP = (System.Collections.Generic.List<int>) scene.progression.variables["AdKP"];
		TileCount = (System.Collections.Generic.List<int>) scene.progression.variables["TileCount"];
		ZonneBaars = (System.Collections.Generic.List<int>) scene.progression.variables["ZonneBaars"];
		JuvKP = (System.Collections.Generic.List<int>) scene.progression.variables["JuvKP"];
		ZBBorderCap = (System.Collections.Generic.List<int>) scene.progression.variables["ZBBorderCap"];
		Snoek = (System.Collections.Generic.List<int>) scene.progression.variables["Snoek"];
		BreedingAreaKP = (System.Collections.Generic.List<int>) scene.progression.variables["BreedingAreaKP"];
		BreedingAreaZB = (System.Collections.Generic.List<int>) scene.progression.variables["BreedingAreaZB"];
		JuvKPCatched = (System.Collections.Generic.List<int>) scene.progression.variables["JuvKPCatched"];
		IsVerontdiept = (System.Collections.Generic.List<bool>) scene.progression.variables["IsVerontdiept"];
	}

	// -------------------

	protected int ZBCarryingCap { get => (int) scene.progression.variables["ZBCarryingCap"]; set => scene.progression.variables["ZBCarryingCap"] = value; }


	// -------------------

	protected float JuvKPMort { get => (float) scene.progression.variables["JuvKPMort"]; set => scene.progression.variables["JuvKPMort"] = value; }


	// -------------------

	protected float ZBMort { get => (float) scene.progression.variables["ZBMort"]; set => scene.progression.variables["ZBMort"] = value; }


	// -------------------

	protected float DispersionVen0To1 { get => (float) scene.progression.variables["DispersionVen0To1"]; set => scene.progression.variables["DispersionVen0To1"] = value; }


	// -------------------

	protected float DispersionVen1To0 { get => (float) scene.progression.variables["DispersionVen1To0"]; set => scene.progression.variables["DispersionVen1To0"] = value; }


	// -------------------

	protected int JuvKPBorderCap { get => (int) scene.progression.variables["JuvKPBorderCap"]; set => scene.progression.variables["JuvKPBorderCap"] = value; }


	// -------------------

	protected int JuvKPCarryingCap { get => (int) scene.progression.variables["JuvKPCarryingCap"]; set => scene.progression.variables["JuvKPCarryingCap"] = value; }


	// -------------------

	protected float KPBirthRate { get => (float) scene.progression.variables["KPBirthRate"]; set => scene.progression.variables["KPBirthRate"] = value; }


	// -------------------

	protected float ZBPredate { get => (float) scene.progression.variables["ZBPredate"]; set => scene.progression.variables["ZBPredate"] = value; }


	// -------------------

	protected float ZBBirthRate { get => (float) scene.progression.variables["ZBBirthRate"]; set => scene.progression.variables["ZBBirthRate"] = value; }


	// -------------------

	protected float AdKPMort { get => (float) scene.progression.variables["AdKPMort"]; set => scene.progression.variables["AdKPMort"] = value; }


	// -------------------

	protected float JuvToAdRate { get => (float) scene.progression.variables["JuvToAdRate"]; set => scene.progression.variables["JuvToAdRate"] = value; }


	// -------------------

	protected float SnoekBirthRate { get => (float) scene.progression.variables["SnoekBirthRate"]; set => scene.progression.variables["SnoekBirthRate"] = value; }


	// -------------------

	protected float SnoekBorderCap { get => (float) scene.progression.variables["SnoekBorderCap"]; set => scene.progression.variables["SnoekBorderCap"] = value; }


	// -------------------

	protected float SnoekMort { get => (float) scene.progression.variables["SnoekMort"]; set => scene.progression.variables["SnoekMort"] = value; }


	// -------------------

	protected float ZBPredateOnSnoek { get => (float) scene.progression.variables["ZBPredateOnSnoek"]; set => scene.progression.variables["ZBPredateOnSnoek"] = value; }


	// -------------------

	protected bool GridIsPlaced { get => (bool) scene.progression.variables["GridIsPlaced"]; set => scene.progression.variables["GridIsPlaced"] = value; }


	// -------------------

	protected bool PublicInformed { get => (bool) scene.progression.variables["PublicInformed"]; set => scene.progression.variables["PublicInformed"] = value; }


	// -------------------

	protected bool PermitObtained { get => (bool) scene.progression.variables["PermitObtained"]; set => scene.progression.variables["PermitObtained"] = value; }


	// -------------------

	protected bool OverflowIsPlaced { get => (bool) scene.progression.variables["OverflowIsPlaced"]; set => scene.progression.variables["OverflowIsPlaced"] = value; }


	// -------------------

	protected float ZBPredateOnZB { get => (float) scene.progression.variables["ZBPredateOnZB"]; set => scene.progression.variables["ZBPredateOnZB"] = value; }


	// -------------------

	protected float SnoekPredateOnZB { get => (float) scene.progression.variables["SnoekPredateOnZB"]; set => scene.progression.variables["SnoekPredateOnZB"] = value; }


	// -------------------

	protected float SnoekPredateOnSnoek { get => (float) scene.progression.variables["SnoekPredateOnSnoek"]; set => scene.progression.variables["SnoekPredateOnSnoek"] = value; }


	// -------------------

	protected int SnoekCarryingCap { get => (int) scene.progression.variables["SnoekCarryingCap"]; set => scene.progression.variables["SnoekCarryingCap"] = value; }


	// -------------------

	protected string lastMeasure { get => (string) scene.progression.variables["lastMeasure"]; set => scene.progression.variables["lastMeasure"] = value; }


	// -------------------

	protected string lastMeasureGroup { get => (string) scene.progression.variables["lastMeasureGroup"]; set => scene.progression.variables["lastMeasureGroup"] = value; }


	// -------------------

	protected int lastMeasureCount { get => (int) scene.progression.variables["lastMeasureCount"]; set => scene.progression.variables["lastMeasureCount"] = value; }


	// -------------------

	protected string lastResearch { get => (string) scene.progression.variables["lastResearch"]; set => scene.progression.variables["lastResearch"] = value; }


	// -------------------

	protected string lastResearchGroup { get => (string) scene.progression.variables["lastResearchGroup"]; set => scene.progression.variables["lastResearchGroup"] = value; }


	// -------------------

	protected int lastResearchCount { get => (int) scene.progression.variables["lastResearchCount"]; set => scene.progression.variables["lastResearchCount"] = value; }


	// -------------------


	// <<START CODE>>
	private void LoadProgress(bool initScene) {
		// Fetches the three layers by name in the same way whatever initScene is, replacing any
		// references held from an earlier load.
		ven0 = progression.GetData("Ven0");
		ven1 = progression.GetData("Ven1");
		ven2 = progression.GetData("Ven2");
	}
	// <<START DOSUCCESSION>>
	private void DoSuccession() {
		// Each inventarisation gets its own fresh maps and is charged once per call.
		foreach (Inventarisation inv in EnumerateActiveInventarisations(AREA)) {
			var selMap = inv.SelectionMap;
			// A spatial layer fetched from progression by name, separate from the JuvKP list field
			// taken from the variables store.
			var juv_kp = progression.GetData("JuvKP");
			// groupMap receives the band from 1 to 4 per tile and totalMap the raw count; both
			// start empty for each inventarisation, so results never mix.
			var groupMap = new Ecosim.SceneData.SparseBitMap8(scene);
			var totalMap = new Ecosim.SceneData.SparseBitMap8(scene);

			// Only non-zero cells of the selection map are visited, and each value is cast to
			// Coordinate for Get and Set.
			foreach (var coordVal in selMap.EnumerateNotZero()) {
				var coord = (Ecosim.Coordinate) coordVal;
				var count = juv_kp.Get(coord);
				// Bands are 1 to 3 for group 1, 4 to 10 for group 2, 11 to 25 for group 3, and 26
				// or more for group 4. A count of 7 fails the test below 4 but passes the one
				// below 11, giving group 2. A count of zero or below leaves the tile unset in
				// groupMap.
				if (count <= 0) {
				}
				else if(count < 4) {
					groupMap.Set(coord, 1);
				}else if(count < 11) {
					groupMap.Set(coord, 2);
				}else if(count < 26) {
					groupMap.Set(coord, 3);
				}else {
					groupMap.Set(coord, 4);
				}
				// Written even for zero or negative counts, so totalMap covers every selected tile
				// while groupMap skips the empty ones.
				totalMap.Set(coord, count);
			}

			// Registered under the inventarisation's own name. With two active inventarisations
			// costing 100 and 50, budget falls by 150 in one call.
			AddInventarisation(inv.Name, groupMap, totalMap);
			budget -= inv.Cost;
		}
	}
	/// <summary>
	/// True when any layer is above zero at (x, y). Because || short-circuits, ven1 is read only
	/// when ven0 is zero or less there, and ven2 only when both of those are.
	/// </summary>
	private bool CanSelectTile(int x, int y, UserInteraction ui) {
		return (ven0.Get(x,y) > 0) || (ven1.Get(x,y) > 0) || (ven2.Get(x,y) > 0);
	}

	// <<END EcoScript2>>
	// <<END FILE>>
}
