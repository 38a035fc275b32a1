using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on: spawn counts by free cells, game over only when full, value limits.
public class RuleTests : Play
{
	[Theory]
	[InlineData("Classic", 38, 9, 2)]
	[InlineData("Classic", 38, 4, 1)]
	[InlineData("Classic", 38, 2, 1)]
	[InlineData("Normal", 44, 9, 2)]
	[InlineData("Normal", 44, 4, 1)]
	[InlineData("Normal", 44, 2, 1)]
	[InlineData("Extreme", 56, 19, 3)]
	[InlineData("Extreme", 56, 4, 2)]
	[InlineData("Extreme", 56, 2, 1)]
	public void SpawnCountFollowsTheFreeCellsAndNoGameOverWhileOneIsLeft(string mode, int cells, int free, int spawned)
	{
		Level(mode);
		// Free cells stand apart (diagonal only), among tiles too big to be spawned, so nothing merges.
		int[] freeCells = Enumerable.Range(0, cells).Where(i => (i / 7 + i % 7) % 2 == 0).Take(free).ToArray();
		for (int i = 0; i < cells; i++)
			if (!freeCells.Contains(i))
				Place(i, (i / 7 + i % 7) % 2 == 0 ? 16 : 32);
		Do("key Z");
		Program.Wait(0.05f);
		Assert.Equal(cells - free + spawned, Tiles());
		Program.Wait(1.1f);
		Assert.Null(Find("GameOverScreen"));
	}

	[Theory]
	[InlineData("Classic", 64)]
	[InlineData("Normal", 128)]
	[InlineData("Extreme", 512)]
	public void ATileAtTheModesLimitGoesAtOnceAndItsPointsAreKept(string mode, int value)
	{
		Level(mode);
		foreach (int cell in new[] { 0, 1, 7, 8 })
			Place(cell, value);
		Program.Wait(1.3f);
		Assert.Equal(0, Tiles());
		Assert.Equal((value * 4).ToString(), Text("txtScore"));
	}
}
