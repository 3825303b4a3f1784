/*
 * Animates a pointing finger. The finger follows an object that orbits a centre point, and
 * SetState shows or hides the finger and mirrors it for either side.
 */
using UnityEngine;

public class UINewbieFigerGuide : MonoBehaviour
{
	public Transform mCenterObj;

	public Transform mRotateObj;

	public Transform mFiger;

	public float mRadius = 100f;

	public float mSpeed = 36f;

	public void SetState(bool active, bool flip)
	{
		if (base.gameObject.activeSelf != active)
		{
			base.gameObject.SetActive(active);
		}
		this.mFiger.localScale = new Vector3((!flip) ? 1 : -1, 1f, 1f);
		// A flip mirrors the finger on X and moves the whole object from x = -15 to x = 15.
		base.transform.localPosition = new Vector3((!flip) ? -15 : 15, 20f, 0f);
	}

	private void OnEnable()
	{
		this.mRotateObj.localPosition = Vector3.left * this.mRadius;
	}

	private void Update()
	{
		// The speed is in degrees per second around Z, so 36 makes one full turn in 10 s. Z is
		// zeroed before the position is copied to the finger.
		this.mRotateObj.RotateAround(this.mCenterObj.position, Vector3.forward, Time.deltaTime * this.mSpeed);
		Vector3 localPosition = this.mRotateObj.localPosition;
		localPosition.z = 0f;
		this.mFiger.localPosition = localPosition;
	}
}
