/*
 * Answers family questions for the local player and forwards other lookups to functions in the Lua
 * "Family" table. Membership and position are read straight from FamilyManager.Instance. Position
 * descriptions, right checks and invalid-right text all go through CallFamilyTabFunc, which passes
 * enum values to Lua as plain ints.
 */
using UnityEngine;
using FendeDex;
/// <summary>
/// 属于家族模块的辅助功能
/// </summary>
public static class FamilyHelper 
{


    /// <summary>
    /// 角色是否有家族
    /// </summary>
    /// <returns></returns>
    public static bool HaveFamily()
    {
        // A member id of 0 means the player belongs to no family.
        return FendeDex.FamilyManager.Instance.FamilyMemberId != 0;
    }

    public static T CallFamilyTabFunc<T>(string functionName, params object[] args)
    {
        // The Lua result is cast to T, so the named Lua function must return a value of that type.
        return (T)(LuaScriptMgr.Instance.CallTableFunction<T>("Family", functionName, args));
    }
    public static string GetFamilyPostionDesc(FendeDex.FamilyPosition position)
    {
        return CallFamilyTabFunc<string>("GetFigureDesc", (int)position);
    }

    /// <summary>
    /// 检查玩家是否有某项家族权限
    /// </summary>
    /// <param name="m"></param>
    /// <param name="targetRight"></param>
    /// <returns></returns>
    public static bool CheckMemberRight(FendeDex.FamilyMember m, int targetRight)
    {
        // A null member, such as a player without a family, yields false for any right without
        // calling Lua.
        if (m != null)
        {
            return CallFamilyTabFunc<bool>("ChecfendeDexMemberRight", (int)m.Position, targetRight);
        }
        return false;
    }
    /// <summary>
    /// 检查自己是否有某项家族权限
    /// </summary>
    /// <param name="targetRight"></param>
    /// <returns></returns>
    public static bool CheckSelfMemberRight(int targetRight)
    {
        return CheckMemberRight(FendeDex.FamilyManager.Instance.SelfMember, targetRight);
    }
    /// <summary>
    /// 检查自己的职位
    /// </summary>
    /// <param name="targetPosition"></param>
    /// <returns></returns>
    public static bool CheckSelfPosition(FendeDex.FamilyPosition targetPosition)
    {
        // Compares against the cached position of the local player only.
        return FendeDex.FamilyManager.Instance.SelfPosition == targetPosition;
    }

    public static string GetInvalidRightDesc(FendeDex.FamilyRights right)
    {
        return CallFamilyTabFunc<string>("GetInvalidRightDesc", (int)right);
    }
}
