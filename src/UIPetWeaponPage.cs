/*
 * Shows the selected pet's weapon at its current level and at the next level, with the upgrade
 * cost, and sends the upgrade request. Weapons are looked up by the pet's name group and level,
 * and level 0 means no weapon is equipped. Init reads the selected pet, then draws the current
 * side, the next side and the button label in that order. Every item add, count or remove event
 * and every upgrade event re-runs Init, so the levels and bag counts shown stay current.
 * OnClickEvent checks the same level-plus-one entry and bag count before asking for the upgrade.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIPetWeaponPage : MonoBehaviour
{
    #region member variables

    /// <summary>
    /// 当前武器属性
    /// </summary>
    public UIPropItem mCurWeaponItem;
    public UILabel curPetBattlePoint;
    public UILabel curMasterBattlePoint;
    public UILabel curPetAttrAddRate;
    public UILabel curMasterAttrAddRate;
    public UILabel curPetAttr;
    public UILabel curMasterAttr;

    /// <summary>
    /// 升级后武器属性
    /// </summary>
    public UIPropItem mNextWeaponItem;
    public UILabel nextPetBattlePoint;
    public UILabel nextMasterBattlePoint;
    public UILabel nextPetAttrAddRate;
    public UILabel nextMasterAttrAddRate;
    public UILabel nextPetAttr;
    public UILabel nextMasterAttr;

    public GameObject nullObj;

    public UIPropItem mCostItem;

    public UIMainGeneralItem mBtnItem;

    #endregion

    #region common_evts

    void OnEnable()
    {
        // Removed in OnDisable with the same handlers, so redraws happen only while the page is
        // active.
        Messenger<int>.AddListener("Key_PetFlagWeaponUpgrade", UpgradeCallBack);

        Messenger<uint, byte>.AddListener("AddItem", AddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.AddListener("RemoveItem", RemoveItem);
    }
    /// <summary>
    /// Init re-reads the pet selected in UIPets rather than the pet id carried by the event.
    /// </summary>
    void UpgradeCallBack(int petId)
    {
        UIManager.Instance.PushScreenTip("進階成功！");
        Init();
    }
    void OnDisable()
    {
        Messenger<int>.RemoveListener("Key_PetFlagWeaponUpgrade", UpgradeCallBack);
        Messenger<uint, byte>.RemoveListener("AddItem", AddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.RemoveListener("RemoveItem", RemoveItem);
    }

    /// <summary>
    /// Any bag change redraws the whole page, because the cost label reads bag counts.
    /// </summary>
    void AddItem(uint id, byte way)
    {
        Init();
    }
    void ItemCount(uint id, ushort count)
    {
        Init();
    }
    void RemoveItem(uint id)
    {
        Init();
    }

    #endregion

    #region public methods

    /// <summary>
    /// Stays -1 until Init copies UIPets.selectPetId. OnClickEvent and ShowBtnState read the pet
    /// through this field, so Init must run first.
    /// </summary>
    private int selectPetId = -1;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        selectPetId = UIPets.selectPetId;
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);

        ShowCurPage(mPetItem);
        ShowNextPage(mPetItem);
        ShowBtnState();
    }

    /// <summary>
    /// The upgrade is sent only when a level-plus-one entry exists and the bag holds at least its
    /// materialNum of the cost item. With materialNum 10 and 7 held, the item search tip opens
    /// instead. With no next entry, the top-level tip shows.
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
        PetsSetting.PetWeapon nextWeapon = PetsSetting.GetPetWeaponByGroupAndLv(mPetItem.petData.nNameGroup, mPetItem.PetWeaponLv + 1);
        if (nextWeapon != null)
        {
            int costNum = ItemManager.instance.GetItemNumInBag(nextWeapon.mLevelUpCost.itemIndex);
            if (costNum < nextWeapon.mLevelUpCost.materialNum)
            {
                UIManager.Instance.ShowSearchItemTip(nextWeapon.mLevelUpCost.itemIndex);
                return;
            }
        }
        else
        {
            UIManager.Instance.PushScreenTip("本命武器已進階到最高！");
            return;
        }

        Player.me.mPets.DoPetWeaponUpgrade(selectPetId);
    }

    #endregion

    #region private methods

    void ShowCurPage(PetItem mPetItem)
    {
        // Looked up at PetWeaponLv. When the result is null, as at level 0, the level-1 weapon is
        // shown greyed with a placeholder name, and the add-rate panel is hidden.
        var curWeapon = PetsSetting.GetPetWeaponByGroupAndLv(mPetItem.petData.nNameGroup, mPetItem.PetWeaponLv);
        if (curWeapon != null)
        {
            mCurWeaponItem.ResetUI();
            mCurWeaponItem.mIcon.color = Color.white;
            DynamicAtlasMgr.Instance.SetUISprite(this.mCurWeaponItem.mIcon, curWeapon.mIcon, null);

            // The quality from mNameColor sets both the icon background and the colour of the
            // weapon name.
            RoundBoxQuality rbe = ItemManager.GetRoundBoxQuality(curWeapon.mNameColor);
            PropQuality qlty = ItemManager.GetPropQuality(curWeapon.mNameColor);
            UIPropItem.setIconBg(mCurWeaponItem.mQltBg, qlty);
            this.mCurWeaponItem.mPropName.text = ItemManager.GetColorStr(curWeapon.weaponName, qlty);

            curPetBattlePoint.text = "上陣戰力：" + curWeapon.nPetFightPower.ToString();
            curMasterBattlePoint.text = "護主戰力：" + curWeapon.nMasterFightPower.ToString();

            this.curPetAttrAddRate.text = string.Format("整體提升同伴屬性加成 {0}%", curWeapon.nPetPoint);
            this.curMasterAttrAddRate.text = string.Format("整體提升護主屬性加成 {0}%", curWeapon.nMasterPoint);

            string sAttr = "";
            List<MagicAttrib> magicList = curWeapon.listPetMagic;
            for (int i = 0; i < magicList.Count; i++)
            {
                // Each description is cut at its first space and a tab is inserted before the
                // rest, so Attack +50 gives Attack, tab, then +50 with its space. Lines join with
                // newlines, and an empty list leaves the label empty.
                string attrDesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(magicList[i]));
                int id = attrDesc.IndexOf(' '); attrDesc = string.Format("{0}\t{1}", attrDesc.Substring(0, id), attrDesc.Substring(id));
                if (sAttr == "")
                {
                    sAttr = attrDesc;
                }
                else
                {
                    sAttr = string.Format("{0}\n{1}", sAttr, attrDesc);
                }
            }
            curPetAttr.text = sAttr;

            sAttr = "";
            magicList = curWeapon.listMasterMagic;
            for (int i = 0; i < magicList.Count; i++)
            {
                string attrDesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(magicList[i]));
                int id = attrDesc.IndexOf(' '); attrDesc = string.Format("{0}\t{1}", attrDesc.Substring(0, id), attrDesc.Substring(id));
                if (sAttr == "")
                {
                    sAttr = attrDesc;
                }
                else
                {
                    sAttr = string.Format("{0}\n{1}", sAttr, attrDesc);
                }
            }
            curMasterAttr.text = sAttr;

            curPetAttrAddRate.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            // A level-1 entry must exist for the pet's name group: its icon stands in for the
            // unequipped weapon.
            var defaultWeapon = PetsSetting.GetPetWeaponByGroupAndLv(mPetItem.petData.nNameGroup, 1);
            DynamicAtlasMgr.Instance.SetUISprite(this.mCurWeaponItem.mIcon, defaultWeapon.mIcon, null);
            
            RoundBoxQuality rbe = ItemManager.GetRoundBoxQuality(defaultWeapon.mNameColor);
            PropQuality pqlty = ItemManager.GetPropQuality(defaultWeapon.mNameColor);
            UIPropItem.setIconBg(mCurWeaponItem.mQltBg, rbe);

            curPetAttrAddRate.transform.parent.gameObject.SetActive(false);

            this.mCurWeaponItem.mIcon.color = UIHelper.GrayColor;
            this.mCurWeaponItem.ResetUI();
            this.mCurWeaponItem.mPropName.text = "[515151]未裝備本命武器[-]";
        }
        mCurWeaponItem.gameObject.SetActive(true);
    }

    void ShowNextPage(PetItem mPetItem)
    {
        // Looks up level PetWeaponLv + 1, so at level 0 it previews level 1. A null result means
        // the top level is reached, and nullObj replaces the item, stats and cost.
        PetsSetting.PetWeapon nextWeapon = PetsSetting.GetPetWeaponByGroupAndLv(mPetItem.petData.nNameGroup, mPetItem.PetWeaponLv + 1);
        if (nextWeapon != null)
        {
            nullObj.SetActive(false);
            mNextWeaponItem.ResetUI();
            mNextWeaponItem.mIcon.color = Color.white;
            DynamicAtlasMgr.Instance.SetUISprite(this.mNextWeaponItem.mIcon, nextWeapon.mIcon, null);

            RoundBoxQuality rbe = ItemManager.GetRoundBoxQuality(nextWeapon.mNameColor);
            PropQuality qlty = ItemManager.GetPropQuality(nextWeapon.mNameColor);
            UIPropItem.setIconBg(mNextWeaponItem.mQltBg, qlty);

            this.mNextWeaponItem.mPropName.text = ItemManager.GetColorStr(nextWeapon.weaponName, qlty);
            this.nextPetBattlePoint.text = "上陣戰力：" + nextWeapon.nPetFightPower.ToString();
            this.nextMasterBattlePoint.text = "護主戰力：" + nextWeapon.nMasterFightPower.ToString();

            this.nextPetAttrAddRate.text = string.Format("整體提升同伴屬性加成 {0}%", nextWeapon.nPetPoint);
            this.nextMasterAttrAddRate.text = string.Format("整體提升護主屬性加成 {0}%", nextWeapon.nMasterPoint);

            string sAttr = "";
            List<MagicAttrib> magicList = nextWeapon.listPetMagic;
            for (int i = 0; i < magicList.Count; i++)
            {
                string attrDesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(magicList[i]));
                int id = attrDesc.IndexOf(' '); attrDesc = string.Format("{0}\t{1}", attrDesc.Substring(0, id), attrDesc.Substring(id));

                if (sAttr == "")
                {
                    sAttr = attrDesc;
                }
                else
                {
                    sAttr = string.Format("{0}\n{1}", sAttr, attrDesc);
                }
            }
            this.nextPetAttr.text = sAttr;


            sAttr = "";
            magicList = nextWeapon.listMasterMagic;
            for (int i = 0; i < magicList.Count; i++)
            {
                string attrDesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(magicList[i]));
                int id = attrDesc.IndexOf(' '); attrDesc = string.Format("{0}\t{1}", attrDesc.Substring(0, id), attrDesc.Substring(id));

                if (sAttr == "")
                {
                    sAttr = attrDesc;
                }
                else
                {
                    sAttr = string.Format("{0}\n{1}", sAttr, attrDesc);
                }
            }
            nextMasterAttr.text = sAttr;

            //属性栏都显示了
            nextPetAttrAddRate.transform.parent.gameObject.SetActive(true);
            mCostItem.transform.parent.gameObject.SetActive(true);

            //进阶消耗
            mCostItem.Init(nextWeapon.mLevelUpCost, 3);
            mCostItem.FastSetClickDefault();
            // Shows the bag count against materialNum, the same pair OnClickEvent compares, for
            // example 7 held of 10 needed.
            mCostItem.mNumLabel.text = UIHelper.NotEnoughWhiteAndRedString(ItemManager.instance.GetItemNumInBag(nextWeapon.mLevelUpCost.itemIndex), nextWeapon.mLevelUpCost.materialNum);

            //整个内容显示
            mNextWeaponItem.gameObject.SetActive(true);
        }
        else
        {
            //“无”显示
            nullObj.SetActive(true);
            mNextWeaponItem.gameObject.SetActive(false);
            nextPetAttrAddRate.transform.parent.gameObject.SetActive(false);
            mCostItem.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置按钮状态 装备 进阶
    /// </summary>
    void ShowBtnState()
    {
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);

        // The button reads equip at level 0 and advance at any higher level.
        if (mPetItem.PetWeaponLv == 0)
        {
            mBtnItem.mDes.text = "裝備";
        }
        else
        {
            mBtnItem.mDes.text = "進階";
        }
    }

    #endregion

    /// <summary>
    /// 关闭按钮使用
    /// </summary>
    public void ClosePage()
    {
        // Deactivating runs OnDisable, which removes every listener.
        gameObject.SetActive(false);
    }
}
