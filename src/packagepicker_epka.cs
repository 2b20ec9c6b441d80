using UnityEngine;

/// <summary>
/// Keeps the score in the Score object's name, where levelMain.endGame reads it, and blows up the
/// ammo items that are tapped.
/// </summary>
public class packagepicker_epka : MonoBehaviour {
	public GameObject Score;

	// A negative number of points takes them away.
	public void scoreMin(int points) {
		Score.name = (int.Parse(Score.name) + points).ToString();
	}

	// Removing the item drops Ladunek's child count, so the game ends once none is left.
	public void blowAmmo(GameObject ammo) {
		Destroy(ammo);
		scoreMin(1);
	}
}
