/*
 * Texture manager built on ResourceManager that keeps the base init settings except maxZeroRefCnt,
 * which it sets to 1.
 */
using UnityEngine;

namespace ManyMgrs
{
    public class TextureManager : ResourceManager<Texture, TextureManager>
    {
        protected override void OnInitManager(out ResManagerInitDesc desc)
        {
            base.OnInitManager(out desc);
            desc.maxZeroRefCnt = 1;
        }
    }
}
