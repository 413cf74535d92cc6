/*
 * Runs a scripted model for one scene whose state lives in scene.progression.variables: list
 * references are captured once in the constructor, and the scalar values are typed properties that
 * read and write the same store on every access. Each active inventarisation of the "area28" area
 * is turned into two maps of the Snoek data layer over the selected tiles, one banded into four
 * classes and one with raw values, and the budget is charged per selected tile. Tile selection is
 * allowed only where any of three cached layers (Ven0, Ven1, Ven2) is positive. CanSelectTile
 * reads those cached layers, which stay null until LoadProgress has assigned them.
 */
using System.Collections.Generic;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;

namespace Ecosim.EcoScript
{
    public class EcoScript28 : EcoBase
    {
        /// <summary>
        /// Key passed to EnumerateActiveInventarisations, so DoSuccession processes only
        /// inventarisations belonging to this area.
        /// </summary>
        protected const string AREA = "area28";

        /// <summary>
        /// Kept as the concrete InventarisationAction so that DoSuccession can read the per-tile
        /// cost from uiList[0].
        /// </summary>
        public readonly InventarisationAction action;
        /// <summary>
        /// These list fields are fetched from progression.variables once, in the constructor, and
        /// hold references to the stored list objects, so adding or changing elements through them
        /// changes the stored lists. Assigning a new list to the variable afterwards is not seen
        /// here.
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
        /// Each property uses its own name, via nameof, as the key into progression.variables, so
        /// renaming a property changes the key it reads and writes. Every get applies an explicit
        /// cast, so the stored value must be of the property's type.
        /// </summary>
        protected int ZBCarryingCap { get { return (int)scene.progression.variables[nameof(ZBCarryingCap)]; }               set { scene.progression.variables[nameof(ZBCarryingCap)] = value; } }
        protected float JuvKPMort { get { return (float)scene.progression.variables[nameof(JuvKPMort)]; }                   set { scene.progression.variables[nameof(JuvKPMort)] = value; } }
        protected float ZBMort { get { return (float)scene.progression.variables[nameof(ZBMort)]; }                         set { scene.progression.variables[nameof(ZBMort)] = value; } }
        protected float DispersionVen0To1 { get { return (float)scene.progression.variables[nameof(DispersionVen0To1)]; }   set { scene.progression.variables[nameof(DispersionVen0To1)] = value; } }
        protected float DispersionVen1To0 { get { return (float)scene.progression.variables[nameof(DispersionVen1To0)]; }   set { scene.progression.variables[nameof(DispersionVen1To0)] = value; } }
        protected int JuvKPBorderCap { get { return (int)scene.progression.variables[nameof(JuvKPBorderCap)]; }              set { scene.progression.variables[nameof(JuvKPBorderCap)] = value; } }
        protected int JuvKPCarryingCap { get { return (int)scene.progression.variables[nameof(JuvKPCarryingCap)]; }          set { scene.progression.variables[nameof(JuvKPCarryingCap)] = value; } }
        protected float KPBirthRate { get { return (float)scene.progression.variables[nameof(KPBirthRate)]; }               set { scene.progression.variables[nameof(KPBirthRate)] = value; } }
        protected float ZBPredate { get { return (float)scene.progression.variables[nameof(ZBPredate)]; }                   set { scene.progression.variables[nameof(ZBPredate)] = value; } }
        protected float ZBBirthRate { get { return (float)scene.progression.variables[nameof(ZBBirthRate)]; }               set { scene.progression.variables[nameof(ZBBirthRate)] = value; } }
        protected float AdKPMort { get { return (float)scene.progression.variables[nameof(AdKPMort)]; }                     set { scene.progression.variables[nameof(AdKPMort)] = value; } }
        protected float JuvToAdRate { get { return (float)scene.progression.variables[nameof(JuvToAdRate)]; }               set { scene.progression.variables[nameof(JuvToAdRate)] = value; } }
        protected float SnoekBirthRate { get { return (float)scene.progression.variables[nameof(SnoekBirthRate)]; }         set { scene.progression.variables[nameof(SnoekBirthRate)] = value; } }
        protected float SnoekBorderCap { get { return (float)scene.progression.variables[nameof(SnoekBorderCap)]; }         set { scene.progression.variables[nameof(SnoekBorderCap)] = value; } }
        protected float SnoekMort { get { return (float)scene.progression.variables[nameof(SnoekMort)]; }                   set { scene.progression.variables[nameof(SnoekMort)] = value; } }
        protected float ZBPredateOnSnoek { get { return (float)scene.progression.variables[nameof(ZBPredateOnSnoek)]; }     set { scene.progression.variables[nameof(ZBPredateOnSnoek)] = value; } }
        protected bool GridIsPlaced { get { return (bool)scene.progression.variables[nameof(GridIsPlaced)]; }               set { scene.progression.variables[nameof(GridIsPlaced)] = value; } }
        protected bool PublicInformed { get { return (bool)scene.progression.variables[nameof(PublicInformed)]; }           set { scene.progression.variables[nameof(PublicInformed)] = value; } }
        protected bool PermitObtained { get { return (bool)scene.progression.variables[nameof(PermitObtained)]; }           set { scene.progression.variables[nameof(PermitObtained)] = value; } }
        protected bool OverflowIsPlaced { get { return (bool)scene.progression.variables[nameof(OverflowIsPlaced)]; }       set { scene.progression.variables[nameof(OverflowIsPlaced)] = value; } }
        protected float ZBPredateOnZB { get { return (float)scene.progression.variables[nameof(ZBPredateOnZB)]; }           set { scene.progression.variables[nameof(ZBPredateOnZB)] = value; } }
        protected float SnoekPredateOnZB { get { return (float)scene.progression.variables[nameof(SnoekPredateOnZB)]; }     set { scene.progression.variables[nameof(SnoekPredateOnZB)] = value; } }
        protected float SnoekPredateOnSnoek { get { return (float)scene.progression.variables[nameof(SnoekPredateOnSnoek)]; } set { scene.progression.variables[nameof(SnoekPredateOnSnoek)] = value; } }
        protected int SnoekCarryingCap { get { return (int)scene.progression.variables[nameof(SnoekCarryingCap)]; }         set { scene.progression.variables[nameof(SnoekCarryingCap)] = value; } }
        protected string lastMeasure { get { return (string)scene.progression.variables[nameof(lastMeasure)]; }            set { scene.progression.variables[nameof(lastMeasure)] = value; } }
        protected string lastMeasureGroup { get { return (string)scene.progression.variables[nameof(lastMeasureGroup)]; }  set { scene.progression.variables[nameof(lastMeasureGroup)] = value; } }
        protected int lastMeasureCount { get { return (int)scene.progression.variables[nameof(lastMeasureCount)]; }        set { scene.progression.variables[nameof(lastMeasureCount)] = value; } }
        protected string lastResearch { get { return (string)scene.progression.variables[nameof(lastResearch)]; }          set { scene.progression.variables[nameof(lastResearch)] = value; } }
        protected string lastResearchGroup { get { return (string)scene.progression.variables[nameof(lastResearchGroup)]; } set { scene.progression.variables[nameof(lastResearchGroup)] = value; } }
        protected int lastResearchCount { get { return (int)scene.progression.variables[nameof(lastResearchCount)]; }      set { scene.progression.variables[nameof(lastResearchCount)] = value; } }

