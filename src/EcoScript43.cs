/*
 * Binds a script action to the scene's shared progression variables under fixed keys. The
 * constructor looks up the list-valued entries once and keeps the references, so element changes
 * made through these fields land in the same lists the store holds. Each scalar property instead
 * goes back to the store on every get and set and casts the stored value, so values written
 * elsewhere between calls are seen. The store must already hold every listed key, with a value of
 * the expected type, before the constructor runs.
 */
using System.Collections.Generic;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.SceneData.VariableModification;
using Ecosim.EcoScript;
using Ecosim.UI.InGame;
using Ecosim.Nodegraph;
using TMPro;

/// <summary>
/// The base constructor receives the same scene and action and runs before any field below is
/// assigned.
/// </summary>
public class EcoScript43 : EcoBase
{
	/// <summary>
	/// Kept as a public readonly field so the action this script was built for stays reachable
	/// after construction; it is the same object handed to the base constructor.
	/// </summary>
	public readonly ScriptAction action;

	/// <summary>
	/// Each list is the object stored under the key of the same name, not a copy, because casting a
	/// reference does not clone it. If the store's entry is later replaced with a new list, these
	/// fields still point at the old one.
	/// </summary>
	protected readonly List<int> AdKP, TileCount, ZonneBaars, JuvKP, ZBBorderCap, Snoek, BreedingAreaKP, BreedingAreaZB, JuvKPCatched;
	protected readonly List<bool> IsVerontdiept;

	public EcoScript43(Scene scene, ScriptAction action) : base(scene, action)
	{
		this.action = action;
		// The cast throws InvalidCastException if the entry holds anything other than a List<int>,
		// for example a List<float>, so a wrongly typed entry stops construction here.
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
	/// The getter unboxes the stored object, so it must be exactly an int; a boxed long or float
	/// under this key makes the cast throw. The setter boxes the int back, which keeps later reads
	/// valid.
	/// </summary>
	protected int ZBCarryingCap { get { return (int)scene.progression.variables["ZBCarryingCap"]; } set { scene.progression.variables["ZBCarryingCap"] = value; } }
	protected float JuvKPMort { get { return (float)scene.progression.variables["JuvKPMort"]; } set { scene.progression.variables["JuvKPMort"] = value; } }
	protected float ZBMort { get { return (float)scene.progression.variables["ZBMort"]; } set { scene.progression.variables["ZBMort"] = value; } }
	
	/// <summary>
	/// Float properties follow the same rule: a value saved as an int, say 1 rather than 1f, fails
	/// to unbox here.
	/// </summary>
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
	/// <summary>
	/// Flag properties return whatever bool is stored at the moment of the call, so a flag set
	/// elsewhere is seen on the next read without any refresh.
	/// </summary>
	protected bool GridIsPlaced { get { return (bool)scene.progression.variables["GridIsPlaced"]; } set { scene.progression.variables["GridIsPlaced"] = value; } }
	protected bool PublicInformed { get { return (bool)scene.progression.variables["PublicInformed"]; } set { scene.progression.variables["PublicInformed"] = value; } }
	protected bool PermitObtained { get { return (bool)scene.progression.variables["PermitObtained"]; } set { scene.progression.variables["PermitObtained"] = value; } }
	protected bool OverflowIsPlaced { get { return (bool)scene.progression.variables["OverflowIsPlaced"]; } set { scene.progression.variables["OverflowIsPlaced"] = value; } }
	
	protected float ZBPredateOnZB { get { return (float)scene.progression.variables["ZBPredateOnZB"]; } set { scene.progression.variables["ZBPredateOnZB"] = value; } }
	protected float SnoekPredateOnZB { get { return (float)scene.progression.variables["SnoekPredateOnZB"]; } set { scene.progression.variables["SnoekPredateOnZB"] = value; } }
	protected float SnoekPredateOnSnoek { get { return (float)scene.progression.variables["SnoekPredateOnSnoek"]; } set { scene.progression.variables["SnoekPredateOnSnoek"] = value; } }
	protected int SnoekCarryingCap { get { return (int)scene.progression.variables["SnoekCarryingCap"]; } set { scene.progression.variables["SnoekCarryingCap"] = value; } }
	/// <summary>
	/// String properties use a reference cast, so a stored null comes back as null instead of
	/// throwing.
	/// </summary>
	protected string lastMeasure { get { return (string)scene.progression.variables["lastMeasure"]; } set { scene.progression.variables["lastMeasure"] = value; } }
	protected string lastMeasureGroup { get { return (string)scene.progression.variables["lastMeasureGroup"]; } set { scene.progression.variables["lastMeasureGroup"] = value; } }
	
	protected int lastMeasureCount { get { return (int)scene.progression.variables["lastMeasureCount"];  } set { scene.progression.variables["lastMeasureCount"] = value;  } }
	protected string lastResearch { get { return (string)scene.progression.variables["lastResearch"]; } set { scene.progression.variables["lastResearch"] = value; } }
	protected string lastResearchGroup { get { return (string)scene.progression.variables["lastResearchGroup"]; } set { scene.progression.variables["lastResearchGroup"] = value; } }
	protected int lastResearchCount { get { return (int)scene.progression.variables["lastResearchCount"]; } set { scene.progression.variables["lastResearchCount"] = value; } }

	private void FinalizeSuccession()
	{
		if (string.IsNullOrEmpty(lastMeasure))
		{
		}
	}
}
