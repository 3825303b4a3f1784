/*
 * Builds an equipment detail panel from an item. Attribute names come from the stripped text of
 * UIEquipTips.baseAtt, and values come from the item's own base attributes minus the growth
 * minimum at its enhance level. It then lists each attribute's allowed range and the descriptions
 * of any extra skills. AdjustLayout finally stacks the labels and sizes the background to fit.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameDefine;
using ProtoBuf;

public class UIEquipDetailInfoTips : MonoBehaviour 
{
    public UISprite mBgSpr;
    public UILabel mBaseAttLabel;
    public UILabel mAttRangeLabel;
    public UILabel mSkillDesLabel;

    public void Open(Item item)
	{
        gameObject.SetActive(true);

        List<string> attKeys = new List<string>();
        List<int> attValues = new List<int>();
        // Each non-empty line with a space after at least one character yields the text before the
        // space as the name. The number is taken from item.baseAtt at the same line index rather
        // than parsed from the text.
        string baseDes = NGUIText.StripSymbols(UIEquipTips.baseAtt(item, false));
        string[] lines = baseDes.Split('\n');
        for (int i = 0; i < lines.Length; ++i)
        {
            if (!string.IsNullOrEmpty(lines[i]))//取了string[0]的随机属性组，只第一次肯定就一个空数据
            {
                int spaceIndex = lines[i].IndexOf(' ');
                if (spaceIndex > 0)
                {
                    attKeys.Add(lines[i].Substring(0, spaceIndex));
                    attValues.Add(item.baseAtt[i].value[0]);
                }
            }
        }

        var equipInfo = item.info as ItemSetting.BASICPROP_EQUIPMENT;
        // The subtraction only touches values that were collected, so base attributes beyond
        // attValues.Count are left out.
        for (int i = 0; i < item.baseAtt.Length; i++)
        {
            var range = ItemSetting.GetGrowthValue(equipInfo.aryBasic[i].growID, item.enhance);
            if (attValues.Count > i)
            {
                attValues[i] -= range.nMin;
            }
        }

        string baseAtt = "[d5feff]基礎屬性[-]";
        for (int i = 0; i < attKeys.Count; ++i)
        {
            baseAtt = string.Format("{0}\n[f7d475]{1} {2}", baseAtt, attKeys[i], attValues[i]);
        }

        string attRange = "[d5feff]屬性範圍[-]";
        for (int i = 0; i < item.baseAtt.Length; ++i)
        {
            // Only the first range entry of each basic attribute is listed, giving one min~max
            // line per base attribute.
            attRange = string.Format("{0}\n{1}~{2}", attRange, equipInfo.aryBasic[i].aryRange[0].nMin, equipInfo.aryBasic[i].aryRange[0].nMax);
        }

        mBaseAttLabel.text = baseAtt;
        mAttRangeLabel.text = attRange;

        //特技
        string skilldes = "";
        if (item.tabExtraSkill != null)
        {
            for (int i = 0; i < item.tabExtraSkill.Length; i++)
            {
                var exskill = item.tabExtraSkill[i];
                if (exskill.nSkillID > 0)
                {
                    var fskill = FightSkillManager.instance.GetSkill((int)exskill.nSkillID, exskill.nSkillLevel);
                    if (fskill != null)
                    {
                        string tempStr = string.Format("[8dffd8]{0}[-]\n{1}", fskill.GetFightSkillName(),
                            NGUIText.StripSymbols(fskill.GetFightSkillDesc()));

                        if (string.IsNullOrEmpty(skilldes))
                        {
                            skilldes = tempStr;
                        }
                        else
                        {
                            skilldes = string.Format("{0}\n{1}", skilldes, tempStr);
                        }
                    }
                }
            }
        }
        mSkillDesLabel.text = skilldes;

        AdjustLayout();
    }

    private void AdjustLayout()
    {
        var pos = mBaseAttLabel.transform.localPosition;
        // The skill label sits 8 units under the base label, and the background reaches 12 past
        // the lowest label, with a floor of 245. A base label at -20 with height 100 puts skills
        // at -128, and a 60-high skill text ends at -188, giving 200, which is raised to 245.
        pos.y -= (mBaseAttLabel.height + 8);

        mSkillDesLabel.transform.localPosition = pos;
        if (!string.IsNullOrEmpty(mSkillDesLabel.text))
        {
            pos.y -= mSkillDesLabel.height;
        }
        int height = Mathf.Abs((int)pos.y) + 12;
        mBgSpr.height = height > 245 ? height : 245;

    }

    public void Close()
	{
        gameObject.SetActive(false);
    }
}
