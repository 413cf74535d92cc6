/*
 * Turns each active inventarisation of area34 into a map layer showing a per-tile number taken
 * from the AdKP list. LoadProgress fetches three region maps, ven0 to ven2, from the progression,
 * and ProcessInventarisation then walks the tiles of the inventarisation's selection map, assigns
 * each tile to the first region map that marks it, reads that region's AdKP value, passes it
 * through ProcessBias and writes a legend class and the number into two new maps. Population lists
 * and tuning values live in scene.progression.variables and are reached through cached list
 * references and pass-through properties. Each processed inventarisation also charges the budget,
 * at a discount when PublicInformed is set, and records itself as the last research.
 */
using System.Collections.Generic;
using Ecosim;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.EcoScript;
using System.Linq;

public class EcoScript34 : EcoBase {
	// Translated!
	protected const string AREA = "area34";

	// Measures
	public readonly InventarisationAction action;

	// Global Constants
	protected readonly List<int> AdKP;
	/// <summary>
	/// Like AdKP, these fields hold the same List objects stored in the progression variables,
	/// because casting a reference does not copy it, so changes made to those lists anywhere are
	/// seen here. They are indexed by region number 0 to 2, so each needs at least three entries.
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
	/// persists in scene.progression rather than in this object. A getter's cast throws
	/// InvalidCastException if the stored value is boxed as a different type, for example a double
	/// read through a float property.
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
	/// The three lastResearch values are overwritten by every ProcessInventarisation call, so after
	/// several inventarisations in one pass they describe only the last one.
	/// </summary>
	protected string lastResearch { get => (string) scene.progression.variables["lastResearch"]; set => scene.progression.variables["lastResearch"] = value; }
	protected string lastResearchGroup { get => (string) scene.progression.variables["lastResearchGroup"]; set => scene.progression.variables["lastResearchGroup"] = value; }
	protected int lastResearchCount { get => (int) scene.progression.variables["lastResearchCount"]; set => scene.progression.variables["lastResearchCount"] = value; }

	/// <summary>
	/// Name of the progression map that GetSelectableArea returns.
	/// </summary>
	string selectableArea = "biocidenmarker";
	string knoflookpadNaam = "Spadefoot";
	/// <summary>
	/// Upper bounds of the legend classes used in ProcessInventarisation: a total of 3 or less
	/// gives class 2, up to 10 gives 3, up to 25 gives 4, and more gives 5.
	/// </summary>
	int legendIcon1Value = 3;
	int legendIcon2Value = 10;
	int legendIcon3Value = 25;

	/// <summary>
	/// Only caches the list references; the region maps stay null until LoadProgress runs.
	/// </summary>
	public EcoScript34(Scene scene, InventarisationAction action) : base(scene, action) {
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
	/// Region maps assigned by LoadProgress; ProcessInventarisation reads them, so LoadProgress has
	/// to have run before any inventarisation is processed.
	/// </summary>
	Data ven0;
	Data ven1;
	Data ven2;

	/// <summary>
	/// Builds two fresh maps per inventarisation: display holds a legend class from 1 to 5 and text
	/// holds the biased count, both set only on selected tiles that fall inside a region map.
	/// </summary>
	private void ProcessInventarisation(Inventarisation inv) {
		Data sel = inv.SelectionMap;
		Data display = new SparseBitMap8(scene);
		Data text = new BitMap16(scene);

		// Counts selected tiles that lie in any region map, not inventarisations; it becomes
		// lastResearchCount.
		int count = 0;

		// Ben verplaatst !!!!!!!!!
		// In die zin dat het nu op scriptlevel gebeurt ipv op uitvoeringslevel.
		// Hierdoor is een uitvoering in ven1 mogelijk.
		foreach(var coords in sel.EnumerateNotZero()) {
			var coord = (Coordinate) coords;
			int vennenIndex = -1;
			// A tile marked in several region maps takes the first match in the order ven0, ven1,
			// ven2; tiles in none are skipped and leave both output maps unset.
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
				// The value is per region, not per tile, so every selected tile in the same region
				// shows the same number.
				total = AdKP[vennenIndex];
				string log = $"Total (non-biased) species in Ven {vennenIndex}";
				log += $"\nTotal AdKP : {total}";
				LogDebug(log);
				// The debug log above shows the raw AdKP value and this line the value after
				// ProcessBias, which also receives basicAction and the inventarisation's UI index;
				// only the biased value reaches the output maps.
				total = ProcessBias(total, basicAction, inv.UIIndex);
				LogDebug($"Biased total of AdKP : {total}");

				// Zero or negative totals both map to class 1. Example: a biased total of 7 fails
				// the first two tests and passes 7 <= 10, giving class 3; 25 gives class 4 and 26
				// gives class 5.
				if (total <= 0) { // no species found
					display.Set(coord, 1);
				} else if (total <= legendIcon1Value) { // 'legendIcon1Value' or less species found
					display.Set(coord, 2);
				} else if (total <= legendIcon2Value) { // 'legendIcon2Value' or less species found
					display.Set(coord, 3);
				} else if (total <= legendIcon3Value) { // 'legendIcon3Value' or less species found
					display.Set(coord, 4);
				} else {                          // more than 'legendIcon3Value' species found
					display.Set(coord, 5);
				}

				// The text map stores the biased number itself, next to its legend class in
				// display.
				text.Set(coord, total);
			}
		}

		// AddInventarisation moet Name hebben of de soort.
		AddInventarisation(inv.Name + " " + knoflookpadNaam, display, text);

		// The discounted cost is truncated by the int cast: a cost of 150 charges 105, and a cost
		// of 15 charges 10 rather than 10.5.
		if (PublicInformed) {
			budget -= (int) (inv.Cost * 0.7f);
		} else {
			budget -= inv.Cost;
		}
		lastResearch = inv.Name;
		lastResearchGroup = "Inventarisation";
		lastResearchCount = count;

		// Called once per processed inventarisation, after the lastResearch values are set.
		ResearchConducted();
	}

	/// <summary>
	/// Processes each active inventarisation for AREA in turn; each one charges the budget
	/// separately.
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
	/// The ui argument is not used; the same progression map is returned for every interaction.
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
