/*
 * Runs a server-decided lucky draw for a used item. The item's first extension parameter picks an
 * award pool; ShowLeft shuffles the slots and fills them, and ShowRight shows either a pending
 * reward or the draw button. Clicks send "randaward" or "getaward" through RemoteProcedureCall,
 * and the draw answer arrives as the "Key_MsgNotifyUIWealItem" message. A nonzero answer runs a
 * fast light sweep, then a slower one, then marks the slot named with the reward id and shows that
 * reward on the right. Both sweeps share lightCount, which decides when each one ends.
 */
using System.Collections;
using UnityEngine;
using Networking;
using ManyMgrs;

public class UIWealItem : UIBase
{
    /// <summary>
    /// Counts down across showLight and slowShow; its start value of 25 sets how many steps light
    /// up before the result.
    /// </summary>
    private int lightCount = 25;
    public UILabel mTitle;
    public UIPropItem[] mLeftItemList;
    public UIPropItem mRewardItem;
    public UILabel itemDescLab;
    public UIMainGeneralItem mBtn;
    public GameObject noneRewardObj;
    public GameObject showPanel;
    public UIPlayTween mPlayTween;
    /// <summary>
    /// Pool id taken from the used item's first extension parameter.
    /// </summary>
    private int nAwardPoolId = 0;
    private int nRewardId = 0;
    private int nUseItemId = 0;

    /// <summary>
    /// Slots in shuffled order. ShowLeft renames each one to show_ or hide_ plus its award id, and
    /// ShowResult parses that suffix.
    /// </summary>
    private UIPropItem[] disruptedItemList;
    private int resultItemId = 0;
    private SfxInstance lightSFX;
    private UIPropItem curLightItem = null;
    
    public override void OpenWindow(UIFont font,UIInfo info)
    {
        base.OpenWindow(font,info);
        UIWealItemData data = info.mUIData as UIWealItemData;
        nUseItemId = data.nUseItemId;
        // A nonzero reward here means one is already waiting, so ShowRight shows it with the claim
        // button instead of the draw button.
        nRewardId = data.nReward;
        Messenger<int>.AddListener("Key_MsgNotifyUIWealItem", S2cNotify);
        Item item = ItemManager.instance.GetItemByID((uint)data.nUseItemId);
        mTitle.text = item.info.szName;
        nAwardPoolId = item.GetExtParam(0);

        // lightSFX is replayed at every sweep step and disposed in CloseWindow.
        SfxDesc desc = default(SfxDesc);
        desc.maxPlayCnt = 50;
        desc.playEventIfNotLoad = true;
        desc.spatialBlend = 0.0f;
        desc.volume = 1f;
        lightSFX = new SfxInstance("audio/ui/zhuandong", "zhuandong", desc);
        ShowLeft();
        ShowRight(nRewardId);
    }

    private void S2cNotify(int nid)
    {
        // Zero means no reward and only shows an unknown-reward tip; any other id is kept for
        // ShowResult and starts the sweep.
        if (nid != 0)
        {
            resultItemId = nid;
            StartCoroutine("showLight");
        }
        else
        {
            UIManager.Instance.PushScreenTip("未知獎勵");
        }
    }

    UIPropItem[] GetLightList()
    {
        System.Collections.Generic.List<UIPropItem> lightList = new System.Collections.Generic.List<UIPropItem>();
        for (int i=0; i< disruptedItemList.Length; i++)
        {
            string[] nameParts = disruptedItemList[i].name.Split('_');
            //根据名字判断该物品是否亮起
            if (nameParts[0].Equals("show"))
            {
                lightList.Add(disruptedItemList[i]);
            }
        }
        return lightList.ToArray();
    }

    /// <summary>
    /// Fast phase: lights one slot every 0.2 s in shuffled order and unlights the previous one.
    /// Starting from 25, lightCount reaches 4 on the 22nd slot, which hands over to slowShow.
    /// </summary>
    IEnumerator showLight()
    {
        for (int i = 0; i < disruptedItemList.Length; i++)
        {
            yield return new WaitForSeconds(0.2f);
            lightSFX.SetPlayState(false);
            lightSFX.Play(false, "AudioSrc");
            //播放点亮特效
            if(curLightItem != null)
                curLightItem.mCanCombineObj.SetActive(false);
            disruptedItemList[i].mCanCombineObj.SetActive(true);
            curLightItem = disruptedItemList[i];
            if(lightCount == 4)
            {
                StopCoroutine("showLight");
                StartCoroutine("slowShow");
                break;
            }
            lightCount--;
        }
    }

