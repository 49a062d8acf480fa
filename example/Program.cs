// The start: does the host's part, as Unity would. Loads the Main scene, then plays it from commands typed one a line
// (see Commands) until input ends or the game quits.
using System;
using UnityEngine;

Commands.Start();
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
  Commands.Run(line);
}
