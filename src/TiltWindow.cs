/*
 * Tilts the object toward the mouse: the cursor's offset from screen centre, clamped to -1..1 per
 * axis, scales range into degrees applied on top of the starting rotation.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour
	{
	public Vector2 range = new Vector2(5f, 3f);

	private Transform mTrans;
	private Quaternion mStart;
	private Vector2 mRot = Vector2.zero;

	void Start ()
		{
		mTrans = transform;
		mStart = mTrans.localRotation;
		}

	void Update ()
		{
		Vector3 mp = Input.mousePosition;

		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;
		float x = Mathf.Clamp((mp.x - halfWidth) / halfWidth, -1f, 1f);
		float y = Mathf.Clamp((mp.y - halfHeight) / halfHeight, -1f, 1f);
		// Eases toward the target each frame instead of snapping.
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);

		// Vertical offset pitches and horizontal offset yaws, e.g. cursor at right edge approaches
		// 5 degrees.
		mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
		}
	}
