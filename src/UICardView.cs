/*
 * Shows the player's card collection as a scrollable grid next to a summary of combined attributes
 * and battle points. The grid is rebuilt from CardMgr's sorted set data, filtered to owned cards
 * while the display toggle is on, and item states are refreshed on item and currency messages.
 * RefreshAtt sums attribute values and battle points from each owned card's level data and each
 * active solder entry, merges attributes by type and fills a second grid. Listeners are added in
 * Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Card;

//卡片副界面script
public class UICardView : MonoBehaviour
{
    public UIScrollView mCardScrollView;
    public UIGrid mCardGrid;
    public UICardItem mCardItem;        //item

    public UILabel mBattlePoint;//战力

    //当前属性值相关..
    public GameObject mNoAttObj;
    public UIScrollView mAttScrollView;
    public UIGrid mAttGrid;
    public UIMainGeneralItem mAttItem;

    public UICardInfo mCardInfo;        //卡牌详细信息

    public UIToggle mDisplayController;

    /// <summary>
    /// Items created by the last grid rebuild; cleared before each rebuild and refilled by
    /// OnCardItemCallBack.
    /// </summary>
    List<UICardItem> mCurCardItems = new List<UICardItem>();

    List<CardInfoSetData> mSetDatas;

    void Awake()
    {
        Messenger<int>.AddListener("Key_CardDataUpdate", OnCardInfoUpdate);
        Messenger<uint, byte>.AddListener("AddItem", AddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.AddListener("RemoveItem", RemoveItem);
        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", OnMoneyChange);
        // Task changes matter only for the solder task group, see TaskChange.
        Messenger<int, int>.AddListener("Key_TaskValueChange", TaskChange);

        mBattlePoint.bitmapFont = UIManager.Instance.mFightFont;
    }
    void OnDestroy()
    {
        Messenger<int>.RemoveListener("Key_CardDataUpdate", OnCardInfoUpdate);
        Messenger<uint, byte>.RemoveListener("AddItem", AddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.RemoveListener("RemoveItem", RemoveItem);
        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", OnMoneyChange);
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", TaskChange);
    }

    /// <summary>
    /// Listeners stay registered while hidden, but RefreshAtt does nothing while inactive, so
    /// changes made meanwhile are picked up here.
    /// </summary>
    void OnEnable()
    {
        RefreshAtt();
    }

    void AddItem(uint id, byte way)
    {
        RefreshItemState();
    }
    private void TaskChange(int groupId, int taskId)
    {
        if (groupId == CardMgr.CardSolderTaskGroup)
        {
            RefreshAtt();
        }
    }
    void ItemCount(uint id, ushort count)
    {
        RefreshItemState();
    }
    void RemoveItem(uint id)
    {
        RefreshItemState();
    }
    void OnMoneyChange(eCurrencyType type)
    {
        RefreshItemState();
    }
    /// <summary>
    /// Lets each card item re-evaluate its state after item counts or currency change, without
    /// rebuilding the grid.
    /// </summary>
    void RefreshItemState()
    {
        for (int i = 0; i < mCurCardItems.Count; i++)
        {
            mCurCardItems[i].SetSate();
        }
    }
    // Use this for initialization
    void Start()
    {
        OnToggleChange();
        RefreshAtt();
    }

    /// <summary>
    /// With the toggle on, keeps only entries whose CardId the player has card data for; otherwise
    /// CardMgr's sorted list is used as is.
    /// </summary>
    void ResetCardSetData()
    {
        mSetDatas = CardMgr.Instance.SortCardInfoSetDataList;
        if (mDisplayController.value)
        {
            List<CardInfoSetData> tmpDatas = new List<CardInfoSetData>();
            for (int i = 0; i < mSetDatas.Count; i++)
            {
                if (Player.me.mCard.GetCardData(mSetDatas[i].CardId) != null)
                {
                    tmpDatas.Add(mSetDatas[i]);
                }
            }
            mSetDatas = tmpDatas;       //得到有的卡片的服务器的数据
        }
    }
    public void OnToggleChange()
    {
        ResetCardSetData();

        // Cleared first because the callback below appends each initialised item.
        mCurCardItems.Clear();

        UIHelper.InitItem<UICardItem>(mCardGrid.transform, mCardItem, mSetDatas.Count, OnCardItemCallBack);
     
        mCardGrid.Reposition();
        mCardScrollView.ResetPosition();
    }

    /// <summary>
    /// cardData is null for cards the player lacks; SetItem receives it either way.
    /// </summary>
    void OnCardItemCallBack(UICardItem item, int index)
    {
        CardInfoSetData data = mSetDatas[index];
        PlayerCardData cardData = Player.me.mCard.GetCardData(data.CardId);
        item.SetItem(mSetDatas[index], cardData);//创建卡牌

        mCurCardItems.Add(item);
    }

    void OnCardItemClick(UICardItem item)
    {
        mCardInfo.Open(item.CurCardSetData, item.CurCardData);
    }

    /// <summary>
    /// Returns early while this object is inactive; OnEnable recomputes later.
    /// </summary>
    void RefreshAtt()
    {
        if (!gameObject.activeSelf)     //孩子节点是否可见性..
        {
            return;
        }
        int battlePoint = 0;
        //当前属性
        Dictionary<MAGIC_ATTRIB, MagicAttrib> magics = new Dictionary<MAGIC_ATTRIB, MagicAttrib>();
        //卡牌属性..
        battlePoint = GetBattlePoint(magics);
        //等级属性
        List<CardSolderData> solderDatas = CardMgr.Instance.GetAllActiveSolderDatas();
        for (int i = 0; i < solderDatas.Count; i++)
        {
            battlePoint += solderDatas[i].BattlePoint;
            //英雄的属性相加
            for (int j = 0; j < solderDatas[i].MagicAtts.Length; j++)
            {
                AddMagicValue(magics, solderDatas[i].MagicAtts[j]);
            }
        }

        // Attribute rows follow the dictionary's enumeration order.
        mTotalAtt = new List<MagicAttrib>(magics.Values);
        UIHelper.InitItem<UIMainGeneralItem>(mAttGrid.transform, mAttItem, mTotalAtt.Count, OnAttItemCallBack);
    
        mAttGrid.Reposition();
        mAttScrollView.ResetPosition();     //重置位置..
        // The placeholder is shown only when no attribute was collected.
        mNoAttObj.SetActive(mTotalAtt.Count == 0);
        mBattlePoint.text = Global.BattlePointChange(battlePoint, 2);
    }

    /// <returns>卡牌战力</returns>
    public static int GetBattlePoint(Dictionary<MAGIC_ATTRIB, MagicAttrib> magics)
    {
        // Adds each owned card's level attributes into magics, which the caller shares, and
        // returns the summed battle points; a card with no magic data for its level adds nothing.
        int battlePoint = 0;
        List<PlayerCardData> cardDatas = Player.me.mCard.CardDatas;
        //卡牌属性
        for (int i = 0; i < cardDatas.Count; i++)
        {
            CardMagicData data = CardMgr.Instance.GetCardMagicData(cardDatas[i].CardId, cardDatas[i].Level);
            if (data != null)
            {
                for (int j = 0; j < data.MagicAtts.Length; j++)
                {
                    AddMagicValue(magics, data.MagicAtts[j]);
                }
                battlePoint += data.BattlePoint;
            }
        }

        return battlePoint;
    }
    /// <summary>
    /// Merges one attribute into the map by type, summing three value slots: [10,0,0] plus [5,2,0]
    /// gives [15,2,0]. A new entry starts from zeros with only the type copied, so the incoming
    /// attribute is neither stored nor changed; magic.value needs at least three slots.
    /// </summary>
    static void AddMagicValue(Dictionary<MAGIC_ATTRIB, MagicAttrib> magics, MagicAttrib magic)
    {
        MagicAttrib value;
        if (!magics.TryGetValue(magic.attribType, out value))
        {
            value = new MagicAttrib() { attribType = magic.attribType };
            value.value = new int[3];
        }
        for (int i = 0; i < value.value.Length; i++)
        {
            value.value[i] += magic.value[i];
        }
        magics[value.attribType] = value;
    }
    List<MagicAttrib> mTotalAtt;

    void OnAttItemCallBack(UIMainGeneralItem item, int index)
    {
        // Expects a space in the stripped description: the text before the first space gets the
        // first colour, and the rest, space included, gets the second.
        string costStr = NGUIText.StripSymbols(UIHelper.GetMagicDesc(mTotalAtt[index], false));
        int cutIndex = costStr.IndexOf(' ');
        item.mDes.text = string.Format("[9b5c25]{0} [ac0909]{1}[-][-]", costStr.Substring(0, cutIndex), costStr.Substring(cutIndex));
    }

    /// <summary>
    /// Rebuilds the attribute summary, then updates only the first grid item showing that card.
    /// </summary>
    void OnCardInfoUpdate(int id)
    {
        RefreshAtt();
        for (int i = 0; i < mCurCardItems.Count; i++)
        {
            UICardItem item = mCurCardItems[i];
            if (item.CurCardSetData.CardId == id)
            {
                mCurCardItems[i].SetItem(item.CurCardSetData, Player.me.mCard.GetCardData(id));
                return;
            }
        }
    }
}
