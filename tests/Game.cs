using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ecosim.SceneData;
using Xunit;

// GameControl.self is one for the whole program, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new game on scene/, joined as the example joins it.</summary>
public class Game
{
    public readonly GameControl control;
    public readonly Scene scene;
    public readonly Progression progression;

    /// <summary>With ids given, every other action is switched off, so only those scripts run.</summary>
    public Game(params int[] only)
    {
        scene = Scene.Load(Path.Combine(AppContext.BaseDirectory, "scene"));
        control = new GameControl(scene);
        control.NewGame();
        progression = scene.progression;
        if (only.Length > 0)
        {
            foreach (var action in scene.actions)
            {
                action.isActive = only.Contains(action.id);
            }
        }
    }

    public List<int> List(string name) => (List<int>)progression.variables[name];

    public void Set(string name, object value) => progression.variables[name] = value;

    public Data Map(string name) => progression.GetData(name);

    public static Ecosim.Coordinate[] Tiles(params (int x, int y)[] tiles) =>
        Array.ConvertAll(tiles, t => new Ecosim.Coordinate(t.x, t.y));

    public int Sum(string map, string area) =>
        Map(area).EnumerateNotZero().Sum(c => Map(map).Get(c));
}
