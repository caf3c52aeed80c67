// The host's part: a player's hand on the mouse and keyboard, and the screen as text.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Player
{
	// Frames run after each command, for the game to answer it and the tiles to fall in place.
	public static int settleFrames = 50;

	public static void Settle()
	{
		for (int i = 0; i < settleFrames; i++)
			Engine.RunFrame();
	}

	// Presses the button or toggle with this text, or the texture button whose texture this names.
	public static bool Click(string text)
	{
		// Matches the GUI.Plain text or the one-line form from Shown, so a two-line caption can be
		// given as "Play / again". Only the first match is pressed.
		GUIControl control = GUI.controls.FirstOrDefault(c => (c.kind == "Button" || c.kind == "Toggle") && (GUI.Plain(c.text) == text || Shown(c.text) == text));
		if (control != null)
		{
			GUI.Press(control.text);
			Settle();
			return true;
		}
		control = GUI.controls.FirstOrDefault(c => c.kind == "Texture" && c.texture != null && c.texture.EndsWith(text));
		if (control == null)
			return false;
		// GUI rects count y from the top, the mouse from the bottom, so the centre is flipped: y
		// 100 and height 40 on a 600-high screen give 480.
		Vector3 at = new Vector3(control.rect.x + control.rect.width / 2, Screen.height - control.rect.y - control.rect.height / 2, 0);
		Input.SetMouse(at, true);
		// One frame held down, so the press is seen before the release.
		Engine.RunFrame();
		Input.SetMouse(at, false);
		Settle();
		return true;
	}

	// Types into the field after the longest label on screen that the words start with.
	public static bool Type(string labelAndText)
	{
		// The longest label wins: with "User" and "User name", "User name Bob" types "Bob" after
		// "User name". A label must be followed by a space, and empty labels never match.
		string label = GUI.controls.Where(c => c.kind == "Label").Select(c => GUI.Plain(c.text))
			.Where(l => l.Length > 0 && labelAndText.StartsWith(l + " ")).OrderByDescending(l => l.Length).FirstOrDefault();
		if (label == null)
			return false;
		GUI.Type(label, labelAndText.Substring(label.Length + 1));
		Settle();
		return true;
	}

	public static bool Slide(string label, float value)
	{
		GUI.Slide(label, value);
		Settle();
		return true;
	}

	// Presses on the first tile, moves through the others and lets go on the last (or where a cell has no tile).
	public static bool Drag(IEnumerable<int[]> cells)
	{
		// The release is always sent, even when Hold stopped early; it happens wherever the mouse
		// was left.
		bool held = Hold(cells);
		Input.SetMouse(Input.mousePosition, false);
		Settle();
		return held;
	}

	// Presses on the first tile and moves through the others, a frame each, still holding.
	public static bool Hold(IEnumerable<int[]> cells)
	{
		// With no cells, nothing is pressed and true comes back.
		foreach (int[] cell in cells)
		{
			TileScript tile = Object.FindObjectsOfType<TileScript>().FirstOrDefault(t => t.x == cell[0] && t.y == cell[1]);
			// A cell with no tile stops the walk with the button still down.
			if (tile == null)
				return false;
			Input.SetMouse(Camera.main.WorldToScreenPoint(tile.transform.position), true);
			Engine.RunFrame();
		}
		return true;
	}

	public static bool Key(KeyCode key)
	{
		Input.PressKey(key);
		Settle();
		return true;
	}

	// A text on one line, as the screen shows it.
	static string Shown(string text)
	{
		// Trims, then joins the lines with " / ", dropping the spaces around each break: "Play\n
		// again " gives "Play / again".
		return Regex.Replace(text.Trim(), "\\s*\n\\s*", " / ");
	}

	// The board (row 0 at the bottom; * marks the hot tile, [ ] the chosen ones), the enabled
	// GUITexts by object name, then the GUI controls of the last frame.
	public static string Display()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("== " + Engine.loadedLevel + " ==");
		TileScript[] tiles = Object.FindObjectsOfType<TileScript>();
		if (tiles.Length > 0)
		{
			// Columns run from 0 to the largest x, so a missing tile prints blank.
			int columns = tiles.Max(t => t.x) + 1;
			for (int y = tiles.Max(t => t.y); y >= 0; y--)
			{
				sb.Append(y.ToString().PadLeft(3) + " |");
				for (int x = 0; x < columns; x++)
				{
					TileScript tile = tiles.FirstOrDefault(t => t.x == x && t.y == y);
					string letter = tile == null ? " " : tile.character.ToString().ToUpper();
					// Each cell takes three characters ("[A]", "*A " or " A "), like the column
					// numbers below.
					sb.Append(tile != null && tile.selected ? "[" + letter + "]" : (tile != null && tile.hot ? "*" : " ") + letter + " ");
				}
				sb.AppendLine();
			}
			// Five spaces match the row prefix: a three-wide number and " |".
			sb.Append("     ");
			for (int x = 0; x < columns; x++)
				sb.Append(" " + x + " ");
			sb.AppendLine();
		}
		foreach (GUIText text in Object.FindObjectsOfType<GUIText>())
		{
			if (text.enabled && text.text.Trim().Length > 0)
				sb.AppendLine(text.name + ": " + Shown(text.text));
		}
		foreach (GUIControl control in GUI.controls)
		{
			string shown = (control.kind == "Texture" ? control.texture : control.text) ?? string.Empty;
			// Empty labels are left out, but other controls print even without text.
			if (shown.Length > 0 || control.kind != "Label")
				sb.AppendLine("[" + control.kind + "] " + Shown(shown));
		}
		return sb.ToString();
	}

	// Runs one command line; false when it could not be done.
	public static bool Command(string line)
	{
		// Split on single spaces, so doubled spaces give empty words; drag and hold skip them.
		string[] words = line.Trim().Split(' ');
		string rest = line.Trim().Substring(words[0].Length).Trim();
		float number;
		KeyCode key;
		switch (words[0])
		{
			case "click":
				return Click(rest);
			case "type":
				return Type(rest);
			case "slide":
				// The last word is the number, read in invariant culture ("0.5"). The words
				// between, rejoined with single spaces, are the label, so at least one is needed.
				return words.Length > 2 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number)
					&& Slide(string.Join(" ", words.Skip(1).Take(words.Length - 2)), number);
			case "drag":
			case "hold":
				List<int[]> cells = new List<int[]>();
				// Each cell is "x,y", as in "drag 0,0 1,0". One bad cell fails the command before
				// the mouse moves.
				foreach (string[] pair in words.Skip(1).Where(w => w.Length > 0).Select(w => w.Split(',')))
				{
					int x, y;
					if (pair.Length != 2 || !int.TryParse(pair[0], out x) || !int.TryParse(pair[1], out y))
						return false;
					cells.Add(new[] { x, y });
				}
				return words[0] == "drag" ? Drag(cells) : Hold(cells);
			case "key":
				// Key names are case-sensitive, and a number is taken as the enum's value.
				return System.Enum.TryParse(rest, out key) && Key(key);
			case "wait":
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					return false;
				Engine.RunFor(number);
				return true;
		}
		return false;
	}
}
