/*
 * Provides wing and mask attachment points for a player skeleton. Awake creates empty child
 * objects at zero offset under the assigned bind bones. The getters report the world position and
 * rotation of those objects. When an object does not exist, they fall back to identity rotation
 * and a point 1000 units below the origin.
 */
using UnityEngine;

public class PlayerSpecialBones : MonoBehaviour
{
	public GameObject bindWingBone;
	public GameObject bindMaskBone;

    private GameObject wing;
    private GameObject mask;
    private Quaternion q;

    public Transform GetBindWingBone()
	{
		if(bindWingBone == null)
		{
			return null;
		}
		return bindWingBone.transform;
	}

	public Transform GetBindMaskBone()
	{
		// Uses Unity's object truth test, which is also false for a destroyed object.
		if(!bindMaskBone)
		{
			return null;
		}
		return bindMaskBone.transform;
	}

    public Quaternion GetWingRotation()
    {
        if( wing != null )
        {
            return wing.transform.rotation;
        }

        return Quaternion.identity;
    }

    public Vector3 GetWingPosition()
    {
        if( wing != null )
        {
            return wing.transform.position;
        }

        return new Vector3( 0, -1000, 0 );
    }

    public Quaternion GetMaskRotation()
    {
        if (mask != null)
        {
            return mask.transform.rotation;
        }

        return Quaternion.identity;
    }

    public Vector3 GetMaskPosition()
    {
        if (mask != null)
        {
            return mask.transform.position;
        }

        return new Vector3(0, -1000, 0);
    }

    void Awake()
    {
        // Both helpers are created only when a wing bone is assigned. The mask helper also needs
        // bindMaskBone to be assigned at that point.
        if( bindWingBone != null )
        {
            wing = new GameObject( "wing" );
            wing.transform.parent = bindWingBone.transform;
            wing.transform.localPosition = Vector3.zero;
            wing.transform.localRotation = Quaternion.identity;

            mask = new GameObject("mask");
            mask.transform.parent = bindMaskBone.transform;
            mask.transform.localPosition = Vector3.zero;
            mask.transform.localRotation = Quaternion.identity;		
        }
    }
}
