/*
 * Recomputes the water level map whenever the canal layer changes. DoSuccession checks the
 * hasChanged flag of the "canals" data, and only when it is set does it run CalculateWater.
 * CalculateWater turns canal values into a distance map, spreads that map with repeated Propagate
 * calls, and then lowers a copy of the preset water heights under each cell the canals reach. All
 * model parameters and population lists live in scene.progression.variables. The constructor takes
 * the list references once, while the scalar properties read and write that store on every access,
 * so values persist there and are shared with any other code using the same keys.
 */
using System.Collections.Generic;
using Ecosim;
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;

/// <summary>
/// Every list and property here is looked up by a string key in scene.progression.variables. A
/// stored value of a different type makes the cast throw InvalidCastException, either at
/// construction or at first access.
/// </summary>
public class EcoScript11 : EcoBase {

	/// <summary>
	/// Typed reference to the action given to the constructor, which is also handed to EcoBase.
	/// </summary>
	public readonly WaterAction action;

	// Valid values: 0,4,6,8
	public int[] distanceConversion = new int[] { 0, 4, 6, 8 };
	// Valid values: 0,0.05,0.1,... 0.4
	public float[] heightEffect = new float[] { 0.0f, 0.05f, 0.1f, 0.15f, 0.2f, 0.25f, 0.3f, 0.35f, 0.4f };

