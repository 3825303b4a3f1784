/*
 * Hides the target UITexture, then asks TextureManager to load the named texture, passing a new
 * UITextureContext along with UITextureContext.OnLoaded; the context is also returned.
 */
using UnityEngine;
using ManyMgrs;

public class UITextureLoader {

    public static UITextureContext Load(string abName, string resName, UITexture tex, System.Action cbLoaded = null,bool _isResetSize = false)
    {
        UITextureContext context = new UITextureContext(abName, resName, tex, cbLoaded, _isResetSize);
        tex.gameObject.SetActive(false);
        TextureManager.GetInstance().Load(abName, resName, UITextureContext.OnLoaded, context);
        return context;
    }
}
