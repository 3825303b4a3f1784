using UnityEngine;

public class UICarnivalDayToggle : MonoBehaviour 
{
    /// <summary>
    /// 选择器
    /// </summary>
    public UIToggle toggle;

    /// <summary>
    /// 红点提示
    /// </summary>
    public GameObject redTip;

    /// <summary>
    /// 锁定提示精灵
    /// </summary>
    public GameObject lockedSprite;

    /// <summary>
    /// 碰撞体
    /// </summary>
    public BoxCollider boxCollider;

    /// <summary>
    /// 选中时的字体
    /// </summary>
    public UISprite selectLab;

    /// <summary>
    /// 天数
    /// </summary>
    int day;

    /// <summary>
    /// 是否被锁定
    /// </summary>
    bool isLocked;

    /// <summary>
    /// 设置红点提示
    /// </summary>
    /// <param name="show"></param>
    public void SetRedTip(bool show)
    {
        // A locked day never shows its red dot, whatever the caller passes.
        if (this.isLocked)
        {
            show = false;
        }
        this.redTip.gameObject.SetActive(show);
    }

    /// <summary>
    /// Sets the locked.
    /// </summary>
    /// <param name="locked">If set to <c>true</c> locked.</param>
    public void SetLocked(bool locked)
    {
        // The flag is stored first because SetRedTip and RefreshLabel read it later; call
        // SetLocked before them.
        isLocked = locked;

        lockedSprite.gameObject.SetActive(locked);
        // Disabling the collider stops taps on a locked day from reaching the toggle.
        boxCollider.enabled = !locked;
        UISprite toggleSpr = toggle.GetComponent<UISprite>();
        if (locked)
        {
            toggleSpr.spriteName = "jnh_btn03";
        }
        else
        {
            toggleSpr.spriteName ="jnh_btn02";
        }
    }

    /// <summary>
    /// Refreshs the label.
    /// </summary>
    public void RefreshLabel(int day)
    {
        // Locked and unlocked days use separate glyph sprites; the locked name has one more "0",
        // e.g. day 3 gives "jnh_font003" against "jnh_font03".
        if (isLocked)
        {
            selectLab.spriteName = string.Format("jnh_font00{0}",day);
        }
        else
        {
            selectLab.spriteName = string.Format("jnh_font0{0}",day);
        }
        // Glyph sprites differ in size, so the widget is resized to the new sprite.
        selectLab.MakePixelPerfect();
    }

    /// <summary>
    /// Toggles the value.
    /// </summary>
    /// <returns><c>true</c>, if value was toggled, <c>false</c> otherwise.</returns>
    public bool ToggleValue()
    {
        return toggle.value;
    }

    /// <summary>
    /// Sets the toggle value.
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void SetToggleValue(bool value)
    {
        // Setting the same value is skipped so the toggle does not fire its change callbacks
        // again.
        if (value == toggle.value)
        {
            return;
        }
        toggle.value = value;
    }

    /// <summary>
    /// Sets the day.
    /// </summary>
    public void SetDay(int day)
    {
        this.day = day;
        // The stored day is zero-based while the label is one-based: day 0 shows the glyph for day
        // 1.
        this.RefreshLabel(day + 1);
    }

    /// <summary>
    /// Gets the day.
    /// </summary>
    /// <returns>The day.</returns>
    public int GetDay()
    {
        return this.day;
    }

    /// <summary>
    /// Gets the name of the day onto.
    /// </summary>
    /// <returns>The day onto name.</returns>
    /// <param name="day">Day.</param>
    private string GetDayString(int day)
    {
        string str = null;
        switch (day)
        {
            case 1:
                str = "一";
                break;
            case 2:
                str = "二";
                break;
            case 3:
                str = "三";
                break;
            case 4:
                str = "四";
                break;
            case 5:
                str = "五";
                break;
            case 6:
                str = "六";
                break;
            case 7:
                str = "七";
                break;
        }
        // Only 1 to 7 map to a numeral; any other value formats with an empty numeral.
        return string.Format("第{0}天", str);
    }
}
