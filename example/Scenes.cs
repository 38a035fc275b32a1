// Builds the four scenes in code, as the engine would load them from its scene files.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static readonly int[] Values = { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024, 2048, 4096, 8192, 16384 };

	// Registers the scenes in build order: Home 0, lvlClassic 1, lvlNormal 2, lvlExtreme 3.
	public static void Register()
	{
		// A name added again replaces its builder and keeps its index, and
		// Application.LoadLevel(int) resolves scenes through that index.
		Engine.AddScene("Home", BuildHome);
		// The builders run only at Load; at seven per row, 38 cells make five full rows and three
		// more, while 56 make eight.
		Engine.AddScene("lvlClassic", () => BuildLevel("Classic", 38, g => g.AddComponent<GameManagerClassic>(), g => g.AddComponent<CellManagerClassic>()));
		Engine.AddScene("lvlNormal", () => BuildLevel("Normal", 44, g => g.AddComponent<GameManagerNormal>(), g => g.AddComponent<CellManagerNormal>()));
		Engine.AddScene("lvlExtreme", () => BuildLevel("Extreme", 56, g => g.AddComponent<GameManagerExtreme>(), g => g.AddComponent<CellManagerExtreme>()));
	}

	static void BuildHome()
	{
		MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		menu.SoundOnbtn = new GameObject("SoundOnbtn");
		menu.SoundOffbtn = new GameObject("SoundOffbtn");
		menu.ExitPanel = Hidden(new GameObject("ExitPanel"));
		TextObject("txtbestClassic", "");
		TextObject("txtbestNormal", "");
		TextObject("txtbestExtreme", "");
	}

	/// <summary>
	/// Set fills the manager's public fields by name through reflection; a misspelled name makes
	/// GetField return null, and the call then throws.
	/// </summary>
	static void BuildLevel(string mode, int cellCount, Func<GameObject, MonoBehaviour> addManager, Action<GameObject> addCellManager)
	{
		GameObject managerObject = new GameObject("GameManager" + mode);
		MonoBehaviour manager = addManager(managerObject);
		managerObject.AddComponent<CameraShake>();

		GameObject board = new GameObject("Board");
		GameObject[] cells = new GameObject[cellCount];
		for (int i = 0; i < cellCount; i++) {
			GameObject cell = cells[i] = new GameObject("Cell " + i);
			cell.transform.parent = board.transform;
			// Cell i sits at column i % 7 and row i / 7, 0.85 apart: Cell 9 is at (1.7, -0.85).
			cell.transform.localPosition = new Vector3(i % 7 * 0.85f, -(i / 7) * 0.85f, 0);
			cell.transform.localScale = new Vector3(0.24f, 0.24f, 1);
			// At scale 0.24, a resting radius of 1.6 is 0.384, too small to reach a neighbour 0.85
			// away; widened to 2.2 it is 0.528, and 0.912 reaches side neighbours but not diagonal
			// ones 1.2 away.
			cell.AddComponent<CircleCollider2D>().radius = 1.6f;
			// The Animator starts disabled; Program prints a cell whose Animator is enabled in
			// brackets, as the selected one.
			cell.AddComponent<Animator>().enabled = false;
			cell.AddComponent<AudioSource>();
			addCellManager(cell);
		}
		Set(manager, "Holders", cells);

		foreach (int value in Values) {
			GameObject scoreText = Engine.Prefab(TextObject("ScoreText", "+" + value));
			// The tile is named by its bare value, which Program.Value reads back after stripping
			// (Clone).
			GameObject tile = new GameObject(value.ToString());
			tile.AddComponent<PolygonCollider2D>();
			tile.AddComponent<AudioSource>();
			tile.AddComponent<CollisionDetectionClassic>().ScoreText = scoreText;
			tile.AddComponent<CollisionDetectionNormal>().ScoreText = scoreText;
			tile.AddComponent<CollisionDetectionExtreme>().ScoreText = scoreText;
			// Prefab takes the template out of the scene, so Find never returns it; the field gets
			// a name such as Number16Prefab.
			Set(manager, "Number" + value + "Prefab", Engine.Prefab(tile));
			// Explosions exist only up to 2048, so 4096 and above get a tile prefab but no
			// Explosion field.
			if (value <= 2048) {
				GameObject explosion = new GameObject("Explosion" + value);
				explosion.AddComponent<AudioSource>();
				explosion.AddComponent<explosionSound>().BreakSound = new[] { new AudioClip("Break1"), new AudioClip("Break2"), new AudioClip("Break3") };
				Set(manager, "Explosion" + value, Engine.Prefab(explosion));
			}
		}

		// Hidden objects are not found by Find until a script activates them.
		GameObject blocker = Hidden(new GameObject("Blocker"));
		blocker.AddComponent<blockerHide>();
		Set(manager, "Blocker", blocker);
		Set(manager, "ErrorScreen", Hidden(new GameObject("ErrorScreen")));
		Set(manager, "PauseScreen", Hidden(new GameObject("PauseScreen")));
		GameObject gameOver = Hidden(new GameObject("GameOverScreen"));
		gameOver.AddComponent<showInterAd>();
		Set(manager, "GameOverScreen", gameOver);
		TextObject("txtScore", "0");
		TextObject("txtBest", "");
		foreach (string clip in new[] { "Click1Sound", "Click2Sound", "PointUp" })
			Set(manager, clip, new AudioClip(clip));
	}

	static GameObject TextObject(string name, string text)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<Text>().text = text;
		return g;
	}

	static GameObject Hidden(GameObject g)
	{
		g.SetActive(false);
		return g;
	}

	static void Set(object target, string field, object value) { target.GetType().GetField(field).SetValue(target, value); }
}
