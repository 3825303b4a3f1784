/*
 * Splits a function link into a function id and an optional parameter, then passes both to
 * AutoPath.CBOpenFunc.
 */
using System;
using UnityEngine;



public struct OpenFuncInfo
{
    public int funcId;
    public string param;
}


public class OpenFuncLink
{

    /// <summary>
    /// 跳转打开功能界面
    /// </summary>
    /// <param name="link">'functionId,param'</param>
    /// <returns></returns>
    public static OpenFuncInfo ParseLink(string link)
    {
        string[] ss = link.Split(',');
        OpenFuncInfo info = new OpenFuncInfo();
        info.funcId = System.Convert.ToInt32(ss[0]);
        // Only the second field is kept: "5" gives param null, and "5,a,b" gives param "a".
        if(ss.Length >= 2)
            info.param = ss[1];
        return info;
    }

    /// <summary>
    /// 跳转打开功能界面
    /// </summary>
    /// <param name="link">'functionId,param'</param>
    /// <returns></returns>
    public static void OnClick(string link)
    {
        OpenFuncInfo info = ParseLink(link);
        AutoPath.CBOpenFunc(info.funcId, info.param);
    }
}
