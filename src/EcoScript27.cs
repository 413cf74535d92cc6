/*
 * Lets the player mark map cells for a priced change and applies that change to the maps stored as
 * Ven0, Ven1 and Ven2. While the action is selected, clicks toggle cells in the AREA marker map
 * and keep the action's yearly cost estimate in step. Deselecting with cancel restores both the
 * map and the estimate from the snapshot taken on selection, so ActionSelected must run before
 * ActionDeselected. PrepareSuccession turns marked cells into IsVerontdiept flags and fills the
 * areaName map. DoSuccession charges the estimate to the budget and applies a random drought to
 * flagged indices, and FinalizeSuccession clears the areaName map.
 */
using System;
using System.Collections.Generic;
using Ecosim;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.SceneData.Procedure;
using Ecosim.EcoScript;
using SimpleJSON;

public class EcoScript27 : EcoBase
{
	/// <summary>
	/// Progression data key of the per-cell marker values. HandleClick toggles these between 1 and
	/// 2, and PrepareSuccession resets them to 0.
	/// </summary>
	protected const string AREA = "shallowermarker";
	
	/// <summary>
	/// Key of a one-bit map that PrepareSuccession creates on first need and FinalizeSuccession
	/// clears.
	/// </summary>
	private const string areaName = "verontdieparea";
	/// <summary>
	/// The marker action. Its first UserInteraction carries both the unit cost and the running
	/// yearly estimate edited below.
	/// </summary>
	public readonly MarkerAction action;

	//variables
	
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

