/*
 * Gives a ScriptAction-bound script the same typed view of the scene's progression variables as
 * EcoScript12, plus one random update of the ZonneBaars list. The constructor caches references to
 * ten lists, and each scalar setting is a property that reads and writes its variables entry on
 * every access. DoSuccession adds random increments to the first three ZonneBaars entries unless
 * PublicInformed is set. Because the list fields share the variables' list objects, those
 * increments are stored in the scene state without any further write.
 */
namespace Ecosim.EcoScript
{
	using Ecosim.SceneData;
	using Ecosim.SceneData.Action;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Every value it reads or writes lives in the scene, so another script over the same scene
	/// sees its changes.
	/// </summary>
	public class EcoScript17 : EcoBase
	{
		public readonly ScriptAction action;
		/// <summary>
		/// These are references to the lists stored in the variables, not copies. Replacing a
		/// variables entry with a new list later leaves these fields on the old one.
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

		public EcoScript17(Scene scene, ScriptAction action)
			: base(scene, action)
		{
			this.action = action;

			// Each entry must already be a list of exactly the cast type, or the cast throws and
			// construction fails. A null entry leaves the field null.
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
		/// Read and written on every access rather than cached, so a value set by another script is
		/// seen on the next read.
		/// </summary>
		protected int ZBCarryingCap
		{
			get { return (int)scene.progression.variables["ZBCarryingCap"]; }
			set { scene.progression.variables["ZBCarryingCap"] = value; }
		}

		/// <summary>
		/// Needs a boxed float in the entry; a stored double or int makes the unboxing cast throw.
		/// </summary>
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

		/// <summary>
		/// Flags need a boxed bool; a null entry makes the getter throw a NullReferenceException.
		/// </summary>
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

		/// <summary>
		/// A null entry is allowed here, since casting null to string just returns null.
		/// </summary>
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
		/// Randomly adds to the first three ZonneBaars entries while PublicInformed is false.
		/// ZonneBaars needs at least three elements, or the indexing throws.
		/// </summary>
		private void DoSuccession()
		{
			// Returning here skips the whole update, including creating the generator.
			if (PublicInformed)
			{
				return;
			}

			// A fresh time-seeded generator is made per call, so the draws are not repeatable
			// between runs.
			var rnd = new System.Random();
			// After the early return, PublicInformed reads false, so prop is 0.1 on this path.
			var prop = PublicInformed ? 0.0 : 0.1;

			// i runs through 0, 1 and 2, so each of the first three entries gets its own
			// independent draw.
			for (int i = 0; i <= 2; i++)
			{
				// NextDouble lies in [0, 1), so the test passes with a probability of about 0.1
				// for each entry.
				if (rnd.NextDouble() <= prop)
				{
					// A second draw sets the amount: 2 + 5 * r is truncated, giving 2 to 6. For
					// example, r = 0.5 gives 4.5, stored as 4. The += writes straight into the
					// shared list.
					ZonneBaars[i] += (int)(2.0 + 5.0 * rnd.NextDouble());
				}
			}
		}
	}
}