    /// <summary>
    /// A cast on a reference does not copy, so these fields alias the lists held in the variables
    /// store. Adding to a list here, or changing one of its elements, changes the shared list that
    /// every reader of the same key sees.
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
	/// Each list is fetched once. If a different list object is later stored under the same key,
	/// these fields still hold the reference fetched here.
	/// </summary>
	public EcoScript11(Scene scene, WaterAction action) : base(scene, action) {
        this.action = action;
        AdKP = (List<int>) scene.progression.variables["AdKP"];
        TileCount = (List<int>) scene.progression.variables["TileCount"];
        ZonneBaars = (List<int>) scene.progression.variables["ZonneBaars"];
        JuvKP = (List<int>) scene.progression.variables["JuvKP"];
        ZBBorderCap = (List<int>) scene.progression.variables["ZBBorderCap"];
        Snoek = (List<int>) scene.progression.variables["Snoek"];
        BreedingAreaKP = (List<int>) scene.progression.variables["BreedingAreaKP"];
        BreedingAreaZB = (List<int>) scene.progression.variables["BreedingAreaZB"];
        JuvKPCatched = (List<int>) scene.progression.variables["JuvKPCatched"];
        IsVerontdiept = (List<bool>) scene.progression.variables["IsVerontdiept"];
	}
    /// <summary>
    /// Scalars are not cached. Each get unboxes the value currently stored and each set boxes the
    /// new value back into the store, so any write made elsewhere between calls is seen on the next
    /// get.
    /// </summary>
    protected int ZBCarryingCap
    {
        get => (int)scene.progression.variables["ZBCarryingCap"];
        set { scene.progression.variables["ZBCarryingCap"] = value; }
    }
    protected float JuvKPMort
    {
        get => (float)scene.progression.variables["JuvKPMort"];
        set { scene.progression.variables["JuvKPMort"] = value; }
    }
    protected float ZBMort
    {
        get => (float)scene.progression.variables["ZBMort"];
        set { scene.progression.variables["ZBMort"] = value; }
    }
    protected float DispersionVen0To1
    {
        get => (float)scene.progression.variables["DispersionVen0To1"];
        set { scene.progression.variables["DispersionVen0To1"] = value; }
    }
    protected float DispersionVen1To0
    {
        get => (float)scene.progression.variables["DispersionVen1To0"];
        set { scene.progression.variables["DispersionVen1To0"] = value; }
    }
    protected int JuvKPBorderCap
    {
        get => (int)scene.progression.variables["JuvKPBorderCap"];
        set { scene.progression.variables["JuvKPBorderCap"] = value; }
    }
    protected int JuvKPCarryingCap
    {
        get => (int)scene.progression.variables["JuvKPCarryingCap"];
        set { scene.progression.variables["JuvKPCarryingCap"] = value; }
    }
    protected float KPBirthRate
    {
        get => (float)scene.progression.variables["KPBirthRate"];
        set { scene.progression.variables["KPBirthRate"] = value; }
    }
    protected float ZBPredate
    {
        get => (float)scene.progression.variables["ZBPredate"];
        set { scene.progression.variables["ZBPredate"] = value; }
    }
    protected float ZBBirthRate
    {
        get => (float)scene.progression.variables["ZBBirthRate"];
        set { scene.progression.variables["ZBBirthRate"] = value; }
    }
    protected float AdKPMort
    {
        get => (float)scene.progression.variables["AdKPMort"];
        set { scene.progression.variables["AdKPMort"] = value; }
    }
    protected float JuvToAdRate
    {
        get => (float)scene.progression.variables["JuvToAdRate"];
        set { scene.progression.variables["JuvToAdRate"] = value; }
    }
    protected float SnoekBirthRate
    {
        get => (float)scene.progression.variables["SnoekBirthRate"];
        set { scene.progression.variables["SnoekBirthRate"] = value; }
    }
    protected float SnoekBorderCap
    {
        get => (float)scene.progression.variables["SnoekBorderCap"];
        set { scene.progression.variables["SnoekBorderCap"] = value; }
    }
    protected float SnoekMort
    {
        get => (float)scene.progression.variables["SnoekMort"];
        set { scene.progression.variables["SnoekMort"] = value; }
    }
    protected float ZBPredateOnSnoek
    {
        get => (float)scene.progression.variables["ZBPredateOnSnoek"];
        set { scene.progression.variables["ZBPredateOnSnoek"] = value; }
    }
    /// <summary>
    /// Boolean flags follow the same pattern, and a stored null makes the get throw when it is
    /// unboxed to bool.
    /// </summary>
    protected bool GridIsPlaced
    {
        get => (bool)scene.progression.variables["GridIsPlaced"];
        set { scene.progression.variables["GridIsPlaced"] = value; }
    }
    protected bool PublicInformed
    {
        get => (bool)scene.progression.variables["PublicInformed"];
        set { scene.progression.variables["PublicInformed"] = value; }
    }
    protected bool PermitObtained
    {
        get => (bool)scene.progression.variables["PermitObtained"];
        set { scene.progression.variables["PermitObtained"] = value; }
    }
    protected bool OverflowIsPlaced
    {
        get => (bool)scene.progression.variables["OverflowIsPlaced"];
        set { scene.progression.variables["OverflowIsPlaced"] = value; }
    }
    protected float ZBPredateOnZB
    {
        get => (float)scene.progression.variables["ZBPredateOnZB"];
        set { scene.progression.variables["ZBPredateOnZB"] = value; }
    }
    protected float SnoekPredateOnZB
    {
        get => (float)scene.progression.variables["SnoekPredateOnZB"];
        set { scene.progression.variables["SnoekPredateOnZB"] = value; }
    }
    protected float SnoekPredateOnSnoek
    {
        get => (float)scene.progression.variables["SnoekPredateOnSnoek"];
        set { scene.progression.variables["SnoekPredateOnSnoek"] = value; }
    }
    protected int SnoekCarryingCap
    {
        get => (int)scene.progression.variables["SnoekCarryingCap"];
        set { scene.progression.variables["SnoekCarryingCap"] = value; }
    }
    /// <summary>
    /// String values use a reference cast, so unlike the numeric and boolean properties, a stored
    /// null simply reads back as null.
    /// </summary>
    protected string lastMeasure
    {
        get => (string)scene.progression.variables["lastMeasure"];
        set { scene.progression.variables["lastMeasure"] = value; }
    }
    protected string lastMeasureGroup
    {
        get => (string)scene.progression.variables["lastMeasureGroup"];
        set { scene.progression.variables["lastMeasureGroup"] = value; }
    }
    protected int lastMeasureCount
    {
        get => (int)scene.progression.variables["lastMeasureCount"];
        set { scene.progression.variables["lastMeasureCount"] = value; }
    }
    protected string lastResearch
    {
        get => (string)scene.progression.variables["lastResearch"];
        set { scene.progression.variables["lastResearch"] = value; }
    }
    protected string lastResearchGroup
    {
        get => (string)scene.progression.variables["lastResearchGroup"];
        set { scene.progression.variables["lastResearchGroup"] = value; }
    }
    protected int lastResearchCount
    {
        get => (int)scene.progression.variables["lastResearchCount"];
        set { scene.progression.variables["lastResearchCount"] = value; }
    }

