/*
 * Gives scene scripts typed access to the simulation state kept in the scene's progression
 * variables. The constructor looks up ten lists once and keeps references to them, so element
 * changes made through those fields land in the same list objects the variables hold. Every
 * scalar, flag and text setting is instead a property that reads or writes its variables entry on
 * each access, so values set elsewhere are seen at once. Two private helpers turn a stored integer
 * into display text, rescaling only the "ph" entry and formatting to two decimals.
 */
namespace Ecosim.EcoScript
{
	using System.Collections.Generic;
	using Ecosim.SceneData;
	using Ecosim.SceneData.Action;

	/// <summary>
	/// Script bound to a ConversionAction. All of its state lives in the scene, so two instances
	/// over one scene see the same values.
	/// </summary>
	public class EcoScript12 : EcoBase
	{
		public readonly ConversionAction action;

		/// <summary>
		/// These fields hold the very lists stored in the variables, not copies. If a variables
		/// entry is later replaced by a new list, the field still points at the old one.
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
		/// Data name whose raw values ConvertToFloat rescales. Any other name passes through
		/// unchanged.
		/// </summary>
		private const string phKey = "ph";

		public EcoScript12(Scene scene, ConversionAction action)
			: base(scene, action)
		{
			this.action = action;

			// Each entry must be a list of exactly the cast type, or the cast throws
			// InvalidCastException and the script is not constructed. A null entry leaves the
			// field null.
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
		/// Not cached: every get and set goes straight to the variables entry, so a value changed
		/// by another script between two reads is picked up.
		/// </summary>
		protected int ZBCarryingCap
		{
			get { return (int)scene.progression.variables["ZBCarryingCap"]; }
			set { scene.progression.variables["ZBCarryingCap"] = value; }
		}

		/// <summary>
		/// The entry must hold a boxed float. Unboxing demands the exact type, so a stored double
		/// or int makes the getter throw even though the number would fit.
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
		/// A null entry is allowed here: casting null to string just returns null.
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
		/// Returns the display value for a raw integer. Only the "ph" name is rescaled; every other
		/// name, including null, yields the integer as a float, so 42 becomes 42f.
		/// </summary>
		private float ConvertToFloat(string dataName, int val)
		{
			switch (dataName)
			{
				// Maps the 0 to 255 range onto 0 to 14. For example, 128 gives 128 * 14 / 255 ≈
				// 7.03 and 255 gives exactly 14. Values outside 0 to 255 are scaled the same way
				// and land outside 0 to 14.
				case phKey:
					return val * 14f / 255f;
			}

			return val;
		}

		/// <summary>
		/// Has no name-specific cases, so every input is formatted from ConvertToFloat's result.
		/// </summary>
		private string ConvertToString(string dataName, int val)
		{
			switch (dataName)
			{
			}

			// "0.00" always shows two rounded decimals: "ph" 128 gives "7.03" and 42 gives
			// "42.00". The decimal separator comes from the current culture.
			return ConvertToFloat(dataName, val).ToString("0.00");
		}
	}
}