        /// <summary>
        /// Passes scene and action to the base class first, then reads each list variable. A stored
        /// value that is not a List of the expected element type makes the cast throw here, before
        /// the script is used.
        /// </summary>
        public EcoScript28(Scene scene, InventarisationAction action) : base(scene, action)
        {
            this.action = action;
            AdKP = (List<int>)scene.progression.variables[nameof(AdKP)];
            TileCount = (List<int>)scene.progression.variables[nameof(TileCount)];
            ZonneBaars = (List<int>)scene.progression.variables[nameof(ZonneBaars)];
            JuvKP = (List<int>)scene.progression.variables[nameof(JuvKP)];
            ZBBorderCap = (List<int>)scene.progression.variables[nameof(ZBBorderCap)];
            Snoek = (List<int>)scene.progression.variables[nameof(Snoek)];
            BreedingAreaKP = (List<int>)scene.progression.variables[nameof(BreedingAreaKP)];
            BreedingAreaZB = (List<int>)scene.progression.variables[nameof(BreedingAreaZB)];
            JuvKPCatched = (List<int>)scene.progression.variables[nameof(JuvKPCatched)];
            IsVerontdiept = (List<bool>)scene.progression.variables[nameof(IsVerontdiept)];
        }

        /// <summary>
        /// Layer handles for the three areas that CanSelectTile tests. They are null until
        /// LoadProgress has run.
        /// </summary>
        private Data ven0, ven1, ven2;

