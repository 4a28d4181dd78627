// The start: does Unity's part for the game's scripts. It builds the scene, plays the player loop in
// simulated time and reads commands from standard input, one a line:
//   tap NAME   clicks the active object NAME (its Button, or flips its Toggle), then plays 2 s
//   wait S     plays S seconds
//   show       prints the active objects
//   quit       stops (so does the end of the input)
using System;
using System.Globalization;
using UnityEngine;

SceneBuilder.Build();
Loop.Run(3);
string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	Console.WriteLine("> " + line.Trim());
	try
	{
		switch (words[0])
		{
			case "tap":
				if (words.Length < 2 || !Commands.Tap(words[1])) Console.WriteLine("nothing to tap: " + (words.Length < 2 ? "" : words[1]));
				Loop.Run(2);
				break;
			case "wait": Loop.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "show": Commands.Show(); break;
			case "quit": return;
			default: Console.WriteLine("commands: tap NAME, wait S, show, quit"); break;
		}
	}
	catch (Exception e)
	{
		Console.WriteLine("error: " + e);
	}
}
