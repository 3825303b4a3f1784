/*
 * Drives the ability title window: panels for the current level, the next level and the upgrade
 * cost, plus a list page with one toggle button per title level. Opening hides the other UI unless
 * the "UIMyRole" window is open. It also subscribes to "Key_UpdateABTitle" so the main page
 * refreshes when the main player's level changes, and it builds the list. Closing undoes the
 * hiding and the subscription.
 */
using UnityEngine;
using System;

public class UIABTitle : UIBase
{
    public UIABTDescription mCurABTDesc;
    public UIABTDescription mNextABTDesc;
    public UIABTCost mCurABCost;
    public GameObject mTitleListObj;
    public UIGrid mTitleLisGrid;
    public GameObject mTitleBtnTemp;
    public UIABTDescription mTitleListDesc;

    /// <summary>
    /// Holds the level last chosen through a list toggle; it is -1 until a toggle is chosen.
    /// </summary>
    int _mCurABTitleId = -1;
    

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        if (!UIManager.Instance.IsOpen("UIMyRole"))
        {
            UIManager.Instance.HideAllUI(true);
        }
        UpdateMainPage();
        Messenger<Npc>.AddListener("Key_UpdateABTitle", OnUpdateABTitleLv);

        RefreshTitleListBtns();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (!UIManager.Instance.IsOpen("UIMyRole"))
        {
            UIManager.Instance.HideAllUI(false);
        }
        Messenger<Npc>.RemoveListener("Key_UpdateABTitle", OnUpdateABTitleLv);
    }

    void OnUpdateABTitleLv(Npc npc)
    {
        if (npc.IsMainPlayer())
        {
            UpdateMainPage();
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Buttons are dispatched on the part of their name before the first '_', so both
        // "closeBtn" and "closeBtn_2" close the window.
        string[] clickName = obj.name.Split(new char[] { '_' });
        switch (clickName[0])
        {
            case "closeBtn":
                UIManager.Instance.CloseUI(this.name);
                break;
        }
    }

    void UpdateMainPage()
    {
        // When no entry exists for the current level, the current panel gets null and the
        // next-level and cost panels show level 1.
        AbilityTitle data = AbilityTitleMgr.Get(Player.me.GetNpc().GetCurABTitleLevel());
        if (data != null)
        {
            mCurABTDesc.UpdateShow(data);
            mNextABTDesc.UpdateShow(AbilityTitleMgr.Get(data.nextLv));
            mCurABCost.UpdateShow(AbilityTitleMgr.Get(data.nextLv));
        }
        else
        {
            mCurABTDesc.UpdateShow(null);
            mNextABTDesc.UpdateShow(AbilityTitleMgr.Get(1));
            mCurABCost.UpdateShow(AbilityTitleMgr.Get(1));
        }
    }

    public void OnClickListBtn()
    {
        mTitleListObj.SetActive(true);
    }

    public void OnCloseListPage()
    {
        mTitleListObj.SetActive(false);
    }

    void RefreshTitleListBtns()
    {
        int[] levels = AbilityTitleMgr.GetAllLevels();
        if (levels.Length > 0)
        {
            bool first = false;
            foreach (int it in levels)
            {
                // Each button's name is its level number, which OnClickTitleListBtn parses back.
                GameObject tmp = Instantiate(mTitleBtnTemp, mTitleLisGrid.transform, it.ToString());
                UIMainGeneralItem item = tmp.GetComponent<UIMainGeneralItem>();
                if (item != null)
                {
                    AbilityTitle tit = AbilityTitleMgr.Get(it);

                    UIHelper.SetABTitle(item, tit);
                }
                tmp.name = it.ToString();

                // The first level in the returned order is shown in the list description straight
                // away.
                if (!first)
                {
                    onClickTitleListBtn(it);
                    first = true;
                }               
            }

            mTitleLisGrid.repositionNow = true;
        }
    }

    public void OnClickTitleListBtn(UIToggle tog)
    {
        // Only a toggle turning on counts. Names that are not integers, and the level already
        // shown, are ignored.
        if (tog.value)
        {
            int index = 0;
            if (int.TryParse(tog.gameObject.name, out index))
            {
                if (_mCurABTitleId != index)
                {
                    _mCurABTitleId = index;
                    onClickTitleListBtn(index);
                }
            }
        }
    }

    void onClickTitleListBtn(int id)
    {
        AbilityTitle data = AbilityTitleMgr.Get(id);
        mTitleListDesc.UpdateShow(data);
    }
}
