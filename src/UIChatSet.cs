/*
 * Builds two lists of channel toggles and keeps each list's checked state as a per-channel bitmask
 * saved in PlayerPrefs. One mask says which channels appear in the main chat and the other which
 * channels auto-play voice messages. Init must run first: it builds per-character, per-server keys
 * such as "MainMsgSet_<name>_<sid>" and loads both masks. Start then fills the grids, checking
 * each toggle from its mask bit. Each toggle's click handler receives the toggle's GameObject,
 * parses the list and channel from its name, and writes the new bit back at once.
 */
using System.Reflection;
using UnityEngine;

public class UIChatSet : MonoBehaviour
{
    public UIGrid mMainMsgSetGrid;
    public ChannelType[] mMainChannels;
    public UIToggle mToggleTemp;
    public UIGrid mIMAutoPlayGrid;
    public ChannelType[] mIMChannels;

    static string MainMsgAcceptKey = "MainMsgSet";
    static string IMPlaySetKey = "IMAutoPalySet";

    /// <summary>
    /// Bit n set means channel n is on; the main mask defaults to int.MaxValue, so bits 0–30 all
    /// start on.
    /// </summary>
    int mMainMsgValue;
    int mImAutoPlayValue;
    string mMainMsgKey;
    string mImAutoPlayKey;

    void Start()
    {
        int index = 0;
        // Existing grid children are reused in order, and the template is cloned only when there
        // are more channels than children.
        int count = mMainMsgSetGrid.transform.childCount;

        for(int i = 0; i < mMainChannels.Length; ++i)
        {
            UIToggle toggle = null;
            if(index < count)
            {
                toggle = mMainMsgSetGrid.transform.GetChild(index++).GetComponent<UIToggle>();
                toggle.gameObject.SetActive(true);
            }
            else
            {
                toggle = UIBase.Instantiate(mToggleTemp.gameObject, mMainMsgSetGrid.transform, "").GetComponent<UIToggle>();
            }

            // The "main_<channel>" name is what OnToggleValueChange parses to find the list and
            // the bit to change.
            toggle.name = string.Format("main_{0}", (int)mMainChannels[i]);
            string chatName = "";
            UIChat.getChannelInfo(mMainChannels[i], out chatName);
            toggle.transform.GetComponentInChildren<UILabel>().text = string.Format("{0}頻道", chatName);
            toggle.startsActive = CanDisplayChatMsg(mMainChannels[i]);
            SetToggleEvent(toggle);
        }
        // Hides leftover children when the grid already held more toggles than there are channels.
        while (index < count)
        {
            mMainMsgSetGrid.transform.GetChild(index++).gameObject.SetActive(false);
        }
        mMainMsgSetGrid.Reposition();

        index = 0;
        count = mIMAutoPlayGrid.transform.childCount;
        for (int i = 0; i < mIMChannels.Length; ++i)
        {
            UIToggle toggle = null;
            if (index < count)
            {
                toggle = mIMAutoPlayGrid.transform.GetChild(index++).GetComponent<UIToggle>();
                toggle.gameObject.SetActive(true);
            }
            else
            {
                toggle = UIBase.Instantiate(mToggleTemp.gameObject, mIMAutoPlayGrid.transform, "").GetComponent<UIToggle>();
            }

            toggle.name = string.Format("im_{0}", (int)mIMChannels[i]);

            string chatName = "";
            UIChat.getChannelInfo(mIMChannels[i], out chatName);
            toggle.transform.GetComponentInChildren<UILabel>().text = string.Format("{0}頻道", chatName);
            toggle.startsActive = AutoPlayIM(mIMChannels[i]);
            SetToggleEvent(toggle);
        }
        while (index < count)
        {
            mIMAutoPlayGrid.transform.GetChild(index++).gameObject.SetActive(false);
        }
        mIMAutoPlayGrid.Reposition();
    }

