/*
 * Drives an account-settings panel. While the panel is enabled, it listens for the
 * Key_GetOfficialInfo message and shows the two '|'-separated values from it on an account page.
 * It routes button clicks, chosen by the text before the first '_' in the clicked object's name,
 * to account switching, binding or clipboard copy through GameData.Instance.ntModule.
 */
using System;
using UnityEngine;

public class UIAccountInfoSet : MonoBehaviour
{

    public GameObject[] mBtns;
    public UIGrid mGrid;

    public GameObject mAccPage;
    public UILabel accLab;
    public UILabel pwdLab;
    // Use this for initialization
    void OnEnable()
    {
        // The listener is added here and removed in OnDisable, so messages reach this panel only
        // while it is active.
        Messenger<string>.AddListener("Key_GetOfficialInfo", OnGetOfficialInfo);
        mBtns[0].SetActive(true);

        // When isFobidIOS is true, every button except the last is deactivated, including
        // mBtns[0], which was just switched on.
        if (Singleton<MXPack.VersionMgr>.Instance.isFobidIOS())
        {
            for (int i = 0; i < mBtns.Length-1; ++i)
            {
                mBtns[i].SetActive(false);
            }
        }

        // Repositioning after the visibility changes lets the grid close the gaps left by hidden
        // buttons.
        mGrid.Reposition();
    }

    void OnGetOfficialInfo(string strVal)
    {
        // The message must hold at least two '|'-separated parts: part 0 goes to accLab and part 1
        // to pwdLab.
        string[] subStr = strVal.Split('|');
        accLab.text = subStr[0];
        pwdLab.text = subStr[1];

        mAccPage.SetActive(true);

    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener("Key_GetOfficialInfo", OnGetOfficialInfo);
    }

    public void OnClickEvent(GameObject obj)
    {
        // For example, a button named "CopyBtn_1" selects case CopyBtn and leaves "1" in
        // subStr[1].
        string[] subStr = obj.name.Split('_');

        switch (subStr[0])
        {
            case "CloseBtn":
                mAccPage.SetActive(false);
                break;
            case "bindAccount":
                {
                    GameData.Instance.ntModule.switchAccount("bindAccount");
                }
                break;
            case "officialAccount":                
                // When canMakePayments is false, the UIBindAccount window opens instead of an
                // account switch.
                if (!GameData.Instance.ntModule.canMakePayments())
                {
                    UIManager.Instance.OpenUI("UIBindAccount", null, "");
                }
                else
                {
                    GameData.Instance.ntModule.switchAccount("officialAccount");
                }
                                
                break;
            case "relateAccount":
                {
                    // Sends "relateAccount|<guid>|<level>" built from the local player.
                    string value = string.Format("relateAccount|{0}|{1}", Player.me.GetGuidString(), Player.me.GetLevel());
                    GameData.Instance.ntModule.switchAccount(value);
                }
                break;
            case "CopyBtn":
                {
                    // A suffix of 1 copies the account label and any other number copies the
                    // password label. The button name must carry a numeric suffix for int.Parse.
                    int accType = int.Parse(subStr[1]);
                    string content = accLab.text;
                    if (accType == 1)
                    {
                        content = accLab.text;
                    }
                    else
                    {
                        content = pwdLab.text;
                    }

                    GameData.Instance.ntModule.DoCopy(content);
                }
                break;
        }
    }
}
