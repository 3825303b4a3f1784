/*
 * Holds a bundle name and its bytes as a serializable ScriptableObject asset.
 */
using UnityEngine;

// 保存AssetBundle的二进制数据和名称
[System.Serializable]
public class BundleWrapper : ScriptableObject
{
    public string wrapName;
    public byte[] wrapBytes;
}
