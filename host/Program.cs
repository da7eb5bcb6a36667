// The start: registers the scenes, loads the first one (Menu, or the one named on the command
// line), then runs the frame loop on commands read from standard input, one a line.
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Commands.Start(args.Length > 0 ? args[0] : "Menu");
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Commands.Execute(line);
			if (!Engine.QuitRequested) Application.Quit();
			return 0;
		}
	}
}
