// Stand-in for the game program that loads the scripts in src/: the actions of a scene, their
// user interactions, and a survey (Inventarisation) set on the map.
using System.Collections.Generic;
using Ecosim.EcoScript;

namespace Ecosim.SceneData.Action
{
    public class BasicAction
    {
        public int id;
        public bool isActive = true;
        /// <summary>The map that an area or survey action's selections go into.</summary>
        public string areaName;
        public readonly List<UserInteraction> uiList = new List<UserInteraction>();
        /// <summary>The script (class EcoScript + id) that the game built for this action.</summary>
        public EcoBase script;
    }

    public class ScriptAction : BasicAction { }

    public class MarkerAction : BasicAction { }

    public class AreaAction : BasicAction { }

    public class DialogAction : BasicAction
    {
        public bool isSelected;
    }

    public class ConversionAction : BasicAction { }

    public class InventarisationAction : BasicAction { }

    public class WaterAction : BasicAction { }

    public class CheatsAction : BasicAction { }

    public class UserInteraction
    {
        public string name;
        public long cost;
        public long estimatedTotalCostForYear;
    }
}

namespace Ecosim.SceneData
{
    public class Inventarisation
    {
        public string Name { get; }
        public Data SelectionMap { get; }
        public int UIIndex { get; }
        public long Cost { get; }

        public Inventarisation(string name, Data selectionMap, int uiIndex, long cost)
        {
            Name = name;
            SelectionMap = selectionMap;
            UIIndex = uiIndex;
            Cost = cost;
        }
    }
}
