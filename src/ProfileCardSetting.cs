/*
 * Edits a player's profile card: sex, birth date with a derived star sign, province and city, a
 * custom title and a free-text description. UpdateShow stores the received data as a server
 * snapshot and fills a separate client copy. Every setter writes that copy and refreshes its
 * label. The pop-up list editors are filled by scroll-view callbacks that name each row, so
 * OnClickEvent can parse the chosen value back out of the clicked object's name. ApplyModifyData
 * compares the copy against the snapshot, sends one server call per changed field, requests a
 * profile refresh and drops the snapshot, so UpdateShow must run again before further edits are
 * applied or reported by IsDirty.
 */
using System;
using UnityEngine;
using Networking;
using ManyMgrs;
using Random = UnityEngine.Random;
using UnityEngine.UI;


public class ProfileCardSetting : MonoBehaviour
{
    public UIMainGeneralItem sexItem;
    public GameObject objSexEditor;

    public ScrollViewExtension yearScollView;
    public UIMainGeneralItem yearItem;
    public GameObject objYearEditor;

    public ScrollViewExtension monthScollView;
    public UIMainGeneralItem monthItem;
    public GameObject objMonthEditor;

    public ScrollViewExtension dayScollView;
    public UIMainGeneralItem dayItem;
    public GameObject objDayEditor;

    public UIInput inputStar;

    public UITable locationTab;
    public GameObject[] objLocationEditor;
    public LocationItem[] locationItem;
    public ScrollViewExtension[] locationScrollView;

    public UIInput customDescInput;
    public UIProfileTitlePage titlePage;

    /// <summary>
    /// Binds each scroll view's row callback before any editor opens, because the Init calls in the
    /// Open*Editor methods rely on these callbacks to label and name rows. The submit list is
    /// cleared first so that only CustomChange runs when the description is submitted.
    /// </summary>
    void Awake()
    {
        yearScollView.onUpdateItem = OnUpdateYearItem;
        monthScollView.onUpdateItem = OnUpdateMonthItem;
        dayScollView.onUpdateItem = OnUpdateDayItem;
        locationScrollView[0].onUpdateItem = OnUpdateProvince;
        locationScrollView[1].onUpdateItem = OnUpdateCity;
        customDescInput.onSubmit.Clear();
        customDescInput.onSubmit.Add(new EventDelegate(CustomChange));
    }


    /// <summary>
    /// Runs when the description is submitted. Text caught by StringFilter is replaced by the last
    /// server description and a tip is shown; otherwise all pending edits are sent through
    /// ApplyModifyData.
    /// </summary>
    void CustomChange()
    {

       if(StringFilter.StringInFilter(customDescInput.value))
        {
            customDescInput.value = _mServerData.descContent;

            UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_ProfileTips3"));
        }
        else
        {
            ApplyModifyData();
        }
       
        
    }

    /// <summary>
    /// Working copy that every editor writes; it is reused across UpdateShow calls and refilled
    /// there by CopyFrom.
    /// </summary>
    private UIProfiles.ProfileCardData _mClientData = new UIProfiles.ProfileCardData();
    /// <summary>
    /// Snapshot last passed to UpdateShow and used as the baseline for change detection; null
    /// before the first UpdateShow and after ApplyModifyData.
    /// </summary>
    private UIProfiles.ProfileCardData _mServerData;
    public void UpdateShow(UIProfiles.ProfileCardData data)
    {
        _mServerData = data;
        _mClientData.CopyFrom(_mServerData);

        if (data.hasProfileData == true)
        {
            OnChangeYear(data.year);
            // Province must be set before city, because OnChangeProvince replaces the city with
            // the province's default; the OnChangeCity call that follows restores the saved city.
            OnChangeProvince(data.provinceId);
            OnChangeCity(data.cityId);
        }
        else
        {
            // Without stored data the editor starts from the helper's start year and default
            // province, which also selects that province's default city.
            OnChangeYear(UIProfiles.UIProfileHelper.GetStartYear());
            OnChangeProvince(UIProfiles.UIProfileHelper.GetDefaultProvince());

            // Copies the defaulted date, including any day clamped by OnChangeYear, into the
            // snapshot so IsDirty does not count it as an edit; ApplyModifyData still sends the
            // birthday because hasProfileData is false.
            _mServerData.year = _mClientData.year;
            _mServerData.day = _mClientData.day;
            _mServerData.month = _mClientData.month;
        }

        // Month and day come from the received data in both branches; OnChangeMonth and
        // OnChangeDay also recompute the star sign.
        OnChangeSex(sexItem, data.sex);
        OnChangeMonth(data.month);
        OnChangeDay(data.day);
        OnChangeCustomTitle(_mServerData.customTitle);

        // An empty description leaves whatever text the input already holds.
        if (string.IsNullOrEmpty(_mServerData.descContent) == false)
        {
            customDescInput.value = _mServerData.descContent;
        }
    }

