/*
 * Turns each active inventarisation of the area32 area into three survey map layers, one each for
 * Spadefoot, Pumpkinseed Sunfish and Pike, and charges its cost to the budget. LoadProgress
 * fetches the three pond masks into fields, and ProcessInventarisation needs them set before it
 * runs, since nothing else here assigns them. DoSuccession hands each active inventarisation to
 * ProcessInventarisation. That method finds the pond under every selected tile and sums the
 * species layers over that whole pond. It passes each sum through ProcessBias and writes a legend
 * level and the amount at the selected tile. Model parameters live in the shared
 * scene.progression.variables store, reached through the constructor's list references and the
 * typed properties.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Ecosim;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using Ecosim.EcoScript;


public class EcoScript32 : EcoBase
{

    #region Properties

    ////////////////////////////////////////////////////////////////////
    // Declarations ////////////////////////////////////////////////////
    ////////////////////////////////////////////////////////////////////

    /// areas
    protected const string AREA = "area32";

    /// variable references for non-basic variables
    public readonly InventarisationAction action;

    /// <summary>
    /// These fields hold the same list objects that are stored in scene.progression.variables,
    /// because the constructor's casts are reference conversions. Changing an element here changes
    /// the shared entry, but replacing the dictionary entry later would leave these fields on the
    /// old list.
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

    // local variables
    private Data ven0;
    private Data ven1;
    private Data ven2;

    /// other
    private Data kp;
    /// <summary>
    /// Fetched again at the start of every ProcessInventarisation call, so each survey reads the
    /// current JuvKP, ZB and Snoek layers.
    /// </summary>
    private Data zb;
    private Data sn;
    #endregion

    #region Enums
    #endregion

    public EcoScript32(Scene scene, InventarisationAction action) : base(scene, action)
    {
        this.action = action;
        // Each cast throws InvalidCastException if the value stored under that key is not of the
        // named list type.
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

    #region Variables
    /// <summary>
    /// Each property reads or writes the variables store on every access with no caching, so other
    /// code reading the same key sees the new value at once. Each getter unboxes, which needs the
    /// stored value to have exactly the property's type; for example, a float stored where an int
    /// is read throws.
    /// </summary>
    protected int ZBCarryingCap { get {return (int)scene.progression.variables["ZBCarryingCap"]; } set {scene.progression.variables["ZBCarryingCap"] = value; } }	//ZBCarryingCap
    protected float JuvKPMort { get {return (float)scene.progression.variables["JuvKPMort"]; } set {scene.progression.variables["JuvKPMort"] = value; } }	//JuvKPMort
    protected float ZBMort { get {return (float)scene.progression.variables["ZBMort"]; } set {scene.progression.variables["ZBMort"] = value; } }	//ZBMort
    protected float DispersionVen0To1 { get {return (float)scene.progression.variables["DispersionVen0To1"]; } set {scene.progression.variables["DispersionVen0To1"] = value; } }	//DispersionVen0To1
    protected float DispersionVen1To0 { get {return (float)scene.progression.variables["DispersionVen1To0"]; } set {scene.progression.variables["DispersionVen1To0"] = value; } }	//DispersionVen1To0
    protected int JuvKPBorderCap { get {return (int)scene.progression.variables["JuvKPBorderCap"]; } set {scene.progression.variables["JuvKPBorderCap"] = value; } }	//JuvKPBorderCap
    protected int JuvKPCarryingCap { get {return (int)scene.progression.variables["JuvKPCarryingCap"]; } set {scene.progression.variables["JuvKPCarryingCap"] = value; } }	//JuvKPCarryingCap
    protected float KPBirthRate { get {return (float)scene.progression.variables["KPBirthRate"]; } set {scene.progression.variables["KPBirthRate"] = value; } }	//KPBirthRate
    protected float ZBPredate { get {return (float)scene.progression.variables["ZBPredate"]; } set {scene.progression.variables["ZBPredate"] = value; } }	//ZBPredate
    protected float ZBBirthRate { get {return (float)scene.progression.variables["ZBBirthRate"]; } set {scene.progression.variables["ZBBirthRate"] = value; } }	//ZBBirthRate
    protected float AdKPMort { get {return (float)scene.progression.variables["AdKPMort"]; } set {scene.progression.variables["AdKPMort"] = value; } }	//AdKPMort
    protected float JuvToAdRate { get {return (float)scene.progression.variables["JuvToAdRate"]; } set {scene.progression.variables["JuvToAdRate"] = value; } }	//JuvToAdRate
    protected float SnoekBirthRate { get {return (float)scene.progression.variables["SnoekBirthRate"]; } set {scene.progression.variables["SnoekBirthRate"] = value; } }	//SnoekBirthRate
    protected float SnoekBorderCap { get {return (float)scene.progression.variables["SnoekBorderCap"]; } set {scene.progression.variables["SnoekBorderCap"] = value; } }	//SnoekBorderCap
    protected float SnoekMort { get {return (float)scene.progression.variables["SnoekMort"]; } set {scene.progression.variables["SnoekMort"] = value; } }	//SnoekMort
    protected float ZBPredateOnSnoek { get {return (float)scene.progression.variables["ZBPredateOnSnoek"]; } set {scene.progression.variables["ZBPredateOnSnoek"] = value; } }	//ZBPredateOnSnoek
    protected bool GridIsPlaced { get {return (bool)scene.progression.variables["GridIsPlaced"]; } set {scene.progression.variables["GridIsPlaced"] = value; } }	//GridIsPlaced
    protected bool PublicInformed { get {return (bool)scene.progression.variables["PublicInformed"]; } set {scene.progression.variables["PublicInformed"] = value; } }	//PublicInformed
    protected bool PermitObtained { get {return (bool)scene.progression.variables["PermitObtained"]; } set {scene.progression.variables["PermitObtained"] = value; } }	//PermitObtained
    protected bool OverflowIsPlaced { get {return (bool)scene.progression.variables["OverflowIsPlaced"]; } set {scene.progression.variables["OverflowIsPlaced"] = value; } }	//OverflowIsPlaced
    protected float ZBPredateOnZB { get {return (float)scene.progression.variables["ZBPredateOnZB"]; } set {scene.progression.variables["ZBPredateOnZB"] = value; } }	//ZBPredateOnZB
    protected float SnoekPredateOnZB { get {return (float)scene.progression.variables["SnoekPredateOnZB"]; } set {scene.progression.variables["SnoekPredateOnZB"] = value; } }	//SnoekPredateOnZB
    protected float SnoekPredateOnSnoek { get {return (float)scene.progression.variables["SnoekPredateOnSnoek"]; } set {scene.progression.variables["SnoekPredateOnSnoek"] = value; } }	//SnoekPredateOnSnoek
    protected int SnoekCarryingCap { get {return (int)scene.progression.variables["SnoekCarryingCap"]; } set {scene.progression.variables["SnoekCarryingCap"] = value; } }	//SnoekCarryingCap
    protected string lastMeasure { get {return (string)scene.progression.variables["lastMeasure"]; } set {scene.progression.variables["lastMeasure"] = value; } }	//lastMeasure
    protected string lastMeasureGroup { get {return (string)scene.progression.variables["lastMeasureGroup"]; } set {scene.progression.variables["lastMeasureGroup"] = value; } }	//lastMeasureGroup
    protected int lastMeasureCount { get {return (int)scene.progression.variables["lastMeasureCount"]; } set {scene.progression.variables["lastMeasureCount"] = value; } }	//lastMeasureCount
    protected string lastResearch { get {return (string)scene.progression.variables["lastResearch"]; } set {scene.progression.variables["lastResearch"] = value; } }	//lastResearch
    protected string lastResearchGroup { get {return (string)scene.progression.variables["lastResearchGroup"]; } set {scene.progression.variables["lastResearchGroup"] = value; } }	//lastResearchGroup
    protected int lastResearchCount { get {return (int)scene.progression.variables["lastResearchCount"]; } set {scene.progression.variables["lastResearchCount"] = value; } }	//lastResearchCount
    #endregion

    /// <summary>
    /// Name of the progression data layer that GetSelectableArea returns as the tiles the player
    /// may pick.
    /// </summary>
    private string selectableArea = "biocidenmarker";
    private string knoflookpadNaam = "Spadefoot";
    private string zonnebaarsNaam = "Pumpkinseed Sunfish";
    private string snoekNaam = "Pike";
    /// <summary>
    /// Inclusive upper bounds of legend levels 2, 3 and 4 in ProcessInventarisation: a biased
    /// amount of 0 or less gives level 1, 1 to 3 gives 2, 4 to 10 gives 3, 11 to 25 gives 4 and
    /// anything above 25 gives 5.
    /// </summary>
    private int legendIcon1Value = 3;
    private int legendIcon2Value = 10;
    private int legendIcon3Value = 25;

    private void ProcessInventarisation(Inventarisation inv)
    {
        kp = progression.GetData("JuvKP");
        zb = progression.GetData("ZB");
        sn = progression.GetData("Snoek");

        var map = inv.SelectionMap;

        // The SparseBitMap8 layers get the legend level (1 to 5) and the BitMap16 layers get the
        // biased amount, in both cases only at selected tiles that lie in a pond. A selection with
        // no pond tiles still adds three empty layers and is still charged.
        SparseBitMap8 knoflookpadData = new SparseBitMap8(scene);
        SparseBitMap8 snoekData = new SparseBitMap8(scene);
        SparseBitMap8 zonnebaarsData = new SparseBitMap8(scene);
        BitMap16 knoflookpadDataAmounts = new BitMap16(scene);
        BitMap16 zonnebaarsDataAmounts = new BitMap16(scene);
        BitMap16 snoekDataAmounts = new BitMap16(scene);

        // Sums pond tiles, not selected tiles: each selected tile adds the tile count of its whole
        // pond, so two selected tiles in a 20-tile pond give 40.
        int bioCounter = 0;

        foreach (ValueCoordinate valueCoord in map.EnumerateNotZero())
        {
            var coord = (Coordinate)valueCoord;
            Data ven = null;
            int venVar = 0;     // number of the pond (1, 2 or 3)

            // The ponds are tested in the order Ven0, Ven1, Ven2, and the first with a positive
            // value wins. A tile marked in more than one mask counts only for the lower-numbered
            // pond, and tiles in no pond are skipped and get no entry in any output layer.
            if (ven0.Get(coord.x, coord.y) > 0)
            {
                ven = ven0;
                venVar = 1;
            }
            else if (ven1.Get(coord.x, coord.y) > 0)
            {
                ven = ven1;
                venVar = 2;
            }
            else if (ven2.Get(coord.x, coord.y) > 0)
            {
                ven = ven2;
                venVar = 3;
            }
            else
            {
                continue;
            }

            if (ven != null)
            {
                int totalKP = 0;
                int totalZB = 0;
                int totalSnoek = 0;

                // Totals cover every tile of the pond, not just the selected one, so all selected
                // tiles in the same pond get the same totals.
                foreach (ValueCoordinate tile in ven.EnumerateNotZero())
                {
                    var c = (Coordinate)tile;
                    bioCounter++;
                    totalKP += kp.Get(c);
                    totalZB += zb.Get(c);
                    totalSnoek += sn.Get(c);
                }

                string logMessage = "Total (non-biased) species in Ven " + venVar;
                logMessage += "\nTotal JuvKP : " + totalKP;
                logMessage += "\nTotal ZB : " + totalZB;
                logMessage += "\nTotal Snoek : " + totalSnoek;
                LogDebug(logMessage);

                for (int i = 0; i < 3; i++)     // loop through kp, zb, sn
                {
                    Data iconLegendArray = null;
                    Data amounts = null;
                    int amount = 0;
                    string what = string.Empty;

                    switch (i)
                    {
                        case 0: iconLegendArray = knoflookpadData; amounts = knoflookpadDataAmounts; amount = totalKP; what = "JuvKP"; break;
                        case 1: iconLegendArray = zonnebaarsData; amounts = zonnebaarsDataAmounts; amount = totalZB; what = "ZB"; break;
                        case 2: iconLegendArray = snoekData; amounts = snoekDataAmounts; amount = totalSnoek; what = "Snoek"; break;
                    }

                    // The biased value, not the raw total, drives both the legend level and the
                    // stored amount; the raw totals appear only in the debug log above.
                    amount = ProcessBias(amount, basicAction, inv.UIIndex);

                    LogDebug("Biased total of " + what + " : " + amount);

                    // Example: a biased total of 12 is above 10 and at most 25, so the tile gets
                    // level 4 and amount 12.
                    if (amount <= 0)
                    {
                        iconLegendArray.Set(coord, 1);
                    }
                    else if (amount <= legendIcon1Value)
                    {
                        iconLegendArray.Set(coord, 2);
                    }
                    else if (amount <= legendIcon2Value)
                    {
                        iconLegendArray.Set(coord, 3);
                    }
                    else if (amount <= legendIcon3Value)
                    {
                        iconLegendArray.Set(coord, 4);
                    }
                    else
                    {
                        iconLegendArray.Set(coord, 5);
                    }

                    // Stored at the selected tile's coordinate only, not spread over the rest of
                    // the pond.
                    amounts.Set(coord, amount);
                }
            }
        }

        // Each layer name joins the inventarisation name and the species display name with a
        // space.
        AddInventarisation(inv.Name + " " + knoflookpadNaam, knoflookpadData, knoflookpadDataAmounts);
        AddInventarisation(inv.Name + " " + zonnebaarsNaam, zonnebaarsData, zonnebaarsDataAmounts);
        AddInventarisation(inv.Name + " " + snoekNaam, snoekData, snoekDataAmounts);

        // With PublicInformed the charge is 70% of the cost, truncated toward zero by the int
        // cast: a cost of 15 gives 10.
        if (PublicInformed)
        {
            budget -= (int)(inv.Cost * 0.7f);
        }
        else
        {
            budget -= inv.Cost;
        }

        // lastResearchCount takes bioCounter, the summed pond tile count, not the number of
        // selected tiles.
        lastResearch = inv.Name;
        lastResearchGroup = "Inventarisation";
        lastResearchCount = bioCounter;

        ResearchConducted();
    }

    private void DoSuccession()
    {
        // Each active inventarisation in AREA is processed, added as layers and charged
        // separately, so two active ones cost twice.
        foreach (Inventarisation inv in EnumerateActiveInventarisations(AREA))
        {
            ProcessInventarisation(inv);
        }
    }

    private void LoadProgress(bool initScene)
    {
        // These are the only assignments of the pond masks in this class, and they are fetched the
        // same way whatever initScene is.
        ven0 = progression.GetData("Ven0");
        ven1 = progression.GetData("Ven1");
        ven2 = progression.GetData("Ven2");
    }

    private Data GetSelectableArea(UserInteraction ui)
    {
        // The ui argument plays no part, so every interaction gets the same layer.
        return progression.GetData(selectableArea);
    }

    private bool CanSelectTile(int x, int y, UserInteraction ui)
    {
        // Every tile is accepted, whatever its coordinates or interaction.
        return true;
    }
}