    private void PrepareSuccession()
    {
    }

    /// <summary>
    /// Water is recomputed only when the canal data reports a change. An unchanged canal layer
    /// leaves the previous calculated water heights in place.
    /// </summary>
    private void DoSuccession()
    {
        if (progression.GetData("canals").hasChanged)
        {
            CalculateWater();
        }

    }

    /// <summary>
    /// The order of the steps matters: clear the old distances, seed the canal cells, propagate
    /// until Propagate returns false, then start from the preset water heights before lowering
    /// them. Without the Clear, distances left from an earlier canal layout would stay in cells
    /// that no longer hold a canal.
    /// </summary>
    private void CalculateWater()
    {
        // Get the BitMap8 "canal"
        Data canal = progression.GetData("canals");
        // Get the BitMap8 "canaldistance"
        BitMap8 canaldistance = progression.GetData<BitMap8>("canaldistance");
        // Set all values to zero
        canaldistance.Clear();
        // Set all values where the canal value>0 to the predetermined value
        foreach (ValueCoordinate c in canal.EnumerateNotZero())
        {
            // The canal value indexes distanceConversion, so only canal values 1 to 3 are
            // accepted, and zero cells are never enumerated. For example, a canal value of 3 seeds
            // the cell with 8, while a value of 4 or more throws IndexOutOfRangeException.
            canaldistance.Set(c, distanceConversion[c.v]);
        }
        // Propagate distance map as often as needed (note that this algorithm is not optimal...)
        while (canaldistance.Propagate()) { };
        // Get land elevation
        HeightMap land = progression.GetData<HeightMap>("heightmap");
        // Get the pre-determined water elevation
        HeightMap watergrid = progression.GetData<HeightMap>("waterheightmap");
        // Get the calculated additional region of water
        HeightMap calculated = progression.GetData<HeightMap>("calculatedwaterheightmap");
        // Starting from a copy of the preset heights means cells outside the canal distance map
        // keep the preset value. It also means the result is rebuilt from scratch on each run
        // instead of piling up lowerings from earlier runs.
        calculated.CopyFrom(watergrid);

        // For all positions where the canaldistance>0
        canaldistance.ProcessNotZero(delegate (int x, int y, int val, object ignore)
        {
            // The distance value indexes heightEffect, whose nine entries cover indices 0 to 8.
            // Index 8 is the largest value distanceConversion can seed, so the lookup stays in
            // range only while propagated values do not go above 8.
            if (val > 0)
            {
                // The land elevation at the point minus the predetermined elevation effect
                float waterHeight = land.GetHeight(x, y) - heightEffect[val];
                // Get the previously established water height
                float elevation = calculated.GetHeight(x, y);
                // Only if the previously established elevation is higher than the new elevation
                // we overwrite it with the lower elevation
                if (waterHeight < elevation)
                {
                    // Worked example: a distance of 8 gives an effect of 0.4, and with land at 2.0
                    // the candidate height is 1.6. That replaces a preset 1.8 but leaves a preset
                    // 1.5 untouched, so the calculated level never rises above the preset one.
                    calculated.SetHeight(x, y, waterHeight);
                }
            }
        }, null);
    }

}
