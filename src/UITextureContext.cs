/*
 * Carries one asynchronous texture load from the texture manager into a UITexture. OnLoaded
 * receives this context as its custom data. It either shows the texture and invokes cb, or hands
 * the texture back to the manager when the context is missing or Release was already requested.
 */
using UnityEngine;

public class UITextureContext
{
    public UITexture uitex;
    public Texture tex { get; private set; }
    private System.Action cb;

    private bool reqRelease = false;
    private bool released = false;

    private string abName;
    private string resName;

    private bool m_isResetSize;

    public UITextureContext(string abName, string resName, UITexture uitex, System.Action cb = null,bool _isResetSize = false)
    {
        this.abName = abName;
        this.resName = resName;
        this.uitex = uitex;
        this.cb = cb;
        this.m_isResetSize = _isResetSize;
    }

    public void Release()
    {
        // Set first so that a texture arriving after this call is released in OnLoaded instead of
        // shown. The released flag keeps the texture from being returned twice.
        reqRelease = true;
        if (released) return;
        if (tex)
        {
            released = true;
            var TM = ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance();
            if (TM)
                TM.Release(abName, resName, tex);
            tex = null;
        }
    }

    public static void OnLoaded(UnityEngine.Object rObj, string abName, string resName, object custom)
    {
        Texture tex = rObj as Texture;
        UITextureContext context = custom as UITextureContext;
        if (context == null)
        {
            if (tex)
                ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance().Release(abName, resName, tex);
            return;
        }
        if (!tex)
        {
            // A failed load counts as released, so a later Release does nothing, and cb still
            // runs.
            context.released = true;
            if (context.cb != null) context.cb();
            return;
        }
        context.tex = tex;
        // On this path cb is not invoked.
        if (context.reqRelease)
        {
            context.Release();
            return;
        }
        if (context.uitex)
        {
            context.uitex.mainTexture = tex;
            context.uitex.gameObject.SetActive(true);
            context.uitex.MarkAsChanged();
            if(context.m_isResetSize)context.uitex.MakePixelPerfect();
        }
        if (context.cb != null) context.cb();
    }
}
