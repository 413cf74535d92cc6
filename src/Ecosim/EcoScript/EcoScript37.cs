/*
 * Lets the player toggle markers on tiles of a map and, at each succession step, charges the cost
 * of the selected tiles and adds JuvKP to whichever of three ven maps each selected tile lies in.
 * The population counts and rates are kept in the scene's shared progression variables. The
 * properties read and write those variables on each access, and the lists are held by reference,
 * so changes made here are seen by every other script that uses the same keys. While the action is
 * selected, clicks flip a tile between marker states 1 and 2 and keep the year's cost estimate in
 * step. Deselecting with cancel restores the map and the estimate saved at selection. DoSuccession
 * needs the ven maps that LoadProgress fetches, so LoadProgress must run first.
 */
using Ecosim.SceneData.Action;
using System.Collections.Generic;
using Ecosim.SceneData;
using UnityEngine;

namespace Ecosim.EcoScript
{
	public class EcoScript37 : EcoBase
	{
		protected const string AREA = "herintroductiejuvkpmarker";
		/// <summary>
		/// Amount added to a ven's JuvKP entry for each selected marker tile at succession; three
		/// selected tiles in ven 1 add 1500 to JuvKP[1].
		/// </summary>
		private const int juvKPPerVen = 500;
		public readonly MarkerAction action;
		protected readonly List<int> AdKP;
		protected readonly List<int> TileCount; // In this Area
		protected readonly List<int> ZonneBaars;
		protected readonly List<int> JuvKP;
		protected readonly List<int> ZBBorderCap;
		protected readonly List<int> Snoek;
		protected readonly List<int> BreedingAreaKP; // In this area only
		protected readonly List<int> BreedingAreaZB; // In this area only
		protected readonly List<int> JuvKPCatched; // Should be 0 because of the EcoScript61
		protected readonly List<bool> IsVerontdiept; // No deepening should occur after a nonzero value

		/// <summary>
		/// Ven maps fetched by LoadProgress; they stay null until it runs, and DoSuccession reads
		/// them for every selected tile.
		/// </summary>
		private Data ven0;
		private Data ven1;
		private Data ven2;

		protected int ZBCarryingCap
		{
			// Like every property below, this unboxes from the shared variables store on each get,
			// so the stored object must have exactly the cast type (a boxed float read as int
			// throws), and a set is visible to other scripts at once.
			get { return (int)scene.progression.variables["ZBCarryingCap"]; }
			set { scene.progression.variables["ZBCarryingCap"] = value; }
		}

		//Mortality rate is r1 in MovingRateEstimate.xlsx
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

		//Emigration juvKP v0->v1 or v2, m1, or p2
		protected float
			DispersionVen0To1 // to site AREA (if DispersionVen0 == 0 for that tile) or to ven1 (if DispersionVen0 == 1 for that tile)
		{
			get { return (float)scene.progression.variables["DispersionVen0To1"]; }
			set { scene.progression.variables["DispersionVen0To1"] = value; }
		}

		//Emigration juvKP v1->v0, m2 or p1
		protected float
			DispersionVen1To0 // to site 0 (if DispersionVen0 == 0 for that tile) or still to site AREA (if DispersionVen0 == 1 for that tile)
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

		// Only used to set default values in progression.cs, real KPBirthRate used is usually defined in ZBCalculation
		protected float KPBirthRate
		{
			get { return (float)scene.progression.variables["KPBirthRate"]; }
			set { scene.progression.variables["KPBirthRate"] = value; }
		}

		//Mortality rate is m3 in MovingRateEstimate.xlsx
		//Predation rate is p3 in MovingRateEstimate.xlsx
		protected float ZBPredate
		{
			get { return (float)scene.progression.variables["ZBPredate"]; }
			set { scene.progression.variables["ZBPredate"] = value; }
		}

		// Only used to set default values in progression.cs, real ZBBirthRate used can vary per habitat type (Zonnebaars habitats)
		protected float ZBBirthRate
		{
			get { return (float)scene.progression.variables["ZBBirthRate"]; }
			set { scene.progression.variables["ZBBirthRate"] = value; }
		}

		//Mortality rate is m5 in MovingRateEstimate.xlsx
		protected float AdKPMort
		{
			get { return (float)scene.progression.variables["AdKPMort"]; }
			set { scene.progression.variables["AdKPMort"] = value; }
		}

		//Transition rate is t5 in MovingRateEstimate.xlsx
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

		//Mortality rate is m4 in MovingRateEstimate.xlsx
		protected float SnoekMort
		{
			get { return (float)scene.progression.variables["SnoekMort"]; }
			set { scene.progression.variables["SnoekMort"] = value; }
		}

		//Predation rate is p4 in MovingRateEstimate.xlsx
		protected float ZBPredateOnSnoek
		{
			get { return (float)scene.progression.variables["ZBPredateOnSnoek"]; }
			set { scene.progression.variables["ZBPredateOnSnoek"] = value; }
		}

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


