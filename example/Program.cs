// Starts scene 1 or 2: one frame, then one typed command a line (see README).
using System;
using UnityEngine;

if (args.Length != 1 || args[0] != "1" && args[0] != "2")
{
    Console.WriteLine("usage: dotnet run --project example -- 1|2");
    return 1;
}
var scene = new Scene(int.Parse(args[0]));
scene.Frame();
Console.WriteLine(scene.Status());
string line;
// Reads commands until input ends or a command makes the scene call Application.Quit.
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(scene.Run(line));
}
Console.WriteLine(Application.quitRequested ? "quit (Application.Quit)" : "end of input: quit");
return 0;
