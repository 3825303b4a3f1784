/*
 * Shows a popup that extends a wardrobe entry's expiry by spending a material item. `Show` must
 * run first: it stores the wardrobe type and entry id, fills the icon, name, description and cost
 * display, and shows the new expiry date. That date is the later of now and the entry's current
 * expiry, plus seven days. While the popup exists, item-add and item-count messages refresh the
 * "owned/required" count; the listeners are added in `Awake` and removed in `OnDestroy`.
 * `OnConfirm` checks the count again and either opens the item-search tip or hides the popup and
 * sends the extend request.
 */
using UnityEngine;

public class ContinueTimeTip : MonoBehaviour
{

	void Awake()
	{
		Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
		Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
	}

	void OnDestroy()
	{
		Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
		Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
	}


	public UIPropItem wardItem;
	public UILabel wardDescLab;
	public UILabel timeLab;
	public UILabel nameLab;
	public UIPropItem costItem;

	/// <summary>
	/// Set only by `Show`; `OnConfirm` and `RefreshGoodsCount` look up the config through these two
	/// fields, so they read the last entry shown.
	/// </summary>
	private int selectId;
	private KE_WardrobeType mType;
	public void OnConfirm()
	{
        WardrobeSetting.KWardrobeData cur = WardrobeSetting.GetData(mType, (uint)selectId);
        int itemCount = ItemManager.instance.GetItemNumInBag(cur.TimeExpendStuffItem);

        // The bag may have changed since `Show`, so the count is read again; when it is short, the
        // popup stays open and the request is not sent.
        if (itemCount < cur.TimeExpendStuffItemNum)
        {
            UIManager.Instance.ShowSearchItemTip(cur.TimeExpendStuffItem);
            return;
        }
        gameObject.SetActive(false);
        Player.me.mWardrobe.ApplySetTimeOut((byte)mType, (uint)selectId);
	}
	
	public void Show(KE_WardrobeType type, int selId)
	{
		mType = type;
        selectId = selId;

        WardrobeSetting.KWardrobeData cur = WardrobeSetting.GetData(mType, (uint)selectId);
        UIPropItem.setIcon(wardItem.mIcon, cur.iconName, null);

        costItem.FastSetClickDefault();
        costItem.Init(Item.CreateItem(cur.TimeExpendStuffItem), 0, int.MaxValue);

        int itemCount = ItemManager.instance.GetItemNumInBag(cur.TimeExpendStuffItem);
        if (itemCount < cur.TimeExpendStuffItemNum)
        {
            // NGUI colour markup: red when short, green otherwise, e.g. 3 owned of 5 needed shows
            // "3/5" in red.
            costItem.mNumLabel.text = string.Format("[ff0000]{0}/{1}[-]", itemCount, cur.TimeExpendStuffItemNum);
            costItem.showCountBg();
        }
        else
        {
            costItem.mNumLabel.text = string.Format("[00ff00]{0}/{1}[-]", itemCount, cur.TimeExpendStuffItemNum);
            costItem.showCountBg();
        }
        nameLab.text = ItemManager.GetColorStr(cur.strName, cur.mQlt);

        wardDescLab.text = cur.szDesc;

        long curTime = GameUtils.GetTime();
        WardrobeItem ward = Player.me.mWardrobe.GetWardrobe((byte)type).GetItem((uint)selectId);
        long outTime = ward.timeOut;
        // Taking the maximum makes an expired entry extend from now. With an expiry before now,
        // the new date is now plus 7 days; with an expiry still ahead, it is that expiry plus 7
        // days.
        System.DateTime showTime = GameUtils.UnixTimeToDateTime(System.Math.Max(curTime, outTime));

        // 在原基础上推长7天时间
        showTime = showTime.AddDays(7);
        timeLab.text = "有效期至" + GameUtils.ShowYMDTimeString(showTime);

        gameObject.SetActive(true);
    }

	/// <summary>
	/// The message arguments are ignored; any item change recounts the cost item for the current
	/// entry.
	/// </summary>
	void OnAddItem(uint itemId, byte way)
	{
		RefreshGoodsCount();
	}

	void ItemCount(uint id, ushort count)
	{
		RefreshGoodsCount();
	}

	/// <summary>
	/// Uses the same colour rule as `Show`, so the label stays consistent after bag changes.
	/// </summary>
	void RefreshGoodsCount()
	{
        WardrobeSetting.KWardrobeData cur = WardrobeSetting.GetData(mType, (uint)selectId);
        int itemCount = ItemManager.instance.GetItemNumInBag(cur.TimeExpendStuffItem);

        if (itemCount < cur.TimeExpendStuffItemNum)
        {
            costItem.mNumLabel.text = string.Format("[ff0000]{0}/{1}[-]", itemCount, cur.TimeExpendStuffItemNum);
            costItem.showCountBg();
        }
        else
        {
            costItem.mNumLabel.text = string.Format("[00ff00]{0}/{1}[-]", itemCount, cur.TimeExpendStuffItemNum);
            costItem.showCountBg();
        }
	}

	public void OnCancel()
	{
		gameObject.SetActive(false);
	}
}