		//Predation rate is p6 in MovingRateEstimate.xlsx
		protected float ZBPredateOnZB
		{
			get { return (float)scene.progression.variables["ZBPredateOnZB"]; }
			set { scene.progression.variables["ZBPredateOnZB"] = value; }
		}

		//Predation rate is p7 in MovingRateEstimate.xlsx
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
		/// Takes the list entries from the progression variables by reference, so index writes such
		/// as JuvKP[1] += 500 change the stored lists directly; each key must already hold a list
		/// of the cast element type or the cast throws.
		/// </summary>
		public EcoScript37(Scene scene, MarkerAction action) : base(scene, action)
		{
			this.action = action;
			AdKP = (List<int>)scene.progression.variables["AdKP"];
			TileCount = (List<int>)scene.progression.variables["TileCount"];
			ZonneBaars = (List<int>)scene.progression.variables["ZonneBaars"];
			JuvKP = (List<int>)scene.progression.variables["JuvKP"];
			ZBBorderCap  = (List<int>)scene.progression.variables["ZBBorderCap"];
			Snoek = (List<int>)scene.progression.variables["Snoek"];
			BreedingAreaKP = (List<int>)scene.progression.variables["BreedingAreaKP"];
			BreedingAreaZB = (List<int>)scene.progression.variables["BreedingAreaZB"];
			JuvKPCatched = (List<int>)scene.progression.variables["JuvKPCatched"];
			IsVerontdiept = (List<bool>)scene.progression.variables["IsVerontdiept"];
		}

		/// <summary>
		/// Fetches the three ven maps; initScene is not consulted, so the same maps are fetched
		/// whether or not the scene is being initialised.
		/// </summary>
		private void LoadProgress(bool initScene)
		{
			ven0 = progression.GetData("Ven0");
			ven1 = progression.GetData("Ven1");
			ven2 = progression.GetData("Ven2");
		}

		private void HandleClick(Coordinate c)
		{
			Data markers = progression.GetData(AREA);
			int value = markers.Get(c);
			// Only tiles holding a marker react; a click on a tile with value 0 changes neither
			// the map nor the estimate.
			if (value == 1)
			{
				markers.Set(c, 2);
				// Selecting adds one unit cost and unselecting removes it, so the estimate stays
				// at cost times the number of tiles at 2 on top of what it held before; with cost
				// 100 and three selected tiles it rises by 300.
				action.uiList[0].estimatedTotalCostForYear += action.uiList[0].cost;
			}
			else if (value == 2)
			{
				markers.Set(c, 1);
				action.uiList[0].estimatedTotalCostForYear -= action.uiList[0].cost;
			}
		}

		private SparseBitMap8 backup;
		private long backupEstimate;

		private void ActionSelected(UserInteraction ui)
		{
			// Snapshot of the marker map and the estimate taken before any click, so a cancelled
			// deselect can undo every toggle made since selection.
			backup = new SparseBitMap8(scene);
			backup.CopyFrom(progression.GetData<SparseBitMap8>(AREA));
			backupEstimate = ui.estimatedTotalCostForYear;
			// The two marker names are given for the two marker states, and HandleClick receives
			// each click on the AREA map.
			AddGameMarkers(AREA, new[] { "spadefootmarkeroff", "spadefootmarkeron" }, HandleClick);
		}

		private void ActionDeselected(UserInteraction ui, bool cancel)
		{
			// Markers are removed in both cases; only a cancel restores the snapshot, otherwise
			// the toggles and the raised estimate are kept for DoSuccession.
			RemoveGameMarkers(AREA);
			if (cancel)
			{
				ui.estimatedTotalCostForYear = backupEstimate;
				backup.CopyTo(progression.GetData<SparseBitMap8>(AREA));
			}
			// Releases the snapshot; a new one is taken on the next selection.
			backup = null;
		}

		private void DoSuccession()
		{
			// The whole year's estimate is charged at once and reset to zero, matching the reset
			// of tiles from 2 to 1 below, so the next year starts with no selected tiles and no
			// cost.
			budget -= action.uiList[0].estimatedTotalCostForYear;
			action.uiList[0].estimatedTotalCostForYear = 0;

			SparseBitMap8 markers = progression.GetData<SparseBitMap8>(AREA);
			markers.ProcessNotZero(delegate(int x, int y, int val, object ignore)
			{
				// 0 = no marker, 1 = marker, 2 = selected to clear.
				if (val == 2)
				{
					// Keeps the marker but clears its selection, so each selection yields its
					// JuvKP only once.
					markers.Set(x, y, 1);
					// The ven maps are checked in the order 0, 1, 2, so a tile present in several
					// of them only feeds the first; a selected tile in none of them adds nothing,
					// although its cost was already charged above.
					if (ven0.Get(x, y) > 0)
					{
						JuvKP[0] += juvKPPerVen;
					} else if (ven1.Get(x, y) > 0)
					{
						JuvKP[1] += juvKPPerVen;
					} else if (ven2.Get(x, y) > 0)
					{
						JuvKP[2] += juvKPPerVen;
					}
				}
			}, null);
		}
	}
}
