/*
 * Plays each level mode through the Play helpers: Level loads and usually empties the board, Place
 * puts tiles in cells, Do sends clicks and keys, and Program.Wait lets time pass before objects,
 * texts, saved best scores and the mode's static fields are checked. In these tests a click "r c"
 * lands on cell r*7+c, so "1 3" is Cell 10.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of a level, in each mode through its own classes.
public class LevelTests : Play
{
	[Theory]
	[InlineData("Classic", 10)]
	[InlineData("Normal", 12)]
	[InlineData("Extreme", 15)]
	public void LevelStartShowsBestAndFillsTheEmptyBoard(string mode, int tiles)
	{
		PlayerPrefs.SetInt("BestScore" + mode, 9);
		// Level is called without clearing, so the board keeps what its first frame spawned: 10,
		// 12 or 15 tiles by mode.
		Level(mode, false);
		Assert.Equal("Best: 9", Text("txtBest"));
		Assert.Equal("0", Text("txtScore"));
		Assert.Equal(tiles, Tiles());
		// Range(0, 56) spans the largest board; the Cell null check skips numbers past a smaller
		// one.
		Assert.All(Enumerable.Range(0, 56).Where(i => Cell(i) != null && Value(i) != null), i => Assert.Contains(Value(i), new[] { "1", "2", "4", "8" }));
	}

	[Theory]
	[InlineData("Classic")]
	[InlineData("Normal")]
	[InlineData("Extreme")]
	public void ClickSelectsATileAndASecondClickCancels(string mode)
	{
		Level(mode);
		Place(10, 2);
		Do("click 1 3");
		Program.Wait(0.1f);
		Assert.True(Cell(10).GetComponent<Animator>().enabled);
		Assert.Equal("Click1Sound", Cell(10).GetComponent<AudioSource>().clip.name);
		Assert.True(Cell(10).GetComponent<AudioSource>().isPlaying);
		Do("click 1 3");
		// The second click on the selected tile clears the selection without raising the
		// wrong-move flag.
		Assert.False((bool)Static("GameManager", "_showError"));
		Assert.Null(Static("GameManager", "clickedobject1"));
		Assert.False(Cell(10).GetComponent<Animator>().enabled);
	}

	[Theory]
	[InlineData("Classic", 3)]
	[InlineData("Normal", 3)]
	[InlineData("Extreme", 5)]
	public void MoveSlidesTheTileThroughEmptyCellsThenNewTilesCome(string mode, int spawned)
	{
		Level(mode);
		Place(0, 1);
		Do("click 0 0");
		// Cell 1 is empty, so the tile at Cell 0 can travel along the row to Cell 2.
		Program.Wait(0.5f);
		Do("click 0 2");
		Assert.Equal("Click2Sound", Cell(2).GetComponent<AudioSource>().clip.name);
		Program.Wait(0.6f);
		Assert.Equal("1", Value(2));
		Assert.Null(Value(0));
		Assert.Equal(Cell(2).transform.position.x, Cell(2).transform.GetChild(0).position.x, 3);
		Assert.Equal(1, Tiles());
		// The Blocker stays up until the next round of 3 or 5 tiles has spawned, then goes.
		Assert.NotNull(Find("Blocker"));
		Program.Wait(1.2f);
		Assert.Equal(1 + spawned, Tiles());
		Assert.Null(Find("Blocker"));
	}

	[Theory]
	[InlineData("Classic", "click 0 1")]
	[InlineData("Classic", "click 0 2")]
	[InlineData("Normal", "click 0 1")]
	[InlineData("Normal", "click 0 2")]
	[InlineData("Extreme", "click 0 1")]
	[InlineData("Extreme", "click 0 2")]
	public void ClickOnAnotherTileOrAnUnreachableCellIsAWrongMove(string mode, string click)
	{
		Level(mode);
		Place(0, 1);
		Place(1, 2);
		// Cell 0's neighbours 1 and 7 are both taken, so empty Cell 2 can't be reached, and Cell 1
		// holds another tile: both clicks are wrong moves.
		Place(7, 2);
		Transform manager = Find("GameManager" + mode).transform;
		Vector3 stood = manager.position;
		Do("click 0 0");
		Program.Wait(0.5f);
		Do(click);
		Assert.True((bool)Static("GameManager", "_showError"));
		Program.Wait(0.05f);
		Assert.NotNull(Find("ErrorScreen"));
		// During the error the manager is moved off its spot, and it is back once the error screen
		// is gone.
		Assert.NotEqual(stood, manager.position);
		Program.Wait(1.2f);
		Assert.Null(Find("ErrorScreen"));
		Assert.Equal(stood, manager.position);
		Assert.False(Cell(0).GetComponent<Animator>().enabled);
		Assert.Null(Static("GameManager", "clickedobject1"));
		Assert.Equal(3, Tiles());
	}

	[Theory]
	[InlineData("Classic")]
	[InlineData("Normal")]
	[InlineData("Extreme")]
	public void FourEqualTilesMergeIntoOneOfFourTimesTheValueAndChain(string mode)
	{
		Level(mode);
		foreach (int cell in new[] { 0, 1, 2, 21 })
			Place(cell, 1);
		foreach (int cell in new[] { 8, 9, 10 })
			Place(cell, 4);
		// Cell 21 travels up column 0 to Cell 7, where it joins the 1s at 0, 1 and 2; four 1s make
		// a 4 and score 4, and that 4 then meets the 4s at 8, 9 and 10 for a 16, making 4 + 16 =
		// 20.
		Do("click 3 0");
		Program.Wait(0.5f);
		Do("click 1 0");
		Program.Wait(2f);
		Assert.Equal("4", Value(7));
		Assert.Null(Value(0));
		Assert.Equal("4", Text("txtScore"));
		Assert.Equal("+4", Text("ScoreText(Clone)"));
		Assert.StartsWith("Break", Find("Explosion1(Clone)").GetComponent<AudioSource>().clip.name);
		Assert.True(Find("Explosion1(Clone)").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(4, PlayerPrefs.GetInt("BestScore" + mode));
		Assert.Equal("Best: 4", Text("txtBest"));
		Program.Wait(2f);
		Assert.Equal(1, Tiles());
		Assert.Equal("16", new[] { 7, 8, 9, 10 }.Select(Value).Single(v => v != null));
		Assert.Equal("20", Text("txtScore"));
	}

	[Theory]
	[InlineData("Classic")]
	[InlineData("Normal")]
	[InlineData("Extreme")]
	public void FourEqualTilesThatPartDuringTheWaitDontMerge(string mode)
	{
		Level(mode);
		foreach (int cell in new[] { 0, 1, 2, 3 })
			Place(cell, 1);
		Program.Wait(0.1f);
		Do("click 0 3");
		Program.Wait(0.1f);
		// Cell 3 moves off to Cell 10 before the wait is over, so the four 1s are no longer
		// together and nothing merges.
		Do("click 1 3");
		Program.Wait(2f);
		Assert.Equal(new[] { "1", "1", "1", "1" }, new[] { 0, 1, 2, 10 }.Select(Value));
		Assert.Equal("0", Text("txtScore"));
		Assert.DoesNotContain("exception", output.ToString());
	}

	[Theory]
	[InlineData("Classic", 38, 1)]
	[InlineData("Normal", 44, 1)]
	[InlineData("Extreme", 56, 1)]
	[InlineData("Extreme", 56, 0)]
	public void GameOverShowsWithItsAdWhenASpawnFillsTheBoard(string mode, int cells, int free)
	{
		Level(mode);
		for (int i = 0; i < cells - free; i++)
			Place(i, (i / 7 + i % 7) % 2 == 0 ? 16 : 32);
		Do("key Z");
		Program.Wait(0.5f);
		Assert.Equal(cells, Tiles());
		// The board is full, but game over comes only after another 0.6 s.
		Assert.Null(Find("GameOverScreen"));
		Program.Wait(0.6f);
		Assert.NotNull(Find("GameOverScreen"));
		Assert.Contains("ad: full-screen ad shown", output.ToString());
		Assert.DoesNotContain("exception", output.ToString());
	}

	[Theory]
	[InlineData("Classic")]
	[InlineData("Normal")]
	[InlineData("Extreme")]
	public void PauseShowsTheBlockerSoBoardClicksDontLand(string mode)
	{
		Level(mode);
		Place(0, 1);
		Do("press Pause_Resume");
		Assert.NotNull(Find("PauseScreen"));
		Assert.NotNull(Find("Blocker"));
		// The Blocker takes the click, so Program.Do reports failure and no tile gets selected.
		Assert.NotNull(Program.Do("click 0 0"));
		Assert.False(Cell(0).GetComponent<Animator>().enabled);
		Do("press Pause_Resume");
		Assert.Null(Find("PauseScreen"));
		Assert.Null(Find("Blocker"));
		Do("click 0 0");
		Assert.True(Cell(0).GetComponent<Animator>().enabled);
	}

	[Theory]
	[InlineData("Classic", 10)]
	[InlineData("Normal", 12)]
	[InlineData("Extreme", 15)]
	public void RestartLoadsTheLevelAfreshAndHomeShowsTheMenu(string mode, int tiles)
	{
		PlayerPrefs.SetInt("BestScore" + mode, 30);
		Level(mode);
		Place(0, 8);
		GameObject oldCell = Cell(0);
		// Restart only works from the pause screen; pressed directly it fails.
		Assert.NotNull(Program.Do("press Restart"));
		Do("press Pause_Resume");
		Do("press Restart");
		Program.Wait(0.1f);
		Assert.True(oldCell == null);
		Assert.Equal("lvl" + mode, Application.loadedLevelName);
		Assert.Equal("0", Text("txtScore"));
		Assert.Null(Find("PauseScreen"));
		Assert.Equal(tiles, Tiles());
		Do("press Pause_Resume");
		Do("press Home");
		Program.Wait(0.1f);
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.Equal("Best Score: 30", Text("txtbest" + mode));
	}

	[Theory]
	[InlineData("Classic", 3)]
	[InlineData("Normal", 3)]
	[InlineData("Extreme", 5)]
	public void ZKeySpawnsAnotherRound(string mode, int spawned)
	{
		Level(mode, false);
		int before = Tiles();
		Do("key Z");
		Program.Wait(0.05f);
		Assert.Equal(before + spawned, Tiles());
	}
}
