/*
 * Binds a scripted scene action to the scene's shared progression variable store, so script logic
 * can read and write simulation state through typed members. The constructor keeps references to
 * the list-valued entries, while each scalar entry is a property that looks up the store on every
 * get and set, so writes land in progression at once and other readers see them.
 * FinalizeSuccession ends the game once the budget is spent. Every key read in the constructor
 * must hold a value of the matching list type, or the cast there throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.EcoScript;

public class EcoScript50 : EcoBase
{

	/// <summary>
	/// Keeps the action passed to the constructor; being readonly, it can only be assigned there.
	/// </summary>
	public readonly ScriptAction action;

	public EcoScript50 (Scene scene, ScriptAction action) : base(scene, action)
	{
		this.action = action;
		// A cast to a list type does not copy the list, so each field refers to the same list
		// object stored in progression. Changing an element through the field changes progression
		// state directly.
		this.AdKP = (System.Collections.Generic.List<System.Int32>) this.scene.progression.variables ["AdKP"];
		this.TileCount = (System.Collections.Generic.List<System.Int32>) this.scene.progression.variables ["TileCount"];
		this.ZonneBaars = (System.Collections.Generic.List<System.Int32>) this.scene.progression.variables ["ZonneBaars"];
		this.JuvKP = (System.Collections.Generic.List<System.Int32>) this.scene.progression.variables ["JuvKP"];
		this.ZBBorderCap = (System.Collections.Generic.List<System.Int32>) this.scene.progression.variables ["ZBBorderCap"];
		this.Snoek = (System.Collections.Generic.List<System.Int32>) this.scene.progression.variables ["Snoek"];
		this.BreedingAreaKP = (System.Collections.Generic.List<System.Int32>) this.scene.progression.variables ["BreedingAreaKP"];
		this.BreedingAreaZB = (System.Collections.Generic.List<System.Int32>) this.scene.progression.variables ["BreedingAreaZB"];
		this.JuvKPCatched = (System.Collections.Generic.List<System.Int32>) this.scene.progression.variables ["JuvKPCatched"];
		// This entry must be a List<bool>, unlike the int lists above; a List<int> stored under
		// this key would make the cast throw.
		this.IsVerontdiept = (System.Collections.Generic.List<System.Boolean>) this.scene.progression.variables ["IsVerontdiept"];
	}

	/// <summary>
	/// Value types come back boxed from the store, so the unboxing cast must match the stored type
	/// exactly. For example, if 3 is stored as an int under a float key, the getter throws
	/// InvalidCastException rather than returning 3.0. Each setter boxes the new value and replaces
	/// the entry.
	/// </summary>
	protected int ZBCarryingCap { get { return (int)  this.scene.progression.variables ["ZBCarryingCap"]; } set { this.scene.progression.variables["ZBCarryingCap"] = value; } }
	protected float JuvKPMort { get { return (float)  this.scene.progression.variables ["JuvKPMort"]; } set { this.scene.progression.variables["JuvKPMort"] = value; } }
	protected float ZBMort { get { return (float)  this.scene.progression.variables ["ZBMort"]; } set { this.scene.progression.variables["ZBMort"] = value; } }
	protected float DispersionVen0To1 { get { return (float)  this.scene.progression.variables ["DispersionVen0To1"]; } set { this.scene.progression.variables["DispersionVen0To1"] = value; } }
	protected float DispersionVen1To0 { get { return (float)  this.scene.progression.variables ["DispersionVen1To0"]; } set { this.scene.progression.variables["DispersionVen1To0"] = value; } }
	/// <summary>
	/// JuvKPBorderCap is a single int, while ZBBorderCap is a list of ints and SnoekBorderCap a
	/// float. Values written to the store under these keys must use the same types.
	/// </summary>
	protected int JuvKPBorderCap { get { return (int)  this.scene.progression.variables ["JuvKPBorderCap"]; } set { this.scene.progression.variables["JuvKPBorderCap"] = value; } }
	protected int JuvKPCarryingCap { get { return (int)  this.scene.progression.variables ["JuvKPCarryingCap"]; } set { this.scene.progression.variables["JuvKPCarryingCap"] = value; } }
	protected float KPBirthRate { get { return (float)  this.scene.progression.variables ["KPBirthRate"]; } set { this.scene.progression.variables["KPBirthRate"] = value; } }
	protected float ZBPredate { get { return (float)  this.scene.progression.variables ["ZBPredate"]; } set { this.scene.progression.variables["ZBPredate"] = value; } }
	protected float ZBBirthRate { get { return (float)  this.scene.progression.variables ["ZBBirthRate"]; } set { this.scene.progression.variables["ZBBirthRate"] = value; } }
	protected float AdKPMort { get { return (float)  this.scene.progression.variables ["AdKPMort"]; } set { this.scene.progression.variables["AdKPMort"] = value; } }
	protected float JuvToAdRate { get { return (float)  this.scene.progression.variables ["JuvToAdRate"]; } set { this.scene.progression.variables["JuvToAdRate"] = value; } }
	protected float SnoekBirthRate { get { return (float)  this.scene.progression.variables ["SnoekBirthRate"]; } set { this.scene.progression.variables["SnoekBirthRate"] = value; } }
	protected float SnoekBorderCap { get { return (float)  this.scene.progression.variables ["SnoekBorderCap"]; } set { this.scene.progression.variables["SnoekBorderCap"] = value; } }
	protected float SnoekMort { get { return (float)  this.scene.progression.variables ["SnoekMort"]; } set { this.scene.progression.variables["SnoekMort"] = value; } }
	protected float ZBPredateOnSnoek { get { return (float)  this.scene.progression.variables ["ZBPredateOnSnoek"]; } set { this.scene.progression.variables["ZBPredateOnSnoek"] = value; } }
	protected bool GridIsPlaced { get { return (bool)  this.scene.progression.variables ["GridIsPlaced"]; } set { this.scene.progression.variables["GridIsPlaced"] = value; } }
	protected bool PublicInformed { get { return (bool)  this.scene.progression.variables ["PublicInformed"]; } set { this.scene.progression.variables["PublicInformed"] = value; } }
	protected bool PermitObtained { get { return (bool)  this.scene.progression.variables ["PermitObtained"]; } set { this.scene.progression.variables["PermitObtained"] = value; } }
	protected bool OverflowIsPlaced { get { return (bool)  this.scene.progression.variables ["OverflowIsPlaced"]; } set { this.scene.progression.variables["OverflowIsPlaced"] = value; } }
	protected float ZBPredateOnZB { get { return (float)  this.scene.progression.variables ["ZBPredateOnZB"]; } set { this.scene.progression.variables["ZBPredateOnZB"] = value; } }
	protected float SnoekPredateOnZB { get { return (float)  this.scene.progression.variables ["SnoekPredateOnZB"]; } set { this.scene.progression.variables["SnoekPredateOnZB"] = value; } }
	protected float SnoekPredateOnSnoek { get { return (float)  this.scene.progression.variables ["SnoekPredateOnSnoek"]; } set { this.scene.progression.variables["SnoekPredateOnSnoek"] = value; } }
	protected int SnoekCarryingCap { get { return (int)  this.scene.progression.variables ["SnoekCarryingCap"]; } set { this.scene.progression.variables["SnoekCarryingCap"] = value; } }
	/// <summary>
	/// The string properties use a reference cast, so an entry that holds null is returned as null
	/// without an exception.
	/// </summary>
	protected string lastMeasure { get { return (string)  this.scene.progression.variables ["lastMeasure"]; } set { this.scene.progression.variables["lastMeasure"] = value; } }
	protected string lastMeasureGroup { get { return (string)  this.scene.progression.variables ["lastMeasureGroup"]; } set { this.scene.progression.variables["lastMeasureGroup"] = value; } }
	protected int lastMeasureCount { get { return (int)  this.scene.progression.variables ["lastMeasureCount"]; } set { this.scene.progression.variables["lastMeasureCount"] = value; } }
	protected string lastResearch { get { return (string)  this.scene.progression.variables ["lastResearch"]; } set { this.scene.progression.variables["lastResearch"] = value; } }
	protected string lastResearchGroup { get { return (string)  this.scene.progression.variables ["lastResearchGroup"]; } set { this.scene.progression.variables["lastResearchGroup"] = value; } }
	protected int lastResearchCount { get { return (int)  this.scene.progression.variables ["lastResearchCount"]; } set { this.scene.progression.variables["lastResearchCount"] = value; } }
	/// <summary>
	/// Readonly fixes only which list each field refers to; the elements can still be changed. If
	/// progression later stores a different list under the same key, these fields still refer to
	/// the list that was read in the constructor.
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
	/// Checks the remaining budget and, when it is used up, shows an end article, blocks further
	/// player measures and research, and marks the game as ended.
	/// </summary>
	private void FinalizeSuccession()
	{
		// Zero counts as exhausted: a budget of 0 or -50 ends the game, while a budget of 1 lets
		// play go on.
		if (this.progression.budget <= 0) {
			ShowArticle (22);
			allowMeasures = false;
			allowResearch = false;
			// The ended flag is set on progression, so it is stored with the rest of the
			// progression state rather than only in this object.
			this.progression.gameEnded = true;
		}
	}

}
