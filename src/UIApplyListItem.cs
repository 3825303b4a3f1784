/*
 * Fills one row of the friend request list from a request message: name, level, title, portrait,
 * faction icon, custom tags and recommendation reason.
 */
using UnityEngine;
using Relations;
using System.Collections.Generic;

public class UIApplyListItem : ScrollerViewItem
{
    public UILabel lblLevel;
    public UILabel lblName;
    public ABTitleLabel lblABTitle;
    public UISprite spProtrait;
    public UISprite spFaction;
    public GameObject noneTitleTip;
    public UILabel[] labels;
    public UILabel reasonLbl;

    public void UpdateContent(KRELATION_S2C_REQUEST_ADD_FRIEND msg)
    {
        lblName.text = msg.szRequesterName;
        lblLevel.text = msg.wLevel.ToString();
        lblABTitle.UpdateABTitle(msg.byTitle);
        UIHelper.SetJobHeadSprite(spProtrait, msg.byFaction);
        UIHelper.SetJobSmallIcon(spFaction, msg.byFaction);

        // The tags are split out of szLabel with the two fixed separator strings. Labels are then
        // filled in order and the unused ones hidden, so with 2 tags and 4 labels, labels 0–1 show
        // and labels 2–3 are hidden.
        List<PlayerProfileSettingMgr.TitleData> titles = UIHelper.ParseCustomTitle(msg.szLabel, "~!@#$%", "^&*%!");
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
        reasonLbl.text = UIProfiles.UIProfileHelper.GetRecommendReason(msg.nReason);
        // The placeholder appears only when the request carries no tags.
        noneTitleTip.SetActive(titles.Count == 0);
    }
}
