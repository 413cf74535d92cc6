/*
 * Turns a survey of the Ven areas into inventarisation records. LoadProgress fetches the Ven0,
 * Ven1 and Ven2 data maps and builds three Inventarisation entries over them. DoSuccession then
 * sorts the positive Snoek count of each selected tile into classes 1 to 4, records one result per
 * entry, and takes each entry's cost from the budget. CanSelectTile accepts a tile only if it lies
 * in at least one Ven map. Model parameters and per-area lists live in scene.progression.variables
 * and are reached through typed properties and list fields, so values written here are seen by any
 * code reading the same keys. LoadProgress must run before the other two methods, because only it
 * assigns the maps and entries they read.
 */
using System.Collections.Generic;
using Ecosim;
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;

public class EcoScript41 : EcoBase
{
    protected const string AREA = "area41";
    /// <summary>
    /// Holds the InventarisationAction this script is built for; the same object is also passed to
    /// the EcoBase constructor.
    /// </summary>
    public readonly InventarisationAction action;

    /// <summary>
    /// Each list field refers to the same List object that is stored in the progression variables,
    /// since casting a reference does not copy it. The readonly keyword only stops the field from
    /// being reassigned, so Add or index writes through these fields change the shared scenario
    /// state.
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
    /// Data maps of the three Ven areas. They stay null until LoadProgress assigns them, and
    /// CanSelectTile reads all three.
    /// </summary>
    private Data ven0;
    private Data ven1;
    private Data ven2;
    /// <summary>
    /// Built by LoadProgress and walked in array order by DoSuccession; null before LoadProgress
    /// runs.
    /// </summary>
    private Inventarisation[] inventarisations;

    /// <summary>
    /// Each property reads or writes the entry of the same name in scene.progression.variables with
    /// no caching, so a set is visible at once to every reader of that key. The getter unboxes, so
    /// the stored object must be exactly the declared type: an int stored under a float key such as
    /// JuvKPMort makes the cast throw InvalidCastException.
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

    /// <summary>
    /// No script sets this; EcoScript42 reads lastResearch, where a null or empty value means no
    /// research has been recorded, to decide whether to show its article.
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

    /// <summary>
    /// A null entry casts to a null string without error, so callers can test it with
    /// string.IsNullOrEmpty. The int counts beside it cannot hold null, and their getters throw if
    /// the entry is null.
    /// </summary>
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
    /// Caches the list references once. If the variables store later gets a new object under one of
    /// these keys, the field keeps pointing at the old list. Each entry must hold a List of the
    /// stated element type, or the cast throws InvalidCastException.
    /// </summary>
    public EcoScript41(Scene scene, InventarisationAction action)
        : base(scene, action)
    {
        this.action = action;

        AdKP = (List<int>)scene.progression.variables["AdKP"]; ;
        TileCount = (List<int>)scene.progression.variables["TileCount"]; ;
        ZonneBaars = (List<int>)scene.progression.variables["ZonneBaars"]; ;
        JuvKP = (List<int>)scene.progression.variables["JuvKP"]; ;
        ZBBorderCap = (List<int>)scene.progression.variables["ZBBorderCap"]; ;
        Snoek = (List<int>)scene.progression.variables["Snoek"]; ;
        BreedingAreaKP = (List<int>)scene.progression.variables["BreedingAreaKP"]; ;
        BreedingAreaZB = (List<int>)scene.progression.variables["BreedingAreaZB"]; ;
        JuvKPCatched = (List<int>)scene.progression.variables["JuvKPCatched"]; ;
        IsVerontdiept = (List<bool>)scene.progression.variables["IsVerontdiept"];
    }
    /// <summary>
    /// Looks the three maps up by name and wraps them so that "Snoek Ven 1" covers Ven1, "Snoek Ven
    /// 2" covers Ven0 and "Snoek Ven 3" covers Ven2. The two trailing numbers are passed to the
    /// Inventarisation constructor as given.
    /// </summary>
    private void LoadProgress(bool initScene)
    {
        // load the Ven datasets
        ven0 = progression.GetData("Ven0");
        ven1 = progression.GetData("Ven1");
        ven2 = progression.GetData("Ven2");
        // Each entry name is this prefix plus a digit, and DoSuccession passes that name to
        // AddInventarisation as the record name.
        string prefix = "Snoek Ven ";

        inventarisations = new Inventarisation[]
        {
            new Inventarisation(prefix + "1", ven1, 0, 0),
            new Inventarisation(prefix + "2", ven0, 0, 0),
            new Inventarisation(prefix + "3", ven2, 0, 0),
        };
    }
    /// <summary>
    /// Produces one inventarisation per entry, in array order, and subtracts each entry's Cost from
    /// budget after recording it, so one call makes three deductions.
    /// </summary>
    private void DoSuccession()
    {
        // add inventarisations and observations
        foreach (var inv in inventarisations)
        {
            var selection = inv.SelectionMap;

            // The same Snoek map supplies the counts for every entry; only the set of tiles
            // visited changes, taken from each entry's SelectionMap.
            var snoek = progression.GetData("Snoek");
            // each observation is placed in the appropriate group depending on the data of the coordinate:
            //      0 -> group 0
            //  1 - 3 -> group 1
            // 4 - 10 -> group 2
            //11 - 25 -> group 3
            //  > 25  -> group 4

            var groupMap = new SparseBitMap8(scene);
            var totalMap = new SparseBitMap8(scene);

            // Only tiles with a nonzero selection value are visited; tiles outside the selection
            // appear in neither map.
            foreach (Coordinate c in selection.EnumerateNotZero())
            {
                int value = snoek.Get(c);
                // A count of zero or below sets no class, so the tile keeps its default in
                // groupMap. The raw value, negative ones included, still goes to totalMap.
                if (value > 0)
                {
                    // Each threshold excludes its own bound: a count of 3 gives class 1, 4 and 10
                    // give class 2, 11 and 25 give class 3, and 26 or more gives class 4. For
                    // example, 7 fails value < 4 and passes value < 11, so it lands in class 2.
                    if (value < 4)
                        groupMap.Set(c, 1); // coordinate was measured
                    else if (value < 11)
                        groupMap.Set(c, 2); // coordinate was measured
                    else if (value < 26)
                        groupMap.Set(c, 3); // coordinate was measured
                    else
                        groupMap.Set(c, 4); // coordinate was measured
                }
                totalMap.Set(c, value);
            }

            // Records the pair under the entry name before the cost is taken, so the deduction
            // still happens when no tile was selected and both maps are empty.
            AddInventarisation(inv.Name, groupMap, totalMap);
            budget -= inv.Cost;
        }
    }
    /// <summary>
    /// Returns true when the tile at (x, y) has a positive value in any of the three Ven maps. The
    /// || operator short-circuits, so later maps are not read once one matches. It needs
    /// LoadProgress to have run first, because ven0 to ven2 are null before then.
    /// </summary>
    private bool CanSelectTile(int x, int y, UserInteraction ui)
    {
        return ven0.Get(x, y) > 0 || ven1.Get(x, y) > 0 || ven2.Get(x, y) > 0;
    }
}
