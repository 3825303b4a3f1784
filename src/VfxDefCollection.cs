/*
 * A ScriptableObject asset holding a named set of VFX definitions, which it indexes by vfxName
 * when asked.
 */
using System.Collections.Generic;
using UnityEngine;

public class VfxDefCollection : ScriptableObject
{
    public string defCollectionName;
    public VfxDefine[] allDefines;

    public Dictionary<string, VfxDefine> GetDefineDict()
    {
        var dic = new Dictionary<string, VfxDefine>();
        for (int i = 0; i != allDefines.Length; ++i)
        {
            if (dic.ContainsKey(allDefines[i].vfxName))
                Debug.LogWarning(string.Format("Reuse key {0} in define collection {1}", allDefines[i].vfxName, defCollectionName));
            // For a repeated name the warning is logged and the later define wins.
            dic[allDefines[i].vfxName] = allDefines[i];
        }
        return dic;
    }

}
