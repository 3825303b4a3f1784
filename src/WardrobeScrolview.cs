/*
 * Draws one list cell for a wardrobe entry. UpdateShow fills the frame, icon, name and state from
 * config data and the player's wardrobe, and stores the id and wardrobe for ShowStarInfo. While
 * enabled, the cell listens for selection messages to toggle its highlight and for level changes
 * to redraw its stars. Owned entries show expired, equipped or new markers and an upgrade hint;
 * unowned ones show a lock and an activation hint.
 */
using UnityEngine;

/// 服饰 坐骑 翅膀面具 item
public class WardrobeScrolview : MonoBehaviour {
    public UISprite mNormalBg;
    public UISprite mSelectBg;
    public UIPropItem mItem;
    public UILabel mName;
    public UILabel isActiveLab;
    public UILabel starLv;
    public int nId;
    private WardrobeBase curWardBase;

    public void UpdateShow(WardrobeSetting.KWardrobeData mData, WardrobeBase wardBase) {
        curWardBase = wardBase;
        mItem.ResetUI();
        // The frame sprite is named by quality number: quality 3 gives "box_q3".
        string bgName = string.Format("box_q{0}", (int)mData.mQlt);
        UIPropItem.setIcon(mItem.mQltBg, bgName, UIManager.ms_uicommon_atlas);
        UIPropItem.setIcon(mItem.mIcon, mData.iconName);
        gameObject.name = "btnItem_" + mData.nId;
        this.nId = mData.nId;
        mName.text = mData.strName;
        WardrobeItem wardItem = wardBase.GetItem((uint)mData.nId);
        if (wardItem!= null) {
            mItem.mIcon.gameObject.SetActive(true);
            // An expired owned item gets a black icon and the expired marker, and its new-dot is
            // hidden.
            if (wardItem.GetStatus() == WardrobeItem.StatusType.emWARDROBE_STATUS_EXPIRED) {
                mItem.mIcon.color = new Color(0f, 0f, 0f, 1f);
                mItem.mEquipedSpr.SetActive(true);
                mItem.mEquipedSpr.GetComponent<UISprite>().spriteName = "wg_expired";
                mItem.mEquipedSpr.GetComponent<UISprite>().MakePixelPerfect();
                mItem.mRedBg.SetActive(false);
            } else {
                mItem.mIcon.color = Color.white;
                // Equipped is checked by reference against the wardrobe's current item. Owned
                // items that are not equipped show the new-dot from bIsNew.
                if (wardBase.mCurEquipItem == wardItem) {
                    mItem.mEquipedSpr.GetComponent<UISprite>().spriteName = "c_128";
                    mItem.mEquipedSpr.GetComponent<UISprite>().MakePixelPerfect();
                    mItem.mEquipedSpr.SetActive(true);
                } else {
                    mItem.mRedBg.SetActive(mData.bIsNew);
                }
            }
            mItem.mSuoObj.SetActive(false);
            isActiveLab.text = "[007801]已啟動[-]";
            // The hint sprite means upgradable for owned entries and activatable for unowned ones.
            mItem.mCDSpr.gameObject.SetActive(WardrobeSetting.wardItemCanUpgrade(mData,curWardBase.mType));
        } else {
            mItem.mRedBg.SetActive(mData.bIsNew);
            mItem.mSuoObj.SetActive(true);
            mItem.mEquipedSpr.SetActive(false);
            mItem.mCDSpr.gameObject.SetActive(WardrobeSetting.wardItemCanActive(mData));
            isActiveLab.text = "[AC0909]未啟動[-]";
        }
        ShowStarInfo((uint)nId);
    }

    private void ShowStarInfo(uint nId) {
        if (starLv == null || curWardBase == null)
            return;
        WardrobeItem wardItem = curWardBase.GetItem(nId);
        if (wardItem != null) {
            if (wardItem.GetLevel() > 0) {
                starLv.gameObject.SetActive(true);
                isActiveLab.gameObject.SetActive(false);

                // The count shows the level within groups of five: levels 1 to 4 show as
                // themselves, 7 shows x2 and 10 shows x5. The star sprite is chosen from the full
                // level.
                int level = wardItem.GetLevel() % 5 == 0 ? 5 : wardItem.GetLevel() % 5;
                starLv.text = "x" + level;
                starLv.transform.GetChild(0).GetComponent<UISprite>().spriteName = WardrobeSetting.GetStarName(wardItem.GetLevel());
            } else {
                starLv.gameObject.SetActive(false);
                isActiveLab.gameObject.SetActive(true);
            }
        }else {
            starLv.gameObject.SetActive(false);
            isActiveLab.gameObject.SetActive(true);
        }
    }

    void OnSelectItem(MSG_SelectItem msg) {
        if (msg.selectIdx == nId) {
            mSelectBg.gameObject.SetActive(true);
        } else {
            mSelectBg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only the cell whose id matches redraws. It reads the level afresh from the wardrobe.
    /// </summary>
    void S2cStarLvUp(uint id, byte level) {
        if (id == nId) {
            ShowStarInfo((uint)nId);
        }
    }
    /// <summary>
    /// Handlers are added on enable and removed on disable in matching pairs, so hidden cells get
    /// no messages.
    /// </summary>
    void OnEnable() {
        GameMessage<MSG_SelectItem>.msgHandlers += OnSelectItem;
        Messenger<uint, byte>.AddListener( "Key_WardrobeSetLevel", S2cStarLvUp);
    }

    void OnDisable() {
        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelectItem;
        Messenger<uint, byte>.RemoveListener("Key_WardrobeSetLevel", S2cStarLvUp);
    }
}
