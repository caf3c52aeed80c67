// Starts Rapid Word Sweeper on its first scene, MainMenu, against the game's web server at the
// address given, then reads one command a line and prints the screen after each:
// click TEXT, type LABEL TEXT, slide LABEL VALUE, drag C,R C,R ..., hold C,R ..., key KEYCODE, wait SECONDS, quit.
using System;
using Assets.Storage.General;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0)
			Message.url = args[0];
		Scenes.Register();
		Engine.LoadLevel("MainMenu");
		Player.Settle();
		Console.Write(Player.Display());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			if (!Player.Command(line))
				Console.WriteLine("(cannot: " + line.Trim() + ")");
			Console.Write(Player.Display());
		}
	}
}
