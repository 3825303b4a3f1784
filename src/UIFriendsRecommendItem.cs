/*
 * Fills one recommendation or search-result row. The common fields come from the base item. Tags,
 * reason and sex icon are only filled when the item is the KRELATION_FRIEND_RECOMMEND_ITEM_RECOMM
 * subtype; otherwise they are hidden or cleared.
 */
using UnityEngine;
using Relations;
using System.Collections.Generic;

public class UIFriendsRecommendItem : ScrollerViewItem
{
    public UILabel lblLevel;
    public UILabel lblName;
    public ABTitleLabel lblABTitle;
    public UISprite spProtrait;
    public UISprite spFaction;
    public GameObject noneTitleTip;
    public UILabel[] labels;
    public UILabel reason;
    public UISprite sexSprite;
    public void UpdateContent(KRELATION_FRIEND_RECOMMEND_ITEM item)
    {
        lblName.text = item.playerName;
        lblLevel.text = item.level.ToString();
        UIHelper.SetJobHeadSprite(spProtrait, item.faction);
        lblABTitle.UpdateABTitle(item.title);
        UIHelper.SetJobSmallIcon(spFaction, item.faction);

        // Only the subtype carries tags, reason and sex, so the cast result decides which branch
        // runs.
        KRELATION_FRIEND_RECOMMEND_ITEM_RECOMM recomm = item as KRELATION_FRIEND_RECOMMEND_ITEM_RECOMM;
        if (recomm != null)
        {
            // Labels are filled in tag order and the remaining ones hidden; for example, 1 tag
            // with 3 labels shows label 0 and hides labels 1–2.
            List<PlayerProfileSettingMgr.TitleData> titles = UIHelper.ParseCustomTitle(recomm.szlabel, "~!@#$%", "^&*%!");
            int id = 0;
            for (; id < titles.Count; ++id)
            {
                labels[id].text = titles[id].Content;
                labels[id].transform.parent.gameObject.SetActive(true);
            }
            for (; id < labels.Length; ++id)
            {
                labels[id].transform.parent.gameObject.SetActive(false);
            }
            reason.text = UIProfiles.UIProfileHelper.GetRecommendReason(recomm.reason);
            noneTitleTip.SetActive(titles.Count == 0);
            if (sexSprite != null)
            {
                // The sprite name is built from the sex value, so a sex of 1 gives "sex_1".
                sexSprite.spriteName = string.Format("sex_{0}", recomm.sex);
            }
        }
        else
        {
            for (int i = 0; i < labels.Length; i++)  // recomment is free style, so second label may not exit. 
            {                                        // we need hide it if it is null
                labels[i].transform.parent.gameObject.SetActive(false);
            }
            // Rows are reused, so the reason, placeholder and sex icon left over from an earlier
            // item must be cleared.
            reason.text = string.Empty;
            noneTitleTip.SetActive(false);
            if (sexSprite != null)
            {
                sexSprite.spriteName = string.Empty;
            }
        }
        
    }

}
