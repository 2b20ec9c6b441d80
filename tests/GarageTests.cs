/*
 * Test the Garage scene through the example host: each test boots, plays command lines with Run,
 * and checks the scene's objects directly. Boot gives each test a new preferences file. Boot(true)
 * keeps the file and reloads it, which stands for the next start of the game. LevelTests reuses
 * Boot and Play to reach MainScene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, as the engine is: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GarageTests {
	/// <summary>
	/// Starts the game on preferences of the test's own, a new file unless it goes on with the last.
	/// </summary>
	public static void Boot(bool again = false) {
		// GetTempFileName creates an empty file, so nothing is read from it. Assigning the same
		// name again still clears the values in memory and forces a fresh read of the file.
		PlayerPrefs.file = again ? PlayerPrefs.file : Path.GetTempFileName();
		Program.Boot();
	}

	public static void Play(params string[] commands) {
		foreach (string command in commands) {
			// The command is the failure message, so a rejected line is named.
			Assert.True(Program.Run(command), command);
		}
	}

	static Color Paint() {
		return Scenes.orbit.carBody.GetComponent<Renderer>().sharedMaterials[0].color;
	}

	static bool Weapons() {
		bool shown = Scenes.orbit.weapon01.GetComponent<Renderer>().enabled;
		// Both weapon renderers must always agree.
		Assert.Equal(shown, Scenes.orbit.weapon01A.GetComponent<Renderer>().enabled);
		return shown;
	}

	[Fact]
	public void BestScoreShowsTheSavedHighScore() {
		Boot();
		Text wynik = Scenes.orbit.scoreText.transform.Find("Wynik").GetComponent<Text>();
		Assert.Equal("Your best score : 0", wynik.text);
		PlayerPrefs.SetInt("HighScore", 7);
		// Save must come before Boot(true), because the reboot rereads the file and loses unsaved
		// values.
		PlayerPrefs.Save();
		Boot(true);
		Assert.Equal("Your best score : 7", Scenes.orbit.scoreText.transform.Find("Wynik").GetComponent<Text>().text);
	}

	[Fact]
	public void OrbitTurnsTheRigAboutTheTargetBySpeedDegreesASecond() {
		Boot();
		Play("wait 1");
		Vector3 p = Scenes.orbit.transform.position;
		// Worked from a rig 10 units behind the car, turned 30°: x is 10·sin 30° = 5 off the car
		// and z is 10·cos 30° = 8.660. The height 2 is unchanged.
		Assert.Equal(-5, p.x, 3);
		Assert.Equal(2, p.y, 3);
		Assert.Equal(-8.660, p.z, 3);
	}

	[Fact]
	public void ColourIsPaintedSavedAndContinuedOnTheNextStart() {
		Boot();
		Play("click ChangeColor");
		Assert.Equal(new Color(1, 0, 0, 1), Paint());
		Boot(true);
		Play("click ChangeColor");
		// After the reboot, colour continues from the saved red, so the next colour expected is
		// white.
		Assert.Equal(new Color(1, 1, 1, 1), Paint());
	}

	[Fact]
	public void WeaponIsShownSavedAndContinuedOnTheNextStart() {
		Boot();
		Play("click ChangeWeapon");
		Assert.True(Weapons());
		Boot(true);
		Play("click ChangeWeapon");
		Assert.False(Weapons());
	}

	[Fact]
	public void ColourAndWeaponWrapBothWays() {
		Boot();
		Play("click ChangeColorBack");
		// Going back from the start wraps to yellow, and the test expects forward from there to
		// give green.
		Assert.Equal(new Color(1, 1, 0, 1), Paint());
		Play("click ChangeColor");
		Assert.Equal(new Color(0, 1, 0, 1), Paint());
		Play("click ChangeWeaponBack");
		Assert.True(Weapons());
		Play("click ChangeWeaponBack");
		Assert.False(Weapons());
	}

	[Fact]
	public void GoToGameLoadsMainScene() {
		Boot();
		Play("click GoToGame");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains(Scenes.level.gameObject, Engine.objects);
	}

	[Fact]
	public void SliderLabelShowsAWholePercentage() {
		Boot();
		Play("slider 0.456");
		Assert.Equal("46%", Scenes.slider.GetComponent<Text>().text);
	}

	[Fact]
	public void SliderLabelWithoutTextDoesNothing() {
		Boot();
		// This object has no Text, and the test only requires that UpdateLabel doesn't throw.
		ShowSliderValue bare = new GameObject("bare").AddComponent<ShowSliderValue>();
		bare.UpdateLabel(0.5f);
		Assert.Null(bare.GetComponent<Text>());
	}

	[Fact]
	public void WindowEasesTowardTheCursorWithinRange() {
		Boot();
		// The cursor is at the top-right corner. After one 0.1 s frame the tilt has only begun
		// toward Euler(−3, 5, 0), and after ten more seconds it matches it to four decimals.
		Play("mouse 1280 720");
		Quaternion first = Scenes.window.transform.localRotation;
		Quaternion full = Quaternion.Euler(-3, 5, 0);
		Assert.InRange(first.y, 0.001f, full.y * 0.75f);
		Play("wait 10");
		Quaternion tilt = Scenes.window.transform.localRotation;
		Assert.Equal(full.x, tilt.x, 4);
		Assert.Equal(full.y, tilt.y, 4);
		Assert.Equal(full.z, tilt.z, 4);
	}
}
