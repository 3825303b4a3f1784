/*
 * Shows the two-camp ranking window: a result mark and total record for each camp, a ranked list
 * per camp, and rule and reward sub-panels. The data either arrives as UIData when the window
 * opens or, when none is given, comes from the server. In that case the window registers for
 * Key_BraveEVERankInfo and sends a request, and removes the listener on close. Init must run
 * before ShowInfo, which compares each entry's name with the stored ranking info to flag the local
 * player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static BraveEVEProxy;

public class UIBattleRecordRank : UIBase {
    
    public UILabel leftBattlePoint;
    public UISprite leftBattleRecord;
    public RecordRankItem leftTempItem;
    public UIGrid leftGrid;
    public UIDragScrollView leftDragPage;
    
    public UILabel rightBattlePoint;
    public UISprite rightBattleRecord;
    public RecordRankItem rightTempItem;
    public UIGrid rightGrid;
    public UIDragScrollView rightDragPage;

    public GameObject rulePanel;
    public UIDragScrollView rulePanelPage;
    public UITable rulePanelGrid;

    public GameObject rewardPanel;
    public BattleLvRewardItem tempReward;
    public UIGrid rewardGrid;
    public UIDragScrollView rewardPage;
    
    UIBattleRecordRankData mUIData;
    EVERankInfo mRankInfo;
    

	public override void OpenWindow(UIFont font, UIInfo info) {
        base.OpenWindow(font, info);
        UIData data = info.mUIData;
        if (data == null)
        {
            // The listener is registered before the request is sent, so Init runs once the reply
            // message is broadcast.
            Messenger<BraveEVEProxy.EVERankInfo>.AddListener("Key_BraveEVERankInfo", Init);
            GetInfo();
        }
        else
        {
            mUIData = data as UIBattleRecordRankData;
            Init(mUIData.mInfo);
        }
        
    }

    void Init(EVERankInfo info)
    {
        mRankInfo = info;
        ShowBattleState(info.nSuccessCampId);
        leftBattlePoint.text = info.campOneRecord.ToString();
        rightBattlePoint.text = info.campTwoRecord.ToString();
        ShowLeft(info.GetItemListByCamp(1));
        ShowRight(info.GetItemListByCamp(2));
    }

    void ShowBattleState(int successCamp)
    {
        // A camp id of 0 or below hides both marks; 1 gives the left camp zjb_3 and the right
        // zjb_4, and any other positive id swaps them.
        if (successCamp <= 0)
        {
            leftBattleRecord.gameObject.SetActive(false);
            rightBattleRecord.gameObject.SetActive(false);
            return;
        }

        if(successCamp == 1)
        {
            leftBattleRecord.spriteName = "zjb_3";
            rightBattleRecord.spriteName = "zjb_4";
        }
        else
        {
            leftBattleRecord.spriteName = "zjb_4";
            rightBattleRecord.spriteName = "zjb_3";
        }
        // MakePixelPerfect resizes each sprite to the native size of its newly assigned sprite.
        leftBattleRecord.MakePixelPerfect();
        rightBattleRecord.MakePixelPerfect();
        leftBattleRecord.gameObject.SetActive(true);
        rightBattleRecord.gameObject.SetActive(true);
    }

    void GetInfo()
    {
        Networking.RemoteProcedureCall.CallServerScript("YongZheRankInfo");
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // mUIData is set only when data came with the window, so this condition matches the
        // listener added in OpenWindow.
        if (mUIData == null)
        {
            Messenger<BraveEVEProxy.EVERankInfo>.RemoveListener("Key_BraveEVERankInfo", Init);
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        string[] split = obj.name.Split('_');
        switch (split[0])
        {
            case "closeBtn":
                Close();
                break;
            case "btnRule":
                ShowRule(true);
                break;
            case "btnReward":
                ShowReward(true);
                break;
            case "closeRule":
                ShowRule(false);
                break;
            case "closeRewards":
                ShowReward(false);
                break;
            default:
                break;
        }
    }

    void ShowRule(bool show)
    {
        rulePanel.SetActive(show);
        // The rule and reward panels exclude each other: showing either one hides the other, and
        // closing one hides both.
        rewardPanel.SetActive(false);
        if (show)
        {
            rulePanelGrid.Reposition();
            rulePanelPage.scrollView.UpdateScrollbars();
        }
    }

    void ShowReward(bool show)
    {
        rewardPanel.SetActive(show);
        rulePanel.SetActive(false);
        if (show)
        {
            // Each setting entry gets a row built from tempReward and named by the entry's id,
            // every time the panel is shown.
            var dic = Singleton<BraveEVESetting>.Instance.GetAllInfo();
            foreach (var item in dic)
            {
                GameObject newObj = rewardGrid.AddChildFromTemplate(tempReward.gameObject, item.Value.id.ToString());
                BattleLvRewardItem lvItem = newObj.GetComponent<BattleLvRewardItem>();
                lvItem.namLab.text = item.Value.strName;
                // Fills slots up to the smaller of slot count and reward count. With 4 slots and 2
                // rewards, slots 0 and 1 are filled and the next loop hides slots 2 and 3. With
                // more rewards than slots, the extra rewards are not shown.
                for (int i = 0; i < lvItem.rewardItems.Length && i < item.Value.rewardItems.Count; i++)
                {
                    lvItem.rewardItems[i].FastSetClickDefault();
                    Item newItem = Item.CreateItem(item.Value.rewardItems[i]);
                    lvItem.rewardItems[i].Init(newItem, 0);
                    lvItem.rewardItems[i].gameObject.SetActive(true);
                }
                for (int i = item.Value.rewardItems.Count; i < lvItem.rewardItems.Length; i++)
                {
                    lvItem.rewardItems[i].gameObject.SetActive(false);
                }
            }
            rewardGrid.Reposition();
            rewardPage.scrollView.UpdateScrollbars();
        }
    }

    /// <summary>
    /// Gives the sprite name for ranks 1 to 3; any other number, including 0, gets the rank-3
    /// sprite.
    /// </summary>
    string GetNumString(int num)
    {
        if (num == 1)
        {
            return "c_148";
        }
        else if (num == 2)
        {
            return "c_149";
        }
        else if (num == 3)
        {
            return "c_150";
        }
        return "c_150";
    }

    void ShowInfo(List<RankItem> info, bool left)
    {
        // List order is rank order: entry i is shown as rank i+1. Ranks 1 to 3 get a sprite and an
        // empty label, and lower ranks show the number as text.
        for (int i = 0; i < info.Count; i++)
        {
            GameObject newObj = null;
            if (left)
            {
                newObj = leftGrid.AddChildFromTemplate(leftTempItem.gameObject, i.ToString());
            }
            else
            {
                newObj = rightGrid.AddChildFromTemplate(rightTempItem.gameObject, i.ToString());
            }
            RecordRankItem item = newObj.GetComponent<RecordRankItem>();
            int rank = i + 1;
            if (rank <= 3)
            {
                item.rankLab.text = "";
                item.rankSpr.gameObject.SetActive(true);
                item.rankSpr.spriteName = GetNumString(rank);
                item.rankSpr.MakePixelPerfect();
            }
            else
            {
                item.rankLab.text = rank.ToString();
                item.rankSpr.gameObject.SetActive(false);
            }

            // An unknown brave level shows the text Unknown instead of a level name.
            BraveEVESetting.BraveLvDesc lvDesc = Singleton<BraveEVESetting>.Instance.GetBraveLvDescById(info[i].braveLv);
            if (lvDesc != null)
            {
                item.lvDesc.text = lvDesc.strName;
            }
            else
            {
                item.lvDesc.text = "Unknown";
            }
            item.recordLab.text = info[i].totalRecord.ToString();
            // The visible name is strName and realName is always hidden; strName is also what gets
            // compared with myRealName below.
            item.fakeName.text = info[i].strName;

            item.realName.gameObject.SetActive(false);
            
            item.killLab.text = info[i].killNum.ToString();

            // This reads the ranking info last passed to Init.
            if (info[i].strName.Equals(mRankInfo.myRealName))
            {
                item.isMeFlag.SetActive(true);
                // The sound played for the local player depends on which camp's list it appears
                // in, and it plays once for each matching entry.
                if (left)
                {
                    ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4084);
                }
                else
                {
                    ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4083);
                }
            }
            else
            {
                item.isMeFlag.SetActive(false);
            }
        }
        // The grid is repositioned after all rows are added, then the scrollbars are refreshed for
        // the new content size.
        if (left)
        {
            leftGrid.Reposition();
            leftDragPage.scrollView.UpdateScrollbars();
        }
        else
        {
            rightGrid.Reposition();
            rightDragPage.scrollView.UpdateScrollbars();
        }

    }

    void ShowRight(List<RankItem> info)
    {
        ShowInfo(info, false);
    }

    void ShowLeft(List<RankItem> info)
    {
        ShowInfo(info, true);
    }

}
