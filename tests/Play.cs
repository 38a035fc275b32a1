using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts' statics and the engine stand-in are shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the scenes as the example builds them and plays them through the engine stand-in's frames.
public abstract class Play : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	readonly string prefs = Path.GetTempFileName();
	protected string mode;

	protected Play()
	{
		PlayerPrefs.Path = prefs;
		AudioListener.volume = 1;
		Console.SetOut(output);
		Scenes.Register();
	}

	public void Dispose() { File.Delete(prefs); }

	// Loads the mode's level and runs its first frame; with clear, then empties the board.
	protected void Level(string mode, bool clear = true)
	{
		this.mode = mode;
		foreach (string flag in new[] { "_showError", "_movePublic", "_genratenewnumberbool" })
			SetStatic("GameManager", flag, false);
		SetStatic("CellManager", "_allowgen", true);
		Engine.Load("lvl" + mode);
		Engine.Frame();
		if (clear) {
			for (int i = 0; Cell(i) != null; i++)
				for (int c = 0; c < Cell(i).transform.childCount; c++)
					UnityEngine.Object.Destroy(Cell(i).transform.GetChild(c).gameObject);
			Engine.Frame();
			SetStatic("CellManager", "_allowgen", true);
		}
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static GameObject Cell(int i) { return Find("Cell " + i); }
	protected static string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }
	protected static string Value(int cell) { return Program.Value(Cell(cell)); }
	protected MonoBehaviour Manager { get { return Find("GameManager" + mode).GetComponent<MonoBehaviour>(); } }

	// Places a tile from the manager's own prefab, as GenerateRandomNumbers does.
	protected void Place(int cell, int value)
	{
		GameObject tile = UnityEngine.Object.Instantiate((GameObject)Manager.GetType().GetField("Number" + value + "Prefab").GetValue(Manager));
		tile.transform.parent = Cell(cell).transform;
		tile.transform.localPosition = new Vector3(0, 0, 0);
		tile.transform.localScale = new Vector3(3, 3, 1);
	}

	protected int Tiles() { return Enumerable.Range(0, 56).Count(i => Cell(i) != null && Value(i) != null); }

	protected static void Do(string command) { Assert.Null(Program.Do(command)); }

	protected object Static(string prefix, string field)
	{
		return typeof(MainMenu).Assembly.GetType(prefix + mode).GetField(field).GetValue(null);
	}

	void SetStatic(string prefix, string field, bool value)
	{
		foreach (string m in new[] { "Classic", "Normal", "Extreme" })
			typeof(MainMenu).Assembly.GetType(prefix + m).GetField(field).SetValue(null, value);
	}
}
