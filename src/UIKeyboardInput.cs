/*
 * Provides a numeric input with increase and decrease buttons and a popup keypad. SetVal sets the
 * range, the step, an optional upper cap and the initial value. Every change goes through
 * ValueChange, which clamps the value, enables or disables the buttons, updates the label and
 * fires OnValueChange. The keypad edits only the label text, and OnSure parses that text and
 * commits it.
 */
using UnityEngine;
using System;

public class UIKeyboardInput : MonoBehaviour
{
    public IIBShop.UIKeyboard mKeyBoard;
    public UILabel mLabel;
    /// <summary>
    ///几个按钮会执行相同的操作
    /// </summary>
    public UIButton[] mDecreaseBtns;
    public UIButton[] mIncreaseBtns;
    
    private ItemSetting.BPT_RANGE mRange;
    /// <summary>
    /// int.MaxValue is a sentinel that holds until SetVal stores the first clamped value.
    /// </summary>
    private int mCurValue = int.MaxValue;
    private int mEveChangeValue = 1;
    private bool mCanEveChange;

    public int CurValue
    {
        get { return mCurValue;}
    }

    /// <summary>
    /// A value of -1 means nMax is the upper bound. Any other value replaces nMax as the upper cap.
    /// </summary>
    public int mAllowInputMaxNum;
    public Action<UIKeyboardInput> OnValueChange;
    

    /// <summary>
    /// If max is below min, the range collapses to min. A step of 0 or less becomes 1. The initial
    /// value is applied without broadcasting.
    /// </summary>
    public void SetVal(int val, int min, int max, int eveChange = 1, bool eve = true, int allowInputNum = -1)
    {
        if (max < min)
        {
            max = min;
        }
        mRange.nMax = max;
        mRange.nMin = min;
        mAllowInputMaxNum = allowInputNum;
        mEveChangeValue = eveChange > 0 ? eveChange : 1;
        mCurValue = int.MaxValue;
        mCanEveChange = eve;
        ValueChange(val, false);
    }

    public void OpenKeyBoard(Vector3 pos)
    {
        // The keypad is not opened for a fixed value with no cap. For example, after
        // SetVal(1,1,1,…) there is nothing to choose.
        if (mRange.nMax == mRange.nMin && mAllowInputMaxNum == -1)
        {
            return;
        }

        mKeyBoard.gameObject.SetActive(true);
        pos = mKeyBoard.transform.parent.InverseTransformPoint(pos);
        pos.x = (int)pos.x - 220;
        pos.y = (int)pos.y + 130;
        pos.z = -100;
        mKeyBoard.transform.localPosition = pos;
        if (mKeyBoard)
        {
            // The callbacks are bound on each open and cleared again in OnSure.
            mKeyBoard.onClickNumKey = OnNumKey;
            mKeyBoard.onClickDelBtn = OnDel;
            mKeyBoard.onClickSureBtn = OnSure;
        }
    }

    private bool _mReplaceInput;
    public  void ReplaceInputToggle()
    {
        // Makes the next digit replace the current text instead of being appended to it.
        _mReplaceInput = true;
    }

    protected virtual void OnNumKey(KeyChar num)
    {
        if (_mReplaceInput)
        {
            mLabel.text = string.Empty;
            _mReplaceInput = false;
        }

        int len = mLabel.text.Length;

        // Capping the text at nine digits keeps it at or below 999999999, which stays within int
        // range for int.Parse.
        if (len < 9)
        {
            mLabel.text = string.Format("{0}{1}", mLabel.text, num.value);
        }
    }

    protected virtual void OnDel()
    {
        int len = mLabel.text.Length;
        if (len > 0)
        {
            mLabel.text = mLabel.text.Substring(0, len - 1);
        }
    }

    protected virtual void OnSure()
    {
        // Empty text keeps the current value.
        int val = mCurValue;
        if (!string.IsNullOrEmpty(mLabel.text))
        {
            val = int.Parse(mLabel.text);
            if (mCanEveChange)
            {
                // Snaps the value down to a multiple of the step. For example, 123 with a step of
                // 5 becomes 120.
                val = (val % mEveChangeValue) == 0 ? val : (val - (val % mEveChangeValue));
            }
        }
        ValueChange(val);

        if (mKeyBoard && mKeyBoard.gameObject.activeSelf)
        {
            mKeyBoard.gameObject.SetActive(false);
            mKeyBoard.onClickNumKey = null;
            mKeyBoard.onClickDelBtn = null;
            mKeyBoard.onClickSureBtn = null;
        }
    }

    protected void SetBtnEnable(UIButton[] btns, bool enabled)
    {
        //设置时间太长就会出现泥坑的问题
        for (int i = 0; i < btns.Length; ++i)
        {
            UIButton btn = btns[i];
            btn.duration = 0;
            btn.isEnabled = enabled;
            btn.duration = 0.2f;
        }
    }

    public virtual void OnDecrease()
    {
        // Steps by mEveChangeValue, and ValueChange clamps the result to the range.
        ValueChange(mCurValue - mEveChangeValue);
    }

    public virtual void OnIncrease()
    {
        
        ValueChange(mCurValue + mEveChangeValue);
    }

    public virtual void OnMax()
    {
        ValueChange(mRange.nMax);
    }

    public virtual void OnMin()
    {
        ValueChange(mRange.nMin);
    }

    protected void ValueChange(int newVal, bool broadcast = true)
    {
        // The upper cap is applied first and the minimum after it, so the minimum wins when the
        // cap is below nMin.
        if (mAllowInputMaxNum == -1)
        {
            if (newVal > mRange.nMax)
            {
                newVal = mRange.nMax;
            }
        }
        else
        {
            if (newVal > mAllowInputMaxNum)
            {
                newVal = mAllowInputMaxNum;
            }
        }

        if (newVal < mRange.nMin)
        {
            newVal = mRange.nMin; 
        }

        if (newVal == mRange.nMin)
        {
            SetBtnEnable(mDecreaseBtns, false);
        }
        else
        {
            SetBtnEnable(mDecreaseBtns, true);
        }

        if (mAllowInputMaxNum != -1)
        {
            if (newVal >= mAllowInputMaxNum)
            {
                SetBtnEnable(mIncreaseBtns, false);
            }
            else
            {
                SetBtnEnable(mIncreaseBtns, true);
            }
        }
        else
        {
            if (newVal == mRange.nMax)
            {
                SetBtnEnable(mIncreaseBtns, false);
            }
            else
            {
                SetBtnEnable(mIncreaseBtns, true);
            }
        }
        

        // An unchanged value does not fire OnValueChange, although the label and buttons are still
        // refreshed.
        if (mCurValue == newVal)
        {
            broadcast = false;
        }
        mCurValue = newVal;
        mLabel.text = mCurValue.ToString();

        if (broadcast && OnValueChange != null)
        {
            OnValueChange(this);
        }
    }
}
