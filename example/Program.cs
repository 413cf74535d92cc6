// The start: does the game program's part. Loads scene/, starts a new game and plays N years
// (the first argument, 3 when none is given), printing the state after each year.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ecosim.SceneData;

var years = args.Length > 0 ? int.Parse(args[0]) : 3;
var scene = Scene.Load(Path.Combine(AppContext.BaseDirectory, "scene"));
var game = new GameControl(scene);
game.NewGame();
var progression = scene.progression;
var shown = progression.articlesShown.Count;
Console.WriteLine($"New game in {progression.year}, budget {progression.budget}, articles shown: {string.Join(", ", progression.articlesShown)}");

for (int i = 0; i < years; i++)
{
    var year = progression.year;
    if (!game.PlayYear())
    {
        Console.WriteLine("The game has ended: no more years are played.");
        break;
    }
    Console.WriteLine($"Year {year}: budget {progression.budget}");
    for (int pond = 0; pond < 3; pond++)
    {
        Console.WriteLine($"  pond {pond}: AdKP {Count("AdKP", pond)}, JuvKP {Count("JuvKP", pond)}, ZonneBaars {Count("ZonneBaars", pond)}, Snoek {Count("Snoek", pond)}");
    }
    Console.WriteLine($"  articles shown: {string.Join(", ", progression.articlesShown.Skip(shown))}");
    Console.WriteLine($"  game ended: {progression.gameEnded}");
    shown = progression.articlesShown.Count;
}

int Count(string name, int pond) => ((List<int>)progression.variables[name])[pond];
