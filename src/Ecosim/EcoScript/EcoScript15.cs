using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.SceneData.Procedure;

namespace Ecosim.EcoScript
{
	/// <summary>
	/// Script defining the behaviour for action 15 (catchKP)
	/// </summary>
	public class EcoScript15: EcoBase
	{
		/// <summary>
		/// The name of the area
		/// </summary>
		protected const string AREA = "catchKP";

		/// <summary>
		/// The action
		/// </summary>
		public readonly MarkerAction action;

		/// <summary>
		/// Adult Kreeft for all Ven
		/// </summary>
		protected readonly List<int> AdKP;

		/// <summary>
		/// Tile count for all Ven (=amount of squares in the ven (based on Ven data, not current markers))
		/// </summary>
		protected readonly List<int> TileCount;

		/// <summary>
		/// Zonnebaars for all Ven
		/// </summary>
		protected readonly List<int> ZonneBaars;

		/// <summary>
		/// Juveniel Kreeft for all Ven
		/// </summary>
		protected readonly List<int> JuvKP;

		/// <summary>
		/// bepalen bordercap voor ZB in alle Ven
		/// </summary>
		protected readonly List<int> ZBBorderCap;

		/// <summary>
		/// Snoek for all Ven
		/// </summary>
		protected readonly List<int> Snoek;

		/// <summary>
		/// kinderkamer volwassen Kreeft for all Ven
		/// </summary>
		protected readonly List<int> BreedingAreaKP;

		/// <summary>
		/// kinderkamer Zonnebaars for all Ven
		/// </summary>
		protected readonly List<int> BreedingAreaZB;

		/// <summary>
		/// Caught juvenile Kreeft for all Ven
		/// </summary>
		protected readonly List<int> JuvKPCatched;

		/// <summary>
		/// Checks whether ven is Verdiept
		/// This variable is not yet used in the scripting.
		/// </summary>
		protected readonly List<bool> IsVerontdiept;

		/// <summary>
		/// Carrying Capacity
		/// </summary>
		protected int ZBCarryingCap { set { scene.progression.variables["ZBCarryingCap"] = value; } get { return (int)scene.progression.variables["ZBCarryingCap"]; } }

		/// <summary>
		/// Mortality of Juveniles
		/// </summary>
		protected float JuvKPMort{set{scene.progression.variables["JuvKPMort"]=value;}get{return (float)scene.progression.variables["JuvKPMort"];}}

		/// <summary>
		/// Mortality of zonnebaars
		/// </summary>
		protected float ZBMort { set { scene.progression.variables["ZBMort"] = value; } get { return (float)scene.progression.variables["ZBMort"]; } }

		/// <summary>
		/// Basic dispersion factor from one adjacent ven to another. From 0 to 1.
		/// </summary>
		protected float DispersionVen0To1 { set { scene.progression.variables["DispersionVen0To1"] = value; } get { return (float)scene.progression.variables["DispersionVen0To1"]; } }

		/// <summary>
		/// Basic dispersion factor from one adjacent ven to another. From 1 to 0.
		/// </summary>
		protected float DispersionVen1To0 { set { scene.progression.variables["DispersionVen1To0"] = value; } get { return (float)scene.progression.variables["DispersionVen1To0"]; } }

		/// <summary>
		/// Bordercap juvenile kreeft
		/// </summary>
		protected int JuvKPBorderCap { set { scene.progression.variables["JuvKPBorderCap"] = value; } get { return (int)scene.progression.variables["JuvKPBorderCap"]; } }

		/// <summary>
		/// Carrying capacity of juveniles
		/// </summary>
		protected int JuvKPCarryingCap { set { scene.progression.variables["JuvKPCarryingCap"] = value; } get { return (int)scene.progression.variables["JuvKPCarryingCap"]; } }

		/// <summary>
		/// Birtrhrate of juveniles
		/// </summary>
		protected float KPBirthRate { set { scene.progression.variables["KPBirthRate"] = value; } get { return (float)scene.progression.variables["KPBirthRate"]; } }

