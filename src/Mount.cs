/*
 * Mount data: client speed, rider bind bone names and the owner rider's bone index, 0.
 */
using UnityEngine;


public class Mount : MonoBehaviour {
    public const int ownerRiderBoneIdx = 0;
    public float clientSpeed;
    public string[] bindBoneNames;
}