        /// <summary>
        /// Looks each layer up by name on progression, replacing any handles from an earlier call.
        /// </summary>
        private void LoadProgress(bool initScene)
        {
            ven0 = progression.GetData("Ven0");
            ven1 = progression.GetData("Ven1");
            ven2 = progression.GetData("Ven2");
        }

        /// <summary>
        /// Reports, for every active area inventarisation, what the Snoek layer holds on the
        /// selected tiles, and pays for the work.
        /// </summary>
        private void DoSuccession()
        {
            foreach (var inv in EnumerateActiveInventarisations(AREA))
            {
                var selection = inv.SelectionMap;
                // Fetched inside the loop, so each inventarisation reads the Snoek layer as
                // progression currently holds it.
                var snoekData = progression.GetData(nameof(Snoek));

                // groupMap receives a class from 1 to 4 for tiles with a positive value, and
                // totalMap receives the raw layer value for every selected tile.
                var groupMap = new SparseBitMap8(scene);
                var totalMap = new SparseBitMap8(scene);
                var count = 0;

                // Only tiles with a nonzero selection value are visited, so an empty selection
                // adds empty maps and costs nothing.
                foreach (Coordinate c in selection.EnumerateNotZero())
                {
                    // Every selected tile is counted, including tiles whose Snoek value is zero,
                    // so the charge does not depend on what is found.
                    count++;
                    int value = snoekData.Get(c);
                    if (value > 0)
                    {
                        // Bands the count. For example, 2 gives class 1, 7 gives class 2, 20 gives
                        // class 3 and 40 gives class 4. Tiles with zero or a negative value get no
                        // entry in groupMap.
                        if (value <= 3) groupMap.Set(c, 1);
                        else if (value <= 10) groupMap.Set(c, 2);
                        else if (value <= 25) groupMap.Set(c, 3);
                        else groupMap.Set(c, 4);
                    }
                    // Written for each visited tile, even when the value is zero, so totalMap
                    // keeps the raw reading alongside the banded one.
                    totalMap.Set(c, value);
                }
                // Registers the result under the inventarisation's own name, passing the banded
                // map before the raw map.
                AddInventarisation(inv.Name, groupMap, totalMap);
                // The charge is the tile count times the cost of the first UI entry. For example,
                // 12 selected tiles at cost 5 lower the budget by 60.
                budget -= count * action.uiList[0].cost;
            }
        }

        /// <summary>
        /// A tile is selectable when any of the three layers has a positive value at (x, y). The ui
        /// argument does not affect the result.
        /// </summary>
        private bool CanSelectTile(int x, int y, UserInteraction ui)
        {
            return ven0.Get(x, y) > 0 || ven1.Get(x, y) > 0 || ven2.Get(x, y) > 0;
        }
    }
}
