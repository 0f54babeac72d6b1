// The start: builds the game's scene, starts the server stand-in, then reads typed commands, one a line:
//   frames N | call OBJECT[#k] METHOD [ARG] | type OBJECT[#k] TEXT | press X Y | move X Y | release | key Escape | pause S | show | quit
using System;
using System.Globalization;
using System.Reflection;
using StandIn;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scene.EnsureServer();
		Scene.Build();
		Console.WriteLine("ready");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) { continue; }
			if (line == "quit") { break; }
			try { Console.WriteLine(Commands.Run(line)); }
			catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e)); }
		}
		return 0;
	}
}
