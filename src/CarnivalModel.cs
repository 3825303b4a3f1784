/*
 * Plain data for one model config row: the abName and resName asset names, camera position,
 * rotation and field of view, and a description, filled by CarnivalSetting.LoadModelConfig and
 * shown by the carnival window.
 */
using UnityEngine;

public class CarnivalModel
{
    public int id;
    public string abName;
    public string resName;
    public Vector3 cameraPos;
    public Vector3 cameraRotation;
    public float fieldOfView;
    public string description;
}
