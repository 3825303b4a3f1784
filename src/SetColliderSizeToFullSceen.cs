using UnityEngine;

/// <summary>
/// This class Set the boundbox size of the box collder to screen size
/// </summary>
public class SetColliderSizeToFullSceen : MonoBehaviour
{
    public BoxCollider[] colliders;

    void Start()
    {
        for (int i = 0; i < colliders.Length; i ++ )
        {
            // Adds two units on each axis so the collider covers the screen edge without a gap.
            int deltaValue = 2; //to fix iphone problem
            if (colliders[i] != null)
            {
                int width = ScreenInfo.Instance.GetUIFullScreenWidth() + deltaValue;
                int height = ScreenInfo.Instance.GetUIFullScreenHeight() + deltaValue;
                colliders[i].size = new Vector3(width, height, colliders[i].size.z);
            }
        }
    }
}