    private void SetToggleEvent(UIToggle toggle)
    {
        // NGUI's EventDelegate has no public way to set fixed arguments here, so reflection fills
        // the private mParameters field with the toggle's GameObject. It becomes
        // OnToggleValueChange's obj argument, which means each toggle needs a UIButton component.
        EventDelegate ed = new EventDelegate(this, "OnToggleValueChange");
        var p = new EventDelegate.Parameter(toggle.gameObject);
        FieldInfo info = ed.GetType().GetField("mParameters", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
        info.SetValue(ed, new EventDelegate.Parameter[] { p });
        toggle.GetComponent<UIButton>().onClick.Add(ed);
    }

    void OnToggleValueChange(GameObject obj)
    {
        if(obj == null)
            return;
        var name = obj.name;
        var names = name.Split('_');
        // Accepts only the "prefix_number" names made in Start; anything else is ignored.
        if (names.Length != 2)
            return;
        int index = 0;
        if (!int.TryParse(names[1], out index))
            return;
        UIToggle toggle = obj.GetComponent<UIToggle>();
        if (!toggle)
            return;

        switch (names[0])
        {
            case "main":
                SaveMainMsgValue(index, toggle.value);
                break;
            case "im":
                SaveImPlayValue(index, toggle.value);
                break;
        }
    }

    void SaveMainMsgValue(int index, bool select)
    {
        // To set a bit the mask is the bit alone, used with OR. To clear, for example index 3, the
        // mask is ~8 & int.MaxValue = 0x7FFFFFF7, used with AND, which clears bit 3 and also keeps
        // the sign bit zero.
        int mask = select ? (1 << index) : ~(1 << index) & int.MaxValue;
        mMainMsgValue = select ? mMainMsgValue | mask : mMainMsgValue & mask;
        PlayerPrefs.SetInt(mMainMsgKey, mMainMsgValue);
        // Saving on every click keeps the stored mask current even if the panel is never closed.
        PlayerPrefs.Save();
    }

    void SaveImPlayValue(int index, bool select)
    {
        int mask = select ? (1 << index) : ~(1 << index) & int.MaxValue;
        mImAutoPlayValue = select ? mImAutoPlayValue | mask : mImAutoPlayValue & mask;
        PlayerPrefs.SetInt(mImAutoPlayKey, mImAutoPlayValue);
        PlayerPrefs.Save();
    }

    public void Init()
    {
        var name = Player.me.GetNpc().name;
        var sid = ServerLstMgr.Instance.mCurServerInfo.nSvrId;

        mMainMsgKey = string.Format("{0}_{1}", MainMsgAcceptKey, name + "_" + sid);
        mMainMsgValue = PlayerPrefs.GetInt(mMainMsgKey, int.MaxValue);

        mImAutoPlayKey = string.Format("{0}_{1}", IMPlaySetKey, name + "_" + sid);
        // A stored value, even 0, is used as is; the default below applies only when no key
        // exists.
        if (PlayerPrefs.HasKey(mImAutoPlayKey))
        {
            mImAutoPlayValue = PlayerPrefs.GetInt(mImAutoPlayKey, int.MaxValue);
        }
        else
        {
            // On first use, auto-play is on for every channel except bit 1 and World.
            mImAutoPlayValue = int.MaxValue & ~(1 << 1 | 1 << (int)ChannelType.World);
        }
    }

    public bool CanDisplayChatMsg(ChannelType channel)
    {
        int mask = 1 << (int)channel;
        // The bit is tested with > 0, so a channel number must be within 0–30 to read as on.
        if ((mask & mMainMsgValue) > 0)
            return true;
        return false;
    }

    public bool AutoPlayIM(ChannelType channel)
    {
        int mask = 1 << (int)channel;
        if ((mask & mImAutoPlayValue) > 0)
            return true;
        return false;
    }

    public void CloseChatSet()
    {
        gameObject.SetActive(false);
    }
}