		/// <summary>
		/// Amount of zonnebaars who is predated by snoek
		/// </summary>
		protected float ZBPredate { set { scene.progression.variables["ZBPredate"] = value; } get { return (float)scene.progression.variables["ZBPredate"]; } }

		/// <summary>
		/// Birthrate of zonnebaars
		/// </summary>
		protected float ZBBirthRate { set { scene.progression.variables["ZBBirthRate"] = value; } get { return (float)scene.progression.variables["ZBBirthRate"]; } }

		/// <summary>
		/// Mortality rate of adult crabs
		/// </summary>
		protected float AdKPMort { set { scene.progression.variables["AdKPMort"] = value; } get { return (float)scene.progression.variables["AdKPMort"]; } }

		/// <summary>
		/// Conversionrate of juvenile crabs to adult crabs
		/// </summary>
		protected float JuvToAdRate { set { scene.progression.variables["JuvToAdRate"] = value; } get { return (float)scene.progression.variables["JuvToAdRate"]; } }

		/// <summary>
		/// Birthrate of snoek
		/// </summary>
		protected float SnoekBirthRate{set{scene.progression.variables["SnoekBirthRate"]=value;}get{return (float)scene.progression.variables["SnoekBirthRate"];}}

		/// <summary>
		/// Bordercap of snoek
		/// </summary>
		protected float SnoekBorderCap{set{scene.progression.variables["SnoekBorderCap"]=value;}get{return (float)scene.progression.variables["SnoekBorderCap"];}}

		/// <summary>
		/// Mortality of snoek
		/// </summary>
		protected float SnoekMort{set{scene.progression.variables["SnoekMort"]=value;}get{return (float)scene.progression.variables["SnoekMort"];}}

		/// <summary>
		/// Amount of snoek who is predating on zonnebaars
		/// </summary>
		protected float ZBPredateOnSnoek{set{scene.progression.variables["ZBPredateOnSnoek"]=value;}get{return (float)scene.progression.variables["ZBPredateOnSnoek"];}}

		/// <summary>
		/// If the grid is placed
		/// </summary>
		protected bool GridIsPlaced{set{scene.progression.variables["GridIsPlaced"]=value;}get{return (bool)scene.progression.variables["GridIsPlaced"];}}

		/// <summary>
		/// If the public is informed
		/// </summary>
		protected bool PublicInformed{set{scene.progression.variables["PublicInformed"]=value;}get{return (bool)scene.progression.variables["PublicInformed"];}}

		/// <summary>
		/// If the permit is obtained
		/// </summary>
		protected bool PermitObtained{set{scene.progression.variables["PermitObtained"]=value;}get{return (bool)scene.progression.variables["PermitObtained"];}}

		/// <summary>
		/// If the overflow is placed
		/// </summary>
		protected bool OverflowIsPlaced{set{scene.progression.variables["OverflowIsPlaced"]=value;}get{return (bool)scene.progression.variables["OverflowIsPlaced"];}}

		/// <summary>
		/// Predation of zonnebaars on zonnebaars
		/// </summary>
		protected float ZBPredateOnZB{set{scene.progression.variables["ZBPredateOnZB"]=value;}get{return (float)scene.progression.variables["ZBPredateOnZB"];}}

		/// <summary>
		/// Predation of snoek on zonnebaars
		/// </summary>
		protected float SnoekPredateOnZB{set{scene.progression.variables["SnoekPredateOnZB"]=value;}get{return (float)scene.progression.variables["SnoekPredateOnZB"];}}

		/// <summary>
		/// Predating of snoek on snoek 
		/// </summary>
		protected float SnoekPredateOnSnoek{set{scene.progression.variables["SnoekPredateOnSnoek"]=value;}get{return (float)scene.progression.variables["SnoekPredateOnSnoek"];}}

