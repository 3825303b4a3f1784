/*
 * Plain data holder grouping an id, a count, two resource names and camera field of view, position
 * and rotation.
 */
using UnityEngine;

public class WrapItemShowData
{
    public int WrapTypeId;
    public int NeedCount;
    public string AbName;
    public string ResName;
    public float Fieldofview;
    public Vector3 CameraPosition;
    public Vector3 CameraRotation;
}
