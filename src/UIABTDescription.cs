/*
 * Shows one ability title's point bonus, basic attributes and title art, cross-fading when the
 * title changes. A new title fades the panel out with tween group 0. OnAnimationOver then rebuilds
 * the content and fades back in with group 1, so the content switches while invisible. When the
 * component is inactive, the content is rebuilt at once at full alpha.
 */
using UnityEngine;

public class UIABTDescription : MonoBehaviour
{
    public GameObject nonDataShow;
    public GameObject hasDataShow;

    public UILabel mAddPointLabel;
    public UILabel mDescTitle;
    public UISprite mDescTitleBg;
    public GameObject mProItemTemp;
    public UIGrid mProItemGrid;
    public TweenAlpha alpha;

    AbilityTitle _mCurABData;
    ItemObjectPool<UIMainGeneralItem> _mItemPool;

    

    public void UpdateShow(AbilityTitle data)
    {
        // Passing the same object again skips the rebuild. Passing null keeps the old content and
        // only switches the nonDataShow and hasDataShow objects.
        if (data != null && _mCurABData != data)
        {
            if (_mItemPool == null)
            {
                _mItemPool = new ItemObjectPool<UIMainGeneralItem>(mProItemTemp, mProItemGrid.transform, 0);
            }            
            
            // The title is stored before the fade so that the rebuild after it reads the new
            // title.
            _mCurABData = data;
            if (isActiveAndEnabled)
            {
                alpha.tweenGroup = 0;
                alpha.ResetToBeginning();
                alpha.from = 1;
                alpha.to = 0;
                alpha.Play(true);
            }
            else
            {
                ReallyUpdateShow();
                alpha.value = 1;
            }
        }

        if (nonDataShow)
        {
            nonDataShow.SetActive(data == null);
        }
        if (hasDataShow)
        {
            hasDataShow.SetActive(data != null);
        }
    }

    public void OnAnimationOver(UITweener tweener)
    {
        // Only the end of the fade-out acts here. The fade-in finishing with group 1 is ignored,
        // so the tween does not loop.
        if (tweener.tweenGroup == 0)
        {            
            ReallyUpdateShow();

            alpha.ResetToBeginning();
            alpha.from = 0;
            alpha.to = 1;
            alpha.tweenGroup = 1;
            alpha.Play(true);
        }
    }

    

    private void ReallyUpdateShow()
    {
        _mItemPool.ReleaseAll();
        // The bonus is inserted into the localized format as "：+N"; for example, 5 gives "：+5".
        mAddPointLabel.text = string.Format(StringsMgr.GetString("C_STR_ABT_POINT"), string.Format("：+{0}", _mCurABData.addPoint));

        foreach (MagicAttrib ma in _mCurABData.basicProData)
        {              
            UIMainGeneralItem descItem = _mItemPool.Get(false);
            descItem.mDes.text = UIHelper.GetMagicDesc(ma, false);
            descItem.gameObject.SetActive(true);
        }
        
        UIHelper.SetABTitle(mDescTitleBg, _mCurABData);
        mProItemGrid.repositionNow = true;
    }
}
