/*
 * Runs one timed level. Start lays out the touch buttons from the screen size, applies the saved
 * car colour and opens paused on the menu. Update ends the game after 300 seconds or when Ladunek
 * has no children, and routes the first touch either to gameplay actions or to menu buttons,
 * depending on toggleMenu. Pausing, resuming and ending the game all switch the same button set,
 * the grayscale camera effect and Time.timeScale together. The low, medium and high methods set
 * render quality, and Localize spawns markers and refreshes the nearest "Targets" object.
 */
using UnityEngine;
public class levelMain : MonoBehaviour {
	public GUITexture gDownR;
	public GUITexture gDownL;
	public GUITexture gUpR;
	public GUITexture gUpL;
	public GUITexture pause;
	public GUITexture resetPosition;
	public GUITexture highoff;
	public GUITexture leftdown;
	public GUITexture lowoff;
	public GUITexture mediumoff;
	public GUITexture play;
	public GUITexture replay;
	public GUITexture rightdown;
	public GUITexture replay_off;
	public GUITexture resetT;
	public GUITexture pauseT;
	public GUITexture radarT;
	public Texture2D low1;
	public Texture2D low2;
	public Texture2D medium1;
	public Texture2D medium2;
	public Texture2D high1;
	public Texture2D high2;
	public GameObject CarInterior;
	public GameObject CarExterior;
	public GameObject fire;
	public GameObject Ladunek;
	public GameObject Score;
	public GUIText ScoreText;
	
	/// <summary>
	/// True while the menu is showing; it picks which half of the touch handling in Update runs,
	/// and the game starts in menu mode.
	/// </summary>
	bool toggleMenu = true;
	/// <summary>
	/// Keeps endSound to one play per run of play; it is cleared again when play is pressed.
	/// </summary>
	bool countdownToggle = false;
	Vector3 defaultPosition;
	public GameObject gCar;
	public Transform localizer;
	/// <summary>
	/// Indexed by the saved "carColor" preference, so stored values are expected to stay within 0
	/// to 5.
	/// </summary>
	public Color[] currentColor = {new Color(0, 1, 0, 1),
	new Color(1, 0, 0, 1),
	new Color(1, 1, 1, 1),
	new Color(0, 0, 1, 1),
	new Color(1, 1, 0, 1),
	new Color(0, 0, 0, 1)
	}; 
	Transform localizerInstance;
	public AudioClip endSound;
	public packagepicker_epka packagepicker_epkaT;
	public AudioClip sonarSound;
	public GameObject closestTarget;
	
	void Awake (){
		// Awake runs before Start, so CarExterior must already be assigned in the scene for the
		// distance search.
		closestTarget = FindClosestEnemy();
	}

