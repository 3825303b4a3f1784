/*
 * Holds the state of one slot in a dynamic sprite area: its fixed start coordinates, fill and use
 * flags, a use count, and sprite data whose name Releasse clears for reuse.
 */
using UnityEngine;
using ManyMgrs;

public class DynSpriteInfo
{
    public bool mFilled;
    public bool mUsed;
    public int mStartX;
    public int mStartY;

    public UISpriteData mAtlasSprite;
    public Texture2D mTex;
    public int mUseCount;
    public DynSpriteInfo(int startX, int startY)
    {
        mUsed = false;
        mFilled = false;

        mStartX = startX;
        mStartY = startY;
        mAtlasSprite = new UISpriteData();
        mUseCount = 0;
    }

    public void Releasse()
    {
        mFilled = false;
        mUsed = false;
        mAtlasSprite.name = string.Empty;
        mUseCount = 0;
    }
}
