// The start: does the engine's part. Loads Home, then reads typed commands, one a line; after each
// it runs 3 simulated seconds and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	// Each button, by the method it calls, with the panels it stands on (null: always shown).
	static readonly Dictionary<string, string[]> homeButtons = new Dictionary<string, string[]> {
		{ "btnClassic", null }, { "btnNormal", null }, { "btnExtreme", null }, { "btnRate", null },
		{ "SoundOn", new[] { "SoundOnbtn" } }, { "SoundOff", new[] { "SoundOffbtn" } },
		{ "btnYes", new[] { "ExitPanel" } }, { "btnNo", new[] { "ExitPanel" } },
	};
	/// <summary>
	/// Buttons of the three level scenes; Home and Restart list both end panels, so they count as
	/// reachable when either one is shown.
	/// </summary>
	static readonly Dictionary<string, string[]> levelButtons = new Dictionary<string, string[]> {
		{ "Pause_Resume", null },
		{ "Home", new[] { "PauseScreen", "GameOverScreen" } }, { "Restart", new[] { "PauseScreen", "GameOverScreen" } },
	};
	/// <summary>
	/// ErrorScreen is left out here: errorShown reports it, even if it hid again before the wait
	/// ended.
	/// </summary>
	static readonly string[] panels = { "ExitPanel", "SoundOnbtn", "SoundOffbtn", "PauseScreen", "GameOverScreen", "Blocker" };
	/// <summary>
	/// Set by Wait when ErrorScreen was active on any frame, and cleared by Screen after each
	/// printout.
	/// </summary>
	static bool errorShown;

	public static void Main()
	{
		Scenes.Register();
		Engine.Load("Home");
		Wait(3);
		Console.Write(Screen());
		string line;
		// Engine.quit is checked before reading, so a game that has quit ends the loop without
		// consuming another input line.
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string refused = Do(line.Trim());
			if (refused != null)
				Console.WriteLine(refused);
			Wait(3);
			Console.Write(Screen());
		}
		if (Engine.quit)
			Console.WriteLine("the game has quit");
	}

	// Runs one command; returns why it was refused, or null.
	public static string Do(string command)
	{
		string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		int row, col;
		float seconds;
		KeyCode key;
		if (words.Length == 2 && words[0] == "press")
			return Press(words[1]);
		if (words.Length == 3 && words[0] == "click" && int.TryParse(words[1], out row) && int.TryParse(words[2], out col))
			return Click(row, col);
		// Enum.TryParse ignores case here, so "key escape" works; it also accepts numeric text, so
		// "key 1" means Z.
		if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], true, out key)) {
			Engine.PressKey(key);
			return null;
		}
		if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out seconds)) {
			Wait(seconds);
			return null;
		}
		return "commands: press NAME, click ROW COL, key Escape|Z, wait SECONDS, quit";
	}

	public static string Press(string name)
	{
		bool home = Application.loadedLevelName == "Home";
		string[] on;
		if (!(home ? homeButtons : levelButtons).TryGetValue(name, out on))
			return "no button " + name + " in " + Application.loadedLevelName;
		// Refused only when none of the listed panels is found active; for Restart, a shown
		// GameOverScreen is enough even while PauseScreen is hidden.
		if (on != null && on.All(p => GameObject.Find(p) == null))
			return name + " can't be pressed: " + string.Join(" and ", on) + " not shown";
		// For a level, the receiver is named from the scene: lvlExtreme without its first three
		// letters gives GameManagerExtreme, the name Scenes gives that object.
		GameObject.Find(home ? "MainMenu" : "GameManager" + Application.loadedLevelName.Substring(3)).SendMessage(name);
		return null;
	}

	public static string Click(int row, int col)
	{
		// Columns outside 0 to 6 are refused, since row 0 col 7 would otherwise give Cell 7, which
		// is row 1 col 0; row 2 col 3 gives Cell 17.
		GameObject cell = col >= 0 && col < 7 ? GameObject.Find("Cell " + (row * 7 + col)) : null;
		if (cell == null)
			return "no cell " + row + " " + col;
		if (GameObject.Find("Blocker") != null)
			return "the Blocker is shown: the click does not reach the board";
		Engine.Click(cell);
		return null;
	}

	// Runs frames, noting whether ErrorScreen showed at any of them.
	public static void Wait(float seconds)
	{
		// Frames last 1/60 s, so 3 seconds is 180 frames and 0.01 rounds to 1 frame; zero or
		// negative seconds run none.
		for (int i = (int)Math.Round(seconds * 60); i > 0; i--) {
			Engine.Frame();
			errorShown |= GameObject.Find("ErrorScreen") != null;
		}
	}

	public static string Screen()
	{
		StringBuilder s = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
		foreach (GameObject g in Engine.Objects)
			if (g.activeInHierarchy && g.GetComponent<Text>() != null)
				s.Append(g.name + ": " + g.GetComponent<Text>().text + "\n");
		IEnumerable<string> shown = panels.Where(p => GameObject.Find(p) != null);
		if (errorShown)
			shown = shown.Concat(new[] { "ErrorScreen" });
		s.Append("shown: " + string.Join(", ", shown) + "\n");
		errorShown = false;
		if (GameObject.Find("Cell 0") != null) {
			s.Append("   ");
			for (int col = 0; col < 7; col++)
				s.Append(col.ToString().PadLeft(6));
			GameObject cell;
			// Cells print until the first missing number: the 38 Classic cells fill rows 0 to 4
			// and put three on row 5.
			for (int i = 0; (cell = GameObject.Find("Cell " + i)) != null; i++) {
				if (i % 7 == 0)
					s.Append("\n" + (i / 7).ToString().PadLeft(3));
				string value = Value(cell) ?? ".";
				// An enabled Animator marks the selected cell, which is printed in brackets.
				s.Append((cell.GetComponent<Animator>().enabled ? "[" + value + "]" : value + " ").PadLeft(6));
			}
			s.Append("\n");
		}
		return s.ToString();
	}

	// The value of the tile on a cell (the tile's name is its value), or null.
	public static string Value(GameObject cell)
	{
		for (int i = 0; i < cell.transform.childCount; i++) {
			// Tiles spawned by Instantiate carry a (Clone) suffix, which is dropped so that only
			// the value remains.
			string name = cell.transform.GetChild(i).name.Replace("(Clone)", "");
			if (name.All(char.IsDigit))
				return name;
		}
		return null;
	}
}
