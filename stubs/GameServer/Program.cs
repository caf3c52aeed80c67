// Stand-in for the game's web server: `dotnet run --project stubs/GameServer -- PORT` serves
// http://127.0.0.1:PORT/ until it is stopped. Mail is printed here.
using System;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		new GameServer().Start(port);
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}
