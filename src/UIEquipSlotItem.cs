/*
 * Renders one gem slot of an equipment item from equip.gemData[index]. A closed slot hides the
 * icon frame and disables the button. An open empty slot shows a placeholder on a grey background,
 * a filled slot shows the gem icon, its quality colour and its level, and a locked slot shows a
 * lock sprite. The tips marker shows whether UIEquipDevelopData finds something to do there:
 * studding a gem, upgrading or replacing the current one, or opening the locked slot.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;

public class UIEquipSlotItem : MonoBehaviour
{
    public UISprite mIcon;
    public UIButton mBtn;
    public UILabel mLvl;

    public UISprite mColor;
    public UISprite mBackground;

    public GameObject mSlotTipsObj;

    public GameObject mbtn;

    public EquipGemData CurSlotData
    {
        get;
        private set;
    }
    public int currindex;

    public void SetItem(Item equip, int index)
    {
        currindex = index;
        // A null entry disables the button and leaves the icon state unchanged.
        CurSlotData = equip.gemData[index];
        bool btnEnabled = true;
        bool showLvl = false;
        // The upgrade button is hidden first and shown again only for a filled slot whose gem
        // gives a GemUpgradeCount other than -1.
        mbtn.SetActive(false);

        if (CurSlotData != null)
        {
            switch (CurSlotData.mGemSlotState)
            {
                case EquipGemSlotState.Close:
                    btnEnabled = false;
                    mIcon.transform.parent.gameObject.SetActive(false);
                    mSlotTipsObj.SetActive(false);
                    break;
                case EquipGemSlotState.Open:
                    {
                        mIcon.transform.parent.gameObject.SetActive(true);
                        mIcon.gameObject.SetActive(true);
						mBackground.spriteName = "xq_10";
						if (CurSlotData.mGem == null)
                        {
                            mIcon.atlas = UIManager.ms_uicommon_atlas;
                            mIcon.spriteName = "c_51";
							mBackground.color = Color.gray;
                            List<Item> addItems = null;
                            // Only the bool result is used; the list filled through ref is
                            // dropped.
                            mSlotTipsObj.SetActive(UIEquipDevelopData.HasGemToStudded(equip, ref addItems));
                        }
                        else
                        {
                            UIPropItem.setIcon(mIcon, CurSlotData.mGem.info);
							mBackground.color = ItemManager.GetQltColorRGB(CurSlotData.mGem.info.mPropQuality);
							mLvl.text = string.Format("{0}級", CurSlotData.mGem.index.nLevel);
                            showLvl = true;
                            List<Item> addItems = null;
                            // The marker shows if the gem can be upgraded or a better gem could
                            // replace it.
                            mSlotTipsObj.SetActive(UIEquipDevelopData.HasGemToUpGradeOnEquip(CurSlotData.mGem) ||
                                                   UIEquipDevelopData.HasBetterGemToReplace(equip, CurSlotData.mGem,
                                                                                            ref addItems));
                            
                            mbtn.SetActive(UIGemTips.GemUpgradeCount(CurSlotData.mGem, true) != -1);
                        }
                    }
                    break;
                case EquipGemSlotState.Lock:
                    {
                        mIcon.transform.parent.gameObject.SetActive(true);
                        mIcon.gameObject.SetActive(true);
                        mIcon.atlas = UIManager.ms_uicommon_atlas;
						mBackground.color = Color.gray;
						mIcon.spriteName = "c_99";
						mBackground.spriteName = "xq_15";
                        mSlotTipsObj.SetActive(UIEquipDevelopData.HasMaterailToOpenSlot(equip, index));
                    }
                    break;
            }
        }
        else
        {
            btnEnabled = false;
        }
        mIcon.MakePixelPerfect();
        mBtn.normalSprite = "xq_8";
        mBtn.isEnabled = btnEnabled;
        // The level badge is shown only for a filled open slot, the one case that sets showLvl.
        mLvl.transform.parent.gameObject.SetActive(showLvl);
    }
}
