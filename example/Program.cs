// Starts the game's scene on the given platform (a desktop player when none) and runs the
// player's typed commands, one a line, until end of input or Application.Quit.
using System;
using UnityEngine;

if (args.Length > 0) Application.platform = Enum.Parse<RuntimePlatform>(args[0]);
Scene.Load();
Console.WriteLine("Scene loaded on " + Application.platform + ". " + Commands.Usage);
string line;
while (!Application.quitting && (line = Console.ReadLine()) != null) Commands.Run(line);