    /// <summary>
    /// Dispatches on the clicked object's name split at '_'. The first part picks the action, and
    /// for the set* actions the second part is the value: a row named setYear_1990 by
    /// OnUpdateYearItem calls OnChangeYear(1990). Each set* action is applied immediately through
    /// ApplyModifyData. Unknown names are ignored, and a set* name without a numeric second part
    /// makes Parse throw.
    /// </summary>
    public void OnClickEvent(GameObject arg)
    {
        string[] sNames = arg.name.Split('_');
        switch (sNames[0])
        {
            case "sexEditor"://打开性别编辑器
                OpenSexEditor(true);
                break;
            case "setSex"://设置性别
                OnChangeSex(arg.GetComponent<UIMainGeneralItem>(), uint.Parse(sNames[1]));
                ApplyModifyData();
                break;
            case "closeSexEditor":
                OpenSexEditor(false);
                break;
            case "yearEditor":
                OpenYearEditor(true);
                break;
            case "setYear":
                OnChangeYear(int.Parse(sNames[1]));
                ApplyModifyData();
                break;
            case "closeYearEditor":
                OpenYearEditor(false);
                break;
            case "monthEditor":
                OpenMonthEditor(true);
                break;
            case "setMonth":
                OnChangeMonth(int.Parse(sNames[1]));
                ApplyModifyData();
                break;
            case "closeMonthEditor":
                OpenMonthEditor(false);
                break;
            case "dayEditor":
                OpenDayEditor(true);
                break;
            case "setDay":
                OnChangeDay(int.Parse(sNames[1]));
                ApplyModifyData();
                break;
            case "closeDayEditor":
                OpenDayEditor(false);
                break;
            case "provinceEditor":
                OpenProvinceEditor(true);
                break;
            case "setProvince":
                OnChangeProvince(uint.Parse(sNames[1]));
                ApplyModifyData();
                break;
            case "closeProvinceEditor":
                OpenProvinceEditor(false);
                break;
            case "cityEditor":
                OpenCityEditor(true);
                break;
            case "setCity":
                OnChangeCity(uint.Parse(sNames[1]));
                ApplyModifyData();
                break;
            case "closeCityEditor":
                OpenCityEditor(false);
                break;
            case "save":
                ApplyModifyData();
                break;
            /*改變抬頭*/
            case "customEditor":
                OpenTitleEditor(true);
                break;
            case "closeCustomEditor":
                {
                    OpenTitleEditor(false);
                    ApplyModifyData();
                }
                break;
        }
    }


    #region 改性別
    /// <summary>
    /// Shows the icon sprite sex_N for value N. Values 0, 1 and 2 also set a description text,
    /// while other values keep the previous text. Value 0 shows the extra object instead of the
    /// icon.
    /// </summary>
    void OnChangeSex(UIMainGeneralItem item, uint sex)
    {
        sexItem.mIcon.spriteName = string.Format("sex_{0}", sex);
        switch (sex)
        {
            case 0:
                sexItem.mDes.text = "保密";
                break;
            case 1:
                sexItem.mDes.text = "男生";
                break;
            case 2:
                sexItem.mDes.text = "女生";
                break;

        }
        OpenSexEditor(false);
        _mClientData.sex = sex;
        sexItem.mExtObj.SetActive(sex == 0);
        sexItem.mIcon.gameObject.SetActive(sex != 0);
    }

    void OpenSexEditor(bool show)
    {
        objSexEditor.gameObject.SetActive(show);
    }


    #endregion
    #region 改生日
    /// <summary>
    /// 打开年编辑器
    /// </summary>
    /// <param name="show"></param>
    void OpenYearEditor(bool show)
    {
        // Before toggling, points the row template's button drag at the scroll view's parent so
        // rows can drag the list, and lets the template size the editor's background; this setup
        // also runs when closing.
        ChangeScrollItemData(yearScollView.transform.parent.gameObject, yearScollView.itemTemp);

        BgSimpleAutoSize autoSize = yearScollView.itemTemp.GetComponent<BgSimpleAutoSize>();
        if (autoSize != null)
        {
            autoSize.mTargetBgSp = objYearEditor.GetComponent<UISprite>();
        }
        objYearEditor.SetActive(show);
        if (show == true)
        {
            // Init builds GetYearCnt rows, each labelled and named by OnUpdateYearItem.
            yearScollView.Init(UIProfiles.UIProfileHelper.GetYearCnt());
        }
    }


