/*
 * Turns each active inventarisation of area35 into a presence or absence map layer, choosing which
 * population list to read from the inventarisation's UI index. LoadProgress fetches three region
 * maps, ven0 to ven2, from the progression, and ProcessInventarisation walks the tiles of the
 * selection map, assigns each to the first region map that marks it and tests whether that
 * region's value in the chosen list is above zero. Population lists and tuning values live in
 * scene.progression.variables and are reached through cached list references and pass-through
 * properties. Each processed inventarisation charges its full cost to the budget and records
 * itself as the last research.
 */
using System.Collections.Generic;
using Ecosim;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.EcoScript;
using System.Linq;

public class EcoScript35 : EcoBase {
	// Translated!
	protected const string AREA = "area35";

	// Measures
	public readonly InventarisationAction action;

	// Global Constants
	protected readonly List<int> AdKP;
	/// <summary>
	/// These fields, like AdKP, hold the same List objects stored in the progression variables
	/// rather than copies. The lists read by the switch below are indexed by region number 0 to 2,
	/// so each needs at least three entries.
	/// </summary>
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
	/// Each property reads and writes the progression variable of the same name, so the value
	/// persists in scene.progression. A getter's cast throws InvalidCastException if the stored
	/// value is boxed as a different type.
	/// </summary>
	protected int ZBCarryingCap { get => (int) scene.progression.variables["ZBCarryingCap"]; set => scene.progression.variables["ZBCarryingCap"] = value; }
	protected float JuvKPMort { get => (float) scene.progression.variables["JuvKPMort"]; set => scene.progression.variables["JuvKPMort"] = value; }
	protected float ZBMort { get => (float) scene.progression.variables["ZBMort"]; set => scene.progression.variables["ZBMort"] = value; }
	protected float DispersionVen0To1 { get => (float) scene.progression.variables["DispersionVen0To1"]; set => scene.progression.variables["DispersionVen0To1"] = value; }
	protected float DispersionVen1To0 { get => (float) scene.progression.variables["DispersionVen1To0"]; set => scene.progression.variables["DispersionVen1To0"] = value; }
	protected int JuvKPBorderCap { get => (int) scene.progression.variables["JuvKPBorderCap"]; set => scene.progression.variables["JuvKPBorderCap"] = value; }  
	protected int JuvKPCarryingCap { get => (int) scene.progression.variables["JuvKPCarryingCap"]; set => scene.progression.variables["JuvKPCarryingCap"] = value; }  
	protected float KPBirthRate { get => (float) scene.progression.variables["KPBirthRate"]; set => scene.progression.variables["KPBirthRate"] = value; }  
	protected float ZBPredate { get => (float) scene.progression.variables["ZBPredate"]; set => scene.progression.variables["ZBPredate"] = value; }  
	protected float ZBBirthRate { get => (float) scene.progression.variables["ZBBirthRate"]; set => scene.progression.variables["ZBBirthRate"] = value; }  
	protected float AdKPMort { get => (float) scene.progression.variables["AdKPMort"]; set => scene.progression.variables["AdKPMort"] = value; }  
	protected float JuvToAdRate { get => (float) scene.progression.variables["JuvToAdRate"]; set => scene.progression.variables["JuvToAdRate"] = value; }  
	protected float SnoekBirthRate { get => (float) scene.progression.variables["SnoekBirthRate"]; set => scene.progression.variables["SnoekBirthRate"] = value; }
	protected float SnoekBorderCap { get => (float) scene.progression.variables["SnoekBorderCap"]; set => scene.progression.variables["SnoekBorderCap"] = value; }
	protected float SnoekMort { get => (float) scene.progression.variables["SnoekMort"]; set => scene.progression.variables["SnoekMort"] = value; }
	protected float ZBPredateOnSnoek { get => (float) scene.progression.variables["ZBPredateOnSnoek"]; set => scene.progression.variables["ZBPredateOnSnoek"] = value; }  
	protected bool GridIsPlaced { get => (bool) scene.progression.variables["GridIsPlaced"]; set => scene.progression.variables["GridIsPlaced"] = value; }
	protected bool PublicInformed { get => (bool) scene.progression.variables["PublicInformed"]; set => scene.progression.variables["PublicInformed"] = value; }
	protected bool PermitObtained { get => (bool) scene.progression.variables["PermitObtained"]; set => scene.progression.variables["PermitObtained"] = value; }
	protected bool OverflowIsPlaced { get => (bool) scene.progression.variables["OverflowIsPlaced"]; set => scene.progression.variables["OverflowIsPlaced"] = value; }
	protected float ZBPredateOnZB { get => (float) scene.progression.variables["ZBPredateOnZB"]; set => scene.progression.variables["ZBPredateOnZB"] = value; }  
	protected float SnoekPredateOnZB { get => (float) scene.progression.variables["SnoekPredateOnZB"]; set => scene.progression.variables["SnoekPredateOnZB"] = value; }  
	protected float SnoekPredateOnSnoek { get => (float) scene.progression.variables["SnoekPredateOnSnoek"]; set => scene.progression.variables["SnoekPredateOnSnoek"] = value; }  
	protected int SnoekCarryingCap { get => (int) scene.progression.variables["SnoekCarryingCap"]; set => scene.progression.variables["SnoekCarryingCap"] = value; }  

