using System;
using UnityEngine;

// The start: builds the scene, then turns each line of standard input into a command.
Scene.Build();
Console.WriteLine(Commands.Help);
string line;
while (!Engine.HasQuit && (line = Console.ReadLine()) != null) {
	try {
		Commands.Run(line);
	} catch (Exception e) {
		Console.WriteLine("error: " + e.Message);
	}
}