    void OpenMonthEditor(bool show)
    {
        ChangeScrollItemData(monthScollView.transform.parent.gameObject, monthScollView.itemTemp);
        BgSimpleAutoSize autoSize = monthScollView.itemTemp.GetComponent<BgSimpleAutoSize>();
        if (autoSize != null)
        {
            autoSize.mTargetBgSp = objMonthEditor.GetComponent<UISprite>();
        }
        objMonthEditor.SetActive(show);

        if (show == true)
        {
            // Month rows are fixed at 12; OnUpdateMonthItem turns indices 0–11 into 1–12.
            monthScollView.Init(12);
        }
    }

    void OpenDayEditor(bool show)
    {
        ChangeScrollItemData(dayScollView.transform.parent.gameObject, dayScollView.itemTemp);
        BgSimpleAutoSize autoSize = dayScollView.itemTemp.GetComponent<BgSimpleAutoSize>();
        if (autoSize != null)
        {
            autoSize.mTargetBgSp = objDayEditor.GetComponent<UISprite>();
        }
        objDayEditor.SetActive(show);
        if (show == true)
        {
            // The row count follows the current client year and month: a leap-year February gives
            // 29 rows and a common-year February gives 28. DaysInMonth throws if the month is
            // outside 1–12.
            int days = DateTime.DaysInMonth(_mClientData.year, _mClientData.month);
            dayScollView.Init(days);
        }
    }

    void OnUpdateYearItem(GameObject arg, int index)
    {
        UILabel lbl = arg.GetComponent<UILabel>();

        // Rows count up from the start year: index 3 shows start year + 3 and is named setYear_
        // with that year so OnClickEvent can read it back.
        int year = UIProfiles.UIProfileHelper.GetStartYear() + index;
        lbl.text = year.ToString();
        arg.name = string.Format("setYear_{0}", year);
        // The row's child sprite is enabled only on odd indices, giving alternate rows a
        // background.
        arg.GetComponentInChildren<UISprite>(true).enabled = !(index % 2 == 0);
    }

    void OnUpdateMonthItem(GameObject arg, int index)
    {
        arg.GetComponentInChildren<UISprite>(true).enabled = !(index % 2 == 0);
        UILabel lbl = arg.GetComponent<UILabel>();
        // Pre-increment turns the zero-based index into the shown and named value, so index 0
        // becomes 1 and the row is named setMonth_1.
        lbl.text = (++index).ToString();
        arg.name = string.Format("setMonth_{0}", index);
    }

    void OnUpdateDayItem(GameObject arg, int index)
    {
        arg.GetComponentInChildren<UISprite>(true).enabled = !(index % 2 == 0);
        UILabel lbl = arg.GetComponent<UILabel>();
        lbl.text = (++index).ToString();
        arg.name = string.Format("setDay_{0}", index);
    }

    void OnChangeYear(int year)
    {
        yearItem.mDes.text = year.ToString();

        _mClientData.year = year;
        OpenYearEditor(false);

        // A year change can shorten February. With month 2 and day 29, moving to a common year
        // gives maxDay 28, and the day is clamped to 28 through OnChangeDay, which also updates
        // the star sign.
        int maxDay = DateTime.DaysInMonth(_mClientData.year, _mClientData.month);
        if (maxDay < _mClientData.day)
        {
            OnChangeDay(maxDay);
        }
    }

    void OnChangeMonth(int month)
    {
        monthItem.mDes.text = month.ToString();
        _mClientData.month = month;
        OpenMonthEditor(false);
        // Applies the same clamp for month changes: day 31 moving to month 4 becomes 30.
        // ChangeStar then runs even without a clamp, since the sign depends on both month and day.
        int maxDay = DateTime.DaysInMonth(_mClientData.year, _mClientData.month);
        if (maxDay < _mClientData.day)
        {
            OnChangeDay(maxDay);
        }

        ChangeStar();
    }

    void OnChangeDay(int day)
    {
        dayItem.mDes.text = day.ToString();
        _mClientData.day = day;
        OpenDayEditor(false);
        //设置星座
        ChangeStar();
    }