	void Start () { 
 		Screen.sleepTimeout = SleepTimeout.NeverSleep; 
		defaultPosition = gCar.transform.position;
		// This edits shared materials, so every renderer that uses the first material also gets
		// the new colour.
		Material[] mats = CarExterior.GetComponent<Renderer>().sharedMaterials;
		mats[0].color = currentColor[PlayerPrefs.GetInt("carColor", 0)];
		CarExterior.GetComponent<Renderer>().sharedMaterials = mats;
		// With time scale at zero the level opens frozen behind the menu until play is touched.
		Time.timeScale = 0;
		((MonoBehaviour)Camera.main.GetComponent("GrayscaleEffect")).enabled = true;
		highoff.enabled = true;
		leftdown.enabled = true;
		lowoff.enabled = true;
		mediumoff.enabled = true;
		play.enabled = true;
		replay.enabled = true;
	    rightdown.enabled = true;
		ScoreText.enabled = false;
		// Scales a 110 point font linearly from a 1920 pixel width, for example 960 pixels wide
		// gives Round(55) = 55.
		ScoreText.fontSize = (int)Mathf.Round(Screen.width*110/1920f);
		//iPhone, screen resolution dependent
		float minDimension = Screen.width * 0.15f;
		float minDimension2 = Screen.width * 0.1f;
		float minDimensionHeight = Screen.height * 0.1f;
		
		gDownL.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension, minDimension);
		gDownR.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension, minDimension);
		gUpL.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension, minDimension);
		gUpR.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension, minDimension);
		pauseT.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension, minDimension);
		resetT.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension, minDimension);
		radarT.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension, minDimension);
		
		// Positions are read here, changed, then written back below, since a Transform position
		// cannot be edited one component at a time in place.
		Vector3 posDownR = gDownR.GetComponent<GUITexture>().transform.position;
		Vector3 posDownL = gDownL.GetComponent<GUITexture>().transform.position;
		Vector3 posPause = gUpL.GetComponent<GUITexture>().transform.position;
		Vector3 posUpR = gUpR.GetComponent<GUITexture>().transform.position;
		Vector3 posPauseT = pauseT.GetComponent<GUITexture>().transform.position;
		Vector3 posResetT = resetT.GetComponent<GUITexture>().transform.position;
		Vector3 posRadarT = radarT.GetComponent<GUITexture>().transform.position;
		
		highoff.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension2 , minDimensionHeight );
		lowoff.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension2, minDimensionHeight);
		mediumoff.GetComponent<GUITexture>().pixelInset= new Rect(0, 0, minDimension2, minDimensionHeight);
		play.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension2*2, minDimensionHeight*3.2f);
		replay.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension2 * 2, minDimensionHeight * 3.2f);
		rightdown.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension2 * 2, minDimensionHeight * 3.4f);
		leftdown.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension2 * 2, minDimensionHeight * 3f);
		replay_off.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension2, minDimensionHeight );
		// These overwrite the square insets set above for resetT, pauseT and radarT, so only these
		// sizes take effect.
		resetT.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension2*2, minDimensionHeight*2 );
		pauseT.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension2*2, minDimensionHeight*2 );
		radarT.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, minDimension2*2, minDimensionHeight*2 );
		
		
		Vector3 posHighOff = highoff.GetComponent<GUITexture>().transform.position;
		Vector3 posLeftDown = leftdown.GetComponent<GUITexture>().transform.position;
		Vector3 posLowOff = lowoff.GetComponent<GUITexture>().transform.position;
		Vector3 posMediumOff = mediumoff.GetComponent<GUITexture>().transform.position;
		Vector3 posPlay = play.GetComponent<GUITexture>().transform.position;
		Vector3 posReplay = replay.GetComponent<GUITexture>().transform.position;
		Vector3 posRightDown = rightdown.GetComponent<GUITexture>().transform.position;
		
		// Positions are viewport fractions; for a 288 px inset at 1920 wide this gives x = 1 -
		// 0.15 - 0.02 = 0.83.
		posDownR.x = 1.0f-(gDownR.GetComponent<GUITexture> ().pixelInset.width / Screen.width)-0.02f;
		posDownR.y = 0.15f;
		
		posDownL.x = (gDownL.GetComponent<GUITexture> ().pixelInset.width / Screen.width)/2+0.02f;
		posDownL.y = 0.035f;
		
		posPause.y = 0.73f;
		posPause.x = 0.035f;
		
		posUpR.y = 0.73f;
		posUpR.x =  1.0f-(gUpR.GetComponent<GUITexture> ().pixelInset.width / Screen.width)-0.02f;
		posPauseT.x = 0.035f;
		posPauseT.y = 0.58f;
		
		posResetT.x = 0.78f;
		posResetT.y = 0.58f;
		
		posRadarT.x = 0.41f;
		posRadarT.y = 0.03f;
		
		posLowOff.x = 0.33f;
		posLowOff.y = 0.3f;
		
		posMediumOff.x = 0.45f;
		posMediumOff.y = 0.3f;
		
		posHighOff.x = 0.57f;
		posHighOff.y = 0.3f;
		
		posPlay.x = 0.32f;
		posPlay.y = 0.55f;
		
		posReplay.x = 0.52f;
		posReplay.y = 0.55f;
		
		posRightDown.x = 0.7f;
		posRightDown.y = 0.16f;
		
		posLeftDown.x = 0.08f;
		posLeftDown.y = 0.3f;
		
		gDownR.GetComponent<GUITexture> ().transform.position = posDownR;
		gDownL.GetComponent<GUITexture> ().transform.position = posDownL;
	 	gUpL.GetComponent<GUITexture> ().transform.position = posPause;
		gUpR.GetComponent<GUITexture> ().transform.position = posUpR;
		pauseT.GetComponent<GUITexture> ().transform.position = posPauseT;
		resetT.GetComponent<GUITexture> ().transform.position = posResetT;
		radarT.GetComponent<GUITexture> ().transform.position = posRadarT;
		highoff.GetComponent<GUITexture> ().transform.position = posHighOff;
		leftdown.GetComponent<GUITexture> ().transform.position = posLeftDown;
		lowoff.GetComponent<GUITexture> ().transform.position = posLowOff;
		mediumoff.GetComponent<GUITexture> ().transform.position = posMediumOff;
		play.GetComponent<GUITexture> ().transform.position = posPlay;
		replay.GetComponent<GUITexture> ().transform.position = posReplay;
		rightdown.GetComponent<GUITexture> ().transform.position = posRightDown;
		// replay_off shares the medium button's spot; it is only enabled by endGame, when it can
		// be tapped to reload the level.
		replay_off.GetComponent<GUITexture> ().transform.position = posMediumOff;
		
		
	}
	
	void Update () {
		// Once past 300 seconds since the level loaded, endGame runs again on every frame, keeping
		// the game stopped.
		if(Time.timeSinceLevelLoad > 300)	{
			endGame();

		}
		// Fourteen seconds before the limit, at 286, the end sound plays once.
		if(Time.timeSinceLevelLoad > 286 && !countdownToggle)	{
			GetComponent<AudioSource>().PlayOneShot(endSound);
			countdownToggle = true;
		}
		// An empty Ladunek means nothing is left, which also ends the game.
		if(Ladunek.transform.GetChildCount()== 0)	{
					endGame();
				}
		
		// Only the first touch, in the frame it begins, is handled.
		if (Input.touches.Length > 0)
        {
        if (Input.touches[0].phase == TouchPhase.Began)
        
		{
		
			if (!toggleMenu) {
				//localizer
				Ray ray  = Camera.main.ScreenPointToRay(Input.touches[0].position);
				RaycastHit hit;
				// A hit on the object named "ColliderBottom" spawns markers and plays the sonar
				// sound; a hit on "AMMO_FBX" passes that object to blowAmmo.
				if (Physics.Raycast(ray, out hit)) {
					if(hit.collider.name == "ColliderBottom")
					{
						Localize();
						GetComponent<AudioSource>().PlayOneShot(sonarSound);
					}
					
					//amunicja
					else if(hit.collider.name == "AMMO_FBX")
					{
						packagepicker_epkaT.blowAmmo(hit.collider.gameObject);
					}
					
					
				}
				
				
				
				// The button in gUpR puts the car back at the position it had when Start ran.
				if((gUpR.HitTest(Input.touches[0].position)))
				{
					gCar.transform.position = defaultPosition;
					
				}
				
				// The touch is tested against pause, not pauseT; pauseT, resetT and radarT are
				// only shown while the menu is up.
				if((pause.HitTest(Input.touches[0].position)))
				{
					((MonoBehaviour)Camera.main.GetComponent("GrayscaleEffect")).enabled = true;
					highoff.enabled = true;
					leftdown.enabled = true;
					lowoff.enabled = true;
					mediumoff.enabled = true;
					play.enabled = true;
					replay.enabled = true;
				    rightdown.enabled = true;
					ScoreText.enabled = false;
					resetT.enabled = true;
					pauseT.enabled = true;
					radarT.enabled = true;
					Time.timeScale = 0;		
					
					// The menu block below runs in this same frame, so the same touch is then also
					// tested against the menu buttons.
					toggleMenu = true;
				}
				
				
			}
				
			if (toggleMenu) { //tryb menu
				
				
			// Resuming hides every menu element, removes the grayscale effect and sets time scale
			// back to 1.
			if((play.HitTest(Input.touches[0].position)))
				{
					((MonoBehaviour)Camera.main.GetComponent("GrayscaleEffect")).enabled = false;
					highoff.enabled = false;
					leftdown.enabled = false;
					lowoff.enabled = false;
					mediumoff.enabled = false;
					play.enabled = false;
					replay.enabled = false;
				    rightdown.enabled = false;
					replay_off.enabled = false;
					lowoff.enabled = false;
					mediumoff.enabled = false;
					highoff.enabled = false;
					Time.timeScale = 1;		
					toggleMenu = false;
					countdownToggle = false;
					resetT.enabled = false;
					pauseT.enabled = false;
					radarT.enabled = false;
					ScoreText.enabled = false;
				}
			
				// Unlike replay_off, replay is tested without checking whether it is enabled.
				if((replay.HitTest(Input.touches[0].position)))
				{
					Application.LoadLevel(Application.loadedLevel);
				}
			
				if((replay_off.HitTest(Input.touches[0].position)) && replay_off.enabled == true)
				{
					Application.LoadLevel(Application.loadedLevel);
				}
				
				// Each quality button is tested only while enabled, so taps on a hidden button do
				// nothing.
				if(lowoff.HitTest(Input.touches[0].position) && lowoff.enabled == true)
				{
					low();
				}
				if(mediumoff.HitTest(Input.touches[0].position) && mediumoff.enabled == true)
				{
					medium();
					
				}
				if(highoff.HitTest(Input.touches[0].position) && highoff.enabled == true)
				{
					high();
				}
				
				//end if toggle menu
				}
			} 
			}
		
		}
		
		/// <summary>
		/// Each quality level shows the "2" texture on its own button and the "1" texture on the
		/// other two, so the active choice stands out.
		/// </summary>
		void low() {
					lowoff.texture = low2;
					mediumoff.texture = medium1;
					highoff.texture = high1;
					fire.SetActive(false);
					// A higher pixel error lets the terrain be drawn with less detail: 6 here, 3
					// for medium, 1 for high.
					Terrain.activeTerrain.heightmapPixelError = 6;
					QualitySettings.currentLevel = QualityLevel.Fastest;
					((MonoBehaviour)Camera.main.GetComponent("ColorCorrectionCurves")).enabled = false;
			}
		
		void medium() {
					lowoff.texture = low1;
					mediumoff.texture = medium2;
					highoff.texture = high1;
					fire.SetActive(false);
					Terrain.activeTerrain.heightmapPixelError = 3;
					QualitySettings.currentLevel = QualityLevel.Good;
					((MonoBehaviour)Camera.main.GetComponent("ColorCorrectionCurves")).enabled = false;
			}
		
		void high() {
					lowoff.texture = low1;
					mediumoff.texture = medium1;
					highoff.texture = high2;
					// Only high turns on the fire object and the ColorCorrectionCurves effect.
					fire.SetActive(true);
					Terrain.activeTerrain.heightmapPixelError = 1;
					QualitySettings.currentLevel = QualityLevel.Beautiful;
					((MonoBehaviour)Camera.main.GetComponent("ColorCorrectionCurves")).enabled = true;
			}
			
		/// <summary>
		/// Freezes time, sets the menu flag and shows the score, but does not turn on the play or
		/// quality buttons, so only replay_off and any still-visible buttons can be used.
		/// </summary>
		void endGame() {
			((MonoBehaviour)Camera.main.GetComponent("GrayscaleEffect")).enabled = true;
			replay_off.enabled = true;
			ScoreText.enabled = true;
			// The score is stored in the Score object's name and parsed as an integer.
			ScoreText.text = "Score : " + Score.name;
			// A missing "HighScore" reads as 0; for example a stored 40 and a score of "55" saves
			// 55, and a lower score leaves it alone.
			if(int.Parse(Score.name) > PlayerPrefs.GetInt("HighScore")){
				PlayerPrefs.SetInt("HighScore", int.Parse(Score.name));
				PlayerPrefs.Save();
			}
			
			toggleMenu = true;
		Time.timeScale = 0;
	}
	
	void Localize() {
		// Calls scoreMin with -1 before any markers are placed.
		packagepicker_epkaT.scoreMin(-1);
				foreach (Transform Amunicja in Ladunek.transform)
					{
											// One localizer clone is made at the position of each
											// direct child of Ladunek, then activated.
											localizerInstance = Instantiate(localizer, Amunicja.gameObject.transform.position, Quaternion.identity);
											localizerInstance.transform.position = Amunicja.gameObject.transform.position;
											localizerInstance.gameObject.SetActive(true);
					  }
					  
					 // The nearest target is looked up again after every localize.
					 closestTarget = FindClosestEnemy();
					 
   }
   
   
   /// <summary>
   /// Returns the "Targets"-tagged object closest to CarExterior, or null when none are tagged.
   /// </summary>
   public GameObject FindClosestEnemy() {

        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("Targets");
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 carPosition = CarExterior.transform.position;
		
        foreach (GameObject go in gos) {
            Vector3 diff = go.transform.position - carPosition;
            // Squared distances keep the same order as real distances, so no square root is
            // needed; for example offsets (3,4,0) and (6,0,0) give 25 and 36, so the first wins.
            float curDistance = diff.sqrMagnitude;
            // The strict comparison keeps the first object found when two are equally far.
            if (curDistance < distance) {
                closest = go;
                distance = curDistance;

            }
        }
		
        return closest;
    }
}
