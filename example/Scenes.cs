// The host's part: what Unity's scenes and the Tile prefab would hold, built from the game's own
// scripts.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Has to run before Engine.LoadLevel, which calls the builder stored under the scene's name.
	/// The tile is built as a scene object, and AddPrefab then takes it and its children out of the
	/// scene list, keeping it only under "Tile/Tile".
	/// </summary>
	public static void Register()
	{
		Engine.AddPrefab("Tile/Tile", Tile());
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("Game", Game);
		Engine.AddScene("ReportScore", ReportScore);
	}

	static void MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
	}

	/// <summary>
	/// Each scene builder adds a GameSpecific, since the menu and report managers find it with
	/// FindObjectOfType and call it from Start.
	/// </summary>
	static void MainMenu()
	{
		MainCamera();
		new GameObject("GameSpecific").AddComponent<GameSpecific>();
		new GameObject("MainMenuGUIManager").AddComponent<MainMenuGUIManager>();
	}

	static void Game()
	{
		MainCamera();
		new GameObject("Background").AddComponent<Renderer>();
		foreach (string name in new[] { "CurrentWord", "LatestScore", "CurrentWords", "Time", "Score", "DisplayMessage", "Help" })
			new GameObject(name).AddComponent<GUIText>();
		new GameObject("EdgeFlash").AddComponent<GUITexture>();
		GameObject managers = new GameObject("GameManager");
		managers.AddComponent<GameManager>();
		managers.AddComponent<HintManager>();
		new GameObject("GameSpecific").AddComponent<GameSpecific>();
		new GameObject("GameGUIManager").AddComponent<GameGUIManager>();
	}

	static void ReportScore()
	{
		MainCamera();
		new GameObject("GameSpecific").AddComponent<GameSpecific>();
		new GameObject("ReportScoreGUIManager").AddComponent<ReportScoreGUIManager>();
	}

	static GameObject Tile()
	{
		GameObject tile = new GameObject("Tile");
		tile.AddComponent<TileScript>();
		tile.AddComponent<BoxCollider>();
		tile.AddComponent<Renderer>();
		// Front and Back are parented to the tile so that copies made from the prefab carry both
		// text meshes.
		foreach (string side in new[] { "Front", "Back" })
			new GameObject(side).AddComponent<TextMesh>().transform.parent = tile.transform;
		return tile;
	}
}
