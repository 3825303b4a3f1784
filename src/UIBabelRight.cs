/*
 * Right panel for the next layer to challenge: name, level and battle point limits with colors
 * that mark unmet ones, time limit, reward text and reward items. Whether the first-pass or
 * ordinary text and rewards show depends on the layer's state from UIBabelManager. Reward slots
 * reuse the grid's children, hide extras, and request a new item only when a slot is missing; the
 * challenge button is white only when both limits are met.
 */
using UnityEngine;

public class UIBabelRight : MonoBehaviour
{
    public UILabel level;
    public UILabel fightingCapacity;
    public UILabel challengeTime;
    public UILabel content;
    public UIGrid subDownGrid;
    public UISprite challengeBtn;

    /// <summary>
    /// Owner passed when a new prop item is created for the grid.
    /// </summary>
    public UIBase uiBase;
    public UILabel checkpoint;

    public void OnInit()
    {
        UIBabelData messData = UIBabelManager.Instance.GetBabelDataByCurrLayer();
        // Null when currLayerUI is not in the table, leaving the panel unchanged.
        if (messData == null) return;

        //常規關卡/精英關卡 
        checkpoint.text = messData.guanKaName.Replace("通天塔", "");

        //通過條件
        level.text = messData.levelLimit + "級";
        // First color when the player is below the limit, second otherwise; battle point uses the
        // same rule.
        level.color = UIHelper.HexColorToColor(UIBabelManager.Instance.IsGreaterCurrLevel() ? "E20202FF" : "9F6832FF");
        fightingCapacity.text = messData.pointLimit.ToString();
        fightingCapacity.color = UIHelper.HexColorToColor(UIBabelManager.Instance.IsGreaterCurrRepair() ? "E20202FF" : "9F6832FF");
        
        //限時
        challengeTime.text = messData.limitedTime;

        // Stays empty if the state matches no case, so every grid child is hidden.
        string[] rewards = new string[0];

        UIBabelType type = UIBabelManager.Instance.GetCurrLayerStateType();

        switch (type)
        {
            // none and first both show the first-pass content and rewards.
            case UIBabelType.none:                
            case UIBabelType.first:
                content.text = messData.firstPassContent;
                rewards = messData.firstPassProp;
                break;
            case UIBabelType.ordinary:
                content.text = messData.ordinaryPassContent;
                rewards = messData.ordinaryPassProp;
                break;
        }

        //设置奖励物品信息
        Transform trans;

        // Children from the reward count onward are hidden; slots below it are reused.
        int heroCount = subDownGrid.transform.childCount;
        if (heroCount > rewards.Length)
        {
            for (var l = rewards.Length; l < heroCount; l++)
            {
                trans = subDownGrid.GetChild(l);
                if (trans.gameObject.activeSelf)
                    trans.gameObject.SetActive(false);
            }
        }


        for (int i = 0; i < rewards.Length; i++)
        {

            // An empty reward column splits into one empty entry, which fails the field check and
            // is skipped.
            string[] rArray = rewards[i].Split(',');
            trans = subDownGrid.GetChild(i);

            // Entries need five comma fields; the fifth is the count, read only after a length of
            // 5 is checked.
            if (rArray.Length >= 5)
            {

                // The first four fields must be integers or int.Parse throws.
                ItemIndex index = ItemIndex.CreateNew(int.Parse(rArray[0]), int.Parse(rArray[1]), int.Parse(rArray[2]), int.Parse(rArray[3]));
                Item targetItem = Item.CreateItem(index);

                UIPropItem iprop;

                // A missing grid child means a new prop item is requested under the grid.
                if (trans == null)
                {
                    iprop = UIPropItemMgr.Instance.GetPropItem(uiBase,
                                                     subDownGrid.transform, Vector3.zero, "", "NGUI");
                }
                else
                {
                    iprop = trans.GetComponent<UIPropItem>();
                }

                iprop.mNumLabel.text = rArray[4].ToString();

                iprop.gameObject.SetActive(true);
                iprop.Init(targetItem, 0, 2);
            }
        }

        // Re-lays out the grid after items were shown or hidden.
        subDownGrid.Reposition();
        // Uses the same limit check as the challenge click, so the tint matches what a click would
        // do.
        challengeBtn.color = UIBabelManager.Instance.IsHaveChallenge() == 0 ? Color.white : Color.black;
    }
}
