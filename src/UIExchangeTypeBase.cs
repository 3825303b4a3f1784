/*
 * Entry in the exchange type tree. Selecting it swaps the background sprite and shows or hides the
 * select mark, but only for entries that have a mTypeParent.
 */
using UnityEngine;
using Mall;

public class UIExchangeTypeBase:MonoBehaviour
{
    public UIExchangeTypeBase mTypeParent;

    public UIButton mBg;
    public UILabel mDes;

    public UISprite mSelect;

    public virtual void Select(bool sel,bool useParent = false)
    {
        SetBtnInfo(sel);
    }

    public virtual void SetBtnInfo(bool sel)
    {
        if (null != mTypeParent)
        {
            UISprite sprite = mBg.GetComponent<UISprite>();
            int oldHeight = sprite.height;
            mSelect.alpha = sel ? 1f : 0f;
            mBg.normalSprite = sel?"ts_sbtn01":"ts_sbtn02";
            mBg.GetComponent<UISprite>().MakePixelPerfect();
            // After MakePixelPerfect, any change in height is split between the background and its
            // first child. For example, a height going from 40 to 50 gives a delta of 10: the
            // background moves up 5 and its child moves down 5 locally, so the child stays in
            // place on screen. Integer division rounds an odd delta such as 9 to 4.
            int deltaHeight = sprite.height - oldHeight;

            Vector3 pos = mBg.transform.localPosition;
            pos.y += deltaHeight / 2;
            mBg.transform.localPosition = pos;

            Transform tr = mBg.transform.GetChild(0);
            pos = tr.localPosition;
            pos.y -= deltaHeight / 2;
            tr.localPosition = pos;
        }
    }
}
