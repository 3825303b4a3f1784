/*
 * Drives a title panel: it shows how many titles the player owns, what stats they give, and the
 * details of the current title. UIHUDTitle rebuilds everything in InitCurTitlePage each time it is
 * enabled and each time a "Key_UpdateHUDTitle" message arrives, and ends by calling
 * TitleItem.Init. Both classes use the same steps to add up attributes and rebuild their grids.
 * UIHUDTitle adds up the attributes of every owned title. TitleItem adds up only the current
 * title's attributes. All data comes from Player.me.mTitle and TitleSetting lookups by graph id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Engine;

/// <summary>
/// Shows the current title's name or image, its expiry text and its attribute rows, or the empty
/// state from Reset when there is no current title.
/// </summary>
public class TitleItem : MonoBehaviour
{
    public UISprite m_titlePic;
    public UILabel titleName;
    public UISprite titleNameIconLeft;
    public UISprite titleNameIconRight;
    public UILabel labTime;
    public GameObject titlePartic;
    public UIGrid m_attrAddGrid;
    public GameObject m_attrItemTemplate;
    public UILabel m_timeDesc;
    

    private UITextureContext m_picContent = null;
    private Material m_material = null;
    public Transform m_effectPos;
    private int m_type = 1;

    /// <summary>
    /// Fills the title header first, then rebuilds the attribute grid from GetTotalAttr. An empty
    /// total gives one placeholder row with its value label hidden. A total whose entries are all
    /// zero or negative gives no rows at all, because CheckIsHasValue skips each one.
    /// </summary>
    public void Init()
    {
        if (Player.me.mTitle != null)
        {
            TitleSetting.TitleFullData mTitleData = Player.me.mTitle.GetCurTitleData();
            if (mTitleData != null)
            {
                SetTitleInfo(mTitleData.sTitleLevelAttr.szTitleName, mTitleData.sTitleLevelAttr.szTitleImage);
                SetTitleTime(mTitleData.sTitleCoreData.lTitleEndTime);
            }
            else
                Reset();
        }
        else
            Reset();

        // DestroyImmediate is needed here because Destroy is deferred to the end of the frame.
        // With Destroy, childCount would never drop and this loop would not end.
        while (m_attrAddGrid.transform.childCount > 0)
            DestroyImmediate(m_attrAddGrid.GetChild(0).gameObject);

        var attrs = new Dictionary<MAGIC_ATTRIB, MagicAttrib>();
        GetTotalAttr(attrs);

        if (attrs.Count <= 0)
        {
            GameObject go = NGUITools.AddChild(m_attrAddGrid.gameObject, m_attrItemTemplate);
			go.GetComponent<UILabel>().text = "無";
            var _value2 = go.transform.Find("Label");
            _value2.gameObject.SetActive(false);
            go.SetActive(true);
        }
        else
        {
            foreach (var attr in attrs)
            {
                if (CheckIsHasValue(attr.Value))
                {
                    GameObject go = NGUITools.AddChild(m_attrAddGrid.gameObject, m_attrItemTemplate);

                    // A stripped description such as "Attack+15" splits into "Attack" for the main
                    // label and "15", shown as "+15" in the child label named "Label".
                    string[] desc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(attr.Value, true)).Split('+');

                    go.GetComponent<UILabel>().text = desc[0];
                    var _value = go.transform.Find("Label");
                    var _value2 = _value.gameObject;
                    _value2.GetComponent<UILabel>().text = "+" + desc[1];
                    _value2.SetActive(true);
                    go.SetActive(true);
                }
            }
        }

        // Tells the NGUI grid to lay out the new children again on its next update.
        m_attrAddGrid.repositionNow = true;
    }
    /// <summary>
    /// Returns true as soon as any component is above zero. All-zero or negative values return
    /// false, and so does an empty array.
    /// </summary>
    public bool CheckIsHasValue(MagicAttrib _data)
    {
        bool ret = false;
        for (int i = 0; i < _data.value.Length; i++)
        {
            if (_data.value[i] > 0)
            {
                ret = true;
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// The order matters: SetTitleSprite hides the name label when an image name is given, so an
    /// image takes the place of the text name.
    /// </summary>
    public void SetTitleInfo(string titleName, string titleImage)
    {
        SetTitleName(titleName);
        SetTitleSprite(titleImage);
    }

    /// <summary>
    /// Merges the current title's attributes into the given dictionary by attribute type, adding
    /// values component by component. For example, if the dictionary already holds {10,0,0} and the
    /// title adds {5,2,0}, the result is {15,2,0}. A new entry starts as a three-slot zero array.
    /// </summary>
    public void GetTotalAttr(Dictionary<MAGIC_ATTRIB, MagicAttrib> _totalAttr)
    {
        var titleData = Player.me.mTitle.GetCurTitleData();
        if (titleData == null)
            return;

        TitleSetting.TitleLevelAttr sTitleLevelAttr = titleData.sTitleLevelAttr;
        List<MagicAttrib> listMagic = TitleSetting.GetTitleMagicAttrb(sTitleLevelAttr.dwTitleGraphId);
        if (listMagic != null)
        {
            for (int i = 0; i < listMagic.Count; i++)
            {
                MagicAttrib magic = listMagic[i];
                MagicAttrib _attr;
                if (!_totalAttr.TryGetValue(magic.attribType, out _attr))
                {
                    _attr = new MagicAttrib { attribType = magic.attribType };
                    _attr.value = new int[3];
                }
                for (int j = 0; j < _attr.value.Length; j++)
                    _attr.value[j] += magic.value[j];
                    
                // The merged entry is written back by key, so both new entries and entries that
                // were already there end up in the dictionary.
                _totalAttr[_attr.attribType] = _attr;
            }
        }
    }

    /// <summary>
    /// A null or empty name hides the label instead of showing blank text.
    /// </summary>
    void SetTitleName(string strName)
    {
        if (titleName != null)
        {
            if (!string.IsNullOrEmpty(strName))
            {
                titleName.gameObject.SetActive(true);
                titleName.text = strName;
            }
            else
            {
                titleName.gameObject.SetActive(false);
            }
        }
    }

    void SetTitleSprite(string strName)
    {
        if (m_titlePic != null)
        {
            if (!string.IsNullOrEmpty(strName))
            {
                if (titleName != null)
                {
                    titleName.gameObject.SetActive(false);
                }
                m_titlePic.gameObject.SetActive(true);

                m_titlePic.spriteName = strName;
                m_titlePic.MakePixelPerfect();
                // The GameObject is renamed after the sprite, as well as the sprite being set.
                m_titlePic.name = strName;
            }
            else
            {
                m_titlePic.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A positive time is read as a Unix timestamp and shown as a date. Zero or a negative time
    /// shows the permanent-title string. m_timeDesc is set either way, even when labTime is not
    /// assigned.
    /// </summary>
    void SetTitleTime(long time)
    {
        if (labTime != null)
        {
            if (time > 0)
            {
                labTime.text = GameUtils.ShowTimeString(GameUtils.UnixTimeToDateTime(time));
            }
            else
            {
                labTime.text = StringsMgr.GetString("TitmeForever");
            }
        }

        m_timeDesc.text = StringsMgr.GetString("Title_TimeDesc2");
    }

    void SetTitlePartics(string parName = "")
	{
	}

    /// <summary>
    /// Shows the no-title state. Unlike Clear, it also sets m_timeDesc to its no-title wording.
    /// </summary>
    public void Reset()
    {
        if (titleName != null)
        {
            titleName.text = StringsMgr.GetString("UIHUDTitle_NoTitle");
            if (titleName != null)
            {
                titleName.gameObject.SetActive(true);
            }
        }

        if (m_titlePic != null)
        {
            m_titlePic.spriteName = "";
        }

        if (labTime != null)
        {
            labTime.text = StringsMgr.GetString("G_ScriptFuns_0");
        }

        m_timeDesc.text = StringsMgr.GetString("Title_TimeDesc1");
    }

    /// <summary>
    /// Blanks the name, image and time without touching m_timeDesc.
    /// </summary>
    public void Clear()
    {
        if (titleName != null)
        {
            titleName.text = StringsMgr.GetString("G_ScriptFuns_0");
            if (titleName != null)
            {
                titleName.gameObject.SetActive(true);
            }
        }

        if (m_titlePic != null)
        {
            m_titlePic.spriteName = "";
        }

        if (labTime != null)
        {
            labTime.text = StringsMgr.GetString("G_ScriptFuns_0");
        }
    }
}


/// <summary>
/// Summary panel for all owned titles. It shows the owned/max progress, each title's attributes,
/// the summed cultivation bonus and the merged attribute totals.
/// </summary>
public class UIHUDTitle : MonoBehaviour
{
    public TitleItem titleItem;
    public UIMainGeneralItem activeBtn;
    public UISlider titleNumeProgress;
    public UILabel progressLab;   
    public UILabel tempProperty;
    public UIGrid propertyGrid; 

    public UILabel m_cultivationAdd;
    public GameObject m_attrAddTemplate;
    public UIGrid m_attrAddGrid;

    /// <summary>
    /// The listener is added here and removed in OnDisable. The panel therefore redraws on title
    /// updates only while it is active, and it is rebuilt on every enable.
    /// </summary>
    private void OnEnable()
    {
        Messenger<Networking.TITLE_CORE_DATA_PROTOCOL, PlayerTitle.KE_TITLE_SUBPROTOCOL>.AddListener("Key_UpdateHUDTitle", OnUpdateTitle);
        InitCurTitlePage();
    }

    private void OnDisable()
    {        
        Messenger<Networking.TITLE_CORE_DATA_PROTOCOL, PlayerTitle.KE_TITLE_SUBPROTOCOL>.RemoveListener("Key_UpdateHUDTitle", OnUpdateTitle);
    }
    
    /// <summary>
    /// Rebuilds the whole page. For example, 3 owned titles out of a maximum of 12 gives "3/12" and
    /// a slider value of 0.25.
    /// </summary>
    void InitCurTitlePage()
    {       
        int curTitleNum = GetCurTitleNum();
        int maxTitleNum = TitleSetting.TitleMaxNum();

        progressLab.text = string.Format("{0}/{1}", curTitleNum, maxTitleNum);
        titleNumeProgress.value = (float)curTitleNum/maxTitleNum;

        // The active button is shown only when there is a current title.
        if (Player.me.mTitle.GetCurTitleData() == null)
        {
            tempProperty.text = StringsMgr.GetString("UIHUDTitle_NoTitleAttr");
            activeBtn.gameObject.SetActive(false);
        }
        else
        {
            activeBtn.gameObject.SetActive(true);
        }
        tempProperty.text = string.Empty;
        // Existing property rows are hidden before new rows are added from the template. Each row
        // is named by its index within one title's attribute list.
        propertyGrid.ShowChildren(false);
        foreach (var group in Player.me.mTitle.GetTitleFullData()) // item1 is group Id, item2 is lit of title in this group
        {
            List<TitleSetting.TitleFullData> thisGroup = group.Value;
            foreach(var title in thisGroup)
            {
				List<MagicAttrib> listMagic = TitleSetting.GetTitleMagicAttrb (title.sTitleLevelAttr.dwTitleGraphId);
                
				if (listMagic != null) {
					for (int i = 0; i < listMagic.Count; i++) {
						GameObject item = propertyGrid.AddChildFromTemplate (tempProperty.gameObject, i.ToString () ,false);
						UILabel label = item.GetComponent<UILabel> ();
						label.text = UIHelper.GetMagicDesc (listMagic [i], false);
					}
				}
            }
        }

        propertyGrid.repositionNow = true;
        // The TitleItem header is refreshed after the property list, and the summed cultivation
        // and attribute section comes last.
        if(titleItem != null)
            titleItem.Init(); // Init the UI of current title

        RefreshTotalScanPartInfo();
    }

    /// <summary>
    /// Same grid rebuild as TitleItem.Init, except that the attributes are added up over every
    /// owned title, not just the current one.
    /// </summary>
    void RefreshTotalScanPartInfo()
    {
        //巡逻所增加修行
        m_cultivationAdd.text = GetTotalCultivationAdd().ToString();

        //巡逻属性
        while (m_attrAddGrid.transform.childCount > 0)
            DestroyImmediate(m_attrAddGrid.GetChild(0).gameObject);

        var attrs = new Dictionary<MAGIC_ATTRIB, MagicAttrib>();
        GetTotalAttr(attrs);

        if (attrs.Count <= 0)
        {
            GameObject go = NGUITools.AddChild(m_attrAddGrid.gameObject, m_attrAddTemplate);
			go.GetComponent<UILabel>().text = "無";
            var _value2 = go.transform.Find("Label");
            _value2.gameObject.SetActive(false);
            go.SetActive(true);
        }
        else
        {
            foreach (var attr in attrs)
            {
                if (CheckIsHasValue(attr.Value))
                {
                    GameObject go = NGUITools.AddChild(m_attrAddGrid.gameObject, m_attrAddTemplate);

                    string[] desc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(attr.Value, true)).Split('+');

                    go.GetComponent<UILabel>().text = desc[0];
                    var _value = go.transform.Find("Label");
                    var _value2 = _value.gameObject;
                    _value2.GetComponent<UILabel>().text = "+"+desc[1];
                    _value2.SetActive(true);
                    go.SetActive(true);
                }
            }
        }

        m_attrAddGrid.repositionNow = true;
    }

    /// <summary>
    /// Walks every group and every title in it, and adds each title's attributes into the
    /// dictionary by type, component by component. Two titles giving {4,0,0} and {6,1,0} for the
    /// same type give {10,1,0}.
    /// </summary>
    public void GetTotalAttr(Dictionary<MAGIC_ATTRIB, MagicAttrib> _totalAttr)
    {
        foreach (var group in Player.me.mTitle.GetTitleFullData()) // item1 is group Id, item2 is lit of title in this group
        {
            for (int j = 0; j < group.Value.Count; j++)
            {
                TitleSetting.TitleLevelAttr sTitleLevelAttr = group.Value[j].sTitleLevelAttr;
                List<MagicAttrib> listMagic = TitleSetting.GetTitleMagicAttrb(sTitleLevelAttr.dwTitleGraphId);
                if (listMagic != null)
                {
                    for (int i = 0; i < listMagic.Count; i++)
                    {
                        MagicAttrib magic = listMagic[i];
                        MagicAttrib _attr;
                        if (!_totalAttr.TryGetValue(magic.attribType, out _attr))
                        {
                            _attr = new MagicAttrib { attribType = magic.attribType };
                            _attr.value = new int[3];
                        }
                        for (int _i = 0; _i < _attr.value.Length; _i++)
                            _attr.value[_i] += magic.value[_i];

                        _totalAttr[_attr.attribType] = _attr;
                    }
                }
            }
        }
    }
    public bool CheckIsHasValue(MagicAttrib _data)
    {
        bool ret = false;
        for (int i = 0; i < _data.value.Length; i++)
        {
            if (_data.value[i] > 0)
            {
                ret = true;
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// Counts owned titles by adding up the list sizes of all groups. For example, groups of 2 and
    /// 3 titles give 5.
    /// </summary>
    private int GetCurTitleNum()
    {
        int titleCount = 0;
        foreach (var group in Player.me.mTitle.GetTitleFullData()) // item1 is group Id, item2 is lit of title in this group
        {
            titleCount += group.Value.Count;
        }

        return titleCount;
    }

    /// <summary>
    /// Adds up m_cultivationAdd over all owned titles. For example, 5, 5 and 10 give 20.
    /// </summary>
    private int GetTotalCultivationAdd()
    {
        int cultivationAdd = 0;
        foreach (var group in Player.me.mTitle.GetTitleFullData()) // item1 is group Id, item2 is lit of title in this group
        {
            for (int j = 0; j < group.Value.Count; j++)
            {
                TitleSetting.TitleFullData data = group.Value[j];
                cultivationAdd += data.sTitleLevelAttr.m_cultivationAdd;
            }
        }
        return cultivationAdd;
    }


    /// <summary>
    /// Makes only the request. Nothing in the UI changes here. The panel redraws only through
    /// OnUpdateTitle or when it is enabled again.
    /// </summary>
    public void UnEquip()
    {
        Player.me.mTitle.ApplySetCurTitle(0, 0, 0, 0);
    }

    /// <summary>
    /// Deactivating the object runs OnDisable, which removes the update listener.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Both message arguments are ignored. Every update redraws the whole page from
    /// Player.me.mTitle.
    /// </summary>
    void OnUpdateTitle(Networking.TITLE_CORE_DATA_PROTOCOL corData, PlayerTitle.KE_TITLE_SUBPROTOCOL info)
    {
        InitCurTitlePage();
    }
}
