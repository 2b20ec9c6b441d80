// The example host's scenes, Garage (0) and MainScene (1), built in code as ../shared/JOBS.md lays
// them out, with the inspector fields wired. Art is blank; objects are placed in screen pixel units.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// Each build overwrites these handles, so they point into the scene built last. After a load,
	/// handles from the other scene refer to objects no longer in Engine.objects.
	/// </summary>
	public static TouchOrbit orbit;
	public static ShowSliderValue slider;
	public static TiltWindow window;
	public static levelMain level;

	public static void Register() {
		// The order of the names sets the index: SceneManager.LoadScene looks a name up in this
		// array. Index 0 builds Garage and any other index builds MainScene.
		Engine.scenes = new[] { "Garage", "MainScene" };
		Engine.build = index => { if (index == 0) Garage(); else MainScene(); };
	}

	/// <summary>
	/// The parent is set before the position, so x, y and z are world coordinates. For example,
	/// CarExterior at (200, 450, 0) under gCar at the same point gets local offset zero and moves
	/// with the car.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, GameObject parent = null) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Adds one grey material, which is the index 0 that Paint and the tests read.
	/// </summary>
	static GameObject Painted(GameObject go) {
		go.AddComponent<Renderer>().sharedMaterials = new[] { new Material { color = new Color(0.5f, 0.5f, 0.5f, 1) } };
		return go;
	}

	static void Garage() {
		GameObject car = Make("car", 0, 0, 0);
		GameObject rig = Make("rig", 0, 2, -10);
		// The camera starts where the rig is and is its child, so it follows the rig as the rig
		// orbits.
		Make("Main Camera", 0, 2, -10, rig).AddComponent<Camera>();
		GameObject panel = Make("BestScore", 0, 0, 0);
		Make("Wynik", 0, 0, 0, panel).AddComponent<Text>();
		orbit = rig.AddComponent<TouchOrbit>();
		orbit.target = car;
		// The tests expect 30 degrees a second: after one second the rig, 10 units from the car,
		// is at 10·sin 30° = 5 and 10·cos 30° = 8.660 off the car's axis.
		orbit.speed = 30;
		orbit.scoreText = panel;
		orbit.carBody = Painted(Make("body", 0, 0, 0, car));
		orbit.weapon01 = Painted(Make("weapon01", 0, 0, 0, car));
		orbit.weapon01A = Painted(Make("weapon01A", 0, 0, 0, car));
		// Both weapons start hidden.
		orbit.weapon01.GetComponent<Renderer>().enabled = false;
		orbit.weapon01A.GetComponent<Renderer>().enabled = false;
		GameObject label = Make("SliderLabel", 0, 0, 0);
		label.AddComponent<Text>();
		slider = label.AddComponent<ShowSliderValue>();
		window = Make("Window", 0, 0, 0).AddComponent<TiltWindow>();
	}

	static void MainScene() {
		// The camera is at the screen centre with z −10. Camera.ScreenPointToRay starts its rays
		// at that z, along +z.
		GameObject camera = Make("Main Camera", 640, 360, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<GrayscaleEffect>();
		camera.AddComponent<ColorCorrectionCurves>();
		GameObject main = Make("levelMain", 0, 0, 0);
		main.AddComponent<AudioSource>();
		level = main.AddComponent<levelMain>();
		// Each HUD button and texture field gets an object or asset of its own name.
		foreach (FieldInfo field in typeof(levelMain).GetFields()) {
			if (field.FieldType == typeof(GUITexture)) {
				field.SetValue(level, Make(field.Name, 0, 0, 0).AddComponent<GUITexture>());
			} else if (field.FieldType == typeof(Texture2D)) {
				field.SetValue(level, new Texture2D { name = field.Name });
			}
		}
		// pause is the same GUITexture as gUpL.
		level.pause = level.gUpL;
		// replay_off starts hidden.
		level.replay_off.enabled = false;
		level.gCar = Make("gCar", 200, 450, 0);
		level.CarExterior = Painted(Make("CarExterior", 200, 450, 0, level.gCar));
		level.fire = Make("fire", 0, 0, 0);
		level.Ladunek = Make("Ladunek", 0, 0, 0);
		for (int i = 0; i < 3; i++) {
			// The three items sit at x 400, 640 and 880, y 150, tagged Targets, with 60-unit
			// boxes. A tap at (400, 150) therefore hits the first item.
			GameObject ammo = Make("AMMO_FBX", 400 + 240 * i, 150, 0, level.Ladunek);
			ammo.tag = "Targets";
			ammo.AddComponent<BoxCollider>().size = new Vector3(60, 60, 60);
		}
		// This box spans x 0 to 1280 and y 100 to 500, with its near face at z 9.5. An ammo box's
		// near face is at −30, so Raycast picks the ammo where the two overlap.
		Make("ColliderBottom", 640, 300, 10).AddComponent<BoxCollider>().size = new Vector3(1280, 400, 1);
		// The score is kept in this object's name as a whole number, so it starts as "0".
		level.Score = Make("0", 0, 0, 0);
		level.ScoreText = Make("ScoreText", 0, 0, 0).AddComponent<GUIText>();
		level.localizer = Make("localizer", 0, 0, 0).transform;
		// The localizer starts inactive, and Status counts only active objects of its name.
		level.localizer.gameObject.SetActive(false);
		Make("Terrain", 0, 0, 0).AddComponent<Terrain>().heightmapPixelError = 5;
		level.endSound = new AudioClip { name = "endSound" };
		level.sonarSound = new AudioClip { name = "sonarSound" };
		level.packagepicker_epkaT = Make("packagepicker", 0, 0, 0).AddComponent<packagepicker_epka>();
		// The picker and the level share one Score object.
		level.packagepicker_epkaT.Score = level.Score;
	}
}
