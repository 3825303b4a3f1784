/*
 * Drives a material-cost lucky box window. The current item's first material selects a reward
 * pool; the pool's 25 entries fill the left grid, and its id picks a background on the right
 * beside the material costs. Opening checks for a free bag cell and enough of each material. A
 * coroutine then hops a selection frame across random cells, slowing down, and shows the final
 * cell's reward with effects. A repeat open clears the old result, fades the grid out, reloads the
 * pool, fades it back in, then rolls. The four effects load asynchronously and are guarded
 * wherever used; bag messages keep material counts current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Networking;
using UnityEngine;
using ManyMgrs;
using Object = UnityEngine.Object;

public class UIWealBox : UIBase
{

	private static string effectABName = "effects/ui/choujiang";

	private static string[] effectNames = new string[]{"UI_chou_jiang","shan_guang","UI_liu_guang","UI_chou_jiang_shan"};

	/// <summary>
	/// InitLeft and the glow refresh both require the pool to return exactly this many entries, and
	/// the roll draws cell indices in [0, 25).
	/// </summary>
	private const int MaxRewardNum = 25;

	/// <summary>
	/// Indexed by the pool id from GetPoolId; InitRight activates only the matching entry.
	/// </summary>
	public GameObject[] mBgPools;

	public UIGrid mRewardGrid;

	public UIWealBoxItem mRewardTempObj;

	public UIPropItem mGetRewardItem;

	public UISprite mMaterialItem;

	public UIButton mOpenBtn;

	public GameObject mSelectObj;

	public TweenAlpha mRewardTweenAlpha;

	/// <summary>
	/// The effect fields stay null until OnEffectLoad stores them, so every use checks them first.
	/// </summary>
	private GameObject mEffectChouJiang;

	private GameObject mEffectChouJiangShan;

	private GameObject mEffectGetShan;

	private WealItemSetting.WealItem[] mWealBoxItems;

	private CommonMaterialData[] mMaterialsData;

	/// <summary>
	/// Pool of glow effects handed out to flagged grid cells; it grows by cloning its first entry
	/// when flagged cells outnumber it.
	/// </summary>
	private List<GameObject> mEffectLiuGuangs = new List<GameObject>();


	public override void OpenWindow(UIFont font,UIInfo info)
	{
		base.OpenWindow (font,info);
	    LoadEffect();
	    InitLeft();
		InitRight();
		// All three bag messages just recount materials and ignore their arguments.
		Messenger<uint, byte>.AddListener("AddItem", new Callback<uint, byte>(AddItem));
		Messenger<uint>.AddListener("RemoveItem", new Callback<uint>(RemoveItem));
		Messenger<uint, UInt16>.AddListener("Key_SyncItemCount", new Callback<uint, UInt16>(UpdateItemCount));
	}

	public override void CloseWindow ()
	{
		base.CloseWindow ();
		// Removal uses fresh delegates; C# delegate equality compares target and method, so these
		// match the ones added in OpenWindow.
		Messenger<uint, byte>.RemoveListener("AddItem", new Callback<uint, byte>(AddItem));
		Messenger<uint>.RemoveListener("RemoveItem", new Callback<uint>(RemoveItem));
		Messenger<uint, UInt16>.RemoveListener("Key_SyncItemCount", new Callback<uint, UInt16>(UpdateItemCount));
	}

	public override void OnClickEvent (GameObject obj)
	{
        // Clickable names hold an action and an optional index separated by '_'. For example,
        // "materialItem_2" yields the action "materialItem" and index 2, which shows the tip for
        // the third material.
        string[] unused = obj.name.Split('_');
		switch (unused[0])
		{
		    case "openBtn":
                OnOpenBox();
		        break;
            case "materialItem":
                if (unused.Length > 1)
                {
                    int id = 0;
                    // A failed parse leaves id at 0, so a malformed suffix shows the first
                    // material's tip.
                    Int32.TryParse(unused[1], out id);
                    if (mMaterialsData!=null && id < mMaterialsData.Length)
                    {
                        UIManager.Instance.ShowTips(Item.CreateItem(mMaterialsData[id].itemIndex));
                    }
                }
                break;
		}
	}

    private void LoadEffect()
    {
        for (int i = 0; i < effectNames.Length; i++)
        {
            // Passes this window as the callback argument so the static handler can reach the
            // instance.
            ResourceManager<UnityEngine.Object,SimpleGeneralResMgr>.GetInstance().LoadEffect(this,effectABName,effectNames[i],OnEffectLoad,this);
        }
    }

    /// <summary>
    /// The arg parameter carries the window. If the window has already been destroyed, Unity's null
    /// check fails and the loaded object is destroyed instead of attached.
    /// </summary>
    private static void OnEffectLoad(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        var this_ui = arg as UIWealBox;
        var go = obj as GameObject;
        if (this_ui)
        {
            for (int i = 0; i < effectNames.Length; i++)
            {
                if (effectNames[i].Equals(resName))
                {
                    // Effects share mSelectObj's parent, the space in which ShowAnim and SetResult
                    // compute positions.
                    go.transform.parent = this_ui.mSelectObj.transform.parent;
                    ResetTransformInfo(go.transform);
                    resetUIParticleSize(go.transform);
                    var panel = NGUITools.FindInParents<UIPanel>(this_ui.mSelectObj);
                    var renders = go.GetComponentsInChildren<Renderer>();
                    foreach (var render in renders)
                    {
                        // One above the owning panel's sorting order draws the particles over that
                        // panel's widgets.
                        render.sortingOrder = panel.sortingOrder + 1;
                    }
                    go.SetActive(false);
                    // The position in effectNames decides the slot: 0 and 1 are roll effects, 3 is
                    // the result flash, and 2 is a glow added to the pool. The glow is applied at
                    // once in case the grid is already built.
                    if (i == 0)
                    {
                        this_ui.mEffectChouJiang = go;
                    }
                    else if (i == 1)
                    {
                        this_ui.mEffectChouJiangShan = go;
                    }
                    else if (i == 2)
                    {
                        this_ui.mEffectLiuGuangs.Add(go);
                        this_ui.RefreshLeftRewardItemEffect();
                    }
                    else
                    {
                        this_ui.mEffectGetShan = go;
                    }
                    break;
                }
            }
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    private void AddItem(uint id,byte way)
	{
		RefreshMaterialsNum();
	}
	
	private void RemoveItem(uint id)
	{
		RefreshMaterialsNum();
	}
	
	private void UpdateItemCount(uint id,UInt16 count)
	{
		RefreshMaterialsNum();
	}

    private void InitLeft()
    {
        // The reward pool comes from the first material's item. If there are no materials, no
        // item, or not exactly MaxRewardNum pool entries, the window closes.
        var data = uq.mUIData as UIWealBoxData;
        mMaterialsData = Singleton<QuicklyUseItemMgr>.Instance.GetFirstMaterials(data.CurItemIndex);
        if (mMaterialsData != null)
        {
            var item = Item.CreateItem(mMaterialsData[0].itemIndex);
            if (item != null)
            {
                mWealBoxItems = Singleton<WealItemSetting>.Instance.GetBoxItemList(GetPoolId(item), MaxRewardNum);
                if (mWealBoxItems.Length == MaxRewardNum)
                {
                    UIHelper.InitItem(mRewardGrid.transform, mRewardTempObj, MaxRewardNum, null);
                    UIHelper.InitItem(mRewardGrid.transform, mRewardTempObj, MaxRewardNum, OnInitRewardItemCallback);
                    // Glows can be applied here only if the glow effect has already loaded;
                    // otherwise OnEffectLoad applies them when it arrives.
                    RefreshLeftRewardItemEffect();
                    mRewardGrid.Reposition();
                    return;
                }
            }
        }
        Close();
    }

    /// <summary>
    /// Reloads the pool and rebinds the existing cells. It runs while the grid is faded out between
    /// rolls, so the new entries appear on the fade-in.
    /// </summary>
    private void RefreshLeftRewardItem()
    {
        var item = Item.CreateItem(mMaterialsData[0].itemIndex);
        mWealBoxItems = Singleton<WealItemSetting>.Instance.GetBoxItemList(GetPoolId(item), MaxRewardNum);
        UIHelper.InitItem(mRewardGrid.transform, mRewardTempObj, MaxRewardNum, OnInitRewardItemCallback);
        RefreshLeftRewardItemEffect();
    }

    private void OnInitRewardItemCallback(UIWealBoxItem boxItem,int index)
    {
        // A cell keeps its prop display after its first bind, so only a fresh cell asks
        // UIPropItemMgr for one placed at its origin.
        if (boxItem.mPropItem)
        {
            boxItem.Init(boxItem.mPropItem, mWealBoxItems[index]);
        }
        else
        {
            var propItem = UIPropItemMgr.Instance.GetPropItem(this, boxItem.transform, Vector3.zero);
            boxItem.Init(propItem, mWealBoxItems[index]);
        }
    }

    /// <summary>
    /// Assigns glows in grid order to cells whose entry has IsBlinblin above zero. Example: with
    /// one pooled glow and three flagged cells, the first cell takes the pooled glow and two clones
    /// are added. A later refresh with one flagged cell reuses the first glow and hides the other
    /// two.
    /// </summary>
    private void RefreshLeftRewardItemEffect()
    {
        // effectNum is captured before any cloning, so clones made below are never switched off by
        // the trailing loop.
        int effectIndex = 0, effectNum = mEffectLiuGuangs.Count;
        if (mEffectLiuGuangs.Count > 0)
        {
            if (mWealBoxItems != null && mWealBoxItems.Length == MaxRewardNum)
            {
                for (int i = 0; i < mWealBoxItems.Length; i++)
                {
                    if (mWealBoxItems[i].IsBlinblin > 0)
                    {
                        // Relies on grid child i matching pool entry i.
                        var boxItem = mRewardGrid.transform.GetChild(i).GetComponent<UIWealBoxItem>();
                        if (boxItem)
                        {
                            GameObject effect = null;
                            if (effectIndex < effectNum)
                            {
                                effect = mEffectLiuGuangs[effectIndex++];
                            }
                            else
                            {
                                effect = Instantiate(mEffectLiuGuangs[0]);
                                mEffectLiuGuangs.Add(effect);
                            }
                            if (!effect.activeSelf)
                            {
                                effect.SetActive(true);
                            }
                            boxItem.SetEffect(effect);
                        }
                    }
                }
                while (effectIndex < effectNum)
                {
                    mEffectLiuGuangs[effectIndex++].SetActive(false);
                }
            }
        }
    }

    private void InitRight()
    {
        if (mMaterialsData != null)
        {
            var item = Item.CreateItem(mMaterialsData[0].itemIndex);
            int poolId = GetPoolId(item);
            // Example: an aryExtParam[0] of 0 gives pool 1 and shows mBgPools[1]; a pool id past
            // the array shows no background.
            if (poolId < mBgPools.Length)
            {
                mBgPools[poolId].SetActive(true);
            }
            ResetRewardSpr();
            // Clones the material sprite once per material under its parent; the callback names
            // each clone so clicks can find its data.
            UIHelper.InitItem(mMaterialItem.transform.parent, mMaterialItem, mMaterialsData.Length,OnMaterialsCallBack);
            RefreshMaterialsNum();
        }
    }

    /// <summary>
    /// Returns the result slot to a placeholder icon and hides both result effects; OnOpenBox also
    /// uses this to clear the previous reward before a reroll.
    /// </summary>
    private void ResetRewardSpr()
    {
        mGetRewardItem.ResetUI();
        UIPropItem.setIconBg(mGetRewardItem.mQltBg, PropQuality.Normal, true, mGetRewardItem);
        UIPropItem.setIcon(mGetRewardItem.mIcon, "zjm_171", UIManager.ms_uicommon_atlas);
        if (mEffectGetShan)
        {
            mEffectGetShan.SetActive(false);
        }
        if (mEffectChouJiang)
        {
            mEffectChouJiang.SetActive(false);
        }
    }

    private void OnMaterialsCallBack(UISprite material,int index)
    {
        var materialItem = Item.CreateItem(mMaterialsData[index].itemIndex);
        UIPropItem.setIcon(material, materialItem.info, null);
        material.name = string.Format("materialItem_{0}", index);
    }

    private void RefreshMaterialsNum()
    {
        // Centres the material widgets in a row: each slot is its label width plus 50, with 10
        // between slots. Example: label widths 30 and 40 give slots 80 and 90, for a total of 10 +
        // 170 = 180. The row then starts at x = -90, and the second slot sits at 0.
        int[] textWidths = new int[mMaterialsData.Length];
        int totalTextWidth = (textWidths.Length - 1) * 10;
        for (int i = 0; i < mMaterialsData.Length; i++)
        {
            int num = ItemManager.instance.GetItemNumInBag(mMaterialsData[i].itemIndex);
            int needNum = mMaterialsData[i].materialNum;
            var lab = mMaterialItem.transform.parent.GetChild(i).GetComponentInChildren<UILabel>(true);
            if (lab)
            {
                // Shown as have/need, in red when the bag holds fewer than needed and green
                // otherwise.
                lab.text = string.Format("{0}{1}/{2}[-]", needNum > num ? ItemManager.GetColorStr(PropQuality.Red1,false) : ItemManager.GetColorStr(PropQuality.Green,false), num, needNum);
            }
            textWidths[i] = lab.width + 50;
            totalTextWidth += textWidths[i];
        }
        // textWidths is read by child index, so the parent must hold no more children than there
        // are materials.
        int childCnt = mMaterialItem.transform.parent.childCount;
        int childIndex = 0;
        Vector3 offsetVect = Vector3.left * totalTextWidth / 2;
        while (childIndex < childCnt)
        {
            var item = mMaterialItem.transform.parent.GetChild(childIndex);
            item.localPosition = offsetVect;
            offsetVect.x += textWidths[childIndex++] + 10;
        }
    }

    private int GetPoolId(Item item)
    {
        // Pool ids are the item's first extension parameter plus one.
        return item.info.aryExtParam[0] + 1;
    }

    private void OnOpenBox()
    {
        // Only the first room.height - minus rows are searched for a free cell (a cell value of
        // 0).
        int minus = 10 - Player.me.GetmBagExtendCount();
        var room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
        bool hasEmpty = false;
        for (int row = 0; row < room.height - minus; row++)
        {
            for (int col = 0; col < room.width; col++)
            {
                if (room.GetCell(col, row) == 0)
                {
                    hasEmpty = true;
                    break;
                }
            }
            if (hasEmpty)
            {
                break;
            }
        }
        if (!hasEmpty)
        {
            UIManager.Instance.PushScreenTip("您的背包已滿，請先清理背包。");
            return;
        }
        // The first material short of its required count opens a search tip for that item and
        // stops the open.
        for (int i = 0; i < mMaterialsData.Length; i++)
        {
            int num = ItemManager.instance.GetItemNumInBag(mMaterialsData[i].itemIndex);
            if (num < mMaterialsData[i].materialNum)
            {
                UIManager.Instance.ShowSearchItemTip(mMaterialsData[i].itemIndex);
                return;
            }
        }

        // The button stays disabled until SetResult re-enables it, so rolls cannot overlap.
        SetOpenBtnState(false);
        // No reward on show means this is the first roll, so no reset or fade is needed.
        if (mGetRewardItem.mItem == null)
        {
            StartCoroutine(ShowAnim());
        }
        else
        {
            ResetRewardSpr();
            for (int i = 0; i < mEffectLiuGuangs.Count; i++)
            {
                mEffectLiuGuangs[i].SetActive(false);
            }
            mSelectObj.SetActive(false);
            if (mEffectChouJiangShan)
            {
                mEffectChouJiangShan.SetActive(false);
            }
            // Fades the grid out; OnAlphaTweenOver continues the sequence from there.
            BeginTweenAlpha(1, 0);
        }
    }

    /// <summary>
    /// Chains the fade steps by the tween's start value. A finished fade-in (from 0) starts the
    /// roll; a finished fade-out reloads the pool and fades back in.
    /// </summary>
    public void OnAlphaTweenOver()
    {
        if (mRewardTweenAlpha.from == 0)
        {
            StartCoroutine(ShowAnim());
        }
        else
        {
            RefreshLeftRewardItem();
            BeginTweenAlpha(0, 1);
        }
    }

    private void BeginTweenAlpha(float from,float to)
    {
        mRewardTweenAlpha.from = from;
        mRewardTweenAlpha.to = to;
        // Rewinding before enabling replays the tween from its start value even if it has already
        // run.
        mRewardTweenAlpha.ResetToBeginning();
        mRewardTweenAlpha.enabled = true;
    }

    /// <summary>
    /// Runs 35 steps. Each step jumps the frame to a random cell other than the previous one and
    /// replays the flash effect there.
    /// </summary>
    IEnumerator ShowAnim()
    {
        int speed = 35;
        int lastId = -1, rewardId = -1;
        while (speed > 0)
        {
            do
            {
                rewardId = UnityEngine.Random.Range(0, MaxRewardNum);
            } while (rewardId == lastId);
            lastId = rewardId;
            if (!mSelectObj.activeSelf)
            {
                mSelectObj.SetActive(true);
            }
            // Converts the cell's world position into the frame parent's local space, where the
            // frame and effects live.
            Vector3 itemPos = mRewardGrid.GetChild(rewardId).position;
            mSelectObj.transform.localPosition = mSelectObj.transform.parent.InverseTransformPoint(itemPos);
            if (mEffectChouJiangShan)
            {
                mEffectChouJiangShan.transform.localPosition = mSelectObj.transform.localPosition;
                // Deactivating before activating lets the effect replay at each new cell.
                mEffectChouJiangShan.SetActive(false);
                mEffectChouJiangShan.SetActive(true);
            }
            // Delays grow toward the end. Speeds 35 to 14 wait 0.2 s. Speeds 13 to 4 add 0.03 s
            // per step, so speed 10 gives 0.32 s. Speeds 3 and 2 use 0.5 + 2^(4 - speed) * 0.1,
            // giving 0.7 s and 0.9 s. The final step waits 0.25 s.
            float deltaTime = 0;
            if (speed >= 14)
            {
                deltaTime = 0.2f;
            }
            else if (speed >= 4)
            {
                deltaTime = 0.2f + (14 - speed) * 0.03f;
            }
            else if (speed > 1)
            {
                deltaTime = 0.5f + Mathf.Pow(2f, 4 - speed) * 0.1f;
            }
            else
            {
                deltaTime = 0.25f;
            }
            yield return new WaitForSeconds(deltaTime);
            speed--;
        }
        // The cell where the frame stopped decides which reward is shown.
        if (rewardId >= 0)
        {
            Item item = Item.CreateItem(mWealBoxItems[rewardId].rewardItem);
            SetResult(item);
        }
    }

    private void SetResult(Item item)
    {
        mGetRewardItem.FastSetClickDefault(null);
        mGetRewardItem.Init(item, 0);
        // Result effects are placed in the same parent space as the roll frame.
        Vector3 itemPos = mSelectObj.transform.parent.InverseTransformPoint(mGetRewardItem.transform.position);
        if (mEffectGetShan)
        {
            mEffectGetShan.transform.localPosition = itemPos;
            mEffectGetShan.SetActive(false);
            mEffectGetShan.SetActive(true);
        }
        if (mEffectChouJiang)
        {
            mEffectChouJiang.transform.localPosition = itemPos;
            mEffectChouJiang.SetActive(false);
            mEffectChouJiang.SetActive(true);
        }
        SetOpenBtnState(true);
    }

    private void SetOpenBtnState(bool isEnable)
    {
        // Zeroing the duration makes the enabled-state change show at once; 0.2 is restored for
        // later transitions.
        mOpenBtn.duration = 0;
        mOpenBtn.isEnabled = isEnable;
        mOpenBtn.duration = 0.2f;
        if (isEnable)
        {
            var lab = mOpenBtn.GetComponentInChildren<UILabel>(true);
            if (lab)
            {
                // After a result, the button label changes to the repeat-open text.
                lab.text = "繼續開啟";
            }
        }
    }

    private static void ResetTransformInfo(Transform ts)
    {
        ts.localPosition = Vector3.zero;
        ts.localScale = Vector3.one;
        // Sets world rotation, not local rotation, to identity.
        ts.rotation = Quaternion.identity;
    }
}
