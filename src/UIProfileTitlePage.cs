/*
 * Lets the player choose up to MaxTitleCnt profile titles, either from the predefined per-page
 * toggles supplied by PlayerProfileSettingMgr or as custom text. Each choice is shown as a
 * removable chip. Show parses a serialized string into _selectedTitles and chips. ParseSelectTitle
 * writes the current choices back in the same format: per title, the id, contentSplitStr, the
 * content, then titleSplitStr. Ids travel in GameObject names (ProfilePage_, default_ and
 * ProfileTitle_ followed by the id) and are read back by splitting on '_'. While the page is
 * shown, the UIProfile window's rotating target is hidden; OnDisable shows it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class UIProfileTitlePage : MonoBehaviour
{
    public const string titleSplitStr = "~!@#$%";
    public const string contentSplitStr = "^&*%!";
    public UILabel lblSelected;
    public GameObject btnPageTemp;
    public UIGrid btnPageGrid;
    public GameObject selectedTemp;
    public UITableEx selectedTab;
    public GameObject defaultItemTemp;
    public UIGrid defaultItemGrid;
    public UIInput customInput;
    ItemObjectPool<UIMainGeneralItem> defaultItemPool;
    /// <summary>
    /// One limit is shared by AddSelectedTitle, the custom-input branch and each toggle validator.
    /// </summary>
    private readonly int MaxTitleCnt = 4;
    /// <summary>
    /// _selectedTitles and _selectedTitleObjs use the same id keys and are changed together.
    /// _defaultItemToggles holds only the toggles of the page currently built.
    /// </summary>
    private Dictionary<int, PlayerProfileSettingMgr.TitleData> _selectedTitles = new Dictionary<int, PlayerProfileSettingMgr.TitleData>();
    private Dictionary<int, GameObject> _selectedTitleObjs = new Dictionary<int, GameObject>();
    private Dictionary<int, UIToggle> _defaultItemToggles = new Dictionary<int, UIToggle>();
    /// <summary>
    /// Custom titles take ids above this counter. Loading a saved string raises it to the highest
    /// loaded id, so new custom ids do not repeat loaded ones.
    /// </summary>
    private int customIndex = 51000;
    void Start()
    {
        defaultItemPool = new ItemObjectPool<UIMainGeneralItem>(
            defaultItemTemp, defaultItemGrid.transform, 0);
        RefreshPageTitles();
    }

    void OnDisable()
    {
        UIBase playerProfile = UIManager.Instance.GetUIByName("UIProfile");
        if (playerProfile != null)
        {
            UIProfile ui = playerProfile as UIProfile;
            ui.baseWindow.mRotateObj.mTarget.gameObject.SetActive(true);
        }
    }

    public void Show(string title)
    {
        UIBase playerProfile = UIManager.Instance.GetUIByName("UIProfile");
        if (playerProfile != null)
        {
            UIProfile ui = playerProfile as UIProfile;
            ui.baseWindow.mRotateObj.mTarget.gameObject.SetActive(false);
        }
        // Show replaces the current choices rather than merging into them. The counter label is
        // rewritten even when the string is empty.
        RefreshSelectedTitle(title);
        lblSelected.text = string.Format("{0}/{1}",_selectedTitles.Count, MaxTitleCnt);
    }

    public void OnClickEvent(GameObject obj)
    {
        string[] ids = obj.name.Split('_');
        switch (ids[0])
        {
            case "ProfileTitle":
                {
                    // Chip names are ProfileTitle_{id}. The matching toggle is unchecked only if
                    // its page is the one currently built.
                    int id = int.Parse(ids[1]);
                    RemoveSelectedTitle(id);
                    if (_defaultItemToggles.ContainsKey(id))
                    {
                        _defaultItemToggles[id].value = false;
                    }
                }
                break;
            case "process":
                {
                    if (!string.IsNullOrEmpty(customInput.value))
                    {
                        // Checks run in this order: empty input gives tip 1, a full list gives tip
                        // 2, and filtered text gives tip 3. In the last two cases the input is
                        // cleared.
                        if (_selectedTitles.Count < MaxTitleCnt)
                        {
                            if (StringFilter.StringInFilter(customInput.value))
                            {
                                UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_ProfileTips3"));
                            }
                            else 
                            {
                                // customIndex advances only when custom text is accepted. For
                                // example, with the counter at 51000 the first custom title gets
                                // id 51001.
                                AddSelectedTitle(++customIndex, customInput.value);
                            }
                        }
                        else
                        {
                            UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_ProfileTips2"));
                        }
                        customInput.value = string.Empty;
                    }
                    else
                    {
                        UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_ProfileTips1"));
                    }
                }
                break;
        }
    }

    public void OnDefaultItemChange(UIToggle toggle)
    {
        var ids = toggle.name.Split('_');
        // Toggle names are default_{id}, so index 1 holds the id.
        int id = int.Parse(ids[1]);
        if (toggle.value)
        {
            //选择
              var data=Singleton<PlayerProfileSettingMgr>.Instance.GetTitleDataById(id);
              if (data != null)
              {
                  AddSelectedTitle(id, data.Content);
              }
          
        }
        else
        {
            //cancel
            RemoveSelectedTitle(id);
        }
    }

    public void OnPageBtnValueChange(UIToggle toggle)
    {
        // Only the page button that turns on rebuilds the items; the off event from the previously
        // active button is ignored.
        if (toggle.value)
        {
            var ids = toggle.name.Split('_');
          
            int id = int.Parse(ids[1]);
            RefreshDefaultItems(id);
        }
    }

    void RefreshPageTitles()
    {
        var pageDatas = Singleton<PlayerProfileSettingMgr>.Instance.GetAllPages();
        for (int i = 0; i < pageDatas.Count; ++i)
        {
            var pageData = pageDatas[i];
            // Page buttons are built once from Start, in GetAllPages order, each named with its
            // page id.
            var obj = btnPageGrid.AddChildFromTemplate(btnPageTemp, string.Format("ProfilePage_{0}",pageData.Id), false);
            var main=obj.GetComponent<UIMainGeneralItem>();
            main.mDes.text = pageData.PageName;
        }
        btnPageGrid.repositionNow = true;

    }

    void RefreshSelectedTitle(string strContent)
    {
        // All chips are destroyed before parsing, so stale chips from an earlier Show cannot
        // remain.
        _selectedTitles.Clear();
        foreach (var go in _selectedTitleObjs.Values)
        {
            go.SetActive(false);
            UnityEngine.GameObject.Destroy(go);
           
        }
        _selectedTitleObjs.Clear();
        if (!string.IsNullOrEmpty(strContent))
        {
            var results = strContent.Split(new string[]{titleSplitStr},StringSplitOptions.None);
            for (int i = 0; i < results.Length; ++i)
            {
                var strs = results[i];
                // Every title ends with titleSplitStr, so the final split segment is empty and is
                // skipped here.
                if (!string.IsNullOrEmpty(strs))
                {
                    var subResults = strs.Split(new string[] { contentSplitStr }, StringSplitOptions.None);
                    int id = int.Parse(subResults[0]);
                    var content = subResults[1];
                    AddSelectedTitle(id, content);
                    // For example, if the loaded ids are 3 and 51004, customIndex becomes 51004
                    // and the next custom title gets 51005. Entries past MaxTitleCnt are dropped
                    // by AddSelectedTitle but still raise the counter.
                    customIndex = Mathf.Max(id, customIndex);
                }
            }
        }
    }

    void RefreshDefaultItems(int pageId)
    {
        // Pooled items are released and the toggle map is cleared before the selected page's items
        // are rebuilt.
        defaultItemPool.ReleaseAll();
        _defaultItemToggles.Clear();
        PlayerProfileSettingMgr.TitlePageData pageData = Singleton<PlayerProfileSettingMgr>.Instance.GetPageData(pageId);
        if (pageData != null)
        {
            var tmpList = pageData.ItemIdDatas;
            for (int i = 0; i < tmpList.Count; ++i)
            {
                var main = defaultItemPool.Get(false);
                main.mDes.text = tmpList[i].Content;
                UIToggle toggle = main.GetComponent<UIToggle>();
                // The validator lets a toggle turn on only when its id is already selected or the
                // limit is not reached. Turning off is always allowed.
                toggle.validator =
                    (bool choice) =>
                    {
                        if (choice)
                        {
                            // The id is read from the toggle name when the validator runs; a parse
                            // failure leaves it at 0.
                            string[] ids = toggle.name.Split('_');
                            int getId = 0;
                            int.TryParse(ids[1], out getId);
                            if (_selectedTitles.ContainsKey(getId))
                            {//如果选中已选择的数据，则不进行修改
                                return true;
                            }
                            //选中数据，不能超过限制
                            return _selectedTitles.Count < MaxTitleCnt;
                        }
                        else//关闭选择的同样允许
                            return true;
                    };

                // The name is assigned before value because the validator parses the id from the
                // name.
                main.name = string.Format("default_{0}",tmpList[i].Id);
                // This restores each item's checked state from the current choices, so switching
                // pages keeps the selection.
                toggle.value = CheckItemIsSelected(tmpList[i].Id);
                _defaultItemToggles[tmpList[i].Id] = toggle;
                
                main.gameObject.SetActive(true);
            }
        }
        defaultItemGrid.Reposition();
    }

    bool CheckItemIsSelected(int id)
    {
        return _selectedTitles.ContainsKey(id);
    }

    void AddSelectedTitle(int id, string content)
    {
     
        // Duplicate ids and additions past the limit are ignored without a message.
        if (_selectedTitles.Count < MaxTitleCnt && !_selectedTitles.ContainsKey(id))
        {
            // A predefined id stores the manager's shared TitleData, and any other id gets a new
            // one. The chip label always shows the content argument.
            var tData = Singleton<PlayerProfileSettingMgr>.Instance.GetTitleDataById(id);
            if (tData == null)//默认数据中没有则创建一个自定义数据的标签
            {
                tData = new PlayerProfileSettingMgr.TitleData() { Id = id, Content = content };
            }
             _selectedTitles[id] = tData;
            var obj = UIBase.Instantiate(selectedTemp, selectedTab.transform,string.Format("ProfileTitle_{0}",id));
            var main = obj.GetComponent<UIMainGeneralItem>();
            main.mDes.text = content;
            UIHelper.FixedBgSizeByLabel(main.mDes, main.mIcon, new Vector2(40f,18f));
            var extPos = main.mExtObj.transform.localPosition;

            // This places the extra object near the right edge of the resized background. For
            // example, an icon width of 120 gives x = 57.
            extPos.x = main.mIcon.width * 0.5f - 3f;
            main.mExtObj.transform.localPosition = extPos;
           
            obj.SetActive(true);
            // repositionNow lays the table out later, so several additions in one frame share one
            // layout pass.
            selectedTab.repositionNow = true;
            _selectedTitleObjs[id] = obj;
           lblSelected.text = string.Format("{0}/{1}",_selectedTitles.Count,MaxTitleCnt);
        }
    }

    void RemoveSelectedTitle(int id)
    {
        // Removing an id that is not present still refreshes the counter label and the table
        // layout.
        _selectedTitles.Remove(id);
        lblSelected.text = string.Format("{0}/{1}",_selectedTitles.Count, MaxTitleCnt);
        if (_selectedTitleObjs.ContainsKey(id))
        {
            UnityEngine.GameObject.Destroy(_selectedTitleObjs[id]);
            _selectedTitleObjs.Remove(id);
        }
        selectedTab.Reposition();
    }

    public string ParseSelectTitle()
    {
        // For example, ids 3 ("A") and 51001 ("B") give "3", contentSplitStr, "A", titleSplitStr,
        // "51001", contentSplitStr, "B", titleSplitStr. The order follows dictionary enumeration.
        if (_selectedTitles.Count > 0)
        {
            string titleString = string.Empty;
            foreach (PlayerProfileSettingMgr.TitleData data in _selectedTitles.Values)
            {
                titleString = string.Format("{0}{1}{2}{3}{4}", titleString, data.Id, contentSplitStr, data.Content, titleSplitStr);
            }
            return titleString;
        }
        return string.Empty;
    }
}
