/*
 * Base tip panel for one item. Init stores the item, draws its icon and a half-transparent quality
 * background, then runs the overridable SetContentLayout, AdjustContentPos and SetBtnLayout in
 * that order. The first button entry goes on the right button. With more than two entries, the
 * left button becomes a More toggle that opens the extra-button view through AdjustView. Other
 * clicks are resolved from the clicked object's name and passed to UIManager.mTips.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 道具tips基类
/// </summary>
public class UIPropTipsBase : MonoBehaviour 
{
    public UIPropItem mPropIcon;
    public UISprite mQualityBg;
    public UIButton mRightBtn;
    public UIButton mLeftBtn;
    public UIGrid mBtnGrid;
    public int mInterval = 6;

	public Item CurItem { get; protected set; }

	protected List<UITips.UITipsBtnInfo> mBtnList;

	//List<UITips.UITipsBtnInfo> btnList 按钮列表
	public virtual void Init( Item item, List<UITips.UITipsBtnInfo> list, params object[] data )
	{
		// CurItem must be set before the icon is initialized, because GetOption reads
		// CurItem.IsValuable.
		CurItem = item;
		mPropIcon.gameObject.SetActive (true);
		mPropIcon.Init(item, 0, GetOption());

        Color c = GetColorOfQuality(item.info.mPropQuality);
        c.a = 0.5f;
        mQualityBg.color = c;
        mBtnList = list;

        SetContentLayout();
        AdjustContentPos();
        SetBtnLayout();
    }

	public virtual void CloseBtn()
	{
	}

	protected virtual uint GetOption()
    {
        uint option = (uint)(UIPropItem.ITEM_SHOW_STATE.NAME | UIPropItem.ITEM_SHOW_STATE.ONCLICKJUSTSHOW);
        if (CurItem.IsValuable)
            option |= (uint)UIPropItem.ITEM_SHOW_STATE.IS_VALUEABLE;

        return option;
    }

	/// <summary>
	/// 设置内容显示
	/// </summary>
	protected virtual void SetContentLayout()
    {
		//一般是更新内容部分，比较特殊的如卡片、武器带升级属性显示等
    }

	/// <summary>
	/// 调整内容位置，如有些属性只有几个字，可以靠右
	/// </summary>
	protected virtual void AdjustContentPos()
	{
	}

	protected Color GetColorOfQuality(PropQuality pq)
    {
        return ItemManager.GetQltColorRGB(pq);
	}

    protected virtual void SetBtnEnableInfo(UIButton btn, bool isEnabled)
    {
        // Duration is zeroed so the enabled or disabled color applies at once, then it is set back
        // to 0.2 for later transitions.
        btn.duration = 0;
        if (isEnabled)
            btn.defaultColor = Color.white;
        btn.isEnabled = isEnabled;
        btn.duration = 0.2f;
    }

    protected virtual void SetBtnLayout()
    {
        var btnList = mBtnList;
        if (btnList != null && btnList.Count > 0)
        {
            mRightBtn.gameObject.SetActive(true);
            mLeftBtn.gameObject.SetActive(btnList.Count > 1);

            SetBtnEnableInfo(mRightBtn, btnList[0].isEnabled);
            UIManager.mTips.SetBtnType(mRightBtn, btnList[0].btnType);
            // One entry centers the right button. Two entries put the second one on the left
            // button, 90 units left. Three or more turn the left button into More and leave
            // entries 1 onward for the grid filled through OnBtnCallBack.
            if (btnList.Count == 1)
            {
                mRightBtn.transform.localPosition = Vector3.zero;
            }
            else if (btnList.Count == 2)
            {
                mLeftBtn.transform.localPosition = 90 * Vector3.left;
                mRightBtn.transform.localPosition = 90 * Vector3.right;

                SetBtnEnableInfo(mLeftBtn, btnList[1].isEnabled);
                UIManager.mTips.SetBtnType(mLeftBtn, btnList[1].btnType);
                UIMainGeneralItem mainGeneral = mLeftBtn.GetComponent<UIMainGeneralItem>();
                mainGeneral.mDes.transform.localPosition = Vector3.up * 30;
                mainGeneral.mExtObj.SetActive(false);
            }
            else
            {
                mLeftBtn.transform.localPosition = 90 * Vector3.left;
                mRightBtn.transform.localPosition = 90 * Vector3.right;

                SetBtnEnableInfo(mLeftBtn, true);
                UIManager.mTips.SetBtnType(mLeftBtn, UITips.eBtnType.More);
                UIMainGeneralItem mainGeneral = mLeftBtn.GetComponent<UIMainGeneralItem>();
                mainGeneral.mDes.transform.localPosition = new Vector3(-9, 30, 0);
                mainGeneral.mExtObj.SetActive(true);
            }
        }
        else
        {
            if (mRightBtn)
                mRightBtn.gameObject.SetActive(false);
            if (mLeftBtn)
                mLeftBtn.gameObject.SetActive(false);
        }

       
    }

    public virtual void Close()
    {
        CurItem = null;
        // The icon is released only while the panel is still active, so a second Close only clears
        // CurItem.
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
			mPropIcon.Release();
		}
    }

    public void OnClickEvent(GameObject obj)
    {
        var evt = UIManager.mTips.ParseBtnEvent(obj.name);

        if (evt == UITips.eBtnType.More)
        {
            // More works as a toggle. With the grid open, SetBtnLayout runs again, and the card
            // tip's override hides the grid there; otherwise the coroutine opens the grid.
            if (mBtnGrid.gameObject.activeSelf)
            {
                SetBtnLayout();
                return;
            }

            StartCoroutine(AdjustView());
            return;
        }

        UIManager.mTips.DoBtnEvent(evt);
    }

    protected virtual IEnumerator AdjustView()
    {
        yield return null;
    }

    protected void OnBtnCallBack(UIButton btn, int index)
    {
        // Grid index 0 maps to list entry 1, because entry 0 belongs to the right button.
        UIManager.mTips.SetBtnType(btn, mBtnList[index + 1].btnType);

        SetBtnEnableInfo(btn, mBtnList[index + 1].isEnabled);
    }

    protected void SetLabelOffset(UILabel label, ref float y, float offset = 0)
    {
        label.transform.localPosition = Vector3.up * y;
        if (!string.IsNullOrEmpty(label.text))
        {
            // y moves down only for non-empty labels. With height 40, mInterval 6, spacingY 2 and
            // no offset, the next label lands 44 lower.
            y -= label.height + mInterval - label.spacingY + offset;
        }
    }
}
