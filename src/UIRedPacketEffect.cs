/*
 * Shows one claimed red-packet result at a time with an animation, reading results from
 * RedPacketMgr's got-data list. Start asks for data and closes the window if nothing is shown
 * within five real seconds. The Key_RedPacketGotInfo message, subscribed only while the window is
 * open, cuts any current display short through Clear and runs HandleData again. ShowUI sets
 * mDisplayState for three seconds and then calls HandleData for the next entry. The flag is what
 * stops HandleData from starting two displays at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRedPacketEffect : UIBase {

    public UISprite mCurrencySpr;
    public UILabel mMoneyLabel;
    public TweenAlpha mTweenAlpha;
    public GameObject mAnimObj;

    /// <summary>
    /// Age in real seconds after which a result is only reported through the Lua error notice and
    /// never animated.
    /// </summary>
    public float mIgnoreTime = 5f;

    private bool mDisplayState = false;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        mAnimObj.SetActive(false);
        mMoneyLabel.bitmapFont = Resources.Load<UIFont>("Font/font_x_0/font_x_0");
        Messenger.AddListener("Key_RedPacketGotInfo", Refresh);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger.RemoveListener("Key_RedPacketGotInfo", Refresh);
    }

    IEnumerator Start()
    {
        Singleton<RedPacketMgr>.Instance.GetPacketGotData(false);
        float time = Time.realtimeSinceStartup;
        while (!mDisplayState && Time.realtimeSinceStartup - time < 5f)
        {
            yield return null;
        }

        if (!mDisplayState)
        {
            // Nothing was displayed in time, either because no data arrived or because every entry
            // was stale or failed.
            Close();
        }
    }

    private void Clear()
    {
        // Also stops a running ShowUI, so its three-second wait never clears the flag or calls
        // HandleData again.
        StopAllCoroutines();
        mDisplayState = false;
        mTweenAlpha.ResetToBeginning();
        mTweenAlpha.enabled = true;
        mAnimObj.SetActive(false);
    }

    private void Refresh()
    {
        if(mDisplayState)
        {
            Clear();
        }

        HandleData();
    }

    private void HandleData()
    {
        // Each pass looks at one entry. An empty list closes the window unless something is still
        // on screen. A display in progress leaves the current entry for ShowUI to pick up when it
        // finishes.
        while (true)
        {
            RedPacketMgr.RedPacketGotData data = Singleton<RedPacketMgr>.Instance.GetPacketGotData(false);

            if (data == null)
            {
                if (mDisplayState)
                {
                    break;
                }

                Close();
                return;
            }


            // Example: with mIgnoreTime 5, a result stamped at 100 and a clock of 106 is past the
            // limit. The manager is called with true, the error code still goes to the Lua notice,
            // and the loop looks at the next entry.
            if (Time.realtimeSinceStartup - data.gotTime > mIgnoreTime)
            {
                Singleton<RedPacketMgr>.Instance.GetPacketGotData(true);
                LuaScriptMgr.Instance.CallTableFunction("RedPacket", "ErrorCodeNotice", data.errorCode);
                continue;
            }

            if (mDisplayState)
            {
                break;
            }

            data = Singleton<RedPacketMgr>.Instance.GetPacketGotData(true);
            if (data.errorCode == 0)
            {
                // StartCoroutine runs ShowUI up to its first yield at once, so mDisplayState is
                // already true on the next pass, and that pass breaks instead of starting a second
                // display.
                StartCoroutine(ShowUI(data));
            }
            else
            {
                LuaScriptMgr.Instance.CallTableFunction("RedPacket", "ErrorCodeNotice", data.errorCode);
            }
        }
    }

    IEnumerator ShowUI(RedPacketMgr.RedPacketGotData data)
    {
        mDisplayState = true;

        mAnimObj.SetActive(true);


        mMoneyLabel.text = data.gotMoney.ToString();
        // Entries of currency EC_TYPE_XIANYU use the EC_TYPE_LINGYU icon.
        mCurrencySpr.spriteName = UIHelper.GetEC_IconName(data.currencyType == eCurrencyType.EC_TYPE_XIANYU ? eCurrencyType.EC_TYPE_LINGYU : data.currencyType);

        Vector3 pos = mMoneyLabel.transform.localPosition;
        // Puts the icon just right of the centred amount: half the label width, plus half the icon
        // width, plus 7. Example: label at x 0 and 40 wide, icon 20 wide, gives 0 + 20 + 10 + 7 =
        // 37.
        pos.x += (mMoneyLabel.width / 2 + mCurrencySpr.width / 2 + 7);
        pos.y = mCurrencySpr.transform.localPosition.y;
        mCurrencySpr.transform.localPosition = pos;

        yield return new WaitForSeconds(3f);

        mDisplayState = false;

        HandleData();
    }
}
