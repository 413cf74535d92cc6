/*
 * Spreads three fish counts, each kept per pond in the scene's progression variables, over the
 * tiles of three ponds, writing one number per tile into the maps named ZB, JuvKP and Snoek.
 * Distribute clears those maps and then, for each pond 0 to 2, runs one placement method per
 * species; DoSuccession and the debug argument "distribute" both lead there. Each placement method
 * splits the pond's count over the pond's nonzero tiles with a random rule that depends on the
 * average per tile. In the dense case it caps a tile at a carrying capacity, and it always writes
 * the number actually placed back into the count list.
 */
using System;
using System.Collections.Generic;
using Ecosim.SceneData;
using Ecosim.SceneData.Variable;
using Ecosim.SceneData.Action;

using String = System.String;

#pragma warning disable 168
#pragma warning disable 219

public class EcoScript26 : Ecosim.EcoScript.EcoBase
{
	/// <summary>
	/// Holds the script action given to the constructor, which is also passed on to the base class.
	/// </summary>
	public readonly Ecosim.SceneData.Action.ScriptAction action;
	
	// Variables
	protected readonly List<int> AdKP;
	/// <summary>
	/// Number of tiles in each pond, indexed by pond number; each placement method divides the
	/// pond's count by it to get the average per tile.
	/// </summary>
	protected readonly List<int> TileCount;
	/// <summary>
	/// Count per pond that DistributeZB reads as the population to place and then replaces with the
	/// number it actually placed.
	/// </summary>
	protected readonly List<int> ZonneBaars;
	/// <summary>
	/// Read and replaced the same way by DistributeJuvKP.
	/// </summary>
	protected readonly List<int> JuvKP;
	protected readonly List<int> ZBBorderCap;
	/// <summary>
	/// Read and replaced the same way by DistributeSnoek.
	/// </summary>
	protected readonly List<int> Snoek;
	protected readonly List<int> BreedingAreaKP;
	protected readonly List<int> BreedingAreaZB;
	protected readonly List<int> JuvKPCatched;
	protected readonly List<bool> IsVerontdiept;
	// The three draws of a pond run within one clock tick, so each gets its own seed from here;
	// generators seeded from the clock would all draw the same tiles.
	static readonly System.Random seeds = new System.Random();
	
	/// <summary>
	/// Each list is looked up once by name and kept as a reference, so a write such as
	/// ZonneBaars[venNr] = actualBaars changes the list held in the progression variables, not a
	/// copy.
	/// </summary>
	public EcoScript26 (Scene scene, ScriptAction action) : base (scene, action)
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
	/// Like every property below, this keeps no copy: each get and set goes to the progression
	/// variables under the same key, so a value changed elsewhere is seen on the next read. In
	/// DistributeZB it bounds the number on a single tile once the average is 1 or more.
	/// </summary>
	protected  int ZBCarryingCap {
		get { return (int)scene.progression.variables["ZBCarryingCap"]; }
		set { scene.progression.variables["ZBCarryingCap"] = value; }
	}
	
	protected  float JuvKPMort {
		get { return (float)scene.progression.variables["JuvKPMort"]; }
		set { scene.progression.variables["JuvKPMort"] = value; }
	}
	
	protected  float ZBMort {
		get { return (float)scene.progression.variables["ZBMort"]; }
		set { scene.progression.variables["ZBMort"] = value; }
	}
	
	protected  float DispersionVen0To1 {
		get { return (float)scene.progression.variables["DispersionVen0To1"]; }
		set { scene.progression.variables["DispersionVen0To1"] = value; }
	}
	
	protected  float DispersionVen1To0 {
		get { return (float)scene.progression.variables["DispersionVen1To0"]; }
		set { scene.progression.variables["DispersionVen1To0"] = value; }
	}
	
	protected  int JuvKPBorderCap {
		get { return (int)scene.progression.variables["JuvKPBorderCap"]; }
		set { scene.progression.variables["JuvKPBorderCap"] = value; }
	}
	
	protected  int JuvKPCarryingCap {
		get { return (int)scene.progression.variables["JuvKPCarryingCap"]; }
		set { scene.progression.variables["JuvKPCarryingCap"] = value; }
	}
	
	protected  float KPBirthRate {
		get { return (float)scene.progression.variables["KPBirthRate"]; }
		set { scene.progression.variables["KPBirthRate"] = value; }
	}
	
