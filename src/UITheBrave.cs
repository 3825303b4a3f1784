/*
 * Turns a four-entry Lua table into a TheBraveTxt and broadcasts it on Key_TheBraveTxt, where
 * UItianbofu listens.
 */
using System;
using UnityEngine;
using LuaInterface;

public class UITheBrave 
{
    public static void TheBrave(System.Object dataList)
    {
        // A null argument gives a null table and no broadcast; the cast throws if the object is
        // not a LuaTable.
        LuaTable table = (LuaTable)dataList;

        TheBraveTxt obj = new TheBraveTxt();

        if (table != null && table.Count >= 0)
        {
            // Lua tables are 1-based, so keys 1 to 4 hold the two boss values, the kill value and
            // the score, in that order.
            string Rosefinch = table[1].ToString(); //get value from lua
            string Qinglong = table[2].ToString();
            string Kill = table[3].ToString();
            string Integral = table[4].ToString();

            obj.Rosefinch = Rosefinch;
            obj.Qinglong = Qinglong;
            obj.Kill = Kill;
            obj.Integral = Integral;

            Messenger<TheBraveTxt>.Broadcast("Key_TheBraveTxt", obj);
        }


    }
}
public class TheBraveTxt
{
    public string Rosefinch;
    public string Qinglong;
    public string Kill;
    public string Integral;
}
