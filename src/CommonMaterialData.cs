/*
 * Plain value struct holding a reward's type, item and count for Lua.
 */
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;


[CustomLuaClass]
//通用材料   通用奖励  小弹窗
public struct CommonMaterialData
{
    public eRewardType materialType;
    public ItemIndex itemIndex;
    public int materialNum;
}