		/// <summary>
		/// Carrying Capacity of snoek
		/// </summary>
		protected int SnoekCarryingCap{set{scene.progression.variables["SnoekCarryingCap"]=value;}get{return (int)scene.progression.variables["SnoekCarryingCap"];}}

		/// <summary>
		/// Each of these properties reads from and writes to the shared progression variables. The
		/// cast in a getter throws if the stored value has a different type or was never set.
		/// </summary>
		protected string lastMeasure{set{scene.progression.variables["lastMeasure"]=value;}get{return (string)scene.progression.variables["lastMeasure"];}}

		protected string lastMeasureGroup{set{scene.progression.variables["lastMeasureGroup"]=value;}get{return (string)scene.progression.variables["lastMeasureGroup"];}}

		protected int lastMeasureCount{set{scene.progression.variables["lastMeasureCount"]=value;}get{return (int)scene.progression.variables["lastMeasureCount"];}}

		protected string lastResearch{set{scene.progression.variables["lastResearch"]=value;}get{return (string)scene.progression.variables["lastResearch"];}}

		protected string lastResearchGroup{set{scene.progression.variables["lastResearchGroup"]=value;}get{return (string)scene.progression.variables["lastResearchGroup"];}}

		protected int lastResearchCount{set{scene.progression.variables["lastResearchCount"]=value;}get{return (int)scene.progression.variables["lastResearchCount"];}}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Ecosim.EcoScript.EcoScript15"/> class.
		/// </summary>
		/// <param name="scene">Scene.</param>
		/// <param name="action">Action.</param>
		public EcoScript15 (Scene scene, MarkerAction action) : base (scene, action)
		{
			this.action = action;
			// Each cast gives a reference to the list stored in the progression variables, not a
			// copy. Changes made here, such as the halving of JuvKP, are seen by everything else
			// that reads the same variable. A missing key or a list of the wrong type fails here,
			// when the script is constructed.
			AdKP = (List<int>) scene.progression.variables ["AdKP" ];
			TileCount = (List<int>) scene.progression.variables ["TileCount"];
			ZonneBaars = (List<int>) scene.progression.variables ["ZonneBaars"];
			JuvKP = (List<int>) scene.progression.variables ["JuvKP"];
			ZBBorderCap = (List<int>) scene.progression.variables ["ZBBorderCap"];
			Snoek = (List<int>) scene.progression.variables ["Snoek"];
			BreedingAreaKP = (List<int>) scene.progression.variables ["BreedingAreaKP"];
			BreedingAreaZB = (List<int>) scene.progression.variables ["BreedingAreaZB"];
			JuvKPCatched = (List<int>) scene.progression.variables ["JuvKPCatched"];
			IsVerontdiept = (List<bool>) scene.progression.variables ["IsVerontdiept"];
		}

		/// <summary>
		/// Loads the progress.
		/// </summary>
		/// <param name="initScene">If set to <c>true</c> init scene.</param>
		private void LoadProgress (bool initScene)
		{

		}

		/// <summary>
		/// Handles the click event
		/// </summary>
		/// <param name="c">clicked coordinate.</param>
		private void HandleClick (Coordinate c)
		{
			// The untyped data layer is used only to read and write one tile. Marker values stay
			// within 0 to 2, which fits the byte range of SparseBitMap8.
			Data catchKP = progression.GetData (AREA);
			int value = catchKP.Get (c);
			// Clicking toggles a tile between on (2) and off (1), and the yearly estimate moves by
			// one unit cost each way. This keeps the estimate equal to the cost times the number
			// of tiles that are on. A tile holding 0 also counts as off, so clicking it turns it
			// on and adds the cost.
			if (value >= 2) {
				catchKP.Set (c, 1);
				action.uiList [0].estimatedTotalCostForYear -= action.uiList [0].cost;
			} else {
				catchKP.Set (c, 2);
				action.uiList [0].estimatedTotalCostForYear += action.uiList [0].cost;
			}

		}

