/*
 * Lists card solder combinations and shows which the player has activated. Each enable subscribes
 * to card updates and calls Refresh, which splits the manager's solder list into active and
 * inactive entries, sorts each part and rebuilds the grid. OnSolderItemCallBack then fills every
 * row with name, requirement text, attribute lines, battle point and one icon per required card.
 * Each icon gets a UISolderCardItem so OnSelCardItem can open card details for it.
 */
using UnityEngine;
using Card;
using System.Collections.Generic;
using System;

public class UICardSolder : MonoBehaviour
{
    public UICardInfo mCardInfo;

    public UIScrollView mSolderView;
    public UIGrid mSolderGrid;
    public UIMainGeneralItem mSolderItem;

    public GameObject m_heroTemplate;

    int mSolderActiveCount;

    int mCurSelSolderId = -1;

    List<CardSolderData> CurSolderDataList
    {
        get;
        set;
    }

    void Start()
    {
        mSolderView.ResetPosition();
    }

    void OnEnable()
    {
        // The listener exists only while the panel is enabled, and every enable rebuilds the list,
        // so a hidden panel is never redrawn.
        Messenger<int>.AddListener("Key_CardDataUpdate", OnCardInfoUpdate);
        Refresh();
    }

    void OnDisable()
    {
        Messenger<int>.RemoveListener("Key_CardDataUpdate", OnCardInfoUpdate);
    }

    void Refresh()
    {
        // This holds the manager's own list object, so the Clear and AddRange below reorder
        // CardMgr's list in place. That is why the active and inactive entries are first copied
        // into separate lists.
        CurSolderDataList = CardMgr.Instance.CardSolderDataList;

        List<CardSolderData> activeList = new List<CardSolderData>();
        List<CardSolderData> unActiveList = new List<CardSolderData>();
        for (int i = 0; i < CurSolderDataList.Count; i++)
        {
            CardSolderData data = CurSolderDataList[i];
            bool isContinue = false;
            for (int j = 0; j < data.CardNeedIds.Length; j++)
            {
                PlayerCardData cardData = Player.me.mCard.GetCardData(data.CardNeedIds[j]);
                // A solder is active only if every required card is owned at NeedLevel or higher;
                // one missing or low card makes it inactive. A solder with no required cards
                // counts as active.
                if (cardData == null || cardData.Level < data.NeedLevel)
                {
                    unActiveList.Add(data);
                    isContinue = true;
                    break;
                }
            }

            if (!isContinue)
            {
                activeList.Add(data);
            }
        }

        // Active solders sort by Rank descending, then by SolderId, while inactive solders sort by
        // Rank ascending. For example, active ranks 1 and 3 list 3 first, and inactive ones list 1
        // first.
        activeList.Sort(delegate(CardSolderData x, CardSolderData y)
        {
            if (x.Rank != y.Rank)
            {
                return -x.Rank.CompareTo(y.Rank);
            }
            return x.SolderId.CompareTo(y.SolderId);
        });
        unActiveList.Sort(delegate(CardSolderData x, CardSolderData y)
        {
            return x.Rank.CompareTo(y.Rank);
        });

        CurSolderDataList.Clear();
        CurSolderDataList.AddRange(activeList);
        CurSolderDataList.AddRange(unActiveList);

        mSolderActiveCount = activeList.Count;

        for (int i = 0; i < CurSolderDataList.Count; i++)
        {
            if (CurSolderDataList[i].SolderId == mCurSelSolderId)
            {
                break;
            }
        }

        RefreshSolderItem();
    }

    void OnCardInfoUpdate(int id)
    {
        Refresh();
    }

    void RefreshSolderItem()
    {
        // Old rows are destroyed first so each refresh builds the grid from scratch.
        NGUITools.DestroyChildren(mSolderGrid.transform);

        UIHelper.InitItem<UIMainGeneralItem>(mSolderGrid.transform, mSolderItem, CurSolderDataList.Count, OnSolderItemCallBack);

        mSolderGrid.Reposition();

    }
    void OnSolderItemCallBack(UIMainGeneralItem item, int index)
    {
        CardSolderData data = CurSolderDataList[index];
        item.mDes.text = ItemManager.GetColorStr(data.SolderName, data.SolderQlt, true);
        item.mIcon.color = ItemManager.GetQltColorRGB(data.SolderQlt);

        item.mExtLabel.text = GetDesc(data);

        // Each row template must have children named tips, NonActive, att, bp, cardGrid and Label
        // under each card, or Find returns null and the next call throws.
        GameObject tips = item.transform.Find("tips").gameObject;
        GameObject nonActive = item.transform.Find("NonActive").gameObject;
        // CardMgr decides here whether the completed marker or the inactive overlay is shown.
        if (CardMgr.Instance.CheckIsAllFinish(data))
        {
            tips.SetActive(true);
            nonActive.SetActive(false);
        }
        else
        {
            tips.SetActive(false);
            nonActive.SetActive(true);
        }

        // 技能
        UILabel att = item.transform.Find("att").GetComponent<UILabel>();
        if(data != null)
        {
            string magicString = string.Empty;
            for (int i = 0; i < data.MagicAtts.Length; ++i)
            {
                // Each attribute description has its markup stripped and must contain a space,
                // since that index feeds Substring. Both halves are rejoined, wrapped in one
                // colour, and successive attributes are joined with newlines.
                string magicdesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(data.MagicAtts[i], false));
                int spaceIndex = magicdesc.IndexOf(' ');
                magicdesc = string.Format("[9b5c25]{0}{1}[-]",magicdesc.Substring(0,spaceIndex),magicdesc.Substring(spaceIndex));

                if (string.IsNullOrEmpty(magicString))
                {
                    magicString = magicdesc;
                }
                else
                {
                    magicString = string.Format("{0}\n{1}",magicString,magicdesc);
                }
            }
            att.text = magicString;
        }
        else
        {
            att.text = string.Format("[9b5c25]{0}[-]", "無");
        }

