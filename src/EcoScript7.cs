/*
 * Lets the player switch markers on ven tiles and, at succession, cuts the fish counts of every
 * ven that has a marked tile. Selecting the action saves a copy of the marker layer and of the
 * year's cost estimate. It then places markers whose clicks toggle tiles and move the estimate up
 * or down. A cancelled deselection restores that copy. DoSuccession charges the estimate to the
 * budget, shrinks JuvKP, Snoek and ZonneBaars of each hit ven by a random factor, and turns the
 * processed markers back off. Model parameters and per-ven counts are shared through
 * scene.progression.variables.
 */
using System;
using System.Collections.Generic;

using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.Book;


    public class EcoScript7 : EcoBase
    {
		/// <summary>
		/// Key of the marker layer. HandleClick toggles tiles between the values 1 and 2, and
		/// DoSuccession acts only on values of 2 or more.
		/// </summary>
		protected const string AREA = "biocidenmarker";

		/// <summary>
		/// Only uiList[0] is used: its cost is the price of one marked tile, and its
		/// estimatedTotalCostForYear is the running total that DoSuccession charges.
		/// </summary>
		public readonly MarkerAction action;

		/// <summary>
		/// Each list is the object stored in scene.progression.variables, because the cast does not
		/// copy it. Writing an element here, as DoSuccession does at ven indices 0 to 2, changes
		/// the shared state directly.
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
        /// Each property reads and writes the entry of scene.progression.variables under its own
        /// name. The cast needs the stored value to have exactly that type, so a boxed double read
        /// through a float getter throws InvalidCastException.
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
		/// fields keep these references, so if a later assignment replaces an entry with a new
		/// list, they still point at the old one.
		/// </summary>
		public EcoScript7(Scene scene, MarkerAction action): base(scene, action)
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

		private void LoadProgress(bool initScene)
		{
		}

		/// <summary>
		/// Toggles one tile between 1 and 2 and keeps the estimate in step. Turning a tile to 2
		/// adds uiList[0].cost and turning it back subtracts it, so with a cost of 100 and three
		/// tiles on, the estimate has grown by 300. Any other value, including 0, is left alone and
		/// costs nothing.
		/// </summary>
		private void HandleClick(Ecosim.Coordinate c)
		{
			var data = progression.GetData(AREA);
			
			int val = data.Get(c);
			if (val == 1)
			{
				data.Set(c, 2);
				action.uiList[0].estimatedTotalCostForYear += action.uiList[0].cost;
			}
			else if (val == 2)
			{
				data.Set(c, 1);
				action.uiList[0].estimatedTotalCostForYear -= action.uiList[0].cost;
			}
		}

		/// <summary>
		/// ActionSelected takes this snapshot, and only a cancelled ActionDeselected uses it.
		/// ActionDeselected reads backup and then clears it, so ActionSelected must have run before
		/// it.
		/// </summary>
		private SparseBitMap8 backup;
		private long backupEstimate;

		private void ActionSelected(UserInteraction ui)
		{
            ShowArticle (11);

			// make a backup of the wat is there - so we can restore it when the action is unselected
			backup = new SparseBitMap8(scene);
			backup.CopyFrom(progression.GetData<SparseBitMap8>(AREA));
			// The estimate is saved together with the layer because HandleClick changes both.
			// Restoring only one of them would leave the cost and the markers out of step.
			backupEstimate = action.uiList[0].estimatedTotalCostForYear;


			// create some markers to place
			AddGameMarkers(AREA, new string[]{"biocidesmarkeroff", "biocidesmarkeron"}, HandleClick);
		}

		private void ActionDeselected(UserInteraction ui, bool cancel)
		{
			// Markers are removed in both cases. On confirm, the layer keeps its clicked values so
			// that DoSuccession can read them.
			RemoveGameMarkers(AREA);

			// if the user canceled than restore the backup
			if (cancel)
			{
				action.uiList[0].estimatedTotalCostForYear = backupEstimate;
				backup.CopyTo(progression.GetData<SparseBitMap8>(AREA));
			}

			backup = null;
		}

		private void PrepareSuccession()
		{
		}

		private void DoSuccession()
		{
			// A new time-seeded Random is made on each call. Its draws decide how much of each cut
			// population survives.
			Random rnd = new Random();

            // update staged costs
            budget -= action.uiList[0].estimatedTotalCostForYear;
			// Zeroing the estimate after the deduction stops the same cost from being charged
			// again in a later year.
			action.uiList[0].estimatedTotalCostForYear = 0;

            // remove markers and execute action
            bool hasActiveMarkers = false;
            // Index i of cut matches the layer "Ven" + i and index i of each population list.
            bool[] cut = new bool[3];
            var markers = progression.GetData<SparseBitMap8>(AREA);

			markers.ProcessNotZero(delegate(int x, int y, int val, object ignore)
			{
				// Tiles with value 0 never reach this delegate, and a value of 1 is an off marker.
				// A tile that is acted on is set back to 1, so its marker stays in place but is
				// off for the next round.
				if (val >= 2)
				{
					// The tile is checked against all three pond layers. A tile marked in more
					// than one layer reduces every pond it belongs to, and each pond is cut once,
					// however many of its tiles are marked.
					for (int i=0; i <= 2; i++)
					{
						var ven = progression.GetData("Ven" + i);
						if (ven.Get(x, y) > 0 && !cut[i])
						{
							cut[i] = true;
							// ok, we selected a tile that is part of this ven.
							// the fish populations are reduced to at most 5%

							float juvkppercentage = Math.Max(0, (float)(rnd.NextDouble() + rnd.NextDouble() - 1.0) * 0.05f);
							float snoekpercentage = Math.Max(0, (float)(rnd.NextDouble() + rnd.NextDouble() - 1.0) * 0.05f);
							float zbpercentage    = Math.Max(0, (float)(rnd.NextDouble() + rnd.NextDouble() - 1.0) * 0.05f);

							// Each factor is (a + b - 1) * 0.05 clamped at 0, where a and b are
							// uniform in [0,1). Because the sum is below 1 about half the time, a
							// population is then set to 0. With a + b = 1.4 the factor is 0.02, so
							// a JuvKP of 500 becomes 10. The int cast truncates, so 49 * 0.02 =
							// 0.98 becomes 0. The three factors are drawn independently.
							JuvKP[i]       = (int)(JuvKP[i]       * juvkppercentage);
							Snoek[i]       = (int)(Snoek[i]       * snoekpercentage);
							ZonneBaars[i]  = (int)(ZonneBaars[i]  * zbpercentage);

							hasActiveMarkers = true;
						}
					}

					// and remove the marker
                    markers.Set(x, y, 1);
				}
			}, null);

            // The flag is set only when at least one ven was actually cut. A marked tile outside
            // all three layers does not set it, and neither does another tile of a ven that was
            // already cut.
            if (hasActiveMarkers)
            {
                ShowArticle(10);
            }
		}


		private void FinalizeSuccession()
		{
		}
	}