		/// <summary>
		/// Processes the selection of the action
		/// </summary>
		/// <param name="ui">a copy of the action UserInteraction.</param>
		private void ActionSelected (UserInteraction ui)
		{
			// The marker map and the estimate are copied before any clicks change them. A cancel
			// can then restore both together, and the estimate still matches the markers.
			backup = new SparseBitMap8 (this.scene);
			backup.CopyFrom (progression.GetData <SparseBitMap8> (AREA));
			backupEstimate = action.uiList [0].estimatedTotalCostForYear;
			AddGameMarkers (AREA, new string[2] { "catchmarkeroff",  "catchmarkeron"}, HandleClick);
		}

		/// <summary>
		/// Processes the de-selection of the action
		/// </summary>
		/// <param name="ui">ui.</param>
		/// <param name="cancel">if set to <c>true</c> cancel.</param>
		private void ActionDeselected (UserInteraction ui, bool cancel)
		{
			// Markers are removed before any restore, so the cancel path puts back the map after
			// the display has been taken down.
			RemoveGameMarkers (AREA);
			if (cancel) {
				// The estimate and the marker map are restored together on cancel. Restoring only
				// one would leave the yearly cost out of step with the tiles that are on.
				action.uiList [0].estimatedTotalCostForYear = backupEstimate;
				backup.CopyTo (progression.GetData <SparseBitMap8> (AREA));
			}
			// The snapshot is dropped on both confirm and cancel. A later selection therefore
			// always starts from a fresh copy.
			backup = null;
		}

		/// <summary>
		/// Backup needed for canceling the action.
		/// </summary>
		private SparseBitMap8 backup;
		/// <summary>
		/// Backup needed for canceling the action.
		/// </summary>
		private long backupEstimate;

		/// <summary>
		/// Prepares the succession.
		/// </summary>
		private void PrepareSuccession ()
		{

		}

		/// <summary>
		/// Does the succession.
		/// </summary>
		private void DoSuccession ()
		{
			// Move estimated cost to budget
			budget -= action.uiList [0].estimatedTotalCostForYear;
			// Reset estimates
			action.uiList [0].estimatedTotalCostForYear = 0;

			// The same AREA layer that the click handler edits is read here. The tiles the player
			// turned on during the year are exactly the ones processed at the yearly step.
			SparseBitMap8 markers = progression.GetData <SparseBitMap8> (AREA);
			markers.ProcessNotZero ((x, y, val, ignore) => { 
				// A value of 2 means the tile is marked for catching. A value of 1 means a marker
				// that is off, so it is skipped here and costs nothing.
				if (val >= 2) {
					// Only the three ponds with data layers "Ven0" to "Ven2" are checked, so every
					// per-pond list must hold at least three entries. A tile that lies in more
					// than one pond layer halves each of those ponds.
					for (int Venx = 0; Venx <= 2; Venx++) {
						Data Ven = progression.GetData ("Ven" + Venx);
						if (Ven.Get (x, y)>0) {
							// Integer division rounds the catch down and the remainder stays in
							// the pond, so 7 juveniles gives 3 caught and 4 left. This line runs
							// once for every marked tile that lies in the pond, so a pond covering
							// three marked tiles is halved three times, for example 100 to 50 to
							// 25 to 13. JuvKPCatched adds up every halving, so it holds the
							// year's total catch.
							JuvKPCatched[Venx] += JuvKP [Venx]/2; 
							JuvKP [Venx] = JuvKP [Venx] - JuvKP [Venx]/2;
						}
					}

					// The tile goes back to 1 rather than 0 after processing. It stays a
					// selectable marker that is off for next year, and it is not charged again.
					markers.Set (x, y, 1);
				}
			}, null);

			// The permit lasts one year and must be obtained again before the next yearly step.
			PermitObtained = false;
			}

		/// <summary>
		/// Finalizes the succession.
		/// </summary>
		private void FinalizeSuccession ()
		{

		}
}
}
