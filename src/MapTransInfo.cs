using UnityEngine;

/// <summary>
/// One transfer link of the transmit table (MapManager.LoadTransmitData): a trap, flight or coach
/// point on one map and where it leads, with the effect shown at the point.
/// </summary>
public class MapTransInfo
{
    public string name;
    public float fHeight;
    public MapPos fromPos;
    public MapPos toPos;
    public int transIdx;        // 表中的序号，从1开始
    public string abName;       // 特效资源包
    public string resName;      // 特效资源名
    public Vector3 offsetPos;
    public Quaternion localRotation;
    public Vector3 localScale;
}
