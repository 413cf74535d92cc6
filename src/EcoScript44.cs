/*
 * Binds a scripted scene action to the shared progression variables and ends the game once the
 * simulated year reaches a fixed cutoff. The constructor captures ten list references from the
 * variables table a single time. Every scalar property instead reads or writes that table on each
 * access, so a value set here is seen by anything else using the same key. FinalizeSuccession
 * holds the only logic: it marks the progression as ended and enables the action identified by
 * actionId.
 */
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using System.Collections.Generic;
using Ecosim.EcoScript;
public class EcoScript44 : EcoBase {
    /// <summary>
    /// Holds the same action reference that was passed to the base constructor.
    /// </summary>
    public readonly ScriptAction action;
    /// <summary>
    /// Each list field holds the very list object stored in progression.variables, since a
    /// reference cast does not copy. Changing elements through a field therefore changes the shared
    /// state directly. If another script later replaces the list under the key, this field keeps
    /// pointing at the old one.
    /// </summary>
    protected readonly List<int> AdKP; // AdKP
    protected readonly List<int> TileCount; // TileCount
    protected readonly List<int> ZonneBaars; // ZonneBaars
    protected readonly List<int> JuvKP; // JuvKP
    protected readonly List<int> ZBBorderCap; // ZBBorderCap
    protected readonly List<int> Snoek; // Snoek
    protected readonly List<int> BreedingAreaKP; // BreedingAreaKP
    protected readonly List<int> BreedingAreaZB; // BreedingAreaZB
    protected readonly List<int> JuvKPCatched; // JuvKPCatched
    /// <summary>
    /// Unlike the other list fields, this one is cast to a list of bool, so the stored value under
    /// its key must be that type.
    /// </summary>
    protected readonly List<bool> IsVerontdiept; // IsVerontdiept
    /// <summary>
    /// A value of another list type under any of these keys makes its cast throw, and the
    /// constructor fails. A null value casts without error and leaves the field null.
    /// </summary>
    public EcoScript44(Scene scene, ScriptAction action) : base(scene, action) {
        this.action = action;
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
    /// <summary>
    /// Not cached. Each get casts whatever value is currently under the key, and each set
    /// overwrites it. A later get, here or in another script reading the same key, sees the new
    /// value. A stored value of a different type than the cast makes the get throw.
    /// </summary>
    protected int ZBCarryingCap {
        get { return (int)scene.progression.variables["ZBCarryingCap"]; }
        set { scene.progression.variables["ZBCarryingCap"] = value; }
    }
    protected float JuvKPMort {
        get { return (float)scene.progression.variables["JuvKPMort"]; }
        set { scene.progression.variables["JuvKPMort"] = value; }
    }
    protected float ZBMort {
        get { return (float)scene.progression.variables["ZBMort"]; }
        set { scene.progression.variables["ZBMort"] = value; }
    }
    /// <summary>
    /// The two dispersion directions live under separate keys, so writing one never changes the
    /// other.
    /// </summary>
    protected float DispersionVen0To1 {
        get { return (float)scene.progression.variables["DispersionVen0To1"]; }
        set { scene.progression.variables["DispersionVen0To1"] = value; }
    }
    protected float DispersionVen1To0 {
        get { return (float)scene.progression.variables["DispersionVen1To0"]; }
        set { scene.progression.variables["DispersionVen1To0"] = value; }
    }
    protected int JuvKPBorderCap {
        get { return (int)scene.progression.variables["JuvKPBorderCap"]; }
        set { scene.progression.variables["JuvKPBorderCap"] = value; }
    }
    protected int JuvKPCarryingCap {
        get { return (int)scene.progression.variables["JuvKPCarryingCap"]; }
        set { scene.progression.variables["JuvKPCarryingCap"] = value; }
    }
    protected float KPBirthRate {
        get { return (float)scene.progression.variables["KPBirthRate"]; }
        set { scene.progression.variables["KPBirthRate"] = value; }
    }
    protected float ZBPredate {
        get { return (float)scene.progression.variables["ZBPredate"]; }
        set { scene.progression.variables["ZBPredate"] = value; }
    }
    protected float ZBBirthRate {
        get { return (float)scene.progression.variables["ZBBirthRate"]; }
        set { scene.progression.variables["ZBBirthRate"] = value; }
    }
    protected float AdKPMort {
        get { return (float)scene.progression.variables["AdKPMort"]; }
        set { scene.progression.variables["AdKPMort"] = value; }
    }
    protected float JuvToAdRate {
        get { return (float)scene.progression.variables["JuvToAdRate"]; }
        set { scene.progression.variables["JuvToAdRate"] = value; }
    }
    protected float SnoekBirthRate {
        get { return (float)scene.progression.variables["SnoekBirthRate"]; }
        set { scene.progression.variables["SnoekBirthRate"] = value; }
    }
    protected float SnoekBorderCap {
        get { return (float)scene.progression.variables["SnoekBorderCap"]; }
        set { scene.progression.variables["SnoekBorderCap"] = value; }
    }
    protected float SnoekMort {
        get { return (float)scene.progression.variables["SnoekMort"]; }
        set { scene.progression.variables["SnoekMort"] = value; }
    }
    protected float ZBPredateOnSnoek {
        get { return (float)scene.progression.variables["ZBPredateOnSnoek"]; }
        set { scene.progression.variables["ZBPredateOnSnoek"] = value; }
    }
    /// <summary>
    /// The boolean flags follow the same pattern: each get casts the current stored value and each
    /// set overwrites it, with no local copy kept.
    /// </summary>
    protected bool GridIsPlaced {
        get { return (bool)scene.progression.variables["GridIsPlaced"]; }
        set { scene.progression.variables["GridIsPlaced"] = value; }
    }
    protected bool PublicInformed {
        get { return (bool)scene.progression.variables["PublicInformed"]; }
        set { scene.progression.variables["PublicInformed"] = value; }
    }
    protected bool PermitObtained {
        get { return (bool)scene.progression.variables["PermitObtained"]; }
        set { scene.progression.variables["PermitObtained"] = value; }
    }
    protected bool OverflowIsPlaced {
        get { return (bool)scene.progression.variables["OverflowIsPlaced"]; }
        set { scene.progression.variables["OverflowIsPlaced"] = value; }
    }
    protected float ZBPredateOnZB {
        get { return (float)scene.progression.variables["ZBPredateOnZB"]; }
        set { scene.progression.variables["ZBPredateOnZB"] = value; }
    }
    protected float SnoekPredateOnZB {
        get { return (float)scene.progression.variables["SnoekPredateOnZB"]; }
        set { scene.progression.variables["SnoekPredateOnZB"] = value; }
    }
    protected float SnoekPredateOnSnoek {
        get { return (float)scene.progression.variables["SnoekPredateOnSnoek"]; }
        set { scene.progression.variables["SnoekPredateOnSnoek"] = value; }
    }
    protected int SnoekCarryingCap {
        get { return (int)scene.progression.variables["SnoekCarryingCap"]; }
        set { scene.progression.variables["SnoekCarryingCap"] = value; }
    }
    /// <summary>
    /// Casting a null stored value to string yields null rather than throwing, so a get can return
    /// null here.
    /// </summary>
    protected string lastMeasure {
        get { return (string)scene.progression.variables["lastMeasure"]; }
        set { scene.progression.variables["lastMeasure"] = value; }
    }
    protected string lastMeasureGroup {
        get { return (string)scene.progression.variables["lastMeasureGroup"]; }
        set { scene.progression.variables["lastMeasureGroup"] = value; }
    }
    /// <summary>
    /// Paired with lastMeasure and lastMeasureGroup, but stored under its own key. Setting one of
    /// the three does not update the others.
    /// </summary>
    protected int lastMeasureCount {
        get { return (int)scene.progression.variables["lastMeasureCount"]; }
        set { scene.progression.variables["lastMeasureCount"] = value; }
    }
    protected string lastResearch {
        get { return (string)scene.progression.variables["lastResearch"]; }
        set { scene.progression.variables["lastResearch"] = value; }
    }
    protected string lastResearchGroup {
        get { return (string)scene.progression.variables["lastResearchGroup"]; }
        set { scene.progression.variables["lastResearchGroup"] = value; }
    }
    protected int lastResearchCount {
        get { return (int)scene.progression.variables["lastResearchCount"]; }
        set { scene.progression.variables["lastResearchCount"] = value; }
    }
    /// <summary>
    /// Before the cutoff year it changes nothing. At or after the cutoff it sets gameEnded on the
    /// progression and enables the action identified by actionId. Repeated calls past the cutoff
    /// write the same values again.
    /// </summary>
    private void FinalizeSuccession() {
        // Using >= rather than == means the check triggers at the cutoff or any year after it. For
        // example, the cutoff year itself triggers, while the year just before it does not.
        if (year >= 2025) {
            progression.gameEnded = true;
            EnableAction(actionId, true);
        }
    }
}
