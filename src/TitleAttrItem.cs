/*
 * Fills one title row of a list from a TitleSetting.TitleLevelAttr: condition text, a colored
 * attribute summary, the cultivation bonus, a time label, the title's image or name, and an action
 * button. The genre, detail, level and dwParam arguments are the key for Player.me.mTitle, and the
 * owned-title record found with them decides both the time label and the button state.
 * ShowTitleAttrItem is the only entry point and can be called again to rebind a reused row. Most
 * widgets are null-checked, so a prefab can leave some of them out.
 */
using UnityEngine;

public class TitleAttrItem : MonoBehaviour
{
    public UILabel labCondition;
    public UILabel labTitleAttr;
    public UILabel m_cultivation;
    public UILabel labTime;
    public UISprite titleImage;
    public UIMainGeneralItem mBtn;
    public UISprite leftIcon;
    public UISprite rightIcon;
    /// <summary>
    /// Shown in place of labTitleAttr when the title graphic has no magic attributes.
    /// </summary>
    public GameObject m_cultivationNone;
    /// <summary>
    /// Caption beside labTime, switched between two localized texts depending on whether the player
    /// holds the title.
    /// </summary>
    public UILabel m_timeDesc;
    public UILabel m_titleName;



    /// <summary>
    /// Both GetTitle and HaveTitle are looked up with the same four key arguments, so they must
    /// match the key Player.me.mTitle uses; dwParam defaults to 0.
    /// </summary>
    public void ShowTitleAttrItem(TitleSetting.TitleLevelAttr item, byte byGenre, byte byDetail, byte byLevel, uint dwParam = 0)
    {
        if (labCondition != null)
        {
            labCondition.text = item.szTitleDesc;
        }

        if (labTitleAttr != null)
        {
            // A null group means there are no attributes to list, so the label is hidden and the
            // placeholder is shown instead.
            var magicGroup = TitleSetting.GetTitleMagicAttrb(item.dwTitleGraphId);
            if (magicGroup == null)
            {
                labTitleAttr.gameObject.SetActive(false);
                m_cultivationNone.SetActive(true);
            }
            else
            {
                labTitleAttr.gameObject.SetActive(true);
                m_cultivationNone.SetActive(false);

                // Cleared first because the loop below appends; without this, rebinding the row
                // would keep the previous title's text.
                labTitleAttr.text = string.Empty;
                for (int i = 0; i < magicGroup.Count; ++i)
                {
                    // Symbols are stripped, then the text is split on spaces, and only the first
                    // two tokens are kept, each in its own color tag. For example, 'Attack +50'
                    // becomes 'Attack' and '+50' in two colors. Tokens past the second are
                    // dropped, and a text with fewer than two tokens adds an empty string.
                    var strText = NGUIText.StripSymbols(UIHelper.GetMagicDesc(magicGroup[i]));
                    var strMagicDesc = strText.Split(' ');
                    string strResult=string.Empty;
                    if (strMagicDesc.Length >=2)
                    {
                        strResult = $"[9B5C25FF]{strMagicDesc[0]}[-]";
                        strResult += $" [AC0909FF]{strMagicDesc[1]}[-]";
                    }

                    labTitleAttr.text += $"{strResult}";
                    // Five spaces separate the entries; the check leaves no separator after the
                    // last one.
                    if (i != magicGroup.Count - 1)
                    {
                        labTitleAttr.text += "     ";
                    }



                }


            }
        }

        if (m_cultivation != null)
        {
            m_cultivation.text = item.m_cultivationAdd.ToString();

        }

        if (labTime != null)
        {
            // The player's owned record wins over the template: when it exists, its end time is
            // shown; otherwise the template duration is shown.
            var title = Player.me.mTitle.GetTitle(byGenre, byDetail, byLevel, dwParam);
            if (title != null)
            {
                long iTime = title.sTitleCoreData.lTitleEndTime;
                // An end time of 0 or less is treated as no expiry; a positive value is a Unix
                // time converted to a date string.
                if (iTime <= 0)
                {
                    labTime.text = StringsMgr.GetString("TitmeForever");
                    
                }
                else
                {
                    labTime.text = GameUtils.ShowTimeString(GameUtils.UnixTimeToDateTime(iTime));
                }
                m_timeDesc.text = StringsMgr.GetString("Title_TimeDesc2");
            }
            else
            {
                // In the template, a duration of 0 is shown as permanent, and any other value is
                // formatted by GetChineseTime.
                if (item.nTitleDuration == 0)
                {
                    labTime.text = StringsMgr.GetString("TitmeForever");
                }
                else
                {
                    labTime.text = GameUtils.GetChineseTime(item.nTitleDuration);
                }
                m_timeDesc.text = StringsMgr.GetString("Title_TimeDesc1"); ;
            }

        }
        // Both side icons get the same sprite name from the common atlas. MakePixelPerfect runs
        // after the sprite is assigned, so the size follows the new sprite.
        if (leftIcon != null && rightIcon != null)
        {
            if (!string.IsNullOrEmpty(item.szTitleNameIcon))
            {
                DynamicAtlasMgr.Instance.SetUISprite(leftIcon, item.szTitleNameIcon, UIManager.ms_uicommon_atlas);
                DynamicAtlasMgr.Instance.SetUISprite(rightIcon, item.szTitleNameIcon, UIManager.ms_uicommon_atlas);
                leftIcon.gameObject.SetActive(true);
                rightIcon.gameObject.SetActive(true);
                leftIcon.MakePixelPerfect();
                rightIcon.MakePixelPerfect();
            }
            else
            {
                leftIcon.gameObject.SetActive(false);
                rightIcon.gameObject.SetActive(false);
            }
        }

        if (titleImage != null)
        {
            if (!string.IsNullOrEmpty(item.szTitleImage))
            {
                // A full title image replaces the side icons and the text name, so this hides them
                // even if the block above just enabled them; the order of the two blocks matters.
                DynamicAtlasMgr.Instance.SetUISprite(titleImage, item.szTitleImage, null);
                if (leftIcon != null) leftIcon.gameObject.SetActive(false);
                if (rightIcon != null) rightIcon.gameObject.SetActive(false);
                m_titleName.gameObject.SetActive(false);

            }
            else
            {
                // Clearing the atlas blanks the sprite, so a reused row doesn't keep the previous
                // title's image.
                titleImage.atlas = null;
                m_titleName.gameObject.SetActive(true);
                m_titleName.text = item.szTitleName;
            }
        }
        else
        {
            // Without a titleImage widget, the text name is always shown.
            m_titleName.gameObject.SetActive(true);
            m_titleName.text = item.szTitleName;
        }

        if (mBtn != null)
        {
            // The button is enabled first, and the expired case disables it again. Each case names
            // the button after the action and the key, e.g. genre 1, detail 2, level 3 and dwParam
            // 0 give UseTitle_1_2_3_0.
            if (Player.me.mTitle.HaveTitle(byGenre, byDetail, byLevel, dwParam))
            {
                mBtn.SetBtnEnable(true, "");
                var title = Player.me.mTitle.GetTitle(byGenre, byDetail, byLevel, dwParam);
                if (title != null)
                {
                    var titleStaus = (PlayerTitle.KE_TITLE_STATUS)title.sTitleCoreData.byTitleStatus;
                    switch (titleStaus)
                    {
                        case PlayerTitle.KE_TITLE_STATUS.emTITLE_ACTIVE:
                            mBtn.mDes.text = StringsMgr.GetString("UIHUDTitle_UseTitle");
                            mBtn.name = string.Format("UseTitle_{0}_{1}_{2}_{3}", byGenre, byDetail, byLevel, dwParam);
                            break;
                        case PlayerTitle.KE_TITLE_STATUS.emTITLE_CURRENT:
                            // A CURRENT status alone isn't enough. Only when this record is the
                            // same object as the equipped title does the button offer removal;
                            // otherwise it offers to use the title.
                            var curTile = Player.me.mTitle.GetCurTitleData();
                            if (curTile != title)
                            {
                                mBtn.mDes.text = StringsMgr.GetString("UIHUDTitle_UseTitle");
                                mBtn.name = string.Format("UseTitle_{0}_{1}_{2}_{3}", byGenre, byDetail, byLevel, dwParam);
                            }
                            else
                            {
                                mBtn.mDes.text = StringsMgr.GetString("UIHUDTitle_UninstTitle");
                                mBtn.name = "btnUninstall";
                            }


                            break;
                        case PlayerTitle.KE_TITLE_STATUS.emTITLE_EXPIRED:
                            mBtn.SetBtnEnable(false, "");
                            mBtn.mDes.text = StringsMgr.GetString("UIHUDTitle_TimeOutTitle");
                            mBtn.name = "TimeOut";
                            break;
                        case PlayerTitle.KE_TITLE_STATUS.emTITLE_UNACTIVE:
                            mBtn.mDes.text = StringsMgr.GetString("UIHUDTitle_ActiveTitle");
                            mBtn.name = string.Format("ActiveTitle_{0}_{1}_{2}_{3}", byGenre, byDetail, byLevel, dwParam);
                            break;
                        default:
                            break;
                    }
                }

            }
            else
            {
                // A title the player doesn't own gets a disabled button with its own text.
                mBtn.SetBtnEnable(false, "");
                mBtn.mDes.text = StringsMgr.GetString("UIHUDTitle_NoGetTitle");
            }

        }



    }




}
