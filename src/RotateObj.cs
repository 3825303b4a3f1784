/*
 * Turns mTarget around its parent's Y axis by -0.5 degrees per unit of horizontal drag, times
 * mSpeed.
 */
using UnityEngine;

public class RotateObj : MonoBehaviour {
	public Transform mTarget;
	public float mSpeed = 1;

	public bool CanClick;
	public int param;
	
	void OnDrag(Vector2 delta)
	{
		if(null != mTarget)
		{
			mTarget.localRotation = (Quaternion.Euler(0f,-0.5f*delta.x*mSpeed,0f) * mTarget.localRotation ); 
		}
	}
	void OnClick(){

    }
}
