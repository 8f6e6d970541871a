using System;
using System.IO;
using UnityEngine;

// Starts the game: builds the scene, then reads one command a line until the input ends or the
// game quits. The optional argument names the data folder (Application.persistentDataPath).
var dataFolder = args.Length > 0
    ? args[0]
    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".guitar-game");
var host = new Host(dataFolder);
host.Start();
string line;
while (!Engine.Quit && (line = Console.ReadLine()) != null)
{
    host.Run(line);
}
