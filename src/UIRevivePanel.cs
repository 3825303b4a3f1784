/*
 * Runs a death panel that offers two revive choices: in place, which may cost a reward currency,
 * or nearby after a countdown. Opening greys the screen through a GreyScreen on the UI camera,
 * plays a death track and lays out the buttons from the UIRevivePanelData in uq.mUIData. Closing
 * removes the grey effect and restores the scene music. A coroutine counts down the nearby
 * cooldown stored in that data and keeps the button disabled until it reaches zero. A click sends
 * the chosen revive mode to the server, or closes the panel if the player is no longer dead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIRevivePanel : UIBase
{
    public UILabel mReviveDesLabel;
    public UIMainGeneralItem mSituBtn;
    public UIMainGeneralItem mNearBtn;
    /// <summary>
    /// Half the distance between the two buttons when both are shown.
    /// </summary>
    public float mBtnXOffset = 110;
    private GreyScreen mGreyScreen;
    private eRewardType mSituReviveCostType = eRewardType.REWARD_Type_Lingyu;
    /// <summary>
    /// Stops ShowTips from starting a second countdown coroutine.
    /// </summary>
    private bool mCountDowning = false;
    /// <summary>
    /// OpenWindow does its setup only the first time; later calls return before base.OpenWindow.
    /// </summary>
    private bool mInit;
    public string mDeathAudioName = "Music_Death";
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        if(mInit)
        {
            return;
        }
        
        base.OpenWindow(font, info);
        // An existing GreyScreen on the camera is restarted; otherwise a new one is added.
        mGreyScreen = UIManager.Instance.uicamera.gameObject.GetComponent<GreyScreen>();
        if(mGreyScreen)
        {
            mGreyScreen.ReStart();
        }
        else
        {
            mGreyScreen = UIManager.Instance.uicamera.gameObject.AddComponent<GreyScreen>();
        }
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayBGM(Global.GetBGMABName(mDeathAudioName), mDeathAudioName, 1f);
        ShowTips();
        mInit = true;
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
        if(mGreyScreen)
        {
            mGreyScreen.Destroy();
        }
        MapManager.Instance.PlayCurrSceneBGM(false);
    }
    void ShowTips()
    {
        bool isSituCheap = false;
        int situReviveCost = 0;
        UIRevivePanelData data = uq.mUIData as UIRevivePanelData;
        if (data != null)
        {
            situReviveCost = data.situReviveCost;

            // Both buttons must be flagged visible to get the two-button layout. Missing data, or
            // either flag false, leaves only the nearby button, centred.
            isSituCheap = (data.showNearBtn && data.showSituBtn);
        }
        StartCoroutine(StartCountDown());
       
        if (isSituCheap)
        {
            var btn = mSituBtn.GetComponent<UIButton>();
            if (situReviveCost > 0)
            {
                string canO = "";
                // If the player can pay, the cost shows in green and the button stays usable;
                // otherwise it shows in red and the button is disabled.
                if (ItemManager.HasEnoughNum(mSituReviveCostType, situReviveCost))
                {
                    canO = "[53a106]";
                    btn.isEnabled = true;
                }
                else
                {
                    canO = "[ff0000]";
                    btn.isEnabled = false;
                }
                mSituBtn.mDes.text = canO + "消耗" + ItemManager.GetEmotionNameOfRewardType(mSituReviveCostType) + situReviveCost + "[-]";

            }
            else
            {
                mSituBtn.mDes.text = "";
                btn.enabled = true;
            }
            // The two-button layout places the buttons at -mBtnXOffset and +mBtnXOffset on the x
            // axis, 110 each way by default.
            NonDngReviveLayout(situReviveCost);
        }
        else
        {
            DngReviveLayout();
        }
    }

    private void DngReviveLayout()
    {
        mSituBtn.gameObject.SetActive(false);
        mNearBtn.transform.localPosition = Vector3.zero;

        mReviveDesLabel.text = "就近療傷將自動前往最近的調息營地。";
    }

    private void NonDngReviveLayout(int cost)
    {
        mSituBtn.gameObject.SetActive(true);
        mSituBtn.transform.localPosition = Vector3.left * mBtnXOffset;
        mNearBtn.transform.localPosition = Vector3.right * mBtnXOffset;
        mReviveDesLabel.text = string.Format("你可以再[ff0000]消耗{0}{1}[-]後原地調息。\n{2}", ItemManager.GetEmotionNameOfRewardType(mSituReviveCostType), cost, "就近療傷將自動前往最近的調息營地。");
    }

    IEnumerator StartCountDown()
    {
        if (!mCountDowning)
        {
            var btn = mNearBtn.GetComponent<UIButton>();
            mCountDowning = true;
            var uidata = uq.mUIData as UIRevivePanelData;
            if (uidata != null)
            {
                // Counts down in the data object itself by the frame time, so the remaining time
                // persists there. For example, 3725.4 seconds gives 1 hour, 2 minutes and 5
                // seconds, shown as (01:02:05).
                while (uidata.nearReviveTimeCD > 0)
                {
                    uidata.nearReviveTimeCD -= Time.deltaTime;
                    int hours = (int)uidata.nearReviveTimeCD / 3600;
                    int minutes = ((int)uidata.nearReviveTimeCD % 3600) / 60;
                    int seconds = (int)uidata.nearReviveTimeCD % 60;
                    mNearBtn.mDes.text = string.Format("[ff0000]({0:00}:{1:00}:{2:00})[-]", hours, minutes, seconds);
                    btn.isEnabled = false;
                    yield return null;
                }
            }

            // Reached when the countdown ends, or at once when there is no data, enabling the
            // nearby button.
            btn.isEnabled = true;
            mNearBtn.mDes.text = "";
        }
    }
   
    public override void OnClickEvent(GameObject objChild)
    {
        // If the player is no longer dead, any click just closes the panel.
        if(!Player.me.GetNpc().IsDead())
        {
            UIManager.Instance.CloseUI("UIRevivePanel", true);
            return;
        }
        switch (objChild.name)
        {
            case "nearBtn":
                OnNear();
                break;
            case "situBtn":
                OnSitu();
                break;
            default:
                break;
        }
    }
    void OnSitu()
    {
        // Sends 1 for reviving in place; OnNear sends 0 for reviving nearby.
        ProtocolFuns.SendClientCmdRevive(1); 
        Close();
    }
    void OnNear()
    {
        ProtocolFuns.SendClientCmdRevive(0);
        Close();

    }
    public void Close()
    {
    }
}
