/*
 * Handles a dialog action that the player can select. If the action is selected when
 * PrepareSuccession runs, it sets the PublicInformed progression flag. FinalizeSuccession charges
 * the cost of the action's first UI entry to the budget, resets that cost and clears the
 * selection. State is shared through scene.progression.variables: the constructor binds list
 * fields to the stored lists, and the properties read and write single values by key.
 * PrepareSuccession only sees a selection if it runs before FinalizeSuccession clears isSelected.
 */
using Ecosim.SceneData.Action;
using System.Collections.Generic;
using UnityEngine;
using Ecosim.SceneData;

namespace Ecosim.EcoScript
{
    /// <summary>
    /// Selection screen kokkelvis (research action)
    /// </summary>
	public class EcoScript20 : EcoBase
	{
		/// <summary>
		/// Typed as DialogAction so isSelected and uiList can be used without a cast; the same
		/// object is also handed to the base constructor.
		/// </summary>
		public readonly DialogAction action;
        /// <summary>
        /// Like the other list fields, this refers to the list stored in the progression variables
        /// rather than a copy, so element writes change shared state while readonly only fixes the
        /// reference.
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
        /// Every property here goes through the progression variables by key on each get and set,
        /// so values never go stale, and the stored entry must match the type the getter casts to.
        /// </summary>
        protected int ZBCarryingCap { get { return (int)scene.progression.variables["ZBCarryingCap"]; } set { scene.progression.variables["ZBCarryingCap"] = value;} }
        protected float JuvKPMort { get { return (float)scene.progression.variables["JuvKPMort"]; } set { scene.progression.variables["JuvKPMort"] = value;} }
        protected float ZBMort { get { return (float)scene.progression.variables["ZBMort"]; } set { scene.progression.variables["ZBMort"] = value;} }
        protected float DispersionVen0To1 { get { return (float)scene.progression.variables["DispersionVen0To1"]; } set { scene.progression.variables["DispersionVen0To1"] = value;} }
        protected float DispersionVen1To0 { get { return (float)scene.progression.variables["DispersionVen1To0"]; } set { scene.progression.variables["DispersionVen1To0"] = value;} }
        protected int JuvKPBorderCap { get { return (int)scene.progression.variables["JuvKPBorderCap"]; } set { scene.progression.variables["JuvKPBorderCap"] = value;} }
        protected int JuvKPCarryingCap { get { return (int)scene.progression.variables["JuvKPCarryingCap"]; } set { scene.progression.variables["JuvKPCarryingCap"] = value;} }
        protected float KPBirthRate { get { return (float)scene.progression.variables["KPBirthRate"]; } set { scene.progression.variables["KPBirthRate"] = value;} }
        protected float ZBPredate { get { return (float)scene.progression.variables["ZBPredate"]; } set { scene.progression.variables["ZBPredate"] = value;} }
        protected float ZBBirthRate { get { return (float)scene.progression.variables["ZBBirthRate"]; } set { scene.progression.variables["ZBBirthRate"] = value;} }
        protected float AdKPMort { get { return (float)scene.progression.variables["AdKPMort"]; } set { scene.progression.variables["AdKPMort"] = value;} }
        protected float JuvToAdRate { get { return (float)scene.progression.variables["JuvToAdRate"]; } set { scene.progression.variables["JuvToAdRate"] = value;} }
        protected float SnoekBirthRate { get { return (float)scene.progression.variables["SnoekBirthRate"]; } set { scene.progression.variables["SnoekBirthRate"] = value;} }
        protected float SnoekBorderCap { get { return (float)scene.progression.variables["SnoekBorderCap"]; } set { scene.progression.variables["SnoekBorderCap"] = value;} }
        protected float SnoekMort { get { return (float)scene.progression.variables["SnoekMort"]; } set { scene.progression.variables["SnoekMort"] = value;} }
        protected float ZBPredateOnSnoek { get { return (float)scene.progression.variables["ZBPredateOnSnoek"]; } set { scene.progression.variables["ZBPredateOnSnoek"] = value;} }
        protected bool GridIsPlaced { get { return (bool)scene.progression.variables["GridIsPlaced"]; } set { scene.progression.variables["GridIsPlaced"] = value;} }
        protected bool PublicInformed { get { return (bool)scene.progression.variables["PublicInformed"]; } set { scene.progression.variables["PublicInformed"] = value;} }
        protected bool PermitObtained { get { return (bool)scene.progression.variables["PermitObtained"]; } set { scene.progression.variables["PermitObtained"] = value;} }
        protected bool OverflowIsPlaced { get { return (bool)scene.progression.variables["OverflowIsPlaced"]; } set { scene.progression.variables["OverflowIsPlaced"] = value;} }
        protected float ZBPredateOnZB { get { return (float)scene.progression.variables["ZBPredateOnZB"]; } set { scene.progression.variables["ZBPredateOnZB"] = value;} }
        protected float SnoekPredateOnZB { get { return (float)scene.progression.variables["SnoekPredateOnZB"]; } set { scene.progression.variables["SnoekPredateOnZB"] = value;} }
        protected float SnoekPredateOnSnoek { get { return (float)scene.progression.variables["SnoekPredateOnSnoek"]; } set { scene.progression.variables["SnoekPredateOnSnoek"] = value;} }
        protected int SnoekCarryingCap { get { return (int)scene.progression.variables["SnoekCarryingCap"]; } set { scene.progression.variables["SnoekCarryingCap"] = value;} }
        protected string lastMeasure { get { return (string)scene.progression.variables["lastMeasure"]; } set { scene.progression.variables["lastMeasure"] = value;} }// wordt gebruikt om te kijken wat de laatste maatregel was die uit het menu is getriggered.
        protected string lastMeasureGroup { get { return (string)scene.progression.variables["lastMeasureGroup"]; } set { scene.progression.variables["lastMeasureGroup"] = value;} }// deze string komt overeen met de betreffende tag die in het menu systeem gebruikt wordt.
        protected int lastMeasureCount { get { return (int)scene.progression.variables["lastMeasureCount"]; } set { scene.progression.variables["lastMeasureCount"] = value;} }
        protected string lastResearch { get { return (string)scene.progression.variables["lastResearch"]; } set { scene.progression.variables["lastResearch"] = value;} }
        protected string lastResearchGroup { get { return (string)scene.progression.variables["lastResearchGroup"]; } set { scene.progression.variables["lastResearchGroup"] = value;} }
        protected int lastResearchCount { get { return (int)scene.progression.variables["lastResearchCount"]; } set { scene.progression.variables["lastResearchCount"] = value;} }

