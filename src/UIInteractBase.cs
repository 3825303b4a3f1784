/*
 * Base for the interaction menus: lays out one button per action in a grid and sizes the
 * background to fit. SetBtns reuses existing grid children before creating new ones from mBtnTemp
 * and hides the leftovers. It names each object btn_{type} so that subclasses can parse the type
 * back on click.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIInteractBase : MonoBehaviour
{
    public UIGrid mBtnGrid;
    public UIButton mBtnTemp;
    public UISprite mUIBg;
    public UISprite mUIBgBox;
    public float mBtnGridOffset;//grid相对背景sprite的pivot为LeftTop时的偏移量

    #region func
    public virtual void Close()
    {

    }

    public void SetBtns(List<eInteractBtnType> btns)
    {
        // For example, 3 existing children and 5 buttons reuse 3 and create 2, while 5 children
        // and 3 buttons reuse 3 and hide 2.
        int cd = mBtnGrid.transform.childCount;
        int itr = 0;
        for (int i = 0; i < btns.Count; i++)
        {
            GameObject go = null;
            if (cd > i)
            {
                go = mBtnGrid.transform.GetChild(itr++).gameObject;
                go.SetActive(true);
            }
            else
            {
                go = UIBase.Instantiate(mBtnTemp.gameObject, mBtnGrid.transform, "");
            }

            go.name = string.Format("btn_{0}", btns[i].ToString());
            go.transform.GetChild(0).GetComponent<UILabel>().text = InteractBtnManager.Instance.GetBtnLabelDesName(btns[i]);
        }

        while (itr < cd)
        {
            mBtnGrid.transform.GetChild(itr++).gameObject.SetActive(false);
        }

        mBtnGrid.Reposition();
        // Height is mBtnGridOffset plus the row count, rounded up, times cellHeight. For example,
        // 5 buttons at 2 per line make 3 rows, so an offset of 40 and a cellHeight of 60 give 220.
        // maxPerLine must not be 0.
        mUIBg.height = (int)(mBtnGridOffset + (btns.Count / mBtnGrid.maxPerLine + (btns.Count % mBtnGrid.maxPerLine == 0 ? 0 : 1)) * mBtnGrid.cellHeight);
        if (mUIBgBox)
        {
            mUIBgBox.height = mUIBg.height - 20;
        }
    }

    protected void PlayAudio(eInteractBtnType clickType)
    {
        if (UIButton.current)
        {
            // Rotetion_Invite gets a specific sound id, and every other type clears it.
            if (clickType == eInteractBtnType.Rotetion_Invite)
            {
                UIButton.current.audioResName = "4072";
            }
            else
            {
                UIButton.current.audioResName = "";
            }
        }
    }

    #endregion
}
