/*
 * Plays a looping particle effect that follows one tracked finger across the UI. Update tracks a
 * single finger id: while none is tracked, the next touch it reads becomes the tracked one. That
 * finger's Began phase starts the loop, and its Ended or Canceled phase stops it and frees the id.
 * Every frame the effect is moved to the finger's screen position, converted through the UI camera
 * into this object's local space.
 */
using UnityEngine;

public class TouchEffect : MonoBehaviour {
    public GameObject mEffect;

    private Camera mTouchCamera;
    private ParticleSystem mParticle;
    /// <summary>
    /// -1 means no finger is being tracked.
    /// </summary>
    int lastFingerID = -1;
    void Start ()
    {
        int touchLayer = UnityEngine.LayerMask.NameToLayer("UITop");
        mTouchCamera = GameInit.instance.mUICamera;
        if (mTouchCamera == null)
        {
            this.gameObject.SetActive(false);
        }
        // The particle system comes from mEffect's first child.
        mParticle = mEffect.transform.GetChild(0).GetComponent<ParticleSystem>();      
        UIBase.resetUIParticleSize(mParticle.transform, 1f);
        mParticle.Stop();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (  Input.touchCount >0)
        {
            int fingerCount = Input.touchCount;
            for (int i = 0; i < fingerCount; i++)
            {
                Touch iToch = Input.GetTouch(i);
                if (lastFingerID == -1)
                {
                    lastFingerID = iToch.fingerId;
                }

                if (iToch.fingerId == lastFingerID)
                {
                    if(iToch.phase == TouchPhase.Began)
                    {
                        if (!mEffect.activeSelf)
                        {
                            mEffect.SetActive(true);
                        }
                        mParticle.Play();
                        mParticle.loop = true;
                    }
                    else if (iToch.phase == TouchPhase.Ended || iToch.phase == TouchPhase.Canceled)
                    {
                        // Turning loop off lets the current cycle finish instead of cutting the
                        // particles off.
                        mParticle.loop = false;
                        lastFingerID = -1;
                    }
                    Vector3 pos = transform.worldToLocalMatrix.MultiplyPoint3x4(mTouchCamera.ScreenToWorldPoint((Vector3)iToch.position));
                    // z is forced to 0 so the effect stays on this object's plane.
                    pos.z = 0;
                    mEffect.transform.localPosition = pos;
                }
            }
        }
	}
}
