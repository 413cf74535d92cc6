// Stand-in for the game program that loads the scripts in src/: a scene, its progression (the
// state of a game) and the loader of the plain-text scene data in scene/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Ecosim.SceneData.Action;

namespace Ecosim.SceneData
{
    public class Scene
    {
        public readonly int width;
        public readonly int height;
        public readonly Progression progression;
        /// <summary>The actions in the order their scripts run within each phase of a year.</summary>
        public readonly List<BasicAction> actions = new List<BasicAction>();

        public Scene(int width, int height)
        {
            this.width = width;
            this.height = height;
            progression = new Progression(this);
        }

        public BasicAction GetAction(int id) => actions.First(a => a.id == id);

        /// <summary>
        /// Reads settings.txt, variables.txt, actions.txt and maps.txt from a folder. Each holds one
        /// item a line; blank lines and lines that start with # are skipped.
        /// </summary>
        public static Scene Load(string folder)
        {
            var settings = Lines(folder, "settings.txt").ToDictionary(l => l[0], l => l[1]);
            var scene = new Scene(int.Parse(settings["width"]), int.Parse(settings["height"]));
            var progression = scene.progression;
            progression.year = int.Parse(settings["year"]);
            progression.budget = long.Parse(settings["budget"]);

            // name type value
            foreach (var l in Lines(folder, "variables.txt"))
            {
                progression.variables[l[0]] = ParseValue(l[1], l.Length > 2 ? l[2] : "");
            }

            // id | kind | area | ui name = cost | ...
            foreach (var line in File.ReadAllLines(Path.Combine(folder, "actions.txt")).Where(IsItem))
            {
                var fields = line.Split('|').Select(f => f.Trim()).ToArray();
                var action = (BasicAction)Activator.CreateInstance(typeof(BasicAction).Assembly.GetType("Ecosim.SceneData.Action." + fields[1]));
                action.id = int.Parse(fields[0]);
                action.areaName = fields[2] == "-" ? null : fields[2];
                foreach (var ui in fields.Skip(3))
                {
                    var parts = ui.Split('=');
                    action.uiList.Add(new UserInteraction { name = parts[0].Trim(), cost = long.Parse(parts[1]) });
                }
                scene.actions.Add(action);
            }

            // map name kind, then its tiles: rect x0 y0 x1 y1 value (inclusive) or tile x y value
            Data map = null;
            foreach (var l in Lines(folder, "maps.txt"))
            {
                if (l[0] == "map")
                {
                    map = (Data)Activator.CreateInstance(typeof(Data).Assembly.GetType("Ecosim.SceneData." + l[2]), scene);
                    progression.AddData(l[1], map);
                    continue;
                }
                var n = l.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                var (x0, y0, x1, y1, v) = l[0] == "rect" ? (n[0], n[1], n[2], n[3], n[4]) : (n[0], n[1], n[0], n[1], n[2]);
                for (int y = (int)y0; y <= y1; y++)
                {
                    for (int x = (int)x0; x <= x1; x++)
                    {
                        if (map is HeightMap heights)
                        {
                            heights.SetHeight(x, y, v);
                        }
                        else
                        {
                            map.Set(x, y, (int)v);
                        }
                    }
                }
            }
            return scene;
        }

        private static bool IsItem(string line) => line.Trim().Length > 0 && !line.TrimStart().StartsWith("#");

        private static IEnumerable<string[]> Lines(string folder, string file) =>
            File.ReadAllLines(Path.Combine(folder, file)).Where(IsItem)
                .Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

        private static object ParseValue(string type, string text)
        {
            var inv = CultureInfo.InvariantCulture;
            var items = text.Split(',', StringSplitOptions.RemoveEmptyEntries);
            switch (type)
            {
                case "int": return int.Parse(text, inv);
                case "float": return float.Parse(text, inv);
                case "bool": return bool.Parse(text);
                case "string": return text;
                case "List<int>": return items.Select(s => int.Parse(s, inv)).ToList();
                case "List<bool>": return items.Select(bool.Parse).ToList();
                default: throw new FormatException("Unknown variable type " + type);
            }
        }
    }

    public class Progression
    {
        private readonly Scene scene;
        private readonly Dictionary<string, Data> data = new Dictionary<string, Data>();

        public readonly Dictionary<string, object> variables = new Dictionary<string, object>();
        public long budget;
        public int year;
        public bool gameEnded;
        public bool showVariablesInGame;
        public bool allowMeasures = true;
        public bool allowResearch = true;

        // What the game would show.
        public readonly List<int> articlesShown = new List<int>();
        public readonly HashSet<int> buildingsOn = new HashSet<int>();
        public readonly List<(string name, Data map, Data values)> surveyLayers = new List<(string, Data, Data)>();
        public readonly List<string> errors = new List<string>();
        public readonly Dictionary<string, (string[] names, RenderGameMarkersMgr.ClickHandler onClick)> gameMarkers =
            new Dictionary<string, (string[], RenderGameMarkersMgr.ClickHandler)>();
        /// <summary>The surveys that the player set this year, each with the area of its action.</summary>
        public readonly List<(string area, Inventarisation inventarisation)> activeInventarisations =
            new List<(string, Inventarisation)>();

        public Progression(Scene scene)
        {
            this.scene = scene;
        }

        /// <summary>A map that the scene does not hold is made empty on first use.</summary>
        public Data GetData(string name) => data.TryGetValue(name, out var map) ? map : GetData<BitMap16>(name);

        public T GetData<T>(string name) where T : Data
        {
            if (!data.TryGetValue(name, out var map))
            {
                map = (Data)Activator.CreateInstance(typeof(T), scene);
                data[name] = map;
            }
            return (T)map;
        }

        public bool HasData(string name) => data.ContainsKey(name);

        public void AddData(string name, Data map) => data[name] = map;

        public void DeleteData(string name) => data.Remove(name);

        public IEnumerable<Data> AllData => data.Values;
    }
}