	protected  float ZBPredate {
		get { return (float)scene.progression.variables["ZBPredate"]; }
		set { scene.progression.variables["ZBPredate"] = value; }
	}
	
	protected  float ZBBirthRate {
		get { return (float)scene.progression.variables["ZBBirthRate"]; }
		set { scene.progression.variables["ZBBirthRate"] = value; }
	}
	
	protected  float AdKPMort {
		get { return (float)scene.progression.variables["AdKPMort"]; }
		set { scene.progression.variables["AdKPMort"] = value; }
	}
	
	protected  float JuvToAdRate {
		get { return (float)scene.progression.variables["JuvToAdRate"]; }
		set { scene.progression.variables["JuvToAdRate"] = value; }
	}
	
	protected  float SnoekBirthRate {
		get { return (float)scene.progression.variables["SnoekBirthRate"]; }
		set { scene.progression.variables["SnoekBirthRate"] = value; }
	}
	
	protected  float SnoekBorderCap {
		get { return (float)scene.progression.variables["SnoekBorderCap"]; }
		set { scene.progression.variables["SnoekBorderCap"] = value; }
	}
	
	protected  float SnoekMort {
		get { return (float)scene.progression.variables["SnoekMort"]; }
		set { scene.progression.variables["SnoekMort"] = value; }
	}
	
	protected  float ZBPredateOnSnoek {
		get { return (float)scene.progression.variables["ZBPredateOnSnoek"]; }
		set { scene.progression.variables["ZBPredateOnSnoek"] = value; }
	}
	
	protected  bool GridIsPlaced {
		get { return (bool)scene.progression.variables["GridIsPlaced"]; }
		set { scene.progression.variables["GridIsPlaced"] = value; }
	}
	
	protected  bool PublicInformed {
		get { return (bool)scene.progression.variables["PublicInformed"]; }
		set { scene.progression.variables["PublicInformed"] = value; }
	}
	
	protected  bool PermitObtained {
		get { return (bool)scene.progression.variables["PermitObtained"]; }
		set { scene.progression.variables["PermitObtained"] = value; }
	}
	
	protected  bool OverflowIsPlaced {
		get { return (bool)scene.progression.variables["OverflowIsPlaced"]; }
		set { scene.progression.variables["OverflowIsPlaced"] = value; }
	}
	
	protected  float ZBPredateOnZB {
		get { return (float)scene.progression.variables["ZBPredateOnZB"]; }
		set { scene.progression.variables["ZBPredateOnZB"] = value; }
	}
	
	protected  float SnoekPredateOnZB {
		get { return (float)scene.progression.variables["SnoekPredateOnZB"]; }
		set { scene.progression.variables["SnoekPredateOnZB"] = value; }
	}
	
	protected  float SnoekPredateOnSnoek {
		get { return (float)scene.progression.variables["SnoekPredateOnSnoek"]; }
		set { scene.progression.variables["SnoekPredateOnSnoek"] = value; }
	}
	
	protected  int SnoekCarryingCap {
		get { return (int)scene.progression.variables["SnoekCarryingCap"]; }
		set { scene.progression.variables["SnoekCarryingCap"] = value; }
	}
	
	protected  string lastMeasure {
		get { return (string)scene.progression.variables["lastMeasure"]; }
		set { scene.progression.variables["lastMeasure"] = value; }
	}
	
	protected  string lastMeasureGroup {
		get { return (string)scene.progression.variables["lastMeasureGroup"]; }
		set { scene.progression.variables["lastMeasureGroup"] = value; }
	}
	
	protected  int lastMeasureCount {
		get { return (int)scene.progression.variables["lastMeasureCount"]; }
		set { scene.progression.variables["lastMeasureCount"] = value; }
	}
	
	protected  string lastResearch {
		get { return (string)scene.progression.variables["lastResearch"]; }
		set { scene.progression.variables["lastResearch"] = value; }
	}
	
	protected  string lastResearchGroup {
		get { return (string)scene.progression.variables["lastResearchGroup"]; }
		set { scene.progression.variables["lastResearchGroup"] = value; }
	}
	