	public EcoScript27(Scene scene, MarkerAction action) : base(scene, action)
	{
		this.action = action;
		
		// Same keys and casts as in EcoScript19, so both scripts on one scene work on the same
		// list objects. IsVerontdiept set here is the list FinalizeSuccession's counterparts and
		// DoSuccession read.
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
	/// Like every scalar property here, this re-reads or re-writes its variables entry on each
	/// access, and the stored value must be exactly the cast type.
	/// </summary>
	protected int ZBCarryingCap {
		get {
			return (int)scene.progression.variables["ZBCarryingCap"];
		}
		set {
			scene.progression.variables["ZBCarryingCap"] = value;
		}
	}

	protected float JuvKPMort {
		get {
			return (float)scene.progression.variables["JuvKPMort"];
		}
		set {
			scene.progression.variables["JuvKPMort"] = value;
		}
	}

	protected float ZBMort {
		get {
			return (float)scene.progression.variables["ZBMort"];
		}
		set {
			scene.progression.variables["ZBMort"] = value;
		}
	}

	protected float DispersionVen0To1 {
		get {
			return (float)scene.progression.variables["DispersionVen0To1"];
		}
		set {
			scene.progression.variables["DispersionVen0To1"] = value;
		}
	}

	protected float DispersionVen1To0 {
		get {
			return (float)scene.progression.variables["DispersionVen1To0"];
		}
		set {
			scene.progression.variables["DispersionVen1To0"] = value;
		}
	}

	protected int JuvKPBorderCap {
		get {
			return (int)scene.progression.variables["JuvKPBorderCap"];
		}
		set {
			scene.progression.variables["JuvKPBorderCap"] = value;
		}
	}

	protected int JuvKPCarryingCap {
		get {
			return (int)scene.progression.variables["JuvKPCarryingCap"];
		}
		set {
			scene.progression.variables["JuvKPCarryingCap"] = value;
		}
	}

	protected float KPBirthRate {
		get {
			return (float)scene.progression.variables["KPBirthRate"];
		}
		set {
			scene.progression.variables["KPBirthRate"] = value;
		}
	}

	protected float ZBPredate {
		get {
			return (float)scene.progression.variables["ZBPredate"];
		}
		set {
			scene.progression.variables["ZBPredate"] = value;
		}
	}

	protected float ZBBirthRate {
		get {
			return (float)scene.progression.variables["ZBBirthRate"];
		}
		set {
			scene.progression.variables["ZBBirthRate"] = value;
		}
	}

	protected float AdKPMort {
		get {
			return (float)scene.progression.variables["AdKPMort"];
		}
		set {
			scene.progression.variables["AdKPMort"] = value;
		}
	}

	protected float JuvToAdRate {
		get {
			return (float)scene.progression.variables["JuvToAdRate"];
		}
		set {
			scene.progression.variables["JuvToAdRate"] = value;
		}
	}

	protected float SnoekBirthRate {
		get {
			return (float)scene.progression.variables["SnoekBirthRate"];
		}
		set {
			scene.progression.variables["SnoekBirthRate"] = value;
		}
	}

	protected float SnoekBorderCap {
		get {
			return (float)scene.progression.variables["SnoekBorderCap"];
		}
		set {
			scene.progression.variables["SnoekBorderCap"] = value;
		}
	}

	protected float SnoekMort {
		get {
			return (float)scene.progression.variables["SnoekMort"];
		}
		set {
			scene.progression.variables["SnoekMort"] = value;
		}
	}

	protected float ZBPredateOnSnoek {
		get {
			return (float)scene.progression.variables["ZBPredateOnSnoek"];
		}
		set {
			scene.progression.variables["ZBPredateOnSnoek"] = value;
		}
	}

	protected bool GridIsPlaced {
		get {
			return (bool)scene.progression.variables["GridIsPlaced"];
		}
		set {
			scene.progression.variables["GridIsPlaced"] = value;
		}
	}

	protected bool PublicInformed {
		get {
			return (bool)scene.progression.variables["PublicInformed"];
		}
		set {
			scene.progression.variables["PublicInformed"] = value;
		}
	}

	protected bool PermitObtained {
		get {
			return (bool)scene.progression.variables["PermitObtained"];
		}
		set {
			scene.progression.variables["PermitObtained"] = value;
		}
	}

	protected bool OverflowIsPlaced {
		get {
			return (bool)scene.progression.variables["OverflowIsPlaced"];
		}
		set {
			scene.progression.variables["OverflowIsPlaced"] = value;
		}
	}

	protected float ZBPredateOnZB {
		get {
			return (float)scene.progression.variables["ZBPredateOnZB"];
		}
		set {
			scene.progression.variables["ZBPredateOnZB"] = value;
		}
	}

	protected float SnoekPredateOnZB {
		get {
			return (float)scene.progression.variables["SnoekPredateOnZB"];
		}
		set {
			scene.progression.variables["SnoekPredateOnZB"] = value;
		}
	}

	protected float SnoekPredateOnSnoek {
		get {
			return (float)scene.progression.variables["SnoekPredateOnSnoek"];
		}
		set {
			scene.progression.variables["SnoekPredateOnSnoek"] = value;
		}
	}

	protected int SnoekCarryingCap {
		get {
			return (int)scene.progression.variables["SnoekCarryingCap"];
		}
		set {
			scene.progression.variables["SnoekCarryingCap"] = value;
		}
	}

	protected string lastMeasure {
		get {
			return (String)scene.progression.variables["lastMeasure"];
		}
		set {
			scene.progression.variables["lastMeasure"] = value;
		}
	}

	protected string lastMeasureGroup {
		get {
			return (String)scene.progression.variables["lastMeasureGroup"];
		}
		set {
			scene.progression.variables["lastMeasureGroup"] = value;
		}
	}

	protected int lastMeasureCount {
		get {
			return (int)scene.progression.variables["lastMeasureCount"];
		}
		set {
			scene.progression.variables["lastMeasureCount"] = value;
		}
	}

	protected string lastResearch {
		get {
			return (String)scene.progression.variables["lastResearch"];
		}
		set {
			scene.progression.variables["lastResearch"] = value;
		}
	}

	protected string lastResearchGroup {
		get {
			return (String)scene.progression.variables["lastResearchGroup"];
		}
		set {
			scene.progression.variables["lastResearchGroup"] = value;
		}
	}

	protected int lastResearchCount {
		get {
			return (int)scene.progression.variables["lastResearchCount"];
		}
		set {
			scene.progression.variables["lastResearchCount"] = value;
		}
	}

	/// <summary>
	/// Has no start-up work; a call does nothing whatever initScene is.
	/// </summary>
	private void LoadProgress(bool initScene)
	{
	}

	/// <summary>
	/// Toggles one cell. A value of 2 or more becomes 1 and removes one unit cost from the
	/// estimate; anything lower, including an unmarked 0, becomes 2 and adds one. With cost 500,
	/// three clicks on a 0 cell give 2, 1, 2 and estimates +500, 0, +500, so the estimate follows
	/// the number of cells currently at 2.
	/// </summary>
	private void HandleClick(Coordinate c)
	{
		var data = progression.GetData(AREA);
		var val = data.Get(c);
		if (val >= 2) {
			data.Set(c, 1);
			action.uiList[0].estimatedTotalCostForYear -= action.uiList[0].cost;
		} else {
			data.Set(c, 2);
			action.uiList[0].estimatedTotalCostForYear += action.uiList[0].cost;
		}
	}

	/// <summary>
	/// Snapshot of the marker map and of the estimate, taken on selection and used only to undo a
	/// cancelled edit.
	/// </summary>
	private SparseBitMap8 backup;
	private long backupEstimate;

	/// <summary>
	/// The snapshot is taken before markers are registered, so it reflects the state before any
	/// click routed to HandleClick.
	/// </summary>
	private void ActionSelected(Ecosim.SceneData.Action.UserInteraction ui)
	{
		backup = new SparseBitMap8(scene);
		backup.CopyFrom(progression.GetData<SparseBitMap8>(AREA));
		backupEstimate = action.uiList[0].estimatedTotalCostForYear;
		AddGameMarkers(AREA, new String[]{"shallowermarkeroff", "shallowermarkeron"}, HandleClick);
	}

	/// <summary>
	/// Markers are removed in every case. On cancel, the estimate and every marker cell are put
	/// back as they were at selection, which needs the snapshot from a preceding ActionSelected.
	/// The snapshot is released afterwards either way.
	/// </summary>
	private void ActionDeselected(Ecosim.SceneData.Action.UserInteraction ui, bool cancel)
	{
		RemoveGameMarkers(AREA);
		if (cancel) {
			action.uiList[0].estimatedTotalCostForYear = backupEstimate;
			backup.CopyTo(progression.GetData<SparseBitMap8>(AREA));
		}
		backup = null;
	}

	/// <summary>
	/// Walks every non-zero marker cell. Only cells at 2 or more are applied; cells at 1 are left
	/// untouched.
	/// </summary>
	private void PrepareSuccession()
	{
		SparseBitMap8 markers = progression.GetData<SparseBitMap8>(AREA);
		markers.ProcessNotZero( delegate(int x, int y, int val, object ignore)
		{
			if (val >= 2) {
				// Each marked cell is tested against all three Ven maps, so a cell covered by two
				// maps flags both indices.
				for (int i = 0; i <= 2; i++) {
					Data venMap = progression.GetData("Ven" + i);
					// Example: a mark at (5,7) where Ven1 is non-zero sets IsVerontdiept[1] and
					// copies all of Ven1 into the areaName map.
					if (venMap.Get(x, y) > 0){
						IsVerontdiept[i] = true;
						if (!progression.HasData(areaName)){
							progression.AddData(areaName, new SparseBitMap1(scene));
						}
						Data verontdiepMap = progression.GetData(areaName);
						// The whole Ven map is copied as 1s, not only the marked cell. Several
						// marks inside one map just write the same 1s again.
						venMap.ProcessNotZero( delegate(int x2, int y2, int val2, object ignore2)
						{
							verontdiepMap.Set(x2, y2, 1);
						}, null);
					}
				}
				// Applied marks are reset so they are neither applied nor shown as marked in the
				// next cycle.
				markers.Set(x, y, 0);
			}
		}, null);
	}

	/// <summary>
	/// Zeroes the ZonneBaars, Snoek and JuvKP counts for one index. AdKP is left unchanged.
	/// </summary>
	private void KillAnimals(int venNr)
	{
		ZonneBaars[venNr] = 0;
		Snoek[venNr] = 0;
		JuvKP[venNr] = 0;
	}

	private void DoSuccession()
	{
		// A new Random is created on each call.
		Random random = new System.Random();
		
		// The whole estimate is charged once and then reset to 0, so marks priced in this cycle
		// are not charged again in the next.
		budget -= action.uiList[0].estimatedTotalCostForYear; //update budget
		action.uiList[0].estimatedTotalCostForYear = 0;					//resetting the marker action for an other time	
		
		//drought
		if (random.NextDouble() <= 0.1) {
			// Reached in about one call in ten, since NextDouble returns values in [0, 1). A
			// single draw decides for all three indices together.
			bool droughtFlag = false;
			for (int venNr = 0; venNr < 3; venNr++) {
				if (IsVerontdiept[venNr]) {
					LogDebug("Drought detected... ven "+venNr);
					KillAnimals(venNr);
					droughtFlag = true;
				}
			}
			// The article is shown once per drought however many indices were flagged, and not at
			// all if none were.
			if (droughtFlag) {
				ShowArticle(13);
			}
		}
	}
	
	/// <summary>
	/// Empties the areaName map for the next cycle if it was ever created. IsVerontdiept keeps its
	/// values, so flagged indices stay exposed to later droughts.
	/// </summary>
	private void FinalizeSuccession()
	{
		if (progression.HasData(areaName)){
			  progression.GetData(areaName).Clear();
		}
	}
}
