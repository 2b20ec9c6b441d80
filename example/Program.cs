// The example host: does Unity's part for the scripts in src/. It starts in Garage at a 1280 x 720
// screen, plays frames and touches from commands read one a line, and prints a status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reached by Main, or by Boot and Run called directly. Run plays one command line and Status
/// reports the loaded scene. Boot must come first, because Run and Status read the objects that the
/// scene build leaves in Scenes.
/// </summary>
public static class Program {
	const string usage = "usage: tap X Y | mouse X Y | wait SECONDS | slider VALUE | click METHOD | drive X Y Z";
	/// <summary>
	/// The only names that "click" may invoke by reflection on TouchOrbit. Any other word makes Run
	/// return false before GetMethod runs.
	/// </summary>
	static readonly string[] buttons = { "ChangeColor", "ChangeColorBack", "ChangeWeapon", "ChangeWeaponBack", "GoToGame" };

	/// <summary>
	/// A status line is printed once after the boot and once for each accepted line. The loop ends
	/// when ReadLine gives null at the end of input.
	/// </summary>
	public static void Main() {
		Boot();
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine(Run(line) ? Status() : usage);
		}
	}

	/// <summary>
	/// The screen size and timeScale are set before Load, because Load runs the scene's Awake and
	/// Start at once. The scale goes back to 1 because a level can leave it at 0. Register has to
	/// come first, since Load calls Engine.build.
	/// </summary>
	public static void Boot() {
		Screen.width = 1280;
		Screen.height = 720;
		Time.timeScale = 1;
		Scenes.Register();
		Engine.Load(0);
	}

	/// <summary>
	/// Plays one command; false when the line is not one for the loaded scene.
	/// </summary>
	public static bool Run(string line) {
		// With RemoveEmptyEntries, repeated spaces don't make empty words. A blank line gives no
		// words and so false.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return false;
		}
		float[] n = new float[words.Length - 1];
		// Every word after the command must parse as an invariant-culture float. "click" is exempt
		// because its argument is a name, and for it only the count in n is used.
		bool numbers = Enumerable.Range(0, n.Length).All(i => float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]));
		if (!numbers && words[0] != "click") {
			return false;
		}
		bool garage = Application.loadedLevel == 0;
		// The key joins the command to its argument count. For example, "tap 500 500" gives "tap
		// 2". A wrong count matches no case and falls through to false.
		switch (words[0] + " " + n.Length) {
		case "tap 2":
			// The touch lasts exactly one 0.1 s frame and is then cleared, so the next frame
			// doesn't see the same tap again.
			Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(n[0], n[1]) } };
			Engine.Frame(0.1f);
			Input.touches = new Touch[0];
			return true;
		case "mouse 2":
			// Unlike a touch, the mouse position stays for later frames.
			Input.mousePosition = new Vector3(n[0], n[1], 0);
			Engine.Frame(0.1f);
			return true;
		case "wait 1":
			// Time is played as 0.1 s frames, rounded: "wait 2" gives 20 frames and "wait 285"
			// gives 2850.
			for (int i = 0; i < Math.Round(n[0] * 10); i++) {
				Engine.Frame(0.1f);
			}
			return true;
		case "slider 1":
			if (!garage) return false;
			Scenes.slider.UpdateLabel(n[0]);
			return true;
		case "click 1":
			if (!garage || !buttons.Contains(words[1])) return false;
			// The method runs outside any frame, so Serve is called here to carry out a scene load
			// that it asked for, as GoToGame does.
			typeof(TouchOrbit).GetMethod(words[1]).Invoke(Scenes.orbit, null);
			Engine.Serve();
			return true;
		case "drive 3":
			if (garage) return false;
			// The car is placed directly, without playing a frame.
			Scenes.level.gCar.transform.position = new Vector3(n[0], n[1], n[2]);
			return true;
		}
		return false;
	}

	public static string Status() {
		if (Application.loadedLevel == 0) {
			TouchOrbit o = Scenes.orbit;
			Quaternion tilt = Scenes.window.transform.localRotation;
			// The best-score text sits on the child named Wynik under the orbit's scoreText panel.
			return "Garage: Wynik=" + Quote(o.scoreText.transform.Find("Wynik").GetComponent<Text>().text)
				+ " slider=" + Quote(Scenes.slider.GetComponent<Text>().text)
				+ " colour=" + Paint(o.carBody) + " weapons=" + (o.weapon01.GetComponent<Renderer>().enabled ? "shown" : "hidden")
				+ " rig=" + At(o.gameObject) + " window=(" + F(tilt.x) + ", " + F(tilt.y) + ", " + F(tilt.z) + ", " + F(tilt.w) + ")";
		}
		levelMain l = Scenes.level;
		Camera camera = Camera.main;
		// "markers" counts active objects that carry the localizer's name.
		return "MainScene: time=" + F(Time.timeSinceLevelLoad) + (Time.timeScale == 0 ? " paused" : " running")
			+ " menu=" + (l.play.enabled ? "shown" : "hidden") + " score=" + l.Score.name
			+ " cargo=" + l.Ladunek.transform.GetChildCount()
			+ " markers=" + Engine.objects.Count(o => o.name == l.localizer.name && o.activeInHierarchy)
			+ " closestTarget=" + (l.closestTarget == null ? "none" : At(l.closestTarget))
			+ " car=" + At(l.gCar) + " colour=" + Paint(l.CarExterior) + " quality=" + QualitySettings.currentLevel
			+ " fire=" + (l.fire.activeSelf ? "on" : "off") + " pixelError=" + F(Terrain.activeTerrain.heightmapPixelError)
			+ " grayscale=" + (camera.GetComponent<GrayscaleEffect>().enabled ? "on" : "off")
			+ " colourCorrection=" + (camera.GetComponent<ColorCorrectionCurves>().enabled ? "on" : "off")
			+ " scoreText=" + (l.ScoreText.enabled ? Quote(l.ScoreText.text) : "hidden")
			+ " replay_off=" + (l.replay_off.enabled ? "shown" : "hidden") + " HighScore=" + PlayerPrefs.GetInt("HighScore");
	}

	/// <summary>
	/// Gives at most two decimals with an invariant point: 8.6603 gives "8.66" and 2 gives "2".
	/// </summary>
	static string F(float f) {
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string Quote(string text) {
		return "\"" + text + "\"";
	}

	static string At(GameObject go) {
		Vector3 p = go.transform.position;
		return "(" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")";
	}

	/// <summary>
	/// Reads the colour of the object's first shared material.
	/// </summary>
	static string Paint(GameObject go) {
		Color c = go.GetComponent<Renderer>().sharedMaterials[0].color;
		return "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
	}
}