	protected  int lastResearchCount {
		get { return (int)scene.progression.variables["lastResearchCount"]; }
		set { scene.progression.variables["lastResearchCount"] = value; }
	}
	

	
	void DistributeZB (int venNr)
	{
		int baars = ZonneBaars [venNr];
		int n = TileCount [venNr];
		// Only the nonzero tiles of this map are visited, so they decide which tiles belong to the
		// pond.
		Ecosim.SceneData.Data venData = base.progression.GetData ("Ven" + venNr);
		Ecosim.SceneData.Data outData = base.progression.GetData ("ZB");
		// With nothing to place, the method stops before setting any tile or rewriting the count;
		// because Distribute cleared the map first, this pond gets no tiles for this species.
		if (baars <= 0)
			return;
		// Float division: 30 over 100 tiles gives 0.3 and the sparse branch below; 250 over 100
		// tiles gives 2.5 and the dense branch.
		float averageBaars = (float)baars / n;
		
		int actualBaars = 0;
		
		System.Random random = new System.Random(seeds.Next());
		
		// Below one per tile, most tiles must stay empty, so each tile gets 0, 1 or 2 from a
		// single draw.
		if (averageBaars < 1.0f)
		{
			// A tile gets 2 when r <= avg², and gets 1 when avg² < r <= avg - avg². Example: avg
			// 0.3 gives 0.09 and 0.21, so 12% of tiles get 1 and 9% get 2, an expected 0.30 per
			// tile. From avg 0.5 the 2s are held at avg / 2 of the tiles, so that the expected
			// total stays the input, and no tile gets exactly 1.
			float appeared2 = Math.Min(averageBaars * averageBaars, averageBaars / 2);
			float appeared1 = averageBaars - appeared2;
			// Each nonzero tile takes exactly one draw, so which tile gets which value follows the
			// enumeration order of the map as well as the seed.
			foreach (Ecosim.ValueCoordinate p in venData.EnumerateNotZero ())
			{
				double r = random.NextDouble();
				if (r <= appeared2)
				{
					outData.Set (p, 2);
					actualBaars += 2;
				}
				else if (r <= appeared1)
				{
					outData.Set (p, 1);
					actualBaars += 1;
				}
			}
		}
		else
		{
			foreach (Ecosim.ValueCoordinate p in venData.EnumerateNotZero ()) 
			{
				// The sum of two uniform draws lies between 0 and 2 and peaks at 1, so the raw
				// value ranges from 0 to twice the average with the average as its mean. Adding
				// 0.5 before the int cast rounds it. Example: average 2.5 with draws 0.4 and 0.7
				// gives 1.1 × 2.5 + 0.5 = 3.25, stored as 3.
				int value = (int)((random.NextDouble() + random.NextDouble()) * averageBaars + 0.5);
				if (value > 0)
				{
					// A value above the carrying capacity is cut down to it, so in a crowded pond
					// the placed total can fall below the count.
					if (value > ZBCarryingCap)
					{
						outData.Set (p, ZBCarryingCap);
						actualBaars += ZBCarryingCap;
					}
					else
					{
						outData.Set (p, value);
						actualBaars += value;
					}
				}
			}
		}
		
		base.LogDebug ("ZONNEBAARS For Ven " + venNr + " population " + baars + " actual placed " + actualBaars);
		// The count becomes what was placed, so any random shortfall or excess, and any capping,
		// carries into the next run instead of being restored.
		ZonneBaars [venNr] = actualBaars;
	}

	/// <summary>
	/// Same placement as DistributeZB, applied to the JuvKP count and map, with JuvKPCarryingCap as
	/// the tile cap in the dense branch.
	/// </summary>
	void DistributeJuvKP (int venNr)
	{
		int kp = JuvKP [venNr];
		int n = TileCount [venNr];
		Ecosim.SceneData.Data venData = base.progression.GetData ("Ven" + venNr);
		Ecosim.SceneData.Data outData = base.progression.GetData ("JuvKP");
		if (kp <= 0)
			return;
		float averageKp = (float)kp / n;
		
		int actualKp = 0;
		
		System.Random random = new System.Random(seeds.Next());
		
		if (averageKp < 1.0f)
		{
			// Same split as in DistributeZB: 2s on avg² of the tiles, limited to avg / 2 from avg
			// 0.5 upward, and 1s on the rest of the range up to avg.
			float appeared2 = Math.Min(averageKp * averageKp, averageKp / 2);
			float appeared1 = averageKp - appeared2;
            foreach (Ecosim.ValueCoordinate p in venData.EnumerateNotZero ())
			{
				double r = random.NextDouble();
				if (r <= appeared2)
				{
					outData.Set (p, 2);
					actualKp += 2;
				}
				else if (r <= appeared1)
				{
					outData.Set (p, 1);
					actualKp += 1;
				}
			}
		}
		else
		{
			foreach (Ecosim.ValueCoordinate p in venData.EnumerateNotZero ()) 
			{
				int value = (int)((random.NextDouble() + random.NextDouble()) * averageKp + 0.5);
				if (value > 0)
				{
					// Capping here lowers the JuvKP count written back at the end.
					if (value > JuvKPCarryingCap)
					{
						outData.Set (p, JuvKPCarryingCap);
						actualKp += JuvKPCarryingCap;
					}
					else
					{
						outData.Set (p, value);
						actualKp += value;
					}
				}
			}
		}
		
		base.LogDebug ("Juv KP For Ven " + venNr + " population " + kp + " actual placed " + actualKp);
		JuvKP [venNr] = actualKp;
	}
	
