/*
 * Loads a texture named by ResourceName from the NPC icon path when the component starts and puts
 * it on the linked UITexture once the load callback runs. When the component is destroyed, the
 * texture is detached and handed back to the manager.
 */
using UnityEngine;
using ManyMgrs;

/// <summary>
/// 自动加载贴图资源
/// </summary>
public class AutoLoadTexRes : MonoBehaviour
{
    public string ResourceName = "";
    public UITexture texture;

    void Start()
    {
        if (!string.IsNullOrEmpty(ResourceName))
        {
            ResourceManager<Texture, TextureManager>.GetInstance().Load(Global.GetNpcIconPath(ResourceName), ResourceName, OnLoadDone, this);
        }
    }

    void OnDestroy()
    {
        if (texture.mainTexture != null)
        {
            Texture tempTex = texture.mainTexture;
            texture.mainTexture = null;

            if (ResourceManager<Texture, TextureManager>.GetInstance() != null)
            {
                // The path and name are rebuilt from the texture's own name, so this release
                // matches the load only while that name equals ResourceName.
                ResourceManager<Texture, TextureManager>.GetInstance().Release(Global.GetNpcIconPath(tempTex.name), tempTex.name, tempTex);
            }
        }
    }

    static void OnLoadDone(Object rObj, string abName, string resName, object arg)
    {
        Texture tex = rObj as Texture;
        AutoLoadTexRes comp = arg as AutoLoadTexRes;
        // Unity's overloaded null check also treats a destroyed component as null, so a load that
        // finishes after destruction is released here instead of being attached.
        if (comp != null && tex != null)
        {
            comp.texture.mainTexture = tex;
        }
        else
        {
            ResourceManager<Texture, TextureManager>.GetInstance().Release(abName, resName, tex);
        }
    }
}