    /// <summary>
    /// Recomputes the star-sign text from the client month and day through UIProfileHelper.
    /// </summary>
    void ChangeStar()
    {
        int starIndex = UIProfiles.UIProfileHelper.ParseStarIndex(_mClientData.month, _mClientData.day);
        inputStar.value = UIProfiles.UIProfileHelper.GetStarName((uint)starIndex);
    }

    /// <summary>
    /// Makes drag gestures on the template's button scroll the given target; templates without a
    /// UIButton are left alone.
    /// </summary>
    void ChangeScrollItemData(GameObject drageTarget, GameObject itemTemp)
    {
        UIButton btn = itemTemp.GetComponent<UIButton>();
        if (btn != null)
        {
            btn.dragTarget = drageTarget;
        }
    }

    #endregion

    #region 改地点

    /// <summary>
    /// Uses the same template setup as the date editors; when shown, the list is rebuilt with one
    /// row per entry of GetAllProvinces.
    /// </summary>
    void OpenProvinceEditor(bool show)
    {
        ChangeScrollItemData(locationScrollView[0].transform.parent.gameObject, locationScrollView[0].itemTemp);
        BgSimpleAutoSize autoSize = locationScrollView[0].itemTemp.GetComponent<BgSimpleAutoSize>();
        if (autoSize != null)
        {
            autoSize.mTargetBgSp = objLocationEditor[0].GetComponent<UISprite>();
        }

        if (show == true)
        {
            locationScrollView[0].Init(UIProfiles.UIProfileHelper.GetAllProvinces().Length);
        }
        objLocationEditor[0].SetActive(show);
    }

    void OpenCityEditor(bool show)
    {

        // While the client province id is 360000, the city list is not opened and a tip is shown
        // instead; closing is never blocked.
        if (show == true && _mClientData.provinceId == 360000)
        {
            UIManager.Instance.PushScreenTip("請先選擇地區");
            return;
        }

        ChangeScrollItemData(locationScrollView[1].transform.parent.gameObject, locationScrollView[1].itemTemp);
        BgSimpleAutoSize autoSize = locationScrollView[1].itemTemp.GetComponent<BgSimpleAutoSize>();
        if (autoSize != null)
        {
            autoSize.mTargetBgSp = objLocationEditor[1].GetComponent<UISprite>();
        }

        if (show == true)
        {
            locationScrollView[1].Init(UIProfiles.UIProfileHelper.GetAllCitysByProvince(_mClientData.provinceId).Length);
        }

        objLocationEditor[1].SetActive(show);
        // The scroll position is reset on every call, including when hiding.
        locationScrollView[1].mScrollView.ResetPosition();
    }

    /// <summary>
    /// Stores the province before OnChangeCity runs, because the city name and later city lists are
    /// looked up under _mClientData.provinceId. Selecting a province always resets the city to that
    /// province's default.
    /// </summary>
    void OnChangeProvince(uint provinceId)
    {
        locationItem[0].text = UIProfiles.UIProfileHelper.GetProvinceName(provinceId);
        _mClientData.provinceId = provinceId;
        OpenProvinceEditor(false);
        locationTab.repositionNow = true;

        OnChangeCity(UIProfiles.UIProfileHelper.GetDefaultCityByProvince(provinceId));
    }

    void OnChangeCity(uint cityId)
    {
        locationItem[1].text = UIProfiles.UIProfileHelper.GetCityName(_mClientData.provinceId, cityId);
        _mClientData.cityId = cityId;
        OpenCityEditor(false);
        locationTab.repositionNow = true;
    }

    void OnUpdateProvince(GameObject arg, int index)
    {
        UILabel lbl = arg.GetComponent<UILabel>();

        // Indexes GetAllProvinces in the same order used for the row count in OpenProvinceEditor;
        // the row is named setProvince_ with the id, not the index.
        uint provinceId = UIProfiles.UIProfileHelper.GetAllProvinces()[index];
        lbl.text = UIProfiles.UIProfileHelper.GetProvinceName(provinceId);
        arg.name = string.Format("setProvince_{0}", provinceId);

        arg.GetComponentInChildren<UISprite>(true).enabled = !(index % 2 == 0);
    }

