/*
 * Lets the player switch markers on and off on the droogleggenmarker layer, where each switch
 * moves the year's cost estimate by one cell's cost. On succession it charges that estimate to the
 * budget and cuts the JuvKP, Snoek and ZonneBaars counts of each of Ven0 to Ven2 that holds an on
 * marker. ActionSelected snapshots the layer and the estimate, and ActionDeselected restores both
 * on cancel; HandleClick edits them while the markers are shown. DoSuccession pays, cuts each
 * affected Ven at most once with a random survival fraction, and then switches the markers back
 * off. Counts and model settings live in scene.progression.variables, which the lists and
 * properties read and write directly.
 */
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using System;
using System.Linq;
using System.Collections.Generic;
using Ecosim.SceneData.CellData;

public class EcoScript5 : Ecosim.EcoScript.EcoBase
{
	/// <summary>
	/// Name of the progression data layer holding one value per cell. HandleClick, ActionSelected,
	/// ActionDeselected and DoSuccession all read or write this layer.
	/// </summary>
	protected const string AREA = "droogleggenmarker";
	public readonly MarkerAction action;
	/// <summary>
	/// Per-Ven counts. DoSuccession indexes JuvKP, Snoek and ZonneBaars by Ven number 0 to 2, so
	/// each of those lists needs at least three entries.
	/// </summary>
	protected readonly List<int> AdKP; protected readonly List<int> TileCount; protected readonly List<int> ZonneBaars; protected readonly List<int> JuvKP; protected readonly List<int> ZBBorderCap; protected readonly List<int> Snoek; protected readonly List<int> BreedingAreaKP; protected readonly List<int> BreedingAreaZB; protected readonly List<int> JuvKPCatched; protected readonly List<bool> IsVerontdiept;
	/// <summary>
	/// Each property reads or writes one entry of scene.progression.variables on every access
	/// instead of caching it. The unboxing cast throws if the stored object is not exactly that
	/// type, for example a double stored under a float key.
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
	public EcoScript5(Scene scene, MarkerAction action) : base(scene, action) 
	{
		this.action = action; 
		// The casts keep references to the stored lists rather than copies, so the element writes
		// in DoSuccession change the lists held in progression.variables. Each cast throws if its
		// entry holds another type.
		AdKP = (List<int>)scene.progression.variables["AdKP"]; TileCount = (List<int>)scene.progression.variables["TileCount"]; ZonneBaars = (List<int>)scene.progression.variables["ZonneBaars"]; JuvKP = (List<int>)scene.progression.variables["JuvKP"]; ZBBorderCap = (List<int>)scene.progression.variables["ZBBorderCap"]; Snoek = (List<int>)scene.progression.variables["Snoek"]; BreedingAreaKP = (List<int>)scene.progression.variables["BreedingAreaKP"]; BreedingAreaZB = (List<int>)scene.progression.variables["BreedingAreaZB"]; JuvKPCatched = (List<int>)scene.progression.variables["JuvKPCatched"]; IsVerontdiept = (List<bool>)scene.progression.variables["IsVerontdiept"];
	}

	void LoadProgress(bool initScene)
	{
	}

	void HandleClick(Ecosim.Coordinate c)
	{
		Data data = progression.GetData(AREA);
		// A cell counts as on at 2 or above. Both 0 (never marked) and 1 (switched off) count as
		// off, so the first click on any cell turns it on.
		int val = data.Get(c); bool toAdd = val >= 2;
		if (toAdd)
		{
			data.Set(c, 1);
			// Each toggle moves the estimate by exactly one cost. Turning three cells on and one
			// back off adds 2 × cost.
			action.uiList[0].estimatedTotalCostForYear -= action.uiList[0].cost;
		}
		else
		{
			data.Set(c, 2);
			action.uiList[0].estimatedTotalCostForYear += action.uiList[0].cost;
		}
	} 

	/// <summary>
	/// Snapshot of the layer and the estimate taken by ActionSelected. ActionDeselected uses it on
	/// cancel, so ActionSelected must run before a cancelling deselect.
	/// </summary>
	private SparseBitMap8 backup;
	private long backupEstimate;

