// Stand-in for the game program that loads the scripts in src/: the base class of every script,
// with what the scripts call of the game.
using System.Collections.Generic;
using System.Linq;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;

namespace Ecosim.EcoScript
{
    public class EcoBase
    {
        protected readonly Scene scene;
        protected readonly Progression progression;
        protected readonly BasicAction basicAction;

        public EcoBase(Scene scene, BasicAction action)
        {
            this.scene = scene;
            progression = scene.progression;
            basicAction = action;
        }

        protected int actionId => basicAction.id;

        protected long budget
        {
            get => progression.budget;
            set => progression.budget = value;
        }

        protected int year => progression.year;

        protected bool allowMeasures
        {
            get => progression.allowMeasures;
            set => progression.allowMeasures = value;
        }

        protected bool allowResearch
        {
            get => progression.allowResearch;
            set => progression.allowResearch = value;
        }

        protected void LogDebug(string message) => System.Diagnostics.Debug.WriteLine(GetType().Name + ": " + message);

        protected void LogError(string message)
        {
            progression.errors.Add(GetType().Name + ": " + message);
            System.Console.Error.WriteLine(GetType().Name + ": " + message);
        }

        protected void ShowArticle(int nr) => progression.articlesShown.Add(nr);

        protected void EnableAction(int id, bool enable) => scene.GetAction(id).isActive = enable;

        protected void EnableBuilding(int nr, bool enable)
        {
            if (enable)
            {
                progression.buildingsOn.Add(nr);
            }
            else
            {
                progression.buildingsOn.Remove(nr);
            }
        }

        /// <summary>
        /// Shows a marker on every tile of the map whose value is 1 up to the number of names; a
        /// click on such a tile goes to onClick.
        /// </summary>
        protected void AddGameMarkers(string area, string[] markerNames, RenderGameMarkersMgr.ClickHandler onClick) =>
            progression.gameMarkers[area] = (markerNames, onClick);

        protected void RemoveGameMarkers(string area) => progression.gameMarkers.Remove(area);

        protected void AddInventarisation(string name, Data map, Data data) => progression.surveyLayers.Add((name, map, data));

        protected IEnumerable<Inventarisation> EnumerateActiveInventarisations(string area) =>
            progression.activeInventarisations.Where(a => a.area == area).Select(a => a.inventarisation).ToList();

        /// <summary>The stand-in measures without bias.</summary>
        protected int ProcessBias(int value, BasicAction action, int uiIndex) => value;

        /// <summary>The stand-in has no vegetation, so every tile is acceptable.</summary>
        protected bool ActionAcceptableForVegetation(int x, int y, UserInteraction ui) => true;

        /// <summary>Tells every enabled script the research that was recorded last.</summary>
        protected void ResearchConducted()
        {
            var name = (string)progression.variables["lastResearch"];
            var group = (string)progression.variables["lastResearchGroup"];
            var count = (int)progression.variables["lastResearchCount"];
            foreach (var action in scene.actions.Where(a => a.isActive))
            {
                GameControl.Call(action.script, "ResearchConducted", name, group, count);
            }
        }
    }
}
