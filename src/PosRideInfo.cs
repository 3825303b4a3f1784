using UnityEngine;

/// <summary>
/// mFlyMode is an int, not an enum.
/// </summary>
public struct PosRideInfo
{
    public string desc;			// 谁知道这是什么东西
    public string varMap;		// 地图地址
    public int posX;		    // 坐标X
    public int posY;		    // 坐标Y
    public int mFlyMode;		// 飞行模式
}
