/*
 * Sizes a UITexture so it covers the whole UI screen while keeping the design aspect ratio, with a
 * small overshoot so no edge shows.
 */
using UnityEngine;

namespace SceneLoadingPro
{
    //图片有一点点黑边, 实现一点点放大图片解决此问题
    public class AttachToUITexture : MonoBehaviour
    {
        public UITexture tex;

        void Start()
        {
            SetTexture();
        }

        public void SetTexture()
        {
            //每个方向，需< 图片大小 * 2
            int checkoffset = 2;
            // 等比缩放
            float fScale = 1f;
            float fScaleW = ScreenInfo.Instance.GetUIFullScreenWidth() / ScreenInfo.mDevelopWidth;
            float fScaleH = ScreenInfo.Instance.GetUIFullScreenHeight() / ScreenInfo.mDevelopHeight;
            // The larger of the two scales fills both dimensions, and the overflow is cropped.
            // Example: design 1280x720 on a 1280x1440 UI screen gives scales 1 and 2, so the scale
            // is 2 and the size is 2562x1442 after the offset.
            fScale = fScaleW > fScaleH ? fScaleW : fScaleH;
            // The offset adds 2 to each dimension, past the rounded-up scaled size.
            tex.width = Mathf.CeilToInt(fScale * ScreenInfo.mDevelopWidth) + checkoffset;
            tex.height = Mathf.CeilToInt(fScale * ScreenInfo.mDevelopHeight) + checkoffset;
        }
    }
}
