/*
 * Runs the survey (inventarisation) step for a scene with three species layers, JuvKP, ZB and
 * Snoek, split over three pond layers. DoSuccession hands each active survey for this area to
 * ProcessInventarisation. That method finds which pond each selected tile lies in and totals each
 * species over that whole pond. It then writes a legend class and the biased count for that tile
 * into fresh maps, registers them, charges the budget and records the survey in dashboard
 * variables. Model parameters and flags live in scene.progression.variables behind typed
 * properties. LoadProgress must fill the pond fields before any survey is processed.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Xml.Serialization;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;
using EcoScript.Util;
using Ecosim.SceneData.Story;
using Ecosim.SceneData.Sky;
using Ecosim.SceneData.Audio;
using Ecosim.SceneData.Video;
using Ecosim.SceneData.Shipping;
using Ecosim.EcoScript;
using System.Collections.Generic;
using Ecosim;

/// <summary>
/// Derives from EcoBase and gets the scene and action from the base constructor; budget,
/// progression, basicAction and the logging and research helpers it calls are used here but not
/// declared here.
/// </summary>
public class EcoScript30 : EcoBase
{

    /// <summary>
    /// Key passed to EnumerateActiveInventarisations, so only surveys tagged with this area are
    /// processed.
    /// </summary>
    protected const string AREA = "area30";

    public readonly InventarisationAction action;

    /// <summary>
    /// These fields hold the same List objects that are stored in scene.progression.variables,
    /// since the cast does not copy a list, so edits through a field are seen through the variables
    /// entry too.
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

    /// <summary>
    /// Filled in the constructor like the int lists above, but cast to List&lt;bool&gt;, so that
    /// entry must hold a List&lt;bool&gt;.
    /// </summary>
    protected readonly List<bool> IsVerontdiept;
    /// <summary>
    /// Each property below unboxes the value stored under its own name and boxes on set. The stored
    /// type must match the cast exactly, so a float kept under ZBCarryingCap makes this (int)
    /// getter throw InvalidCastException.
    /// </summary>
    protected int ZBCarryingCap
    {
        get
        {
            return (int)scene.progression.variables["ZBCarryingCap"];
        } set
        {
            scene.progression.variables["ZBCarryingCap"] = value;
        }
    }
    protected float JuvKPMort
    {
        get
        {
            return (float)scene.progression.variables["JuvKPMort"];
        } set
        {
            scene.progression.variables["JuvKPMort"] = value;
        }
    }
    protected float ZBMort
    {
        get
        {
            return (float)scene.progression.variables["ZBMort"];
        } set
        {
            scene.progression.variables["ZBMort"] = value;
        }
    }
    protected float DispersionVen0To1
    {
        get
        {
            return (float)scene.progression.variables["DispersionVen0To1"];
        } set
        {
            scene.progression.variables["DispersionVen0To1"] = value;
        }
    }
    protected float DispersionVen1To0
    {
        get
        {
            return (float)scene.progression.variables["DispersionVen1To0"];
        } set
        {
            scene.progression.variables["DispersionVen1To0"] = value;
        }
    }
    protected int JuvKPBorderCap
    {
        get
        {
            return (int)scene.progression.variables["JuvKPBorderCap"];
        } set
        {
            scene.progression.variables["JuvKPBorderCap"] = value;
        }
    }
    protected int JuvKPCarryingCap
    {
        get
        {
            return (int)scene.progression.variables["JuvKPCarryingCap"];
        } set
        {
            scene.progression.variables["JuvKPCarryingCap"] = value;
        }
    }
    protected float KPBirthRate
    {
        get
        {
            return (float)scene.progression.variables["KPBirthRate"];
        } set
        {
            scene.progression.variables["KPBirthRate"] = value;
        }
    }
    protected float ZBPredate
    {
        get
        {
            return (float)scene.progression.variables["ZBPredate"];
        } set
        {
            scene.progression.variables["ZBPredate"] = value;
        }
    }
    protected float ZBBirthRate
    {
        get
        {
            return (float)scene.progression.variables["ZBBirthRate"];
        } set
        {
            scene.progression.variables["ZBBirthRate"] = value;
        }
    }
    protected float AdKPMort
    {
        get
        {
            return (float)scene.progression.variables["AdKPMort"];
        } set
        {
            scene.progression.variables["AdKPMort"] = value;
        }
    }
    protected float JuvToAdRate
    {
        get
        {
            return (float)scene.progression.variables["JuvToAdRate"];
        } set
        {
            scene.progression.variables["JuvToAdRate"] = value;
        }
    }
    protected float SnoekBirthRate
    {
        get
        {
            return (float)scene.progression.variables["SnoekBirthRate"];
        } set
        {
            scene.progression.variables["SnoekBirthRate"] = value;
        }
    }
    protected float SnoekBorderCap
    {
        get
        {
            return (float)scene.progression.variables["SnoekBorderCap"];
        } set
        {
            scene.progression.variables["SnoekBorderCap"] = value;
        }
    }
    protected float SnoekMort
    {
        get
        {
            return (float)scene.progression.variables["SnoekMort"];
        } set
        {
            scene.progression.variables["SnoekMort"] = value;
        }
    }
    protected float ZBPredateOnSnoek
    {
        get
        {
            return (float)scene.progression.variables["ZBPredateOnSnoek"];
        } set
        {
            scene.progression.variables["ZBPredateOnSnoek"] = value;
        }
    }
    /// <summary>
    /// Flag properties follow the same pattern with bool; PublicInformed is read when a survey is
    /// charged.
    /// </summary>
    protected bool GridIsPlaced
    {
        get
        {
            return (bool)scene.progression.variables["GridIsPlaced"];
        } set
        {
            scene.progression.variables["GridIsPlaced"] = value;
        }
    }
    protected bool PublicInformed
    {
        get
        {
            return (bool)scene.progression.variables["PublicInformed"];
        } set
        {
            scene.progression.variables["PublicInformed"] = value;
        }
    }
    protected bool PermitObtained
    {
        get
        {
            return (bool)scene.progression.variables["PermitObtained"];
        } set
        {
            scene.progression.variables["PermitObtained"] = value;
        }
    }
    protected bool OverflowIsPlaced
    {
        get
        {
            return (bool)scene.progression.variables["OverflowIsPlaced"];
        } set
        {
            scene.progression.variables["OverflowIsPlaced"] = value;
        }
    }

    protected float ZBPredateOnZB
    {
        get
        {
            return (float)scene.progression.variables["ZBPredateOnZB"];
        } set
        {
            scene.progression.variables["ZBPredateOnZB"] = value;
        }
    }
    protected float SnoekPredateOnZB
    {
        get
        {
            return (float)scene.progression.variables["SnoekPredateOnZB"];
        } set
        {
            scene.progression.variables["SnoekPredateOnZB"] = value;
        }
    }
    protected float SnoekPredateOnSnoek
    {
        get
        {
            return (float)scene.progression.variables["SnoekPredateOnSnoek"];
        } set
        {
            scene.progression.variables["SnoekPredateOnSnoek"] = value;
        }
    }
    protected int SnoekCarryingCap
    {
        get
        {
            return (int)scene.progression.variables["SnoekCarryingCap"];
        } set
        {
            scene.progression.variables["SnoekCarryingCap"] = value;
        }
    }

    //Dashboard
    protected string lastMeasure
    {
        get
        {
            return (string)scene.progression.variables["lastMeasure"];
        } set
        {
            scene.progression.variables["lastMeasure"] = value;
        }
    }

    /// <summary>
    /// The lastResearch properties below are written by ProcessInventarisation for each survey; the
    /// lastMeasure ones follow the same pattern for measures.
    /// </summary>
    protected string lastMeasureGroup
    {
        get
        {
            return (string)scene.progression.variables["lastMeasureGroup"];
        } set
        {
            scene.progression.variables["lastMeasureGroup"] = value;
        }
    }
    protected int lastMeasureCount
    {
        get
        {
            return (int)scene.progression.variables["lastMeasureCount"];
        } set
        {
            scene.progression.variables["lastMeasureCount"] = value;
        }
    }
    protected string lastResearch
    {
        get
        {
            return (string)scene.progression.variables["lastResearch"];
        } set
        {
            scene.progression.variables["lastResearch"] = value;
        }
    }
    protected string lastResearchGroup
    {
        get
        {
            return (string)scene.progression.variables["lastResearchGroup"];
        } set
        {
            scene.progression.variables["lastResearchGroup"] = value;
        }
    }
    protected int lastResearchCount
    {
        get
        {
            return (int)scene.progression.variables["lastResearchCount"];
        } set
        {
            scene.progression.variables["lastResearchCount"] = value;
        }
    }

    /// <summary>
    /// Reads every list variable once, so each of those keys must already exist in the variables
    /// with the matching list type when the script is built.
    /// </summary>
    public EcoScript30(Scene scene, InventarisationAction action) : base(scene, action)
    {
        this.action = action;

        //variables
        this.AdKP = (List<int>)scene.progression.variables["AdKP"];
        this.TileCount = (List<int>)scene.progression.variables["TileCount"];
        this.ZonneBaars = (List<int>)scene.progression.variables["ZonneBaars"];
        this.JuvKP = (List<int>)scene.progression.variables["JuvKP"];
        this.ZBBorderCap = (List<int>)scene.progression.variables["ZBBorderCap"];
        Snoek = (List<int>)scene.progression.variables["Snoek"];
        this.BreedingAreaKP = (List<int>)scene.progression.variables["BreedingAreaKP"];
        this.BreedingAreaZB = (List<int>)scene.progression.variables["BreedingAreaZB"];
        this.JuvKPCatched = (List<int>)scene.progression.variables["JuvKPCatched"];
        this.IsVerontdiept = (List<bool>)scene.progression.variables["IsVerontdiept"];
    }

    #region Inventarisation

    /// <summary>
    /// Handles one survey and reads the ven0, ven1 and ven2 fields, so LoadProgress must have run
    /// first or ven0.Get throws a NullReferenceException.
    /// </summary>
    private void ProcessInventarisation(Inventarisation inv)
    {
        // The species layers are fetched again on every call and stored in the shared fields, so
        // each survey sees the current counts.
        kp = progression.GetData("JuvKP");
        zb = progression.GetData("ZB");
        sn = progression.GetData("Snoek");

        Data SelectionMap = inv.SelectionMap;

        // Three result maps per kind, one per species, built empty for this survey; tiles outside
        // the selection stay unset.
        SparseBitMap8 inventarisationKP = new SparseBitMap8(scene);
        SparseBitMap8 inventarisationSn = new SparseBitMap8(scene);
        SparseBitMap8 inventarisationZB = new SparseBitMap8(scene);

        // The details maps keep the biased count itself, while the sparse maps above keep only the
        // legend class.
        BitMap16 detailsKP = new BitMap16(scene);
        BitMap16 detailsSn = new BitMap16(scene);
        BitMap16 detailsZB = new BitMap16(scene);

        // Incremented once per pond tile visited for each selected tile. Three selected tiles in a
        // 10-tile pond give 30; it ends up in lastResearchCount.
        int count = 0;
        foreach(ValueCoordinate item in SelectionMap.EnumerateNotZero())
        {
            // The ponds are checked in the order ven0, ven1, ven2, so a tile lying in more than
            // one pond counts only for the first. Tiles in no pond are skipped and get nothing in
            // any map.
            Coordinate coord = (Coordinate)item;
            Data ven = null;
            int venIndex = 0;
            if (ven0.Get(coord.x, coord.y) > 0)
            {
                ven = ven0;
                venIndex = 1;
            }
            else if (ven1.Get(coord.x, coord.y) > 0)
            {
                ven = ven1;
                venIndex = 2;
            }
            else if (ven2.Get(coord.x, coord.y) > 0)
            {
                ven = ven2;
                venIndex = 3;
            }
            else
            {
                continue;
            }

            if (ven == null)
                continue;

            // The totals are reset for each selected tile, so one selected tile only ever reports
            // its own pond's numbers.
            int totalKP = 0;
            int totalZB = 0;
            int totalSnoek = 0;

            // Sums over every non-zero tile of the pond, not only the selected tiles. For example,
            // a pond whose tiles hold 2, 0 and 5 young toads gives totalKP = 7.
            foreach (ValueCoordinate item2 in ven.EnumerateNotZero())
            {
                Coordinate coord2 = (Coordinate)item2;
                count++;

                totalKP += kp.Get(coord2);
                totalZB += zb.Get(coord2);
                totalSnoek += sn.Get(coord2);
            }


            // The log shows the unbiased totals; the biased value for each species is logged
            // separately below.
            string logMessage = "Total (non-biased) species in Ven " + venIndex;
            logMessage += "\nTotal JuvKP : " + totalKP;
            logMessage += "\nTotal ZB : " + totalZB;
            logMessage += "\nTotal Snoek : " + totalSnoek;
            LogDebug(logMessage);

            // Runs once per species. The switch binds that species' two maps and its pond total,
            // and the rest of the loop body is shared by all three.
            for (int i = 0; i < 3; i++)
            {
                Data inventarisationMap = null;
                Data detailsMap = null;
                int amount = 0;
                string type = string.Empty;
                switch (i)
                {
                    case 0: inventarisationMap = inventarisationKP; detailsMap = detailsKP; amount = totalKP; type = "JuvKP"; break;
                    case 1: inventarisationMap = inventarisationZB; detailsMap = detailsZB; amount = totalZB; type = "ZB"; break;
                    case 2: inventarisationMap = inventarisationSn; detailsMap = detailsSn; amount = totalSnoek; type = "Snoek"; break;
                }

                //Apply bias
                amount = ProcessBias(amount, basicAction, inv.UIIndex);
                // ProcessBias is called separately for each selected tile and each species. Every
                // tile of a pond starts from the same total, but the biased amounts are computed
                // apart.
                LogDebug("Biased total of " + type + " : " + amount);

                //Legenda
                if (amount <= 0)             //0
                {
                    // A zero or negative biased count still gets class 1, so a surveyed tile with
                    // nothing found is told apart from unsurveyed tiles, which stay 0.
                    inventarisationMap.Set(coord, 1);
                }
                else if (amount <= legendIcon1Value) //1-3
                {
                    // The class limits come from the legendIcon fields. With 3, 10 and 25, an
                    // amount of 7 fails the first test (7 > 3) and passes 7 <= 10, so it gets
                    // class 3.
                    inventarisationMap.Set(coord, 2);
                }
                else if (amount <= legendIcon2Value) //4-10
                {
                    inventarisationMap.Set(coord, 3);
                }
                else if (amount <= legendIcon3Value) //11-25
                {
                    inventarisationMap.Set(coord, 4);
                }
                else                                      //26+
                {
                    inventarisationMap.Set(coord, 5);
                }

                // Stores the biased amount itself, so the details map can show the exact figure
                // behind the class.
                detailsMap.Set(coord, amount);
            }
        }
        
        // One map pair per species is always registered, even when no selected tile was in a pond
        // and all maps are empty. Each is labelled with the survey name plus the species name.
        AddInventarisation(inv.Name + " " + knoflookpadNaam, inventarisationKP, detailsKP);
        AddInventarisation(inv.Name + " " + zonnebaarsNaam, inventarisationZB, detailsZB);
        AddInventarisation(inv.Name + " " + snoekNaam, inventarisationSn, detailsSn);

        // With PublicInformed set, the charge is 70% of the cost truncated to an int: a cost of
        // 155 gives 108.5, which becomes 108. The budget is charged even when nothing was found.
        if (PublicInformed == true)
            budget -= (int)(inv.Cost * 0.7f);
        else
            budget -= inv.Cost;

        // Dashboard values are written before ResearchConducted is called, so they already
        // describe this survey when that call runs.
        lastResearch = inv.Name;
        lastResearchGroup = "Inventarisation";
        lastResearchCount = count;
        ResearchConducted();
    }

    /// <summary>
    /// Processes the surveys in the order EnumerateActiveInventarisations returns them. Each one
    /// charges the budget and overwrites the lastResearch values, so the dashboard ends up showing
    /// the last survey.
    /// </summary>
    private void DoSuccession()
    {
        foreach (Inventarisation inv in EnumerateActiveInventarisations(AREA))
        {
            ProcessInventarisation(inv);
        }
    }
    #endregion

    #region UI Editor

    /// <summary>
    /// Name of the progression data layer that GetSelectableArea returns for selection.
    /// </summary>
    private string selectableArea = "biocidenmarker";
    /// <summary>
    /// Appended to the survey name to label the map produced for each species.
    /// </summary>
    private string knoflookpadNaam = "Spadefoot";
    private string zonnebaarsNaam = "Pumpkinseed Sunfish";
    private string snoekNaam = "Pike";

    /// <summary>
    /// Upper bounds, inclusive, of legend classes 2, 3 and 4 in ProcessInventarisation. They must
    /// rise in this order or the higher classes can never be reached.
    /// </summary>
    private int legendIcon1Value = 3;
    private int legendIcon2Value = 10;
    private int legendIcon3Value = 25;

    #endregion

    #region Level -99


    /// <summary>
    /// Pond layers set by LoadProgress; a non-zero value marks a tile as part of that pond.
    /// </summary>
    private Data ven0;
    private Data ven1;
    private Data ven2;

    /// <summary>
    /// Species layers, refreshed at the start of every ProcessInventarisation call.
    /// </summary>
    private Data kp;
    private Data sn;
    private Data zb;

    /// <summary>
    /// Looks the three pond layers up by name, whatever initScene holds, and replaces any earlier
    /// references.
    /// </summary>
    private void LoadProgress(bool initScene)
    {

        this.ven0 = progression.GetData("Ven0");
        this.ven1 = progression.GetData("Ven1");
        this.ven2 = progression.GetData("Ven2");
    }

    /// <summary>
    /// Returns the same named layer for every interaction, whatever ui is passed.
    /// </summary>
    private Data GetSelectableArea(UserInteraction ui)
    {
        return progression.GetData(selectableArea);
    }

    /// <summary>
    /// Accepts every tile for every interaction. Tiles outside the ponds are still allowed here and
    /// are later skipped by ProcessInventarisation.
    /// </summary>
    private bool CanSelectTile(int x, int y, UserInteraction ui)
    {
        return true;
    }

    #endregion
}
