/*
 * Binds a script action to the scene's shared progression variables and gates measures and
 * research on the budget. The constructor caches the list-valued entries by reference, while
 * scalar properties read and write the store on every access. FinalizeSuccession reads
 * progression.budget and sets allowMeasures and allowResearch together: both off, with article 22
 * shown, when the budget is zero or below, and both on otherwise. Because both branches assign,
 * each call reflects only the current budget and not earlier calls.
 */
using System.Collections.Generic;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.SceneData.VariableModification;
using Ecosim.EcoScript;
using Ecosim.UI.InGame;
using Ecosim.Nodegraph;
using TMPro;

public class EcoScript48 : EcoBase
{
	public readonly ScriptAction action;

	/// <summary>
	/// These fields alias the store's own lists, so writing AdKP[i] here changes the value every
	/// other holder of that list sees. Replacing the store's entry later would leave these fields
	/// on the old list.
	/// </summary>
	protected readonly List<int> AdKP, TileCount, ZonneBaars, JuvKP, ZBBorderCap, Snoek, BreedingAreaKP, BreedingAreaZB, JuvKPCatched;
	protected readonly List<bool> IsVerontdiept;

	/// <summary>
	/// Runs after the base constructor has received the same scene and action. Each lookup below
	/// must find its key holding a value of the cast type, or construction fails with a cast error.
	/// </summary>
	public EcoScript48(Scene scene, ScriptAction action) : base(scene, action)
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
	/// Each get unboxes the current stored value and each set boxes a new one, so the stored type
	/// must match exactly: an int property fails on a stored float, and the reverse.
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
	/// <summary>
	/// SnoekBorderCap is read as a float, unlike the int caps around it, so its entry has to be
	/// stored as a float.
	/// </summary>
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
	
	protected int lastMeasureCount { get { return (int)scene.progression.variables["lastMeasureCount"];  } set { scene.progression.variables["lastMeasureCount"] = value;  } }
	protected string lastResearch { get { return (string)scene.progression.variables["lastResearch"]; } set { scene.progression.variables["lastResearch"] = value; } }
	protected string lastResearchGroup { get { return (string)scene.progression.variables["lastResearchGroup"]; } set { scene.progression.variables["lastResearchGroup"] = value; } }
	protected int lastResearchCount { get { return (int)scene.progression.variables["lastResearchCount"]; } set { scene.progression.variables["lastResearchCount"] = value; } }

	/// <summary>
	/// Switches measures and research off or on as a pair. With a budget of 0 or -50 the first
	/// branch runs and both flags become false. With a budget of 1 or more both become true, so the
	/// block lifts on the next call once the budget is above zero.
	/// </summary>
	private void FinalizeSuccession()
	{
		// The comparison includes zero, so a budget spent down to exactly 0 already counts as
		// exhausted.
		if (progression.budget <= 0)
		{
			// ShowArticle is called on every run that finds the budget at or below zero, before
			// the flags change.
			ShowArticle(22);
			allowMeasures = false;
			allowResearch = false;
		}
		else
		{
			// Set back to true so that a block from an earlier call does not outlast a budget that
			// has become positive again.
			allowMeasures = true;
			allowResearch = true;
		};
	}
}
