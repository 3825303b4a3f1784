/*
 * The free VIP reward page: it lists every free VIP reward with its item icons and a claim button
 * whose state follows a task value. Rows are ordered claimable first, then unreached, then
 * claimed. Clicking a claim button sends the request through GrandceremonySettings.GetFreeVip, and
 * the callback message rebuilds the list. After a claim of reward 2 it may show a one-time prompt.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFreeVip : MonoBehaviour
{
    public UIBase BaseUI;
    public UIGrid ItemGrid;
    public UIMainGeneralItem ItemTemplate;

    private UITextureContext mTitleTexContext;
    public UITexture mTitleTex;
    /// <summary>
    /// The sorted reward data shown by the last ShowReward; keys are reward ids.
    /// </summary>
    Dictionary<int, GrandceremonySettings.FreeVipInfo> mRewardsData;
    void Awake()
    {
        mTitleTexContext = UIHelper.LoadTex(TextureDefine.TEX_PATH_GCEREMONY + "sd_18", "sd_18", mTitleTex);
    }   
    /// <summary>
    /// The reward id of the last claim click, read by the claim callback.
    /// </summary>
    private int selectId = 1;
    void OnEnable()
    {
        // The callback is heard only while the page is enabled; a reply arriving while it is
        // hidden is missed.
        Messenger.AddListener(MessengerKeyDefine.Key_GetFreeVipRewardCallback, GetRewarCallback);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(MessengerKeyDefine.Key_GetFreeVipRewardCallback, GetRewarCallback);
    }

    void GetRewarCallback()
    {
        ShowReward();
        // The prompt is tied to reward 2, and the PlayerPrefs key stops it from showing again once
        // it has appeared.
        if (selectId == 2)
        {
            string key = ClientProxy.StarKey("FreeVip");
            if (!PlayerPrefs.HasKey(key))
            {
                ClientProxy.ShowFiveStar();
                PlayerPrefs.SetInt(key, 1);
            }
        }
    }

    void OnDestroy()
    {
        if (mTitleTexContext != null)
        {
            mTitleTexContext.Release();
        }

        mTitleTexContext = null;
    }

    public void OnClickEvent(GameObject obj)
    {
        // Claim buttons are named GetReward_ followed by the reward id, set in ShowReward; names
        // with any other prefix are ignored.
        string[] sArray = obj.name.Split('_');
        switch (sArray[0])
        {
            case "GetReward":
                selectId = int.Parse(sArray[1]);
                Singleton<GrandceremonySettings>.Instance.GetFreeVip(selectId);
                break;
        }
    }

    /// <summary>
    /// The index argument is not used; the page always shows the whole free VIP list.
    /// </summary>
    public void InitSubPage(int index)
    {
        ShowReward();
    }

    /// <summary>
    /// Sorts rewards into three dictionaries by task value (1 claimable, 0 unreached, anything else
    /// claimed) and appends them into the claimable one in that order. The result's order follows
    /// that insertion, with each group keeping its input order.
    /// </summary>
    private Dictionary<int, GrandceremonySettings.FreeVipInfo> SortList(Dictionary<int, GrandceremonySettings.FreeVipInfo> dataList)
    {
        Dictionary<int, GrandceremonySettings.FreeVipInfo> getList = new Dictionary<int, GrandceremonySettings.FreeVipInfo>();
        Dictionary<int, GrandceremonySettings.FreeVipInfo> awardedList = new Dictionary<int, GrandceremonySettings.FreeVipInfo>();
        Dictionary<int, GrandceremonySettings.FreeVipInfo> unGetList = new Dictionary<int, GrandceremonySettings.FreeVipInfo>();

        foreach (KeyValuePair<int, GrandceremonySettings.FreeVipInfo> pair in dataList)
        {
            // The task value for a reward is read from the free VIP task group, keyed by the
            // reward's nId.
            int taskValue = Player.me.GetTaskValue(GrandceremonySettings.FreeVipGroupId, pair.Value.nId);

            if (taskValue == 0)
            {
                unGetList.Add(pair.Key, pair.Value);
            }
            else if (taskValue == 1)
            {
                getList.Add(pair.Key, pair.Value);
            }
            else
            {
                awardedList.Add(pair.Key, pair.Value);
            }
        }
        getList.AddRange(unGetList, false);
        getList.AddRange(awardedList, false);

        return getList;
    }

    private void ShowReward()
    {
        mRewardsData = Singleton<GrandceremonySettings>.Instance.GetDicFreeVip();
        mRewardsData = SortList(mRewardsData);
        // Existing rows are hidden first so rows for rewards no longer listed stay hidden.
        ItemGrid.ShowChildren(false);
        foreach (KeyValuePair<int, GrandceremonySettings.FreeVipInfo> pair in mRewardsData)
        {
            GameObject ItemObj = ItemGrid.AddChildFromTemplate(ItemTemplate.gameObject, pair.Key.ToString());
            UIMainGeneralItem btn = ItemObj.GetComponent<UIMainGeneralItem>();
            UIGrid extGrid = btn.mExtObj.GetComponent<UIGrid>();
            // Naming the claim sprite after the dictionary key lets OnClickEvent recover the
            // reward id from the clicked object.
            btn.mExtSpr.gameObject.name = "GetReward_" + pair.Key;
            btn.mDes.text = pair.Value.mDesc;
            UIPropItem itemTemp = null;
            // The first child of the row's item grid is used as a hidden template for the reward
            // icons; it is created only the first time the row has no children.
            if (extGrid.transform.childCount > 0)
            {
                itemTemp = extGrid.transform.GetChild(0).GetComponent<UIPropItem>();
            }
            else
            {
                itemTemp = UIPropItemMgr.Instance.GetPropItem(BaseUI, extGrid.transform, Vector3.zero, "tempItem", NGUIPathDefine.NGUI_PATH);
            }
            // The template is kept inactive so it is not laid out as a reward.
            itemTemp.gameObject.SetActive(false);
            for (int i = 0; i < pair.Value.mRewards.Count; i++)
            {
                GameObject proItem = extGrid.AddChildFromTemplate(itemTemp.gameObject, "item" + i);
                UIPropItem itemProp = proItem.GetComponent<UIPropItem>();
                itemProp.Init(pair.Value.mRewards[i], UIHelper.ST_NEW_DAILY, 0, false);
                itemProp.FastSetClickDefault(null);
            }

            SetBtnState(btn, pair.Value);

            // Each row's icon grid is laid out before the outer grid, so row sizes are final when
            // rows are placed.
            extGrid.Reposition();
        }

        ItemGrid.Reposition();
    }

    private void SetBtnState(UIMainGeneralItem btn, GrandceremonySettings.FreeVipInfo data)
    {
        // Same three-way rule as SortList: 0 disabled and not reached, 1 enabled to claim, other
        // values disabled as claimed.
        int taskValue = Player.me.GetTaskValue(GrandceremonySettings.FreeVipGroupId, data.nId);
        UIButton uibutton = btn.mExtSpr.GetComponent<UIButton>();
        if (taskValue == 0)
        {
            uibutton.isEnabled = false;
            btn.mExtLabel.text = "未達成";
        }
        else if (taskValue == 1)
        {
            uibutton.isEnabled = true;
            btn.mExtLabel.text = "領取";
        }
        else
        {
            uibutton.isEnabled = false;
            btn.mExtLabel.text = "已領取";
        }
    }
}
