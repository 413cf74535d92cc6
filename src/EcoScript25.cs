/*
 * Lets the player switch cells of the "overflowarea" map layer between the values 1 and 2, prices
 * those switches, and turns the result into a building once a year. On selection, ActionSelected
 * copies the layer and the current estimate and places markers whose clicks go to HandleClick.
 * HandleClick flips a cell and changes the estimate only for cells that were 1 in that copy. On
 * cancel, ActionDeselected restores the copy; on confirm, the edits stand. DoSuccession deducts
 * the estimate from the budget and sets the mapped building and the shared OverflowIsPlaced
 * variable from each cell's value.
 */
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim;
using System.Collections.Generic;
using System;

public class EcoScript25 : Ecosim.EcoScript.EcoBase
{
	/// <summary>
	/// Layer name shared by the marker, click, undo and succession code below.
	/// </summary>
	protected const string AREA= "overflowarea";
	
	/// <summary>
	/// uiList[0] of this action gives the cost per switched cell and keeps the estimated total for
	/// the year.
	/// </summary>
	public readonly MarkerAction action;
	
	
	/// <summary>
	/// Each field references the list object held in progression.variables under the same key. No
	/// copy is made, so edits here reach the progression for as long as that entry is not replaced.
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
    /// These properties go straight to progression.variables on each get or set, sharing keys with
    /// EcoScript14. Each getter casts the stored value, which must therefore be of that exact type.
    /// </summary>
    protected int ZBCarryingCap {
        get { return (int)progression.variables["ZBCarryingCap"]; }
        set { progression.variables["ZBCarryingCap"] = value; }
    }
    
    protected float JuvKPMort {
        get { return (float)progression.variables["JuvKPMort"]; }
        set { progression.variables["JuvKPMort"] = value; }
    }
    
    protected float ZBMort {
        get { return (float)progression.variables["ZBMort"]; }
        set { progression.variables["ZBMort"] = value; }
    }
    
    protected float DispersionVen0To1 {
        get { return (float)progression.variables["DispersionVen0To1"]; }
        set { progression.variables["DispersionVen0To1"] = value; }
    }
    
    protected float DispersionVen1To0 {
        get { return (float)progression.variables["DispersionVen1To0"]; }
        set { progression.variables["DispersionVen1To0"] = value; }
    }
    
    protected int JuvKPBorderCap {
        get { return (int)progression.variables["JuvKPBorderCap"]; }
        set { progression.variables["JuvKPBorderCap"] = value; }
    }
    
    protected int JuvKPCarryingCap {
        get { return (int)progression.variables["JuvKPCarryingCap"]; }
        set { progression.variables["JuvKPCarryingCap"] = value; }
    }
    
    protected float KPBirthRate {
        get { return (float)progression.variables["KPBirthRate"]; }
        set { progression.variables["KPBirthRate"] = value; }
    }
    
    protected float ZBPredate {
        get { return (float)progression.variables["ZBPredate"]; }
        set { progression.variables["ZBPredate"] = value; }
    }
    
    protected float ZBBirthRate {
        get { return (float)progression.variables["ZBBirthRate"]; }
        set { progression.variables["ZBBirthRate"] = value; }
    }
    
    protected float AdKPMort {
        get { return (float)progression.variables["AdKPMort"]; }
        set { progression.variables["AdKPMort"] = value; }
    }
    
    protected float JuvToAdRate {
        get { return (float)progression.variables["JuvToAdRate"]; }
        set { progression.variables["JuvToAdRate"] = value; }
    }
    
    protected float SnoekBirthRate {
        get { return (float)progression.variables["SnoekBirthRate"]; }
        set { progression.variables["SnoekBirthRate"] = value; }
    }
    
    protected float SnoekBorderCap {
        get { return (float)progression.variables["SnoekBorderCap"]; }
        set { progression.variables["SnoekBorderCap"] = value; }
    }
    
    protected float SnoekMort {
        get { return (float)progression.variables["SnoekMort"]; }
        set { progression.variables["SnoekMort"] = value; }
    }
    
    protected float ZBPredateOnSnoek {
        get { return (float)progression.variables["ZBPredateOnSnoek"]; }
        set { progression.variables["ZBPredateOnSnoek"] = value; }
    }
    
    protected bool GridIsPlaced {
        get { return (bool)progression.variables["GridIsPlaced"]; }
        set { progression.variables["GridIsPlaced"] = value; }
    }
    
    protected bool PublicInformed {
        get { return (bool)progression.variables["PublicInformed"]; }
        set { progression.variables["PublicInformed"] = value; }
    }
    
    protected bool PermitObtained {
        get { return (bool)progression.variables["PermitObtained"]; }
        set { progression.variables["PermitObtained"] = value; }
    }

    /// <summary>
    /// Written by DoSuccession from the cell at (104, 132).
    /// </summary>
    protected bool OverflowIsPlaced {
        get { return (bool)progression.variables["OverflowIsPlaced"]; }
        set { progression.variables["OverflowIsPlaced"] = value; }
    }
    
    protected float ZBPredateOnZB {
        get { return (float)progression.variables["ZBPredateOnZB"]; }
        set { progression.variables["ZBPredateOnZB"] = value; }
    }
    
    protected float SnoekPredateOnZB {
        get { return (float)progression.variables["SnoekPredateOnZB"]; }
        set { progression.variables["SnoekPredateOnZB"] = value; }
    }
    
    protected float SnoekPredateOnSnoek {
        get { return (float)progression.variables["SnoekPredateOnSnoek"]; }
        set { progression.variables["SnoekPredateOnSnoek"] = value; }
    }
    