    /// <summary>
    /// Slow phase: restarts at slot 0 with 0.4 s steps. It enters with lightCount at 4, so the
    /// fifth step finds it at 0, switches that slot off and shows the result.
    /// </summary>
    IEnumerator slowShow()
    {
        for (int i = 0; i < disruptedItemList.Length; i++)
        {
            yield return new WaitForSeconds(0.4f);
            if (curLightItem != null)
                curLightItem.mCanCombineObj.SetActive(false);
            //播放点亮特效
            lightSFX.SetPlayState(false);
            lightSFX.Play(false, "AudioSrc");
            disruptedItemList[i].mCanCombineObj.SetActive(true);
            curLightItem = disruptedItemList[i];
            if (lightCount == 0)
            {
                //显示奖励之前将最后一个点亮的关闭
                disruptedItemList[i].mCanCombineObj.SetActive(false);
                //显示奖励
                ShowResult(resultItemId);
                StopCoroutine("slowShow");
                break;
            }
            lightCount--;
        }
    }

    /// <summary>
    /// Clears all highlights, then lights the first slot whose name suffix equals the reward id. If
    /// several slots carry the same award id, only the earliest in shuffled order lights; if none
    /// match, none lights.
    /// </summary>
    private void ShowResult(int reward)
    {
        for(int i=0; i<disruptedItemList.Length; i++)
        {
            disruptedItemList[i].mCanCombineObj.SetActive(false);
        }
        for (int i = 0; i < disruptedItemList.Length; i++)
        {
            string[] nameParts = disruptedItemList[i].name.Split('_');
            if (nameParts[1].Equals(reward.ToString()))
            {
                disruptedItemList[i].mCanCombineObj.SetActive(true);
                break;
            }
        }
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4006);
        ShowRight(reward);
        mRewardItem.mSuoObj.SetActive(true);
    }

    private void ShowLeft()
    {
        RandItemList<UIPropItem> randList = new RandItemList<UIPropItem>(mLeftItemList);
        //获取随机物品列表, 对mLeftItemList的顺序进行随机排序， 但是元素不变
        disruptedItemList = randList.GetDisruptedItems();
        
        // Pool entries come first, then filler entries take the remaining slots, with the filler
        // list repeated as often as needed. Example: with 10 slots, 6 pool entries and 3 filler
        // entries, slots 0–5 get the pool, slots 6–8 get the filler, and the final pass puts
        // filler 0 into slot 9.
        var itemList = Singleton<WealItemSetting>.Instance.GetItemList(nAwardPoolId);
        var weakItems = Singleton<WealItemSetting>.Instance.GetUseForFillList(nAwardPoolId);

        //显示用于抽取的物品
        int index = 0;
        for (int i = 0; i < disruptedItemList.Length && i < itemList.Length; i++)
        {
            Item item = Item.CreateItem(itemList[i].rewardItem);
            disruptedItemList[i].ResetUI();
            disruptedItemList[i].FastSetClickDefault(null);
            disruptedItemList[i].Init(item, 0);
            //显示物品数量
            disruptedItemList[i].mNumLabel.text = "" + itemList[i].nCount;
            disruptedItemList[i].showCountBg(true);

            disruptedItemList[i].gameObject.SetActive(true);
            // Only an IsBlinblin of exactly 1 gets the red background and the show_ prefix; any
            // other value gets hide_.
            if (itemList[i].IsBlinblin == 1)
            {
                disruptedItemList[i].mRedBg.SetActive(true);
                disruptedItemList[i].name = string.Format("show_{0}", itemList[i].nAwardId);
            }
            else
            {
                disruptedItemList[i].mRedBg.SetActive(false);
                disruptedItemList[i].name = string.Format("hide_{0}", itemList[i].nAwardId);
            }
            
            index++;
        }
        //随机物品数量不够则补充用于填充的物品
        for (int i = itemList.Length; i < disruptedItemList.Length; i++)
        {
            // If the pool already fills or exceeds the slots, this pass does nothing.
            int fillIndex = i - itemList.Length;
            if (fillIndex < weakItems.Length)
            {
                Item item = Item.CreateItem(weakItems[fillIndex].rewardItem);
                disruptedItemList[i].ResetUI();
                disruptedItemList[i].FastSetClickDefault(null);
                disruptedItemList[i].Init(item, 0);
                //显示物品数量
                disruptedItemList[i].mNumLabel.text = "" + weakItems[fillIndex].nCount;
                disruptedItemList[i].showCountBg(true);

                disruptedItemList[i].gameObject.SetActive(true);
                if (weakItems[fillIndex].IsBlinblin == 1)
                {
                    disruptedItemList[i].mRedBg.SetActive(true);
                    disruptedItemList[i].name = string.Format("show_{0}", weakItems[fillIndex].nAwardId);
                }
                else
                {
                    disruptedItemList[i].mRedBg.SetActive(false);
                    disruptedItemList[i].name = string.Format("hide_{0}", weakItems[fillIndex].nAwardId);
                }
                index++;
            }
        }
        //随机物品数量不够则补充用于填充的物品
        do
        {
            // Repeats the filler list from the first unfilled slot. With an empty filler list the
            // pass runs once, fills nothing, and leaves the remaining slots untouched.
            int lastIndex = index;
            for (int i = lastIndex; i < disruptedItemList.Length; i++)
            {
                int fillIndex = i - lastIndex;
                if (fillIndex < weakItems.Length)
                {
                    Item item = Item.CreateItem(weakItems[fillIndex].rewardItem);
                    disruptedItemList[i].ResetUI();
                    disruptedItemList[i].FastSetClickDefault(null);
                    disruptedItemList[i].Init(item, 0);
                    //显示物品数量
                    disruptedItemList[i].mNumLabel.text = "" + weakItems[fillIndex].nCount;
                    disruptedItemList[i].showCountBg(true);

                    disruptedItemList[i].gameObject.SetActive(true);
                    if (weakItems[fillIndex].IsBlinblin == 1)
                    {
                        disruptedItemList[i].mRedBg.SetActive(true);
                        disruptedItemList[i].name = string.Format("show_{0}", weakItems[fillIndex].nAwardId);
                    }
                    else
                    {
                        disruptedItemList[i].mRedBg.SetActive(false);
                        disruptedItemList[i].name = string.Format("hide_{0}", weakItems[fillIndex].nAwardId);
                    }
                    index++;
                }
            }
        } while (index < disruptedItemList.Length && weakItems.Length > 0);
    }

    /// <summary>
    /// The button's name drives OnClickEvent: reward 0 sets it to BeginRandom with the draw label,
    /// and any other id sets it to GetReward with the claim label.
    /// </summary>
    private void ShowRight(int nid)
    {
        if(nid == 0)
        {
            mRewardItem.gameObject.SetActive(false);
            itemDescLab.text = "";
            if(noneRewardObj != null)
                noneRewardObj.SetActive(true);
            mBtn.name = "BeginRandom";
            mBtn.mDes.text = "抽 獎";
            return;
        }
        // If the id is not in the pool, an error is logged, yet the button still switches to
        // GetReward.
        WealItemSetting.WealItem item = Singleton<WealItemSetting>.Instance.GetItemById(nid, nAwardPoolId);
        if(item != null)
        {
            Item rewardItem = Item.CreateItem(item.rewardItem);
            mRewardItem.FastSetClickDefault(null);
            mRewardItem.Init(rewardItem, 0);
            //显示物品数量
            mRewardItem.mNumLabel.text = "" + item.nCount;
            mRewardItem.showCountBg(true);
            mRewardItem.gameObject.SetActive(true);
            itemDescLab.text = rewardItem.info.szIntro;
            mRewardItem.mRedBg.SetActive(true);
        }
        else
        {
            Debug.LogError("check your setting welfareItem.txt!");
        }
        if (noneRewardObj != null)
            noneRewardObj.SetActive(false);
        mBtn.name = "GetReward";
        mBtn.mDes.text = "領取獎勵";
    }

    public override void CloseWindow ()
    {
        base.CloseWindow ();
        // Releases the sound created in OpenWindow.
        lightSFX.Dispose();
        Messenger<int>.RemoveListener("Key_MsgNotifyUIWealItem", S2cNotify);
    }

    public override void OnClickEvent (GameObject obj)
    {
        // The action is the part of the clicked object's name before the first '_'.
        string[] strs = obj.name.Split('_');
        switch (strs[0])
        {
            case "closeBtn":
                Close();
                break;
            case "closeshow":
                showReward(false);
                break;
            case "GetReward":
                // Claiming sends the request and closes the window at once without waiting for a
                // reply.
                RemoteProcedureCall.CallServerScript("WelfareItem", new object[] { "getaward", nUseItemId });
                Close();
                break;
            case "BeginRandom":
                // The draw request only starts the exchange; the sweep begins only when S2cNotify
                // receives a nonzero id.
                RemoteProcedureCall.CallServerScript("WelfareItem", new object[] { "randaward", nUseItemId });
                break;
        }
    }

    /// <summary>
    /// Shows or hides showPanel; its tween plays forward only when showing.
    /// </summary>
    public void showReward(bool show)
    {
        showPanel.SetActive(show);
        if (show == true)
        {
            //播放动画
            mPlayTween.Play(true);
        }
    }
}
