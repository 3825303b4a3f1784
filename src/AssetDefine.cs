/*
 * Static paths, names and numbers used to locate bundled assets and the manifest.
 */
using UnityEngine;

public static class AssetDefine
{
    public static string StreamingAssets 
    {
        get
        {
            string _relativePath = "";
            // In the Windows or macOS editor the URL points at the project's StreamingAssets
            // folder; on every other platform it uses the jar:file form, which addresses the
            // assets folder inside an Android package.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                _relativePath = "file://" + Application.dataPath + "/StreamingAssets/";
            else
                    _relativePath = "jar:file://" + Application.dataPath + "!/assets/";
            return _relativePath;
        }
    }
    
    public static string ManifestPath
    {
        get
        {
            return HttpDownLoad.GetABPath("StreamingAssets");
        }
    }
    
    public static string ManifestName { get { return "AssetBundleManifest"; } }

    public static int Version { get { return 2; } }

    public static string ResourceControllerPath
    {
        get
        {
            return "Controllers/";
        }
    }
}