	void ActionSelected(Ecosim.SceneData.Action.UserInteraction ui)
	{
		// The copy is taken before the markers appear, so a cancel returns to the state before any
		// click.
		backup = new SparseBitMap8(scene); 
		backup.CopyFrom(progression.GetData<SparseBitMap8>(AREA));
		backupEstimate = action.uiList[0].estimatedTotalCostForYear;
		AddGameMarkers(AREA, new string[] { "drainmarkeroff", "drainmarkeron" }, new RenderGameMarkersMgr.ClickHandler(HandleClick));
	}

	void ActionDeselected(Ecosim.SceneData.Action.UserInteraction ui, bool cancel)
	{
		RemoveGameMarkers(AREA);
		if (cancel)
		{
			// Restoring both the estimate and the layer keeps the charged cost matched to the on
			// cells.
			action.uiList[0].estimatedTotalCostForYear = backupEstimate;
			backup.CopyTo(progression.GetData<SparseBitMap8>(AREA));
		}
		// Clearing the snapshot means each selection starts from a fresh copy.
		backup = null;
	}
	
	void PrepareSuccession()
	{
		// nothing to do
	}

	void DoSuccession()
	{
		Random rnd = new Random();
        // The year's estimate is charged once and then zeroed, so the next year starts with no
        // pending cost.
        budget -= action.uiList[0].estimatedTotalCostForYear;
        action.uiList[0].estimatedTotalCostForYear = 0;
		SparseBitMap8 markers = progression.GetData<SparseBitMap8>(AREA);
		// One flag for each of Ven0 to Ven2, so a Ven is cut only once per succession in whatever
		// order the markers are visited.
		bool[] drained = new bool[3];
		markers.ProcessNotZero((x, y, val, ignore) =>
		{
			bool isOn = val >= 2;
			if (isOn)
			{
                for (int i=0; i<=2; i++)
				{
                    // A cell belongs to Ven i when that layer's value there is above zero.
                    Ecosim.SceneData.Data ven = progression.GetData("Ven"+i);
					if (ven.Get(x, y)>0 && !drained[i])
                    {
						drained[i] = true;
						// The sum of two uniform draws minus 1 lies between -1 and 1, peaking at
						// 0. Clamping at 0 makes the surviving fraction 0 half of the time, and
						// otherwise at most 0.05. For example, draws of 0.7 and 0.6 give 0.3 ×
						// 0.05 = 0.015, so a JuvKP of 1000 becomes 15.
						float juvkppercentage = Math.Max(0, (float)(rnd.NextDouble() + rnd.NextDouble() - 1f)*0.05f);
						float snoekpercentage = Math.Max(0, (float)(rnd.NextDouble() + rnd.NextDouble() - 1f)*0.05f);
                        // Subtracting 1.2 shifts the range to -1.2 to 0.8, so ZonneBaars is wiped
                        // out unless the draws sum above 1.2 (about 32% of the time), and at most
                        // 8% survives. Draws of 0.7 and 0.6 give 0.1 × 0.1 = 0.01, so 500 becomes
                        // 5.
                        float zbpercentage = Math.Max(0, (float)(rnd.NextDouble() + rnd.NextDouble() - 1.2f)*0.1f);
						// A cell that lies in more than one pond cuts each of those ponds. A pond
						// is cut once, however many of its cells are marked.
						JuvKP[i] = (int)(juvkppercentage * JuvKP[i]);
						// The int cast truncates toward zero. With a fraction of 0.05, a Ven with
						// 19 Snoek ends at 0 rather than 1.
						Snoek[i] = (int)(snoekpercentage * Snoek[i]);
                        ZonneBaars[i] = (int)(zbpercentage * ZonneBaars[i]);
                    }
				}
                // Switching the marker off after use makes it act for one year only; it must be
                // placed again, and its cost was already taken above.
                markers.Set(x, y, 1);
			}
        }, null);
	}

	void FinalizeSuccession()
	{
	}

}
