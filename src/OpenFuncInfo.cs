using UnityEngine;

/// <summary>
/// Pairs a function id with the map and position of the NPC that opens it.
/// </summary>
public struct OpenFuncInfo
{
    public int funcId;   // 功能ID
    public string param; // 功能参数
    public string varMap;//npc所在地图
    public int posX;     //npc坐标
    public int posY;     //npc坐标
}
