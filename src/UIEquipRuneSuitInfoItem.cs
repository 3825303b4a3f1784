/*
 * Fills one suit bonus row: the piece-count heading, then either an empty-state marker when
 * suitInfo is null, or the battle point and attribute text, tagged active when the bonus is
 * reached.
 */
using UnityEngine;

public class UIEquipRuneSuitInfoItem : MonoBehaviour 
{
    public UILabel mSuitCountLabel;
    public UILabel BattlePointLabel;
    public UILabel AttribDesLabel;
    public GameObject ActiveTagObj;
    public GameObject NoAttribObj;

    public void SetInfo(int suitNum, SuitInfo suitInfo, bool active = false)
    {
        mSuitCountLabel.text = string.Format("{0}件套", suitNum);

        if (suitInfo == null)
        {
            BattlePointLabel.text = "";
            AttribDesLabel.text = "";
            ActiveTagObj.SetActive(false);
            NoAttribObj.SetActive(true);
        }
        else
        {
            BattlePointLabel.bitmapFont = UIManager.Instance.mFightFont;
            // Active rows get an orange gradient bottom and inactive rows a grey one.
            BattlePointLabel.gradientBottom = active ? new Color32(255, 168, 13, 255) : new Color32(81, 81, 81, 255);
            BattlePointLabel.text = string.Format("戰力 {0}", suitInfo.SuitBattlePoint);

            ActiveTagObj.SetActive(active);
            NoAttribObj.SetActive(false);

            MagicAttrib[] magics = Singleton<SuitManager>.Instance.GetMagicAttribs(suitInfo.SuitAttribId);
            // Symbols are stripped from the description so the outer color tag applies to the
            // whole text; [-] closes that tag.
            AttribDesLabel.text = string.Format("{0}{1}[-]", active ? "[3B437A]" : "[7f7f7f]", NGUIText.StripSymbols(UIHelper.GetMagicDesc(magics)));
        }
    }
}
