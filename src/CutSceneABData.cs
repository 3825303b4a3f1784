/*
 * Record that groups an asset bundle name, a resource name and a GameObject together.
 */
using UnityEngine;

/// <summary>
/// 过场动画临时记录AB包数据结构
/// </summary>
public class CutSceneABData
{
    public string abName;
    public string resName;
    public GameObject obj;

    public CutSceneABData(string abn, string res, GameObject go)
    {
        this.abName = abn;
        this.resName = res;
        this.obj = go;
    }
}
