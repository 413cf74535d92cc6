/*
 * Gives a cheat-triggered script typed access to the scene's shared progression variables, and
 * supplies handlers that turn the in-game variable display on or off and cancel an open
 * questionnaire. The list-valued variables are read once in the constructor and held in readonly
 * fields. Every scalar property instead reads or writes its own key in scene.progression.variables
 * on each access, so it always reflects the current stored value. ProcessCheat1 switches the
 * variable display on, and LoadProgress switches it off again when given initScene true. Both call
 * GameControl.InterfaceChanged after the flag has been set.
 */
using System.Collections.Generic;
using Ecosim.SceneData.Action;
using UnityEngine;

public class EcoScript31 : Ecosim.EcoScript.EcoBase
{
    /// <summary>
    /// The cheats action received by the constructor, which also passes it to the base class;
    /// readonly, so the reference cannot be replaced after construction.
    /// </summary>
    public readonly CheatsAction action;

    #region globals
    /// <summary>
    /// Only the reference is readonly: items can still be added, removed or changed through this
    /// list, and it stays the object that was fetched under the key "AdKP" when the script was
    /// built.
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
    /// <summary>
    /// The one boolean series, loaded the same way as the integer lists above.
    /// </summary>
    protected readonly List<bool> IsVerontdiept;

    /// <summary>
    /// Each scalar property below passes straight through to scene.progression.variables under its
    /// own name, with nothing cached. A get right after another script's set therefore returns the
    /// new value. The getter casts the stored entry, so the entry must hold a value of the
    /// property's type, here an int.
    /// </summary>
    protected int ZBCarryingCap
    {
        get => (int)scene.progression.variables["ZBCarryingCap"];
        set => scene.progression.variables["ZBCarryingCap"] = value;
    }

    protected float JuvKPMort
    {
        get => (float)scene.progression.variables["JuvKPMort"];
        set => scene.progression.variables["JuvKPMort"] = value;
    }

    protected float ZBMort
    {
        get => (float)scene.progression.variables["ZBMort"];
        set => scene.progression.variables["ZBMort"] = value;
    }

    protected float DispersionVen0To1
    {
        get => (float)scene.progression.variables["DispersionVen0To1"];
        set => scene.progression.variables["DispersionVen0To1"] = value;
    }

    protected float DispersionVen1To0
    {
        get => (float)scene.progression.variables["DispersionVen1To0"];
        set => scene.progression.variables["DispersionVen1To0"] = value;
    }

    protected int JuvKPBorderCap
    {
        get => (int)scene.progression.variables["JuvKPBorderCap"];
        set => scene.progression.variables["JuvKPBorderCap"] = value;
    }

    protected int JuvKPCarryingCap
    {
        get => (int)scene.progression.variables["JuvKPCarryingCap"];
        set => scene.progression.variables["JuvKPCarryingCap"] = value;
    }

    protected float KPBirthRate
    {
        get => (float)scene.progression.variables["KPBirthRate"];
        set => scene.progression.variables["KPBirthRate"] = value;
    }

    protected float ZBPredate
    {
        get => (float)scene.progression.variables["ZBPredate"];
        set => scene.progression.variables["ZBPredate"] = value;
    }

    protected float ZBBirthRate
    {
        get => (float)scene.progression.variables["ZBBirthRate"];
        set => scene.progression.variables["ZBBirthRate"] = value;
    }

    protected float AdKPMort
    {
        get => (float)scene.progression.variables["AdKPMort"];
        set => scene.progression.variables["AdKPMort"] = value;
    }

    protected float JuvToAdRate
    {
        get => (float)scene.progression.variables["JuvToAdRate"];
        set => scene.progression.variables["JuvToAdRate"] = value;
    }

    protected float SnoekBirthRate
    {
        get => (float)scene.progression.variables["SnoekBirthRate"];
        set => scene.progression.variables["SnoekBirthRate"] = value;
    }

    /// <summary>
    /// Unlike JuvKPBorderCap and SnoekCarryingCap, this cap is read and written as a float, so its
    /// stored entry must hold a float.
    /// </summary>
    protected float SnoekBorderCap
    {
        get => (float)scene.progression.variables["SnoekBorderCap"];
        set => scene.progression.variables["SnoekBorderCap"] = value;
    }

    protected float SnoekMort
    {
        get => (float)scene.progression.variables["SnoekMort"];
        set => scene.progression.variables["SnoekMort"] = value;
    }

