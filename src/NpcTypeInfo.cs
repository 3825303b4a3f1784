/*
 * Plain data holders for NPC relation text, name colours and per-type display resources with
 * scale, camera placement and name offset. They carry no behaviour.
 */
using UnityEngine;
public class NpcRelationInfo
{
    public int mNameId;
    public string mDes;
}
public class NpcNameColor
{
    public string mNormalColor;
    public string mFightColor;
}
public class NpcTypeInfo
{
    public string resName;//资源
    public string sfx;//音效
    public string skill;//技能
    public string vfx;//特效
    public float scaleX;
    public float scaleY;
    public float scaleZ;
    public Vector3 camPos;
    public Vector3 camRot;
    public float camField;
    public Vector3 npcNameOffest;//NPC名字偏移量
}
