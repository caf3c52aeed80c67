/*
 * Plays rounds on a 4-by-4 board whose letters SetBoard fixes, then drags and holds tiles by
 * coordinates and checks score, word list, hints, falling tiles, the clock, menus, sounds and the
 * report screen. Each test starts with Harness.Play, which loads a fresh round from the main menu,
 * so no board carries over. Tests that change shared settings, such as collision box size or
 * volumes, set them back at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Assets.Storage.RapidWordSweeper.Data;
using static Harness;

public class RoundTests
{
	/// <summary>
	/// Finds the one tile at x, y, counted from the bottom-left as SetBoard lays them out. Single
	/// throws if there is no such tile or more than one.
	/// </summary>
	static char Letter(int x, int y)
	{
		return Object.FindObjectsOfType<TileScript>().Single(t => t.x == x && t.y == y).character;
	}

	static AudioSource[] Sources(string name)
	{
		return Object.FindObjectsOfType<AudioSource>().Where(a => a.name == name).ToArray();
	}

	[Fact]
	public void AWordScoresItsLengthSquaredAndItsTilesAreReplaced()
	{
		Play(CheatMode.None);
		SetBoard("qqqq/qqqq/cqqq/atqq");
		// Row strings run top to bottom, so c sits at (0,1) and a, t at (0,0), (1,0). The drag
		// spells cat, worth 3 squared, which is 9.
		Assert.True(Player.Command("drag 0,1  0,0 1,0"));
		Assert.Equal("Score: 9", Text("Score"));
		Assert.Equal("cat\n", Text("CurrentWords"));
		// The tiles above dropped into the places of the word's tiles, and new ones filled the tops.
		Assert.Equal(16, Object.FindObjectsOfType<TileScript>().Length);
		Assert.Equal("qqqqq", new string(new[] { Letter(0, 0), Letter(0, 1), Letter(1, 0), Letter(1, 1), Letter(1, 2) }));
	}

	[Fact]
	public void ANonWordOnlyUnselects()
	{
		Play(CheatMode.None);
		SetBoard("qqqq/qqqq/qqqq/xzqq");
		// A coordinate that is not a number and a lone number are both refused as commands.
		Assert.False(Player.Command("drag 0,0 x,0"));
		Assert.False(Player.Command("drag 0"));
		Player.Drag(new[] { At(0, 0), At(1, 0) });
		Assert.Equal("Score: 0", Text("Score"));
		Assert.Equal('x', Letter(0, 0));
		Assert.DoesNotContain(Object.FindObjectsOfType<TileScript>(), t => t.selected);
	}

	[Fact]
	public void TheHotTileDoublesTheScore()
	{
		Play(CheatMode.None, true);
		SetBoard("qqqq/qqqq/qqqq/cAtq");
		Player.Drag(new[] { At(0, 0), At(1, 0), At(2, 0) });
		// The hot tile A doubles cat's 9 to 18.
		Assert.Equal("Score: 18", Text("Score"));
	}

	[Fact]
	public void FiveLettersAddLengthSquaredOverAHundredSeconds()
	{
		Play(CheatMode.None);
		SetBoard("qqqq/qqqq/qqqe/ston");
		Player.Drag(new[] { At(0, 0), At(1, 0), At(2, 0), At(3, 0), At(3, 1) });
		// stone has 5 letters: 5 squared is 25 points, and 25 / 100 gives 0.25 seconds of bonus
		// time.
		Assert.Equal("+25\n+0.25", Text("LatestScore"));
		Assert.Equal(0.25f, GameData.currentGame.bonusTime);
	}

	[Fact]
	public void TheClockEndsTheRoundWithTheServersTextOnTheReportButNotWhenTimeIsZero()
	{
		Play(CheatMode.None, false, 0);
		// With a time of 0 the round does not end by the clock, even after three seconds of
		// frames.
		Engine.RunFor(3);
		Assert.Equal("Game", Engine.loadedLevel);
		Play(CheatMode.None, false, 2);
		// RunFor runs frames of 0.02 seconds until two seconds have passed, enough for a 2-second
		// round to reach the report.
		Engine.RunFor(2);
		Assert.Equal("ReportScore", Engine.loadedLevel);
		Assert.StartsWith("Game Percentile: ", GameData.currentGame.generalInfoMessage);
	}

	[Fact]
	public void CompleteListsTheBoardsWordsBeforeATileIsChosen()
	{
		Play(CheatMode.Complete);
		SetBoard("ston/eare/qqqq/dogq");
		// A word makes a new board, whose words are listed: "stone" is still on it.
		Player.Drag(new[] { At(0, 0), At(1, 0), At(2, 0) });
		// Column 3 lost no tile, so n and e keep their places while s, t and o fall one row. The
		// leading newline makes stone start a line of the list.
		Assert.Contains("\nstone", Text("Help"));
	}

	[Fact]
	public void MostlyListsWhatGoesOnFromTheWordAndNoneOnlyChecksIt()
	{
		Play(CheatMode.Mostly);
		SetBoard("qqqq/qqqq/qqqq/dogq");
		Assert.Equal("Hints: 0\n", Text("Help"));
		Player.Hold(new[] { At(0, 0) });
		// Holding d alone lists the words that go on from it, the best first.
		Assert.Equal("Hints: 0\ndog (Best)\ndo\n", Text("Help"));
		Play(CheatMode.None);
		SetBoard("qqqq/qqqq/qqqq/dogq");
		Player.Hold(new[] { At(0, 0) });
		Assert.Equal("Hints: 0\n", Text("Help"));
		// The d held before stays selected, so this hold makes dog, which None reports only as
		// valid.
		Player.Hold(new[] { At(1, 0), At(2, 0) });
		Assert.Equal("Hints: 0\ndog (Valid)\n", Text("Help"));
	}

	[Fact]
	public void WithoutTheDictionarysWordsHintsComeFromTheServer()
	{
		Play(CheatMode.Mostly);
		GameData.currentLanguage = GameData.languageLists[0];
		// The first language in the list has no word list of its own.
		Assert.Empty(GameData.currentLanguage.words);
		SetBoard("qqqq/qqqq/qqqq/dogq");
		Player.Hold(new[] { At(0, 0), At(1, 0) });
		Player.Settle();
		Assert.Contains("dog (Best)", Text("Help"));
	}

	[Fact]
	public void InGameMenuResumesWithTheCollisionBoxRestartsAndExits()
	{
		Play(CheatMode.None);
		Click("GUI_Button_Quit");
		Assert.True(Shows("Options Menu"));
		Player.Slide("Tile Collision Box Size", 0.8f);
		Click("Resume");
		Assert.False(Shows("Options Menu"));
		// Every tile's collider takes the slider's 0.8 once the menu is resumed.
		Assert.All(Object.FindObjectsOfType<BoxCollider>(), b => Assert.Equal(0.8f, b.size.x, 0.001f));
		SetBoard("qqqq/qqqq/qqqq/dogq");
		Player.Drag(new[] { At(0, 0), At(1, 0), At(2, 0) });
		Click("GUI_Button_Quit");
		Click("Restart");
		Assert.Equal("Game", Engine.loadedLevel);
		Assert.Equal("Score: 0", Text("Score"));
		Click("GUI_Button_Quit");
		Click("Exit Game");
		Assert.Equal("ReportScore", Engine.loadedLevel);
		GameData.rapidWordSweeperServices.collisionBoxSize = 0.5;
	}

	[Fact]
	public void TilesSwooshButtonsClickMusicPlaysAndTheSlidersSetTheVolumes()
	{
		Play(CheatMode.None);
		Assert.NotEmpty(Sources("Music"));
		Player.Hold(new[] { At(0, 0) });
		Assert.NotEmpty(Sources("Sound"));
		Click("GUI_Button_Quit");
		// A GUI.Slide value lasts for one frame, so each value needs its own frame. The second
		// value, 0.6, is the one the sources must keep.
		GUI.Slide("Sound Effects Volume", 0.3f);
		Engine.RunFrame();
		GUI.Slide("Sound Effects Volume", 0.6f);
		Engine.RunFrame();
		Assert.All(Sources("Sound"), s => Assert.Equal(0.6f, s.volume, 0.001f));
		// Frames run until a Music source exists again before its volume is set.
		while (Sources("Music").Length == 0)
			Engine.RunFrame();
		GUI.Slide("Music Volume", 0.4f);
		Engine.RunFrame();
		Assert.All(Sources("Music"), s => Assert.Equal(0.4f, s.volume, 0.001f));
		GUI.Press("Resume");
		Engine.RunFrame();
		// Placeholder clips are named after their resource path, so the click sound is found by
		// that path.
		Assert.Contains(Sources("Sound"), s => s.clip.name == "Audio/Menu/Click1");
		GameData.userLocalServices.audioVolume = 1;
		GameData.userLocalServices.musicVolume = 1;
	}

	[Fact]
	public void FrameRateIsTheAverageOfTheLastTenFrames()
	{
		Play(CheatMode.None);
		for (int i = 0; i < 10; i++)
			Engine.RunFrame(0.1f);
		Engine.RunFrame(0.05f);
		// The last ten frames are nine at 0.1 s (10 fps) and one at 0.05 s (20 fps). Averaging the
		// rates gives (9 x 10 + 20) / 10 = 11, while averaging the times would give about 10.5.
		Assert.InRange(Object.FindObjectOfType<GameSpecific>().SmoothFramesPerSecond, 10.95f, 11.05f);
	}

	[Fact]
	public void ReportScreenShowsTheRoundPlaysAgainAndPostsToFacebook()
	{
		Play(CheatMode.None);
		SetBoard("qqqq/qqqq/qqqq/dogq");
		Player.Drag(new[] { At(0, 0), At(1, 0), At(2, 0) });
		Click("GUI_Button_Quit");
		Click("Exit Game");
		Assert.True(Shows("Score: 9") && Shows("Words: dog"));
		Assert.Contains(GUI.controls, c => c.text.StartsWith("Game Percentile: "));
		int posts = Singletone<SPFacebook>.instance.posts.Count;
		Click("Post to Facebook");
		Click("Sign In to Facebook");
		Click("Post");
		Assert.True(Shows("Post Success"));
		// Posting goes through Singletone<SPFacebook>.instance and adds exactly one entry to its
		// posts.
		Assert.Equal(posts + 1, Singletone<SPFacebook>.instance.posts.Count);
		Click("Back");
		Click("Play Again");
		Assert.Equal("Game", Engine.loadedLevel);
		Load("ReportScore");
		Click("Main Menu");
		Assert.Equal("MainMenu", Engine.loadedLevel);
	}
}
