/*
 * Lets the player switch markers on and off on the palingfuikenmarker layer, where each switch
 * moves the year's cost estimate by one cell's cost. ActionSelected snapshots the layer and the
 * estimate so that ActionDeselected can restore them on cancel. On succession the estimate is
 * charged to the budget. Then, for each on marker and each of Ven0 to Ven2 containing that cell,
 * the Ven's Snoek and ZonneBaars counts are multiplied by 0.45 and truncated to whole numbers.
 * Counts and settings are shared through scene.progression.variables.
 */
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using System;
using System.Collections.Generic;
using Ecosim.SceneData.CellData;


public class EcoScript6 : Ecosim.EcoScript.EcoBase
{
	/// <summary>
	/// Name of the data layer holding the markers. HandleClick treats 2 or more as on and 1 as off.
	/// </summary>
	protected const string AREA = "palingfuikenmarker";
	public readonly MarkerAction action;
	/// <summary>
	/// Ven-indexed counts shared with progression.variables. Only Snoek and ZonneBaars are changed
	/// here, at indexes 0 to 2, so those lists need at least three entries.
	/// </summary>
	protected readonly List<int> AdKP; protected readonly List<int> TileCount; protected readonly List<int> ZonneBaars; protected readonly List<int> JuvKP; protected readonly List<int> ZBBorderCap; protected readonly List<int> Snoek; protected readonly List<int> BreedingAreaKP; protected readonly List<int> BreedingAreaZB; protected readonly List<int> JuvKPCatched; protected readonly List<bool> IsVerontdiept;
	/// <summary>
	/// Every property goes straight to scene.progression.variables on each get and set. The
	/// unboxing cast requires the stored value to be exactly the declared type.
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
	public EcoScript6(Scene scene, MarkerAction action) : base(scene, action) 
	{
		this.action = action; 
		// These are references to the stored lists, not copies, so writes in DoSuccession are seen
		// by everything else reading progression.variables.
		AdKP = (List<int>)scene.progression.variables["AdKP"]; TileCount = (List<int>)scene.progression.variables["TileCount"]; ZonneBaars = (List<int>)scene.progression.variables["ZonneBaars"]; JuvKP = (List<int>)scene.progression.variables["JuvKP"]; ZBBorderCap = (List<int>)scene.progression.variables["ZBBorderCap"]; Snoek = (List<int>)scene.progression.variables["Snoek"]; BreedingAreaKP = (List<int>)scene.progression.variables["BreedingAreaKP"]; BreedingAreaZB = (List<int>)scene.progression.variables["BreedingAreaZB"]; JuvKPCatched = (List<int>)scene.progression.variables["JuvKPCatched"]; IsVerontdiept = (List<bool>)scene.progression.variables["IsVerontdiept"];
	}

	void LoadProgress(bool initScene)
	{
	}

	void HandleClick(Ecosim.Coordinate c)
	{
		Data data = progression.GetData(AREA);
		// At 2 or above a cell is on. A cell at 0 or 1 is off and gets turned on by the click.
		int val = data.Get(c); bool toAdd = val >= 2;
		if (toAdd)
		{
			data.Set(c, 1);
			// Every toggle adds or removes exactly one cost from the estimate, so the estimate
			// tracks the net number of cells switched on since selection.
			action.uiList[0].estimatedTotalCostForYear -= action.uiList[0].cost;
		}
		else
		{
			data.Set(c, 2);
			action.uiList[0].estimatedTotalCostForYear += action.uiList[0].cost;
		}
	} 

	/// <summary>
	/// Taken in ActionSelected and used by ActionDeselected on cancel, so a select must come before
	/// a cancelling deselect.
	/// </summary>
	private SparseBitMap8 backup;
	private long backupEstimate;

	void ActionSelected(Ecosim.SceneData.Action.UserInteraction ui)
	{
		// The copy is taken before the markers are shown, so a cancel can undo every click made
		// during this selection.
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
			// The estimate and the layer are restored together so that the cost stays in step with
			// the on cells.
			action.uiList[0].estimatedTotalCostForYear = backupEstimate;
			backup.CopyTo(progression.GetData<SparseBitMap8>(AREA));
		}
		// Releasing the snapshot means the next selection copies the layer again.
		backup = null;
	}
	
	void PrepareSuccession()
	{
		// nothing to do
	}

	void DoSuccession()
	{
        // The estimate is charged as it stands; this method changes neither the estimate nor the
        // markers.
        budget -= action.uiList[0].estimatedTotalCostForYear;
		SparseBitMap8 markers = progression.GetData<SparseBitMap8>(AREA);
		markers.ProcessNotZero((x, y, val, ignore) =>
		{
			bool isOn = val >= 2;
			if (isOn)
			{
                // Each of Ven0 to Ven2 that contains the marked cell is cut.
                for (int i=0; i<=2; i++)
				{
                    Ecosim.SceneData.Data ven = progression.GetData("Ven"+i);
					// Each on marker inside a Ven cuts it again. Two marked cells in Ven1 leave
					// 0.45 × 0.45 of its Snoek: 100 becomes 45 and then 20 after truncation.
					if (ven.Get(x, y)>0)
                    {
						// Truncation runs after each cut, so small counts fall fast; a count of 2
						// becomes 0 in a single cut.
						Snoek[i] = (int)(0.45f * Snoek[i]);
                        ZonneBaars[i] = (int)(0.45f * ZonneBaars[i]);
                    }
				}
            }
        }, null);
	}

	void FinalizeSuccession()
	{
	}

}
