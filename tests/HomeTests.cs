/*
 * Drives the home scene through the Play base: each test loads it, sends presses and keys through
 * Do, and checks objects, texts, saved settings and console output.
 */
using UnityEngine;
using Xunit;

// The home menu's jobs: home screen, sound on/off, choosing a mode, rate, exit.
public class HomeTests : Play
{
	void Home()
	{
		Engine.Load("Home");
		Program.Wait(0.1f);
	}

	[Fact]
	public void HomeShowsAdsAndBestScoresAndSavesSoundOnAtFirstLaunch()
	{
		PlayerPrefs.SetInt("BestScoreNormal", 12);
		// Volume starts at 0 with no Volume key saved, yet both read 1 after loading: a first
		// launch turns sound on and saves it.
		AudioListener.volume = 0;
		Home();
		Assert.Contains("ad: banner shown\nad: full-screen ad loaded", output.ToString());
		Assert.Equal("Best Score: 0", Text("txtbestClassic"));
		Assert.Equal("Best Score: 12", Text("txtbestNormal"));
		Assert.Equal("Best Score: 0", Text("txtbestExtreme"));
		Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
		Assert.Equal(1, AudioListener.volume);
		// SoundOffbtn shows while sound is on, and only one of the pair is present.
		Assert.NotNull(Find("SoundOffbtn"));
		Assert.Null(Find("SoundOnbtn"));
	}

	[Fact]
	public void SoundOffHoldsWhenHomeIsShownAgainAndAfterARestart()
	{
		Home();
		Do("press SoundOff");
		Assert.Equal(0, AudioListener.volume);
		Assert.NotNull(Find("SoundOnbtn"));
		Assert.Null(Find("SoundOffbtn"));
		// A restart of the program reads the saved file afresh, with the volume at its default.
		PlayerPrefs.Path = PlayerPrefs.Path;
		AudioListener.volume = 1;
		Home();
		Assert.Equal(0, AudioListener.volume);
		Assert.NotNull(Find("SoundOnbtn"));
		Assert.Null(Find("SoundOffbtn"));
		Do("press SoundOn");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
		Assert.NotNull(Find("SoundOffbtn"));
	}

	[Theory]
	[InlineData("Classic", 38)]
	[InlineData("Normal", 44)]
	[InlineData("Extreme", 56)]
	public void ModeButtonLoadsItsLevel(string mode, int cells)
	{
		Home();
		Do("press btn" + mode);
		Program.Wait(0.1f);
		Assert.Equal("lvl" + mode, Application.loadedLevelName);
		Assert.NotNull(Find("GameManager" + mode));
		// Cells are numbered from 0, so for Classic Cell 37 exists and Cell 38 doesn't: exactly 38
		// cells.
		Assert.NotNull(Cell(cells - 1));
		Assert.Null(Cell(cells));
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Home();
		Do("press btnRate");
		Assert.Contains("open URL https://play.google.com/store/apps/details?id=com.example.cellconnect", output.ToString());
	}

	[Fact]
	public void EscapeAsksAndTheSecondYesQuits()
	{
		Home();
		Do("key Escape");
		Program.Wait(0.1f);
		Assert.NotNull(Find("ExitPanel"));
		Do("press btnNo");
		Assert.Null(Find("ExitPanel"));
		// Program.Do gives back something non-null here, so with the panel closed the press of
		// btnYes doesn't go through.
		Assert.NotNull(Program.Do("press btnYes"));
		Do("key Escape");
		Program.Wait(0.1f);
		// The first Yes only shows the full-screen ad; the program quits on the second.
		Do("press btnYes");
		Assert.Contains("ad: full-screen ad shown", output.ToString());
		Assert.False(Engine.quit);
		Do("press btnYes");
		Assert.True(Engine.quit);
	}
}
