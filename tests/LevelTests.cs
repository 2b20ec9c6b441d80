/*
 * Test MainScene by booting Garage, clicking GoToGame, and then tapping fixed screen points. The
 * level opens paused with its menu, so most tests tap play first. Sounds captures standard output
 * to catch the names that the AudioSource stub prints. AssertEndScreen gathers the checks for a
 * finished game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {
	// Screen points of the HUD as levelMain lays it out at 1280 x 720, and of the scene's colliders.
	const string play = "tap 500 500", pause = "tap 100 600", reset = "tap 1150 600", replay = "tap 800 500";
	/// <summary>
	/// replayOff and medium are the same point. Which button answers depends on what is shown at
	/// the time.
	/// </summary>
	const string low = "tap 480 250", medium = "tap 640 250", high = "tap 780 250", replayOff = "tap 640 250";
	const string sonar = "tap 1000 450", ammo = "tap 400 150";
	/// <summary>
	/// After the three hits, one more 0.1 s frame is played before the end screen is checked.
	/// </summary>
	static readonly string[] allAmmo = { "tap 400 150", "tap 640 150", "tap 880 150", "wait 0.1" };

	/// <summary>
	/// Each level starts from a fresh preferences file, through GarageTests.Boot.
	/// </summary>
	static levelMain Level(params string[] commands) {
		GarageTests.Boot();
		GarageTests.Play("click GoToGame");
		GarageTests.Play(commands);
		return Scenes.level;
	}

	static string Sounds(params string[] commands) {
		StringWriter output = new StringWriter();
		// Output is not restored afterwards. Run itself prints nothing, so only sound lines land
		// in the capture.
		Console.SetOut(output);
		GarageTests.Play(commands);
		return output.ToString();
	}

	static bool Grayscale() {
		return Camera.main.GetComponent<GrayscaleEffect>().enabled;
	}

	static void AssertEndScreen(levelMain level, string score) {
		Assert.True(Grayscale());
		Assert.True(level.ScoreText.enabled);
		Assert.Equal("Score : " + score, level.ScoreText.text);
		Assert.True(level.replay_off.enabled);
		// A finished game leaves time frozen at scale 0.
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void LevelStartPaintsTheCarAndOpensPausedWithTheMenu() {
		GarageTests.Boot();
		GarageTests.Play("click ChangeColor", "click GoToGame");
		levelMain level = Scenes.level;
		// The colour chosen in Garage reaches the car in MainScene.
		Assert.Equal(new Color(1, 0, 0, 1), level.CarExterior.GetComponent<Renderer>().sharedMaterials[0].color);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Grayscale());
		Assert.True(level.play.enabled && level.lowoff.enabled && level.replay.enabled);
		Assert.Equal(192, level.gUpR.pixelInset.width);
		Assert.Equal(0.83f, level.gUpR.transform.position.x, 4);
		Assert.Equal(0.73f, level.gUpL.transform.position.y, 4);
		// The font size scales with screen width: 73 at 1280 and 147 at 2560.
		Assert.Equal(73, level.ScoreText.fontSize);
		GarageTests.Boot();
		// Boot resets the width to 1280, so the width is changed after Boot and before the load
		// that runs Start.
		Screen.width = 2560;
		GarageTests.Play("click GoToGame");
		Assert.Equal(147, Scenes.level.ScoreText.fontSize);
	}

	[Fact]
	public void PlayHidesTheMenuAndRunsTheGame() {
		levelMain level = Level(play);
		Assert.Equal(1, Time.timeScale);
		Assert.False(level.play.enabled || level.lowoff.enabled || Grayscale());
	}

	[Fact]
	public void PauseShowsTheMenuAndPauses() {
		levelMain level = Level(play, pause);
		Assert.Equal(0, Time.timeScale);
		Assert.True(level.play.enabled && Grayscale());
	}

	[Fact]
	public void ResetPutsTheCarBackWhereItStarted() {
		levelMain level = Level(play, "drive 900 450 0", reset);
		Assert.Equal(200, level.gCar.transform.position.x);
	}

	[Fact]
	public void SonarCostsAPointMarksTheCargoAndFindsTheNearestTarget() {
		// The car at (880, 200) is nearest the third item, and the sonar takes one point from a
		// score of 0.
		levelMain level = Level(play, "drive 880 200 0");
		Assert.Contains("sonarSound", Sounds(sonar));
		Assert.Equal("-1", level.Score.name);
		// The activeSelf filter leaves out the inactive localizer that the scene starts with.
		float[] marked = Engine.objects.Where(o => o.name == "localizer" && o.activeSelf).Select(o => o.transform.position.x).ToArray();
		Assert.Equal(new float[] { 400, 640, 880 }, marked);
		Assert.Equal(880, level.closestTarget.transform.position.x);
	}

	[Fact]
	public void SonarWithNothingTaggedTargetsLeavesClosestTargetNull() {
		levelMain level = Level(play);
		// With no object tagged Targets, the sonar finds nothing to choose.
		foreach (Transform item in level.Ladunek.transform) {
			item.gameObject.tag = "Untagged";
		}
		GarageTests.Play(sonar);
		Assert.Null(level.closestTarget);
	}

	[Fact]
	public void BlowingAmmoRemovesTheItemAndEarnsAPoint() {
		levelMain level = Level(play, ammo);
		// One hit takes the items from three to two and the score from 0 to 1.
		Assert.Equal(2, level.Ladunek.transform.GetChildCount());
		Assert.Equal("1", level.Score.name);
	}

	[Fact]
	public void ClearedCargoShowsTheEndScreenAndSavesABeatenHighScore() {
		levelMain level = Level(play);
		GarageTests.Play(allAmmo);
		AssertEndScreen(level, "3");
		Assert.Equal(3, PlayerPrefs.GetInt("HighScore"));
	}

	[Fact]
	public void HighScoreIsKeptWhenNotBeaten() {
		Level(play);
		// The stored 5 is above the 3 this game earns, so it must stay.
		PlayerPrefs.SetInt("HighScore", 5);
		GarageTests.Play(allAmmo);
		Assert.Equal(5, PlayerPrefs.GetInt("HighScore"));
	}

	[Fact]
	public void TimeLimitWarnsPast286SecondsAndEndsPast300() {
		levelMain level = Level(play);
		// The play tap's frame runs at scale 0 and adds no time. Traced through: 285 s gives no
		// warning, 287 s passes 286 and plays endSound, and 301 s passes 300 and ends the game.
		Assert.DoesNotContain("endSound", Sounds("wait 285"));
		Assert.Contains("endSound", Sounds("wait 2"));
		Assert.False(level.replay_off.enabled);
		GarageTests.Play("wait 14");
		AssertEndScreen(level, "0");
	}

	[Fact]
	public void ReplayAndReplayOffReloadTheLevel() {
		levelMain first = Level(play, ammo, pause);
		// Replay loads a new level with all three items and the score back at "0".
		GarageTests.Play(replay);
		Assert.NotSame(first, Scenes.level);
		Assert.Equal(3, Scenes.level.Ladunek.transform.GetChildCount());
		Assert.Equal("0", Scenes.level.Score.name);
		levelMain second = Scenes.level;
		GarageTests.Play(play);
		GarageTests.Play(allAmmo);
		// Here replay_off is shown by the end screen, so the tap reloads the level.
		GarageTests.Play(replayOff);
		Assert.NotSame(second, Scenes.level);
	}

	[Fact]
	public void QualityButtonsSwitchThePresets() {
		levelMain level = Level(high);
		// Each preset swaps the three button textures, turns fire and colour correction on only at
		// the best level, and sets pixel error 1, 3 or 6.
		AssertQuality(level, level.low1, level.medium1, level.high2, true, 1, QualityLevel.Beautiful);
		GarageTests.Play(medium);
		AssertQuality(level, level.low1, level.medium2, level.high1, false, 3, QualityLevel.Good);
		GarageTests.Play(low);
		AssertQuality(level, level.low2, level.medium1, level.high1, false, 6, QualityLevel.Fastest);
	}

	static void AssertQuality(levelMain level, Texture lowTexture, Texture mediumTexture, Texture highTexture, bool best, float pixelError, QualityLevel quality) {
		Assert.Equal(new[] { lowTexture, mediumTexture, highTexture }, new[] { level.lowoff.texture, level.mediumoff.texture, level.highoff.texture });
		Assert.Equal(best, level.fire.activeSelf);
		Assert.Equal(pixelError, Terrain.activeTerrain.heightmapPixelError);
		Assert.Equal(quality, QualitySettings.currentLevel);
		Assert.Equal(best, Camera.main.GetComponent<ColorCorrectionCurves>().enabled);
	}

	[Fact]
	public void ATouchNotInItsBeganPhaseDoesNothing() {
		levelMain level = Level();
		// A touch in the Moved phase leaves the game paused with the menu up.
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(500, 500) } };
		Engine.Frame(0.1f);
		Input.touches = new Touch[0];
		Assert.Equal(0, Time.timeScale);
		Assert.True(level.play.enabled);
	}

	[Fact]
	public void GameplayTapsAreIgnoredWhileTheMenuShows() {
		// While the menu shows, the ammo, sonar and reset taps change nothing. "drive" still moves
		// the car, because it bypasses the level.
		levelMain level = Level(ammo, sonar, "drive 900 450 0", reset);
		Assert.Equal(3, level.Ladunek.transform.GetChildCount());
		Assert.Equal("0", level.Score.name);
		Assert.Equal(900, level.gCar.transform.position.x);
	}

	[Fact]
	public void HiddenReplayOffAndQualityButtonsIgnoreTaps() {
		levelMain level = Level(high, replayOff);
		// The tap at the replayOff point set medium quality and did not reload the level.
		Assert.Same(level, Scenes.level);
		GarageTests.Play(play);
		GarageTests.Play(allAmmo);
		GarageTests.Play(low);
		// After the end screen, the low tap is ignored, so the quality stays at Good from the
		// earlier tap.
		Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);
	}
}