    protected float ZBPredateOnSnoek
    {
        get => (float)scene.progression.variables["ZBPredateOnSnoek"];
        set => scene.progression.variables["ZBPredateOnSnoek"] = value;
    }

    /// <summary>
    /// The boolean flags work like the numbers: any script that sets one is seen at once by every
    /// script reading the same key.
    /// </summary>
    protected bool GridIsPlaced
    {
        get => (bool)scene.progression.variables["GridIsPlaced"];
        set => scene.progression.variables["GridIsPlaced"] = value;
    }

    protected bool PublicInformed
    {
        get => (bool)scene.progression.variables["PublicInformed"];
        set => scene.progression.variables["PublicInformed"] = value;
    }

    protected bool PermitObtained
    {
        get => (bool)scene.progression.variables["PermitObtained"];
        set => scene.progression.variables["PermitObtained"] = value;
    }

    protected bool OverflowIsPlaced
    {
        get => (bool)scene.progression.variables["OverflowIsPlaced"];
        set => scene.progression.variables["OverflowIsPlaced"] = value;
    }

    protected float ZBPredateOnZB
    {
        get => (float)scene.progression.variables["ZBPredateOnZB"];
        set => scene.progression.variables["ZBPredateOnZB"] = value;
    }

    protected float SnoekPredateOnZB
    {
        get => (float)scene.progression.variables["SnoekPredateOnZB"];
        set => scene.progression.variables["SnoekPredateOnZB"] = value;
    }

    protected float SnoekPredateOnSnoek
    {
        get => (float)scene.progression.variables["SnoekPredateOnSnoek"];
        set => scene.progression.variables["SnoekPredateOnSnoek"] = value;
    }

    protected int SnoekCarryingCap
    {
        get => (int)scene.progression.variables["SnoekCarryingCap"];
        set => scene.progression.variables["SnoekCarryingCap"] = value;
    }

    /// <summary>
    /// The measure and research values come in sets of three: a name, a group and an integer count.
    /// Each is stored under its own key and is read and written independently of the other two.
    /// </summary>
    protected string lastMeasure
    {
        get => (string)scene.progression.variables["lastMeasure"];
        set => scene.progression.variables["lastMeasure"] = value;
    }

    protected string lastMeasureGroup
    {
        get => (string)scene.progression.variables["lastMeasureGroup"];
        set => scene.progression.variables["lastMeasureGroup"] = value;
    }

    protected int lastMeasureCount
    {
        get => (int)scene.progression.variables["lastMeasureCount"];
        set => scene.progression.variables["lastMeasureCount"] = value;
    }

    protected string lastResearch
    {
        get => (string)scene.progression.variables["lastResearch"];
        set => scene.progression.variables["lastResearch"] = value;
    }

    protected string lastResearchGroup
    {
        get => (string)scene.progression.variables["lastResearchGroup"];
        set => scene.progression.variables["lastResearchGroup"] = value;
    }

    protected int lastResearchCount
    {
        get => (int)scene.progression.variables["lastResearchCount"];
        set => scene.progression.variables["lastResearchCount"] = value;
    }

    #endregion

    #region targets
    #endregion

    #region Switches
    #endregion

    /// <summary>
    /// Runs after the base constructor and fetches every list-valued variable once. The scalar
    /// properties need no setup here because they look up their key on each access.
    /// </summary>
    public EcoScript31(Ecosim.SceneData.Scene scene, CheatsAction action) : base(scene, action)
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
    /// Sets the display flag on the scene reached through GameControl.self, not on this script's
    /// own scene field. InterfaceChanged is then called after the flag is already true.
    /// </summary>
    private void ProcessCheat1()
    {
        GameControl.self.scene.progression.showVariablesInGame = true;
        GameControl.InterfaceChanged();
    }

    private void ProcessCheat2()
    {
        // Only forwards to ShowReports; no state of this script is touched.
        ShowReports.CancelCurrentQuestionnaire();
    }

    /// <summary>
    /// With initScene true, this undoes ProcessCheat1 by clearing the display flag and calling
    /// InterfaceChanged in the same order. With false, the flag keeps whatever value it had.
    /// </summary>
    private void LoadProgress(bool initScene)
    {
        if ( initScene )
        {
            GameControl.self.scene.progression.showVariablesInGame = false;
            GameControl.InterfaceChanged();
        }
    }
}
