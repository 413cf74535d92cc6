// Stand-in for the game program that loads the scripts in src/: it builds each action's script,
// plays the years, and passes on what a player does. The game calls a script's private methods by
// name; a script that has no such method is skipped.
using System;
using System.Linq;
using System.Reflection;
using Ecosim;
using Ecosim.EcoScript;
using Ecosim.SceneData;
using Ecosim.SceneData.Action;

public class GameControl
{
    public static GameControl self;

    public readonly Scene scene;
    private BasicAction selectedAction;
    private UserInteraction selectedUI;

    public GameControl(Scene scene)
    {
        self = this;
        this.scene = scene;
        var types = typeof(EcoBase).Assembly.GetTypes();
        foreach (var action in scene.actions)
        {
            var type = types.First(t => t.Name == "EcoScript" + action.id);
            action.script = (EcoBase)Activator.CreateInstance(type, scene, action);
        }
    }

    /// <summary>The stand-in has no interface to redraw.</summary>
    public static void InterfaceChanged()
    {
    }

    /// <summary>Calls a script's method that takes these arguments; null where it has none.</summary>
    public static object Call(EcoBase script, string name, params object[] args)
    {
        var method = script.GetType()
            .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == name && Fits(m.GetParameters(), args));
        return method?.Invoke(script, args);
    }

    private static bool Fits(ParameterInfo[] parameters, object[] args) =>
        parameters.Length == args.Length &&
        parameters.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(ok => ok);

    private object CallIfActive(int id, string name, params object[] args)
    {
        var action = scene.GetAction(id);
        return action.isActive ? Call(action.script, name, args) : null;
    }

    /// <summary>Every script loads a new game.</summary>
    public void NewGame()
    {
        foreach (var action in scene.actions)
        {
            Call(action.script, "LoadProgress", true);
        }
    }

    /// <summary>
    /// Plays one year: each phase in turn for every enabled action, in the scene's order. The
    /// maps' hasChanged is reset once every DoSuccession has seen it, so a change made in a
    /// FinalizeSuccession reaches next year's DoSuccession. Returns false once the game has ended.
    /// </summary>
    public bool PlayYear()
    {
        if (scene.progression.gameEnded)
        {
            return false;
        }
        foreach (var phase in new[] { "PrepareSuccession", "DoSuccession", "FinalizeSuccession" })
        {
            foreach (var action in scene.actions)
            {
                if (action.isActive)
                {
                    Call(action.script, phase);
                }
            }
            if (phase == "DoSuccession")
            {
                foreach (var data in scene.progression.AllData)
                {
                    data.hasChanged = false;
                }
            }
        }
        scene.progression.activeInventarisations.Clear();
        scene.progression.year++;
        return true;
    }

    private bool Allowed(BasicAction action) =>
        action.isActive && (action is InventarisationAction ? scene.progression.allowResearch : scene.progression.allowMeasures);

    /// <summary>
    /// The player selects one of an action's UI entries. A disabled action can't be selected, a
    /// measure needs allowMeasures and a survey allowResearch.
    /// </summary>
    public bool SelectAction(int id, int uiIndex = 0)
    {
        var action = scene.GetAction(id);
        if (!Allowed(action))
        {
            return false;
        }
        DeselectAction(false);
        selectedAction = action;
        selectedUI = action.uiList[uiIndex];
        Call(action.script, "ActionSelected", selectedUI);
        return true;
    }

    /// <summary>A click on a tile reaches the onClick of the marker shown there, if there is one.</summary>
    public bool ClickTile(int x, int y)
    {
        foreach (var marker in scene.progression.gameMarkers.ToList())
        {
            int value = scene.progression.GetData(marker.Key).Get(x, y);
            if (value >= 1 && value <= marker.Value.names.Length)
            {
                marker.Value.onClick(new Coordinate(x, y));
                return true;
            }
        }
        return false;
    }

    /// <summary>The player closes the selected action, keeping or cancelling what was done.</summary>
    public void DeselectAction(bool cancel)
    {
        if (selectedAction != null)
        {
            Call(selectedAction.script, "ActionDeselected", selectedUI, cancel);
            selectedAction = null;
            selectedUI = null;
        }
    }

    /// <summary>
    /// The player selects tiles for an area or survey action. Each tile must pass the script's
    /// CanSelectTile and lie in its GetSelectableArea, where the script has them. A survey becomes
    /// an Inventarisation of the UI entry, active for the action's area this year. An area action's
    /// new tiles go into its area map and add tiles x cost to the estimate. Returns the number of
    /// tiles selected.
    /// </summary>
    public int SelectTiles(int id, int uiIndex, params Coordinate[] tiles)
    {
        var action = scene.GetAction(id);
        if (!Allowed(action))
        {
            return 0;
        }
        var ui = action.uiList[uiIndex];
        var selectable = Call(action.script, "GetSelectableArea", ui) as Data;
        var accepted = tiles.Where(t => Call(action.script, "CanSelectTile", t.x, t.y, ui) is not false &&
            (selectable == null || selectable.Get(t) > 0)).Distinct().ToList();
        if (accepted.Count == 0)
        {
            return 0;
        }
        var progression = scene.progression;
        if (action is InventarisationAction)
        {
            var selection = new SparseBitMap1(scene);
            accepted.ForEach(t => selection.Set(t, 1));
            progression.activeInventarisations.Add((action.areaName, new Inventarisation(ui.name, selection, uiIndex, ui.cost)));
            return accepted.Count;
        }
        if (!progression.HasData(action.areaName))
        {
            progression.AddData(action.areaName, new SparseBitMap1(scene));
        }
        var area = progression.GetData(action.areaName);
        var added = accepted.Where(t => area.Get(t) == 0).ToList();
        added.ForEach(t => area.Set(t, 1));
        ui.estimatedTotalCostForYear += added.Count * ui.cost;
        return added.Count;
    }

    /// <summary>The player checks or unchecks a dialog; a checked one has its UI entry's cost as estimate.</summary>
    public bool CheckDialog(int id, bool check)
    {
        var action = (DialogAction)scene.GetAction(id);
        if (!Allowed(action))
        {
            return false;
        }
        action.isSelected = check;
        action.uiList[0].estimatedTotalCostForYear = check ? action.uiList[0].cost : 0;
        Call(action.script, check ? "DialogChecked" : "DialogUnchecked");
        return true;
    }

    /// <summary>A debug command typed for one action's script.</summary>
    public void Debug(int id, string arg) => CallIfActive(id, "Debug", arg);

    /// <summary>Cheat 1 or 2 of a cheats action.</summary>
    public void Cheat(int id, int nr) => CallIfActive(id, "ProcessCheat" + nr);

    /// <summary>The value of a map shown to the player, as a conversion action gives it.</summary>
    public float ConvertToFloat(int id, string dataName, int val) => (float)CallIfActive(id, "ConvertToFloat", dataName, val);

    public string ConvertToString(int id, string dataName, int val) => (string)CallIfActive(id, "ConvertToString", dataName, val);
}

public static class ShowReports
{
    /// <summary>The questionnaire that the game shows, null when none is open.</summary>
    public static string currentQuestionnaire;

    public static void CancelCurrentQuestionnaire() => currentQuestionnaire = null;
}

public static class RenderGameMarkersMgr
{
    public delegate void ClickHandler(Coordinate c);
}