    protected int SnoekCarryingCap {
        get { return (int)progression.variables["SnoekCarryingCap"]; }
        set { progression.variables["SnoekCarryingCap"] = value; }
    }
    
    protected string lastMeasure {
        get { return (string)progression.variables["lastMeasure"]; }
        set { progression.variables["lastMeasure"] = value; }
    }
    
    protected string lastMeasureGroup {
        get { return (string)progression.variables["lastMeasureGroup"]; }
        set { progression.variables["lastMeasureGroup"] = value; }
    }
    
    protected int lastMeasureCount {
        get { return (int)progression.variables["lastMeasureCount"]; }
        set { progression.variables["lastMeasureCount"] = value; }
    }
    
    protected string lastResearch {
        get { return (string)progression.variables["lastResearch"]; }
        set { progression.variables["lastResearch"] = value; }
    }
    
    protected string lastResearchGroup {
        get { return (string)progression.variables["lastResearchGroup"]; }
        set { progression.variables["lastResearchGroup"] = value; }
    }
    
    protected int lastResearchCount {
        get { return (int)progression.variables["lastResearchCount"]; }
        set { progression.variables["lastResearchCount"] = value; }
    }

	
	/// <summary>
	/// The lists are looked up once here; later reads go through the fields, not the dictionary.
	/// </summary>
	public EcoScript25 (Scene scene, MarkerAction action) : base (scene, action) {
		this.action= action;
		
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
	
	private void LoadProgress (bool initScene)
	{
	}

    private void HandleClick (Coordinate c)
    {
        // Cells holding anything other than 1 or 2 are ignored and change neither the layer nor
        // the cost.
        Data overflows= progression.GetData (AREA);
        int currentOverflow = overflows.Get(c);
		if (currentOverflow == 1) {
			overflows.Set(c, 2);
			// LOOK OUT: backup only gets valid info in ActionSelected
			if (backup.Get (c) == 1) {
				action.uiList [0].estimatedTotalCostForYear += action.uiList [0].cost;
			}
		} else if(currentOverflow == 2){
			overflows.Set(c, 1);
			// LOOK OUT: backup only gets valid info in ActionSelected
			if (backup.Get (c) == 1) {
				action.uiList [0].estimatedTotalCostForYear -= action.uiList [0].cost;
			}
		}
    }

    /// <summary>
    /// Copy of the layer taken in ActionSelected and cleared in ActionDeselected; HandleClick
    /// compares against it, so it must exist while markers are active.
    /// </summary>
    private SparseBitMap8 backup;
    /// <summary>
    /// Pre-selection estimate, restored on cancel.
    /// </summary>
    private long  backupEstimate;

    // SHOW ACTION input
    private void ActionSelected(UserInteraction ui)
	{
        // provide undo functionality

        backup = new SparseBitMap8(scene);
        // Filling a new SparseBitMap8 keeps the snapshot apart from the live layer that clicks
        // modify.
        backup.CopyFrom(progression.GetData<SparseBitMap8>(AREA));
        backupEstimate= action.uiList[0].estimatedTotalCostForYear;

        {
			// mark
			AddGameMarkers (AREA, new string[]{"overflowmarkeroff","overflowmarkeron"}, HandleClick);
		}
    }
    
    // HIDE ACTION input
    private void ActionDeselected(UserInteraction ui, bool cancel)
	{
        // Markers go away on both confirm and cancel.
        RemoveGameMarkers(AREA);

        // undo
        if (cancel)
        {
			// Cancelling resets the estimate and copies the snapshot back over the layer,
			// discarding all clicks since selection; confirming keeps them for DoSuccession.
			action.uiList [0].estimatedTotalCostForYear= backupEstimate;
            backup.CopyTo(progression.GetData<SparseBitMap8>(AREA));
		}
		// The snapshot is dropped either way; ActionSelected creates a new one next time.
		backup = null;
    }
	
	private void PrepareSuccession()
	{
	}
    
	/// <summary>
	/// Only (104, 132) maps to a building; any other coordinate logs an error and returns -1 so
	/// DoSuccession leaves it alone.
	/// </summary>
	private int GetCoordinateToBuildingNr(int x, int y)
	{
		if( x == 104 && y == 132 )
		{
			return 141; // test Building "Overflowwall"
		}
		else
		{
			LogError ("No building defined at " + x + ", " + y);
			return -1; // not good coordinates for applying actions
		}
	}

	private void DoSuccession()
	{
		// The year's estimate is taken from the budget in one step and then zeroed. With an
		// estimate of 300 and a budget of 1000, the budget drops to 700 and the estimate to 0.
		long totalCost = action.uiList [0].estimatedTotalCostForYear;
        budget -= totalCost;
        action.uiList[0].estimatedTotalCostForYear= 0;

        SparseBitMap8 fields = progression.GetData<SparseBitMap8> (AREA);

		// For the mapped cell, value 2 enables its building and sets OverflowIsPlaced, while any
		// other value disables the building and clears the flag. Unmapped cells change neither the
		// building nor the flag.
		fields.ProcessNotZero(
	        delegate(int x, int y, int val, object ignore){
                int buildingNr = GetCoordinateToBuildingNr (x, y);
				if (buildingNr >= 0) {
					if (val == 2) {
						EnableBuilding (buildingNr, true);
						OverflowIsPlaced = true;
					} else {
						EnableBuilding (buildingNr, false);
						OverflowIsPlaced = false;
					}
				}
				
	        }, null);
	}
	
	private void FinalizeSuccession()
	{
	}

}
