using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement window: a table of systems (AchieveBtnItem, each opening the list of its types,
/// BtnItem) and the achievements of the type picked (AchieveAttrItem), with their claim buttons.
/// UIAchieveData chooses the system and type it opens on; -1 takes the first.
/// </summary>
public class UIAchieve : UIBase
{
    public UITable mBtnGrid;
    public AchieveBtnItem mSystemTemplate;
    public UIGrid mAchieveGrid;
    public AchieveAttrItem mAchieveTemplate;
    public UIScrollView mAchieveScrollView;

    List<AchieveBtnItem> mSystemItems = new List<AchieveBtnItem>();
    List<AchieveAttrItem> mAchieveItems = new List<AchieveAttrItem>();

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        SetName(gameObject.name);
        base.OpenWindow(font, info);

        Messenger<int>.AddListener("Key_UIAchieveComplete", OnAchieveChanged);
        Messenger<int>.AddListener("Key_UIAchieve_getReward", OnAchieveChanged);

        UIAchieveData data = info.mUIData as UIAchieveData;
        InitSystems();
        Select(data != null ? data.mSystemId : -1, data != null ? data.mSonTypeId : -1);
    }

    public override void CloseWindow()
    {
        Messenger<int>.RemoveListener("Key_UIAchieveComplete", OnAchieveChanged);
        Messenger<int>.RemoveListener("Key_UIAchieve_getReward", OnAchieveChanged);
        base.CloseWindow();
    }

    public override void OnClickEvent(GameObject obj)
    {
        string[] args = obj.name.Split('_');
        switch (args[0])
        {
            case "closeBtn":
                Close();
                break;
            case "GetBtn":
                AchieveManager.Instance.GetAchieveMent(int.Parse(args[1]));
                break;
            case "system":
                Select(int.Parse(args[1]), -1);
                break;
        }
    }

    void InitSystems()
    {
        mSystemTemplate.gameObject.SetActive(false);
        mSystemItems.Clear();
        List<AchieveSetting.AchieveItem> systems = AchieveSetting.GetSystems();
        for (int i = 0; i < systems.Count; i++)
        {
            GameObject go = mBtnGrid.AddChildFromTemplate(mSystemTemplate.gameObject, "system_" + systems[i].mID);
            AchieveBtnItem item = go.GetComponent<AchieveBtnItem>();
            item.sytemItem = systems[i];
            item.Init();
            mSystemItems.Add(item);
        }
        mBtnGrid.Reposition();
    }

    /// <summary>
    /// Opens the system (the others close) and picks its type; -1 takes the first of either.
    /// </summary>
    void Select(int systemId, int sonTypeId)
    {
        AchieveBtnItem system = null;
        for (int i = 0; i < mSystemItems.Count; i++)
        {
            if (system == null && (systemId == -1 || mSystemItems[i].sytemItem.mID == systemId))
                system = mSystemItems[i];
            else
                mSystemItems[i].ResetRecipe();
        }
        if (system == null)
            return;
        system.mUIPlayTween.Play(true);

        for (int i = 0; i < system.listBtns.Count; i++)
        {
            if (system.listBtns[i].nTypeId == sonTypeId)
            {
                system.listBtns[i].SelectThis(true);
                return;
            }
        }
        if (system.listBtns.Count > 0)
            system.listBtns[0].SelectThis(true);
    }

    /// <summary>
    /// A type was picked (BtnItem.SelectThis): shows its achievements.
    /// </summary>
    void OnBtnItemSelected(BtnItem btn)
    {
        mAchieveTemplate.gameObject.SetActive(false);
        mAchieveItems.Clear();
        int count = 0;
        List<AchieveSetting.Achievement> all = AchieveSetting.GetAllAchieve();
        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].nType != btn.nTypeId)
                continue;
            GameObject go = mAchieveGrid.AddChildFromTemplate(mAchieveTemplate.gameObject, "achieve_" + count, false);
            AchieveAttrItem item = go.GetComponent<AchieveAttrItem>();
            item.achieveData = all[i];
            item.Init();
            // The claim button is named GetBtn_<id> by the row.
            UIEventListener.Get(item.mBtn.gameObject).onClick = OnClickEvent;
            mAchieveItems.Add(item);
            count++;
        }
        // Rows of a type shown before and not needed now are hidden.
        for (int i = count; mAchieveGrid.transform.Find("achieve_" + i) != null; i++)
        {
            mAchieveGrid.transform.Find("achieve_" + i).gameObject.SetActive(false);
        }
        mAchieveGrid.Reposition();
        if (mAchieveScrollView != null)
            mAchieveScrollView.ResetPosition();
    }

    void OnAchieveChanged(int achieveId)
    {
        for (int i = 0; i < mAchieveItems.Count; i++)
        {
            if (mAchieveItems[i].achieveData.achieveID == achieveId)
                mAchieveItems[i].Init();
        }
    }
}
