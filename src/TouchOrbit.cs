/*
 * Drives a menu scene where the object orbits the target around the world up axis every frame,
 * while public handlers cycle the car's body colour and weapon visibility. Both selections are
 * read from PlayerPrefs under carColor and carWeapon at start, and each change writes and saves
 * them back. GoToGame loads MainScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

// Attach this script as a parent of the camera to make it move in a circle around the target
// while keeping the camera's orientation to look at the target.

public class TouchOrbit : MonoBehaviour {
    public GameObject target;
    public float speed;
    public int score;

    public int highScore;
    private string highScoreKey = "HighScore";
    public GameObject scoreText;

    public GameObject carBody;
    public int colorKey;
    /// <summary>
    /// Palette indexed by colorKey; the cycling methods only reach indices 0 to 4.
    /// </summary>
    public Color[] currentColor = {new Color(0f, 1f, 0f, 1f), new Color(1f, 0f, 0f, 1f),
        new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 1f, 1f), new Color(1f, 1f, 0f, 1f), new Color(0f, 0f, 0f, 1f) };

    /// <summary>
    /// 0 hides both weapon renderers, 1 shows them.
    /// </summary>
    public int weaponKey;
    public GameObject weapon01;
    public GameObject weapon01A;

    void Start() {

        // Looks up the child named Wynik and shows the stored high score, defaulting to 0.
        scoreText.transform.Find("Wynik").GetComponent<Text>().text = "Your best score : " + PlayerPrefs.GetInt(highScoreKey, 0);

        colorKey = PlayerPrefs.GetInt("carColor", 0);
        weaponKey = PlayerPrefs.GetInt("carWeapon", 0);

    }

    void Update() {
        OrbitAround();
    }

    void OrbitAround() {

        // The angle is speed times frame time, so speed is degrees per second regardless of frame
        // rate.
        transform.RotateAround(target.transform.position, Vector3.up, speed * Time.deltaTime);

    }

    public void GoToGame() {
        SceneManager.LoadScene("MainScene");
    }

    public void ChangeColor() {
        // Wraps forward, so pressing at 4 returns to 0.
        colorKey++;
        if (colorKey>4) {
            colorKey = 0;
        }

        // Recolours the first material slot; because it is the shared material, every renderer
        // using it changes too.
        Material[] mats = carBody.GetComponent<Renderer>().sharedMaterials;

        mats[0].color = currentColor[colorKey];

        carBody.GetComponent<Renderer>().sharedMaterials = mats;

        // Saved immediately so Start can restore this selection next time.
        PlayerPrefs.SetInt("carColor", colorKey);
        PlayerPrefs.Save();

    }

    public void ChangeColorBack() {
        // Wraps backward, so pressing at 0 goes to 4.
        colorKey--;
        if (colorKey < 0)
        {
            colorKey = 4;
        }
        Material[] mats = carBody.GetComponent<Renderer>().sharedMaterials;

        mats[0].color = currentColor[colorKey];

        carBody.GetComponent<Renderer>().sharedMaterials = mats;

        PlayerPrefs.SetInt("carColor", colorKey);
        PlayerPrefs.Save();
    }

    public void ChangeWeapon() {
        // After the increment, any value above 1 wraps to 0 and hides the weapon, so presses from
        // 0 alternate shown and hidden.
        weaponKey++;
        if (weaponKey == 0) {
            weapon01.GetComponent<Renderer>().enabled = false;
            weapon01A.GetComponent<Renderer>().enabled = false;
        } else if (weaponKey == 1) {
            weapon01.GetComponent<Renderer>().enabled = true;
            weapon01A.GetComponent<Renderer>().enabled = true;
        } else if (weaponKey > 1) {
            weaponKey = 0;
            weapon01.GetComponent<Renderer>().enabled = false;
            weapon01A.GetComponent<Renderer>().enabled = false;
        }
        PlayerPrefs.SetInt("carWeapon", weaponKey);
        PlayerPrefs.Save();
    }

    public void ChangeWeaponBack() {
        // Below 0 wraps to 1 and shows the weapon, mirroring ChangeWeapon.
        weaponKey--;
        if (weaponKey == 0) {
            weapon01.GetComponent<Renderer>().enabled = false;
            weapon01A.GetComponent<Renderer>().enabled = false;
        }
        else if (weaponKey == 1) {
            weapon01.GetComponent<Renderer>().enabled = true;
            weapon01A.GetComponent<Renderer>().enabled = true;
        }
        else if (weaponKey < 0) {
            weaponKey = 1;
            weapon01.GetComponent<Renderer>().enabled = true;
            weapon01A.GetComponent<Renderer>().enabled = true;
        }
        PlayerPrefs.SetInt("carWeapon", weaponKey);
        PlayerPrefs.Save();
    }
    
    
}
