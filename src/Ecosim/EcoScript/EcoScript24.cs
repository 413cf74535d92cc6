/*
 * Lets the player toggle per-tile markers between values 1 and 2 while an action is selected,
 * keeping a running yearly cost estimate, then applies the result once per succession. Shared
 * state lives in scene.progression.variables: lists are cast once in the constructor and keep
 * referring to the stored objects, so edits write straight through, while scalar properties read
 * and write the dictionary on every access. ActionSelected snapshots the marker map and estimate,
 * HandleClick edits both, and ActionDeselected restores them on cancel. DoSuccession charges the
 * estimate to the budget and reduces Snoek and ZonneBaars in each water layer under a tile set to
 * 2 or more.
 */
using System.Collections.Generic;

namespace Ecosim.EcoScript {

public class EcoScript24 : EcoBase {
	/// <summary>
	/// Key for both the marker data layer and the marker group added and removed on selection.
	/// </summary>
	protected const string AREA = "electricfishingmarker";
	public readonly SceneData.Action.MarkerAction action;

	/// <summary>
	/// Non-null only between ActionSelected and ActionDeselected.
	/// </summary>
	private SceneData.SparseBitMap8 backup;
	private long backupEstimate;

	/// <summary>
	/// Every variable read here must already be stored with exactly the list type cast to, or
	/// construction fails on the cast.
	/// </summary>
	public EcoScript24(SceneData.Scene scene, SceneData.Action.MarkerAction action) : base(scene, action) {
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
	/// Indexed by water layer number 0 to 2 in DoSuccession, so the lists used there need at least
	/// three entries.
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

	/// <summary>
	/// Unboxing casts need the exact stored type, so a value stored as a boxed int read through a
	/// float property throws.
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

	private void LoadProgress(bool initScene) {
	}

	/// <summary>
	/// Only values 1 and 2 toggle, so tiles holding 0 or anything else are left alone. With cost
	/// 100 and estimate 300, clicking a 1 tile sets it to 2 and the estimate to 400, and clicking
	/// it again returns it to 300.
	/// </summary>
	private void HandleClick(Coordinate c) {
		SceneData.Data data = progression.GetData(AREA);
		int old = data.Get(c);
		if (old == 1) {
			data.Set(c, 2);
			action.uiList[0].estimatedTotalCostForYear += action.uiList[0].cost;
		}
		else if (old == 2) {
			data.Set(c, 1);
			action.uiList[0].estimatedTotalCostForYear -= action.uiList[0].cost;
		}
	}

	private void ActionSelected(SceneData.Action.UserInteraction ui) {
		// A fresh copy is taken so later clicks do not alter the snapshot.
		backup = new SceneData.SparseBitMap8(scene);
		backup.CopyFrom(progression.GetData<SceneData.SparseBitMap8>(AREA));
		backupEstimate = action.uiList[0].estimatedTotalCostForYear;
		// Clicks on these markers are routed to HandleClick while the action stays selected.
		AddGameMarkers(AREA, new string[] { "electricfishingmarkeroff", "electricfishingmarkeron" }, HandleClick);
	}

	private void ActionDeselected(SceneData.Action.UserInteraction ui, bool cancel) {
		// Markers are removed whether or not the action was cancelled.
		RemoveGameMarkers(AREA);
		// Both the estimate and the map are restored together, so the estimate keeps matching the
		// restored markers.
		if (cancel) {
			action.uiList[0].estimatedTotalCostForYear = backupEstimate;
			backup.CopyTo(progression.GetData<SceneData.SparseBitMap8>(AREA));
		}
		backup = null;
	}

	private void PrepareSuccession() {
	}

	private void DoSuccession() {
		// The whole stored estimate is charged once, not recomputed from the map.
		budget -= action.uiList[0].estimatedTotalCostForYear;
		SceneData.SparseBitMap8 placement = progression.GetData<SceneData.SparseBitMap8>(AREA);
		SceneData.Data markerWeights = progression.GetData("electricfishingweights");
		// Only non-zero tiles are visited, and tiles still at 1 fall through without effect.
		placement.ProcessNotZero((x, y, val, _) => {
			bool placed = val >= 2;
			if(placed) {
				// Checks layers Ven0, Ven1 and Ven2, and list indices 0 to 2 follow the same
				// numbering.
				for(int v = 0; v <= 2; v++) {
					SceneData.Data water = progression.GetData("Ven" + v);
					if(water.Get(x, y) > 0) {
						// The weight is scaled against 255, so a weight of 51 leaves 0.8 of each
						// population: Snoek 50 becomes 40, and ZonneBaars 7 becomes 5 because the
						// cast truncates 5.6. Each placed tile in the same layer applies its
						// factor again, so two such tiles leave 0.64. A weight of 255 removes the
						// whole population.
						float remaining = 1f - markerWeights.Get(x, y) / 255f;
						Snoek[v] = (int)(remaining * Snoek[v]);
						ZonneBaars[v] = (int)(remaining * ZonneBaars[v]);
					}
				}
			}
		}, null);

	}

	private void FinalizeSuccession() {
		
	}	
}

} // namespace Ecosim.EcoScript
