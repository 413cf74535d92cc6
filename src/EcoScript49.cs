/*
 * Reacts to reports of a research or a measure by showing an article and disabling this script's
 * action when the name matches one of two fixed strings and the count is positive.
 * ResearchConducted and MeasureTaken both pass only name and count on to Check, so a research and
 * a measure with the same name behave identically. The constructor and properties bind to the
 * shared progression variables: list fields are captured once, and scalar properties read or write
 * the variables table on every access.
 */
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using System.Collections.Generic;
using Ecosim.EcoScript;
public class EcoScript49 : EcoBase {
    /// <summary>
    /// Holds the same action reference that was passed to the base constructor.
    /// </summary>
    public readonly ScriptAction action;
    /// <summary>
    /// Each list field references the list object stored in progression.variables rather than a
    /// copy. Element changes made through it are therefore visible to every other reader of that
    /// key.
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
    /// Unlike the other lists, this one is cast to a list of bool.
    /// </summary>
    protected readonly List<bool> IsVerontdiept; // IsVerontdiept
    /// <summary>
    /// A stored value of the wrong list type under any key makes its cast throw and the constructor
    /// fails. A null value casts silently and leaves the field null.
    /// </summary>
    public EcoScript49(Scene scene, ScriptAction action) : base(scene, action) {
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
    /// Each get casts the value currently stored under the key, and each set replaces it in the
    /// shared table, so no local copy can go stale. A stored value of a different type than the
    /// cast makes the get throw.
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
    /// The boolean flags share the scalar pattern: nothing is cached between calls.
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
    /// A null stored value casts to a null string, so callers of this get may receive null.
    /// </summary>
    protected string lastMeasure {
        get { return (string)scene.progression.variables["lastMeasure"]; }
        set { scene.progression.variables["lastMeasure"] = value; }
    }
    protected string lastMeasureGroup {
        get { return (string)scene.progression.variables["lastMeasureGroup"]; }
        set { scene.progression.variables["lastMeasureGroup"] = value; }
    }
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
    /// The group argument is not passed on, so two reports with the same name but different groups
    /// produce the same result.
    /// </summary>
    private void ResearchConducted(string name, string group, int count) {
        Check(name, count);
    }
    /// <summary>
    /// Routes to the same Check as a research report, so a matching measure triggers the same
    /// article and action change.
    /// </summary>
    private void MeasureTaken(string name, string group, int count) {
        Check(name, count);
    }
    /// <summary>
    /// Returns early for a zero or negative count. Otherwise, when the name equals either literal
    /// exactly, it shows article 26 and disables the action identified by actionId. For example,
    /// count 2 with "fish traps" triggers it, count 0 with the same name returns early, and "Fish
    /// traps" with count 2 does not match.
    /// </summary>
    private void Check(string name, int count) {
        // A count of zero or below means nothing was carried out, so no name comparison is made at
        // all.
        if (count <= 0) { return; }
        // String == compares ordinally and is case-sensitive. A null name fails both comparisons
        // rather than throwing.
        if (name == "Fuikenvangst en Schepnetvangst" || name == "fish traps") {
            ShowArticle(26);
            // The article is shown before this call, so it appears in the same call that turns the
            // action off.
            EnableAction(actionId, false);
        }
    }
}
