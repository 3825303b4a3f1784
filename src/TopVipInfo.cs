/*
 * Shows the player's current VIP level, the next level, the experience still needed and a progress
 * bar, and redraws them whenever a "Key_VIPExpChange" message arrives.
 */
using System;
using Networking;
using UnityEngine;

public class TopVipInfo : MonoBehaviour
{
    public UISprite curVipLevel;
    public UILabel topDesc;
    public UISprite nextVipLevel;
    public UISlider mProgress;
    public UILabel mProgressLab;

    void Awake()
    {
        // The listener is added in Awake and removed in OnDestroy, so it lives exactly as long as
        // this component.
        Messenger<int>.AddListener("Key_VIPExpChange", OnVipLvChange);
        ShowTopInfo();
    }

    void OnDestroy()
    {
        Messenger<int>.RemoveListener("Key_VIPExpChange", OnVipLvChange);
    }

    void OnVipLvChange(int vipExp)
    {
        ShowTopInfo();
    }

    void ShowTopInfo()
    {
        int viplv = Player.me.curVipLevel;
        int maxLv = VipManager.Instance.GetMaxVipLevel();
        int nextVipLv = viplv + 1;

        int vipExp = Player.me.vipExp;
        int mNeedLvUpExp = VipManager.Instance.GetVipExpByLevel(nextVipLv);
        // Experience still missing for the next level; for example, with 500 needed and 320 held,
        // the label shows 180.
        int leftNeedToLvUpExp = mNeedLvUpExp - vipExp;

        if (viplv >= maxLv)
        {
            nextVipLv = maxLv;  //如果是VIP最大级则下一级vip等级等于VIP最大级
            leftNeedToLvUpExp = 0;
        }

        UIHelper.SetVIPIcon(viplv, curVipLevel, curVipLevel.transform.GetChild(0).GetComponent<UISprite>());
        this.topDesc.gameObject.SetActive(true);
        this.topDesc.text = String.Format("再儲值{0}<g>即可達到", leftNeedToLvUpExp);
        UIHelper.SetVIPIcon(nextVipLv, nextVipLevel,nextVipLevel.transform.GetChild(0).GetComponentInChildren<UISprite>());


        // The float cast avoids integer division; with 320 of 500 the bar sits at 0.64 and the
        // label reads "320/500".
        mProgress.value = (float) vipExp / mNeedLvUpExp;
        mProgressLab.text = String.Format("{0}/{1}", vipExp, mNeedLvUpExp);
    }
}
