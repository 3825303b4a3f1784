using UnityEngine;

/// <summary>
/// All follows the two real sources, so code that tests for All should handle both.
/// </summary>
public enum ObjAmbig
{
    None,
    U3dObj, // 客户端生成物件
    NetObj, // 服务器产生物件
    All,
}