    void OnUpdateCity(GameObject arg, int index)
    {
        UILabel lbl = arg.GetComponent<UILabel>();

        // Uses the current client province, matching the list length that OpenCityEditor passed to
        // Init.
        uint cityId = UIProfiles.UIProfileHelper.GetAllCitysByProvince(_mClientData.provinceId)[index];
        lbl.text = UIProfiles.UIProfileHelper.GetCityName(_mClientData.provinceId, cityId);
        arg.name = string.Format("setCity_{0}", cityId);

        arg.GetComponentInChildren<UISprite>(true).enabled = !(index % 2 == 0);
    }

    #endregion

    #region 改抬頭

    /// <summary>
    /// Opening fills the title page with the current title. Closing reads the page's selection and
    /// applies it, so a title change is only taken on the close path.
    /// </summary>
    void OpenTitleEditor(bool show)
    {
        if (show)
        {
            titlePage.Show(_mClientData.customTitle);
        }
        else
        {
            OnChangeCustomTitle(titlePage.ParseSelectTitle());
        }
        titlePage.gameObject.SetActive(show);
    }

    /// <summary>
    /// Broadcasts the new title on ProfileMsg_UpdateCustomTitle; UIPlayerProfile listens there
    /// while enabled and redraws its title list.
    /// </summary>
    void OnChangeCustomTitle(string customTitle)
    {
        _mClientData.customTitle = customTitle;
        Messenger<string>.Broadcast("ProfileMsg_UpdateCustomTitle", customTitle);
    }
    #endregion

    #region

    /// <summary>
    /// Does nothing without a snapshot, so calls after a completed apply are ignored until
    /// UpdateShow runs again.
    /// </summary>
    void ApplyModifyData()
    {
        if (_mServerData != null)
        {
            if (_mServerData.hasProfileData == false || _mClientData.year != _mServerData.year || _mClientData.month != _mServerData.month || _mClientData.day != _mServerData.day)
            {
                // The birthday is sent as year-month-day without padding, e.g. 1990-3-7. It is
                // sent whenever any part differs or the snapshot had no profile data.
                string birth = string.Format("{0}-{1}-{2}", _mClientData.year, _mClientData.month, _mClientData.day);
                RemoteProcedureCall.CallServerScript("ProCmd", "EditInfo", "birDay", birth);
            }

            if (_mClientData.sex != _mServerData.sex)
            {
                RemoteProcedureCall.CallServerScript("ProCmd", "EditInfo", "sex", _mClientData.sex);
            }

            // The city code is the arithmetic sum of the province and city ids and is only
            // recomputed here, so IsDirty compares the value from the last CopyFrom or apply.
            _mClientData.cityCode = _mClientData.provinceId + _mClientData.cityId;
            if (_mClientData.cityCode != _mServerData.cityCode)
            {
                RemoteProcedureCall.CallServerScript("ProCmd", "EditInfo", "city", _mClientData.cityCode);
            }

            // An empty client title is never sent, even if the server has one.
            if (string.IsNullOrEmpty(_mClientData.customTitle) == false && !_mClientData.customTitle.Equals(_mServerData.customTitle))
            {
                RemoteProcedureCall.CallServerScript("ProCmd", "EditInfo", "title", _mClientData.customTitle);
            }

            // A filtered description stops the method before the refresh request and keeps the
            // snapshot; calls already sent for other fields are not undone.
            if (customDescInput.value.Equals(_mServerData.descContent) == false)
            {
                if (StringFilter.StringInFilter(customDescInput.value))
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_ProfileTips3"));
                    return;
                }
                else
                {
                    RemoteProcedureCall.CallServerScript("ProCmd", "EditInfo", "desc", customDescInput.value);
                }

            }

            // Requests fresh profile data for this player, then drops the snapshot so repeated
            // clicks send nothing until UpdateShow runs again.
            ProtocolFuns.PlayerProfile(_mServerData.playerName);

            _mServerData = null;
        }
    }


    /// <summary>
    /// Reports false without a snapshot. The title counts only when it is non-empty and different,
    /// as in ApplyModifyData. The description is compared directly against the input's current
    /// text.
    /// </summary>
    public bool IsDirty()
    {
        if (_mServerData != null)
        {
            if (_mClientData.year != _mServerData.year
                || _mClientData.month != _mServerData.month
                || _mClientData.day != _mServerData.day
                || _mClientData.sex != _mServerData.sex
                || _mClientData.cityCode != _mServerData.cityCode
                || (string.IsNullOrEmpty(_mClientData.customTitle) == false && !_mClientData.customTitle.Equals(_mServerData.customTitle))
                || !customDescInput.value.Equals(_mServerData.descContent))
            {
                return true;
            }
        }

        return false;
    }

    #endregion
}
