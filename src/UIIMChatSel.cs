/*
 * Shows a popup of channels not already assigned to a voice button, and picking one reassigns the
 * first button in mIMChats. Open toggles the popup, builds one item per unassigned channel and
 * plays a scale tween. Each item is labelled from mChannelTypes in order, skipping assigned
 * channels. Its name carries the channel number, which ToggleValueChange parses back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIIMChatSel : MonoBehaviour
{
    public UIIMChat[] mIMChats;
    public UIGrid mToggleGrid;
    public UIMainGeneralItem mToggle;

    public List<ChannelType> mChannelTypes;

    void Awake()
    {
        mIMChats[0].SetChannel(mIMChats[0].mChannel, SetIMChannelName);
        Close();
    }
    /// <summary>
    /// mCurIndex is the walk position in mChannelTypes, shared across item callbacks and reset on
    /// each Open.
    /// </summary>
    int mCurIndex;

    public void Open()
    {
        if (gameObject.activeSelf)
        {
            Close();
            return;
        }
        gameObject.SetActive(true);
        mCurIndex = 0;
        // The item count assumes every button's channel is in mChannelTypes. For example, with
        // [World, Family, Team] and Family assigned, two items show World and Team.
        UIHelper.InitItem(mToggleGrid.transform, mToggle, mChannelTypes.Count - mIMChats.Length, ToggleCallBack);
        mToggleGrid.Reposition();
        var ts = GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.enabled = true;
    }

    private void ToggleCallBack(UIMainGeneralItem item, int index)
    {
        if (mCurIndex >= mChannelTypes.Count)
        {
            item.gameObject.SetActive(false);
            return;
        }

        var channel = mChannelTypes[mCurIndex];
        mCurIndex++;
        // Assigned channels are skipped by recursing with the same item; once the list runs out,
        // the item is hidden.
        if (IsSel(channel))
        {
            ToggleCallBack(item, index);
            return;
        }

        item.name = string.Format("IMBtn_{0}",  (int)channel);
        SetIMChannelName(item.mDes, channel);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    bool IsSel(ChannelType type)
    {
        for (int i = 0; i < mIMChats.Length; i++)
        {
            if (mIMChats[i].mChannel == type)
                return true;
        }
        return false;
    }

    void SetIMChannelName(UILabel label, ChannelType type)
    {
        // Other channel types leave the label text unchanged.
        switch (type)
        {
            case ChannelType.World:
                label.text = string.Format("[00ffff]{0}[-]", "世");
                break;
            case ChannelType.Family:
                label.text = string.Format("[ffd800]{0}[-]", "家");
                break; 
            case ChannelType.Screen:
                label.text = string.Format("[ff8e00]{0}[-]", "陣");
                break;
            case ChannelType.Team:
                label.text = string.Format("[00ff00]{0}[-]", "隊");
                break;
        }
    }

    public void ToggleValueChange(GameObject obj)
    {
        // Expects the "IMBtn_<channel>" names set in ToggleCallBack.
        var names = obj.name.Split('_');
        int index = 0;
        if (int.TryParse(names[1], out index))
        {
            var type = (ChannelType)index;
            mIMChats[0].SetChannel(type, SetIMChannelName);
        }
        Close();
    }
}
