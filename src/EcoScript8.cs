/*
 * Adds Snoek to the vens from tiles the player selects with an area tool, one fish per selected
 * tile, and charges the action's costs to the budget. LoadProgress caches the three ven layers.
 * CanSelectTile uses them to limit selection to ven tiles, and DoSuccession uses them to send each
 * selected tile to a ven index. LoadProgress must therefore run before either of those.
 * FinalizeSuccession moves every uiList estimate into the budget and deletes the selection layer,
 * so the next year starts with nothing selected. Model parameters and per-ven counts are shared
 * through scene.progression.variables.
 */
using System.Collections.Generic;

using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.Book;

    public class EcoScript8 : EcoBase
    {

		/// <summary>
		/// Key of the selection layer. FinalizeSuccession deletes it, so it may not exist, which is
		/// why DoSuccession checks HasData before reading it.
		/// </summary>
		protected const string AREA = "addsnoekarea";
		/// <summary>
		/// Fish added per selected tile. For example, four selected tiles in Ven1 raise Snoek[1] by
		/// 4.
		/// </summary>
		const int snoekPerTile = 1;
		public readonly AreaAction action;

		/// <summary>
		/// Each list is the object stored in scene.progression.variables, not a copy. The
		/// increments DoSuccession makes to Snoek therefore go straight into the shared state.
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
        /// Each property reads and writes the variables entry under its own name. The cast needs
        /// the stored value to have exactly that type, otherwise the getter throws
        /// InvalidCastException.
        /// </summary>
        protected int ZBCarryingCap
        {
            get { return (int)scene.progression.variables["ZBCarryingCap"]; }
            set { scene.progression.variables["ZBCarryingCap"] = value; }
        }
        protected float JuvKPMort
        {
            get { return (float)scene.progression.variables["JuvKPMort"]; }
            set { scene.progression.variables["JuvKPMort"] = value; }
        }
        protected float ZBMort
        {
            get { return (float)scene.progression.variables["ZBMort"]; }
            set { scene.progression.variables["ZBMort"] = value; }
        }
        protected float DispersionVen0To1
        {
            get { return (float)scene.progression.variables["DispersionVen0To1"]; }
            set { scene.progression.variables["DispersionVen0To1"] = value; }
        }
        protected float DispersionVen1To0
        {
            get { return (float)scene.progression.variables["DispersionVen1To0"]; }
            set { scene.progression.variables["DispersionVen1To0"] = value; }
        }
        protected int JuvKPBorderCap
        {
            get { return (int)scene.progression.variables["JuvKPBorderCap"]; }
            set { scene.progression.variables["JuvKPBorderCap"] = value; }
        }
        protected int JuvKPCarryingCap
        {
            get { return (int)scene.progression.variables["JuvKPCarryingCap"]; }
            set { scene.progression.variables["JuvKPCarryingCap"] = value; }
        }
        protected float KPBirthRate
        {
            get { return (float)scene.progression.variables["KPBirthRate"]; }
            set { scene.progression.variables["KPBirthRate"] = value; }
        }
        protected float ZBPredate
        {
            get { return (float)scene.progression.variables["ZBPredate"]; }
            set { scene.progression.variables["ZBPredate"] = value; }
        }
        protected float ZBBirthRate
        {
            get { return (float)scene.progression.variables["ZBBirthRate"]; }
            set { scene.progression.variables["ZBBirthRate"] = value; }
        }
        protected float AdKPMort
        {
            get { return (float)scene.progression.variables["AdKPMort"]; }
            set { scene.progression.variables["AdKPMort"] = value; }
        }
        protected float JuvToAdRate
        {
            get { return (float)scene.progression.variables["JuvToAdRate"]; }
            set { scene.progression.variables["JuvToAdRate"] = value; }
        }
        protected float SnoekBirthRate
        {
            get { return (float)scene.progression.variables["SnoekBirthRate"]; }
            set { scene.progression.variables["SnoekBirthRate"] = value; }
        }
        protected float SnoekBorderCap
        {
            get { return (float)scene.progression.variables["SnoekBorderCap"]; }
            set { scene.progression.variables["SnoekBorderCap"] = value; }
        }
        protected float SnoekMort
        {
            get { return (float)scene.progression.variables["SnoekMort"]; }
            set { scene.progression.variables["SnoekMort"] = value; }
        }
        protected float ZBPredateOnSnoek
        {
            get { return (float)scene.progression.variables["ZBPredateOnSnoek"]; }
            set { scene.progression.variables["ZBPredateOnSnoek"] = value; }
        }
        protected bool GridIsPlaced
        {
            get { return (bool)scene.progression.variables["GridIsPlaced"]; }
            set { scene.progression.variables["GridIsPlaced"] = value; }
        }
        protected bool PublicInformed
        {
            get { return (bool)scene.progression.variables["PublicInformed"]; }
            set { scene.progression.variables["PublicInformed"] = value; }
        }
        protected bool PermitObtained
        {
            get { return (bool)scene.progression.variables["PermitObtained"]; }
            set { scene.progression.variables["PermitObtained"] = value; }
        }
        protected bool OverflowIsPlaced
        {
            get { return (bool)scene.progression.variables["OverflowIsPlaced"]; }
            set { scene.progression.variables["OverflowIsPlaced"] = value; }
        }
        protected float ZBPredateOnZB
        {
            get { return (float)scene.progression.variables["ZBPredateOnZB"]; }
            set { scene.progression.variables["ZBPredateOnZB"] = value; }
        }
        protected float SnoekPredateOnZB
        {
            get { return (float)scene.progression.variables["SnoekPredateOnZB"]; }
            set { scene.progression.variables["SnoekPredateOnZB"] = value; }
        }
        protected float SnoekPredateOnSnoek
        {
            get { return (float)scene.progression.variables["SnoekPredateOnSnoek"]; }
            set { scene.progression.variables["SnoekPredateOnSnoek"] = value; }
        }
        protected int SnoekCarryingCap
        {
            get { return (int)scene.progression.variables["SnoekCarryingCap"]; }
            set { scene.progression.variables["SnoekCarryingCap"] = value; }
        }
        protected string lastMeasure
        {
            get { return (string)scene.progression.variables["lastMeasure"]; }
            set { scene.progression.variables["lastMeasure"] = value; }
        }
        protected string lastMeasureGroup
        {
            get { return (string)scene.progression.variables["lastMeasureGroup"]; }
            set { scene.progression.variables["lastMeasureGroup"] = value; }
        }
        protected int lastMeasureCount
        {
            get { return (int)scene.progression.variables["lastMeasureCount"]; }
            set { scene.progression.variables["lastMeasureCount"] = value; }
        }
        protected string lastResearch
        {
            get { return (string)scene.progression.variables["lastResearch"]; }
            set { scene.progression.variables["lastResearch"] = value; }
        }
        protected string lastResearchGroup
        {
            get { return (string)scene.progression.variables["lastResearchGroup"]; }
            set { scene.progression.variables["lastResearchGroup"] = value; }
        }
        protected int lastResearchCount
        {
            get { return (int)scene.progression.variables["lastResearchCount"]; }
            set { scene.progression.variables["lastResearchCount"] = value; }
        }

		/// <summary>
		/// All ten list entries must exist with these element types when the script is built. The
		/// fields keep these references even if an entry is later replaced.
		/// </summary>
		public EcoScript8(Scene scene, AreaAction action): base(scene, action)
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



 
		private void SaveProgress()
		{
		}


		/// <summary>
		/// LoadProgress fills these fields, and they are null until it runs. CanSelectTile and
		/// DoSuccession both call Get on them.
		/// </summary>
		Data ven0;
		Data ven1;
		Data ven2;
        
		private void LoadProgress(bool initScene)
		{
			// read the ven layers
			ven0 = progression.GetData("Ven0");
			ven1 = progression.GetData("Ven1");
			ven2 = progression.GetData("Ven2");
		}



		private void PrepareSuccession()
		{
		}


		private void DoSuccession()
		{     
			// A tile counts only for the first layer that contains it, in the order Ven0, Ven1,
			// Ven2. A tile in both Ven0 and Ven2 adds only to Snoek[0], and a tile in no layer
			// adds nothing. Each nonzero tile adds snoekPerTile whatever value it stores. For
			// example, three tiles in Ven0 and two in Ven2 give Snoek[0] += 3 and Snoek[2] += 2.
			if (progression.HasData(AREA))
			{
				// get the selected areas with the fish-seeder tool. 
				foreach (var pos in progression.GetData(AREA).EnumerateNotZero())
				{

					// Add snook fish to the ven the tile belongs to

					if (ven0.Get(pos) > 0)
					{
						Snoek[0] += snoekPerTile;
					}
					else if (ven1.Get(pos) > 0)
					{
						Snoek[1] += snoekPerTile;
					}
					else if (ven2.Get(pos) > 0)
					{
						Snoek[2] += snoekPerTile;
					}
				}
			}    
		}


		private void FinalizeSuccession()
		{
			// Every UI entry's estimate is charged, not only uiList[0]. Each is zeroed after the
			// deduction so that a later year does not charge it again.
			foreach (var ui in action.uiList)
			{
				budget -= ui.estimatedTotalCostForYear;
				ui.estimatedTotalCostForYear = 0;
			}

			if (progression.HasData(AREA))
			{
				// Deleting the layer keeps this year's selection from being counted again when
				// DoSuccession next runs, because it reads the layer only when HasData finds it.
				progression.DeleteData(AREA);
			}

		}


		private bool CanSelectTile(int x, int y, UserInteraction ui)
		{
			// This is the same ven test that DoSuccession applies, so a tile accepted here adds a
			// fish to exactly one ven there.
			return ven0.Get(x, y) > 0 || ven1.Get(x, y) > 0 || ven2.Get(x, y) > 0;
		}
	}