        /// <summary>
        /// Fetches every list by key once; each key must already exist with a list of the matching
        /// element type when the action is constructed.
        /// </summary>
        public EcoScript20(Ecosim.SceneData.Scene scene, DialogAction action) : base(scene, action)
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
		/// Called initially
		/// </summary>
		private void PrepareSuccession() //this is where effect of the player choices are handled.
        {
            // This class only ever sets PublicInformed to true and never back to false, so after
            // the action has been selected in one round the flag stays true in later rounds even
            // once isSelected is cleared.
            if (action.isSelected)
            {
                PublicInformed = true;
            }
        }
        /// <summary>
        /// Called when player is finished
        /// </summary>
        private void DoSuccession() { }

        /// <summary>
        /// Called at end of round
        /// </summary>
        private void FinalizeSuccession()
        {
            // Charges only the cost of uiList[0], so the action needs at least one UI entry; with
            // a budget of 10000 and an estimated cost of 2500 the budget becomes 7500.
            budget -= action.uiList[0].estimatedTotalCostForYear;//never change this!
            // Zeroing after the subtraction keeps the same cost from being charged again by a
            // later FinalizeSuccession; zeroing first would subtract nothing.
            action.uiList[0].estimatedTotalCostForYear = 0;//never change this!

            // Clearing the selection means the next round's PrepareSuccession does nothing unless
            // the action is selected again.
            action.isSelected = false;
        }

        /// <summary>
        /// Both dialog handlers leave all state unchanged; the selection has its effect only
        /// through action.isSelected, which PrepareSuccession reads.
        /// </summary>
        private void DialogChecked()
        {
        }

        private void DialogUnchecked()
        {
        }
    }
}