	/// <summary>
	/// Same placement again for the Snoek count and map, with SnoekCarryingCap as the tile cap.
	/// </summary>
	void DistributeSnoek (int venNr)
	{
		int snoek = Snoek [venNr];
		int n = TileCount [venNr];
		Ecosim.SceneData.Data venData = base.progression.GetData ("Ven" + venNr);
		Ecosim.SceneData.Data outData = base.progression.GetData ("Snoek");
		if (snoek <= 0)
			return;
		float averageSnoek = (float)snoek / n;
		
		int actualSnoek = 0;
		
		System.Random random = new System.Random(seeds.Next());

		
		if (averageSnoek < 1.0f)
		{
			float appeared2 = Math.Min(averageSnoek * averageSnoek, averageSnoek / 2);
			float appeared1 = averageSnoek - appeared2;
            foreach (Ecosim.ValueCoordinate p in venData.EnumerateNotZero ())
			{
				double r = random.NextDouble();
				if (r <= appeared2)
				{
					outData.Set (p, 2);
					actualSnoek += 2;
				}
				else if (r <= appeared1)
				{
					outData.Set (p, 1);
					actualSnoek += 1;
				}
			}
		}
		else
		{
			foreach (Ecosim.ValueCoordinate p in venData.EnumerateNotZero ()) 
			{
				int value = (int)((random.NextDouble() + random.NextDouble()) * averageSnoek + 0.5);
				if (value > 0)
				{
					if (value > SnoekCarryingCap)
					{
						outData.Set (p, SnoekCarryingCap);
						actualSnoek += SnoekCarryingCap;
					}
					else
					{
						outData.Set (p, value);
						actualSnoek += value;
					}
				}
			}
		}
		
		base.LogDebug ("Snoek For Ven " + venNr + " population " + snoek + " actual placed " + actualSnoek);
		// Like the other two species, the pond's Snoek count is replaced by the number actually
		// placed.
		Snoek [venNr] = actualSnoek;
	}
	
	/// <summary>
	/// Redraws the whole distribution of all three species in all three ponds from the current
	/// counts.
	/// </summary>
	void Distribute ()
	{
		Ecosim.SceneData.Data outKP = base.progression.GetData ("JuvKP");
		// The placement methods only set tiles that receive fish, so without this clear a tile
		// left empty in this run would keep its old value.
		outKP.Clear ();
		
		Ecosim.SceneData.Data outZB = base.progression.GetData ("ZB");
		outZB.Clear ();
		
		Ecosim.SceneData.Data outSnoek = base.progression.GetData ("Snoek");
		outSnoek.Clear ();

		// Ponds are numbered 0 to 2, so TileCount and each count list need at least three entries.
		// All ponds write into the same three maps, one pond after another.
		for (int venNr = 0; venNr < 3; venNr++) {
			DistributeZB (venNr);
			DistributeJuvKP (venNr);
			DistributeSnoek (venNr);
		}
		
	}
	
	/// <summary>
	/// Each succession step redraws the placement from the counts left by the previous one.
	/// </summary>
	void DoSuccession()
	{
		Distribute();
	}
	
	/// <summary>
	/// Only the exact, case-sensitive string "distribute" runs Distribute; any other argument is
	/// logged as an error and changes nothing.
	/// </summary>
	void Debug (string arg)
	{
		base.LogDebug ("Arg = '" + arg + "'");
		if (arg == "distribute") {
			Distribute ();
		} else {
			base.LogError ("Unknown argument '" + arg + "' supported are 'distribute'");
		}
	}
	
}