	// General
	protected string lastMeasure { get => (string) scene.progression.variables["lastMeasure"]; set => scene.progression.variables["lastMeasure"] = value; }
	protected string lastMeasureGroup { get => (string) scene.progression.variables["lastMeasureGroup"]; set => scene.progression.variables["lastMeasureGroup"] = value; }
	protected int lastMeasureCount { get => (int) scene.progression.variables["lastMeasureCount"]; set => scene.progression.variables["lastMeasureCount"] = value; }
	/// <summary>
	/// Overwritten on every ProcessInventarisation call, so after several inventarisations in one
	/// pass only the last is recorded.
	/// </summary>
	protected string lastResearch { get => (string) scene.progression.variables["lastResearch"]; set => scene.progression.variables["lastResearch"] = value; }
	protected string lastResearchGroup { get => (string) scene.progression.variables["lastResearchGroup"]; set => scene.progression.variables["lastResearchGroup"] = value; }
	protected int lastResearchCount { get => (int) scene.progression.variables["lastResearchCount"]; set => scene.progression.variables["lastResearchCount"] = value; }

	/// <summary>
	/// Name of the progression map that GetSelectableArea returns.
	/// </summary>
	string selectableArea = "biocidenmarker";

	/// <summary>
	/// Only caches the list references; the region maps stay null until LoadProgress runs.
	/// </summary>
	public EcoScript35(Scene scene, InventarisationAction action) : base(scene, action) {
		this.action = action;
		AdKP = (List<int>) scene.progression.variables["AdKP"];
		TileCount = (List<int>) scene.progression.variables["TileCount"];
		ZonneBaars = (List<int>) scene.progression.variables["ZonneBaars"];
		JuvKP = (List<int>) scene.progression.variables["JuvKP"];
		ZBBorderCap = (List<int>) scene.progression.variables["ZBBorderCap"];
		Snoek = (List<int>) scene.progression.variables["Snoek"];
		BreedingAreaKP = (List<int>) scene.progression.variables["BreedingAreaKP"];
		BreedingAreaZB = (List<int>) scene.progression.variables["BreedingAreaZB"];
		JuvKPCatched = (List<int>) scene.progression.variables["JuvKPCatched"];
		IsVerontdiept = (List<bool>) scene.progression.variables["IsVerontdiept"];

	}

	/// <summary>
	/// Assigned by LoadProgress and read by ProcessInventarisation, so LoadProgress has to have run
	/// first.
	/// </summary>
	Data ven0;
	Data ven1;
	Data ven2;