        UILabel bp = item.transform.Find("bp").GetComponent<UILabel>();
        bp.bitmapFont = UIManager.Instance.mFightFont;
        if (data != null)
        {
            // The battle point is formatted by Global.BattlePointChange with the fight bitmap font
            // set above.
            bp.text = Global.BattlePointChange(data.BattlePoint,1);
        }
        else
        {
            bp.text = Global.BattlePointChange(0,1);
        }

        UIGrid cardGrid = item.transform.Find("cardGrid").GetComponent<UIGrid>();
        for (int i = 0; i < data.CardNeedIds.Length; ++i)
        {
            CardInfoSetData setData = CardMgr.Instance.GetCardSetData(data.CardNeedIds[i]);
            // Cards without set data get no icon.
            if (setData == null)
            {
                continue;
            }
            PlayerCardData cardData = Player.me.mCard.GetCardData(data.CardNeedIds[i]);

            GameObject cardObj = NGUITools.AddChild(cardGrid.gameObject,m_heroTemplate);
            UIPropItem prop = cardObj.GetComponent<UIPropItem>();
            prop.Init(setData.m_index,3,0);
            // The attached UISolderCardItem carries the card data that OnSelCardItem later reads
            // from the clicked object.
            UISolderCardItem card = cardObj.AddComponent<UISolderCardItem>();
            card.CurCardSetData = setData;
            card.CurCardData = cardData;

            UILabel starLabel = cardObj.transform.Find("Label").GetComponent<UILabel>();
            starLabel.text = data.NeedLevel.ToString();

            // The icon is tinted black when the card is missing or below the required level, and
            // white otherwise. The label shows the required level, not the current one.
            if (cardData == null)
            {
                SetItemState(cardObj.transform, false);
            }
            else
            {
                if (cardData.Level >= data.NeedLevel)
                {
                    SetItemState(cardObj.transform, true);
                }
                else
                {
                    SetItemState(cardObj.transform, false);
                }
            }

            cardObj.SetActive(true);
        }
        cardGrid.Reposition(); 

        item.name = string.Format("solder_{0}", data.SolderId);
    }

    void SetItemState(Transform _trans, bool _state)
    {
        // GetComponentsInChildren includes the root, so every sprite on the icon takes the tint.
        UISprite[] sprs = _trans.GetComponentsInChildren<UISprite>();

        if (_state == false)
        {
            for (int i = 0; i < sprs.Length; ++i)
            {
                sprs[i].color = Color.black;
            }
        }
        else
        {
            for (int i = 0; i < sprs.Length; ++i)
            {
                sprs[i].color = Color.white;
            }
        }
    }
    string GetDesc(CardSolderData data)
    {
        string desc = string.Empty;
        bool canUse = true;
        for (int i = 0; i < data.CardNeedIds.Length; i++)
        {
            CardInfoSetData cardSetData = CardMgr.Instance.GetCardSetData(data.CardNeedIds[i]);
            if (cardSetData != null)
            {
                if (string.IsNullOrEmpty(desc))
                {
                    // Card names are joined in brackets, for example "[A][B]", and cards without
                    // set data are skipped.
                    desc = string.Format("[{0}]", cardSetData.Name);
                }
                else
                {
                    desc = string.Format("{0}[{1}]", desc, cardSetData.Name);
                }
            }

            if (canUse)
            {
                PlayerCardData cardData = Player.me.mCard.GetCardData(data.CardNeedIds[i]);
                if (cardData == null || cardData.Level < data.NeedLevel)
                {
                    canUse = false;
                }
            }
        }

        if (!string.IsNullOrEmpty(desc))
        {
            // With NeedLevel above zero, the text says all the cards must reach that many stars,
            // using a localized number from the G_NUMBER_ key. Otherwise it says to activate the
            // listed heroes. No known card leaves the text empty.
            if (data.NeedLevel > 0)
            {
                desc = string.Format("[29356d]{0}[-][404040]均達到{1}星[-]", desc, StringsMgr.GetString(string.Format("G_NUMBER_{0}", data.NeedLevel)));
            }
            else
            {
                desc = string.Format("[404040]啟動英雄[-][29356d]{0}[-]", desc);
            }
        }

        return desc;
    }

    public void OnSelCardItem(GameObject _go)
    {
        // The clicked object must carry the UISolderCardItem added in OnSolderItemCallBack.
        UISolderCardItem item = _go.GetComponent<UISolderCardItem>();
        if (item.CurCardSetData != null)
        {
            mCardInfo.Open(item.CurCardSetData, item.CurCardData);
        }
    }
}
