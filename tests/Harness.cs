// Runs the game as the example does: its scenes, a player's hand, and the server stand-in on a
// free loopback port, with PlayerPrefs, screenshots and mail kept in a folder of the test run.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Assets.Storage.General;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test shares the server, the folder and the captured console, which is why the assembly
/// runs its tests one at a time.
/// </summary>
static class Harness
{
	public static readonly GameServer server = new GameServer();
	public static readonly string folder = Directory.CreateTempSubdirectory("rws-tests").FullName;
	static readonly StringWriter output = new StringWriter();

	[ModuleInitializer]
	internal static void Start()
	{
		// These are set before GameData's class constructor runs, so the game's settings are read
		// from and written to this run's folder.
		PlayerPrefs.path = Path.Combine(folder, "PlayerPrefs.json");
		Application.dataPath = folder;
		// The game's own settings load first, as at a real start, before any test writes the file.
		RuntimeHelpers.RunClassConstructor(typeof(GameData).TypeHandle);
		// Synchronized, so writes from several threads stay whole in the buffer that Mailed
		// searches.
		Console.SetOut(TextWriter.Synchronized(output));
		int port = FreePort();
		server.Start(port);
		Message.url = "http://127.0.0.1:" + port + "/";
		Scenes.Register();
	}

	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static void Load(string scene)
	{
		// The mouse is reset so that a press left over from an earlier test does not carry into
		// the new scene.
		Input.SetMouse(Vector3.zero, false);
		Engine.LoadLevel(scene);
		Player.Settle();
	}

	public static bool Shows(string text)
	{
		return GUI.controls.Any(c => c.text != null && GUI.Plain(c.text) == text);
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<GUIText>().text;
	}

	public static void Click(string text)
	{
		Assert.True(Player.Click(text), "no button " + text);
	}

	public static void Type(string label, string text)
	{
		Assert.True(Player.Type(label + " " + text), "no label " + label);
	}

	// The code last mailed to this address, or null.
	public static string Mailed(string email)
	{
		Match mail = Regex.Matches(output.ToString(), "Mail to " + Regex.Escape(email) + ": .* (\\d+)").LastOrDefault();
		return mail == null ? null : mail.Groups[1].Value;
	}

	// What a new start of the program makes from the PlayerPrefs file as it now stands.
	public static T ReadBack<T>(Func<T> make)
	{
		string path = PlayerPrefs.path;
		// make() reads a copy, so whatever it writes leaves the live file alone.
		PlayerPrefs.path = Path.Combine(folder, "restarted.json");
		File.Copy(path, PlayerPrefs.path, true);
		try
		{
			return make();
		}
		finally
		{
			// The live path is restored even when make() throws.
			PlayerPrefs.path = path;
		}
	}

	// Sets the options, starts on the main menu and presses Play.
	public static void Play(Assets.Storage.RapidWordSweeper.Data.CheatMode cheatMode, bool hotTile = false, int time = 60)
	{
		GameData.rapidWordSweeperServices.cheatMode = cheatMode;
		GameData.rapidWordSweeperServices.hotTile = hotTile;
		GameData.rapidWordSweeperServices.time = time;
		// Size 4 fits the 4-by-4 strings that tests pass to SetBoard.
		GameData.rapidWordSweeperServices.size = 4;
		Load("MainMenu");
		Click("Play");
	}

	// Letters from the top row down, rows split by '/'; an upper-case letter is the hot tile.
	public static void SetBoard(string rows)
	{
		string[] lines = rows.Split('/');
		foreach (TileScript tile in UnityEngine.Object.FindObjectsOfType<TileScript>())
		{
			// The last row of the string is y = 0. For "qqqq/qqqq/cqqq/atqq", (0,0) is 'a' and
			// (0,1) is 'c'.
			char letter = lines[lines.Length - 1 - tile.y][tile.x];
			tile.character = char.ToLower(letter);
			tile.hot = char.IsUpper(letter);
		}
	}

	public static int[] At(int x, int y)
	{
		return new[] { x, y };
	}

	// Makes an account through the account screens and logs in with it.
	public static void SignUp(string email, string password = "secret")
	{
		// The passcode is cleared so the account screens start with no account logged in.
		GameData.userLocalServices.passcode = string.Empty;
		Load("MainMenu");
		Click("Account");
		Click("Create New Account");
		Type("Email", email);
		Type("Confirm Email", email);
		Type("Password", password);
		Type("Confirm Password", password);
		Type("Username", email.Split('@')[0]);
		Click("Create");
		// After Create, the password is asked for again to log in.
		Type("Password", password);
		Click("Login");
		Assert.True(Shows("Logged in as " + email));
	}
}