	/// <summary>
	/// Writes two fresh maps: text gets 1 where the chosen count is above zero and 0 otherwise, and
	/// display gets 2 or 1 for the same two cases.
	/// </summary>
	private void ProcessInventarisation(Inventarisation inv) {
		Data sel = inv.SelectionMap;
		Data display = new SparseBitMap8(scene);
		Data text = new BitMap16(scene);

		// Counts selected tiles inside any region map; it becomes lastResearchCount.
		int count = 0;

		// Ben verplaatst !!!!!!!!!
		// In die zin dat het nu op scriptlevel gebeurt ipv op uitvoeringslevel.
		// Hierdoor is een uitvoering in ven1 mogelijk.
		foreach(var coords in sel.EnumerateNotZero()) {
			var coord = (Coordinate) coords;
			int vennenIndex = -1;
			// A tile marked in several region maps takes the first match in the order ven0, ven1,
			// ven2; tiles in none are skipped and left unset in both maps.
			if (ven0.Get(coord.x, coord.y) > 0) {
				vennenIndex = 0;
			} else if (ven1.Get(coord.x, coord.y) > 0) {
				vennenIndex = 1;
			} else if (ven2.Get(coord.x, coord.y) > 0) {
				vennenIndex = 2;
			} else {
				continue;
			}

			if (vennenIndex >= 0) {
				count++;
				int total = 0;
				// Picks the population list: 1 reads ZonneBaars, 2 Snoek, 3 JuvKP and 4 AdKP.
				int uiIndex = inv.UIIndex;
				
				switch (uiIndex) {
					case 1:
						total = ZonneBaars[vennenIndex];
						break;
					case 2:
						total = Snoek[vennenIndex];
						break;
					case 3:
						total = JuvKP[vennenIndex];
						break;
					case 4:
						total = AdKP[vennenIndex];
						break;
					// Any other UI index keeps total at 0, so every tile in a region is reported
					// as absent.
					default:
						break;
				}

				// Only the raw count is logged; the maps keep presence, not the number.
				string log = inv.Name + " - Total in Ven " + vennenIndex + " : " + total;
				LogDebug(log);

				// Example: UIIndex 2 on a tile in ven1 with Snoek[1] equal to 4 gives text 1 and
				// display 2; with Snoek[1] equal to 0 it gives text 0 and display 1.
				if (total > 0) {
					text.Set(coord, 1);
					display.Set(coord, 2);
				} else {
					text.Set(coord, 0);
					display.Set(coord, 1);
				}
			}
		}

		// AddInventarisation moet Name hebben of de soort.
		AddInventarisation(inv.Name, display, text);

		// The full cost is charged whatever the PublicInformed flag holds.
		budget -= inv.Cost;
		lastResearch = inv.Name;
		lastResearchGroup = "Inventarisation";
		lastResearchCount = count;

		// Called once per processed inventarisation, after the lastResearch values are set.
		ResearchConducted();
	}

	/// <summary>
	/// Processes each active inventarisation for AREA in turn; each charges the budget and calls
	/// ResearchConducted separately.
	/// </summary>
	void DoSuccession() {
		foreach(var inv in EnumerateActiveInventarisations(AREA)) {
			ProcessInventarisation(inv);
		}
	}

	void LoadProgress(bool initScene) {
		// The ven0 variable indicates the areas that are sustainable in or used by the software.
		// Previously known as `Vennen - Extra Maps - bewerkt.tif`, now enriched with
		// information about migration distance.
		ven0 = progression.GetData("Ven0");

		// The ven1 variable indicates the areas that are dependent on migration
		// from other ponds. This can be used to determine the total population of a pond.
		// `Eindoordelen en combinaties`
		ven1 = progression.GetData("Ven1");
	
		// The ven2 variable contains the breeding areas of the Zonnebaars
		// These areas are targetted by different management actions with different effectiveness
		// This depends on the species.
		// This is a sparse map and can be enriched by user selection tools (polygon, line, ...)
		ven2 = progression.GetData("Ven2");

	}

	/// <summary>
	/// The ui argument is not used; the same progression map is returned every time.
	/// </summary>
	Data GetSelectableArea(UserInteraction ui) {
        return progression.GetData(selectableArea);
    }

	/// <summary>
	/// Returns true for every tile and interaction, so this method adds no restriction of its own.
	/// </summary>
	bool CanSelectTile(int x, int y, UserInteraction ui) {
		return true;
	}
};
