/*
 * Applies a player-chosen area to the BreedingZB map at each succession step, then recounts, for
 * each of three ven maps, its tiles and how many of them are set in BreedingZB. The rate
 * properties and the shared lists work the same way as in the other EcoScript classes. Each
 * property reads or writes the scene's progression variables on each access, and the lists are
 * held by reference, so the recounts are seen by every script using them. DoSuccession reads the
 * area map, while FinalizeSuccession charges the year's cost and deletes that map, so the area
 * must be applied before finalizing or it has no effect.
 */
using Ecosim.SceneData.Action;
using System.Collections.Generic;
using Ecosim.SceneData;
using UnityEngine;

namespace Ecosim.EcoScript
{
	public class EcoScript9 : EcoBase
	{
		/// <summary>
		/// Map of the tiles picked with this area action; FinalizeSuccession deletes it, so it only
		/// carries the current year's picks.
		/// </summary>
		protected const string AREA = "uitbaggerarea";
		public readonly AreaAction action;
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

		protected int ZBCarryingCap
		{
			// As with every property here, the value is unboxed from the shared progression
			// variables on each get, so the stored object must have exactly the cast type, and a
			// set is seen by other scripts at once.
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
		/// Holds the stored lists by reference, so the index writes in CountTiles update the shared
		/// values directly; each key must already hold a list of the cast element type.
		/// </summary>
		public EcoScript9(Scene scene, AreaAction action) : base(scene, action)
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
		/// Recounts one ven map: TileCount gets the number of its nonzero tiles and BreedingAreaZB
		/// the number of those that are also nonzero in BreedingZB. For example, a ven with 10
		/// tiles of which 4 are set in BreedingZB gives TileCount 10 and BreedingAreaZB 4. Both
		/// lists need an entry at venNr or the index writes throw.
		/// </summary>
		private void CountTiles(int venNr)
		{
			Data ven = progression.GetData("Ven" + venNr);
			Data breeding = progression.GetData("BreedingZB");
			int tileCount = 0;
			int breedingArea = 0;
			// Only tiles of the ven map are visited, so BreedingZB tiles outside it never count.
			foreach(var vc in ven.EnumerateNotZero())
			{
				tileCount++;
				if (breeding.Get(vc) != 0)
				{
					breedingArea++;
				}
			}
			// Both counts are overwritten rather than added to, so repeating the call gives the
			// same result.
			BreedingAreaZB[venNr] = breedingArea;
			TileCount[venNr] = tileCount;
			LogDebug("Ven " + venNr + " tileCount = " + tileCount + " breeding area = " + breedingArea);
		}


		private void DoSuccession()
		{
			// With no map for AREA, no tiles were picked this year and the counts are left as they
			// were.
			if (progression.HasData(AREA))
			{
				Data breedingZB = progression.GetData("BreedingZB");
				// Every picked tile is set to 1 whatever its earlier value; a tile already nonzero
				// is still counted once, so only newly covered tiles inside a ven raise that ven's
				// BreedingAreaZB.
				foreach (ValueCoordinate c in progression.GetData(AREA).EnumerateNotZero())
					breedingZB.Set(c, 1);

				// The recount follows the update so the new tiles are included; a picked tile
				// outside every ven changes BreedingZB but none of the counts.
				CountTiles(0);
				CountTiles(1);
				CountTiles(2);
			}
		}

		/// <summary>
		/// Charges each interaction's estimate to the budget and zeroes it, so the cost is paid
		/// once per year; with estimates of 200 and 50 the budget drops by 250.
		/// </summary>
		private void FinalizeSuccession()
		{
			foreach (UserInteraction ui in action.uiList)
			{
				budget -= ui.estimatedTotalCostForYear;
				ui.estimatedTotalCostForYear = 0;
			}

			if (progression.HasData(AREA))
			{
				// Deleting the map clears this year's picks, so the next DoSuccession skips
				// everything until new tiles are chosen, while BreedingZB keeps the tiles set
				// earlier.
				progression.DeleteData(AREA);
			}
		}

		/// <summary>
		/// Whether a tile may be picked is decided entirely by the ActionAcceptableForVegetation
		/// check for that interaction.
		/// </summary>
		bool CanSelectTile(int x, int y, UserInteraction ui)
		{
			return ActionAcceptableForVegetation(x, y, ui);
		}
	}
}
