/*
 * Shows one town on the world map. Init resolves the town's map type to a map ID for the player's
 * camp and loads that map's settings, then fills the labels, places the button and highlights it
 * if it is the current map. OnCityClick relies on the map ID and settings stored by Init.
 */
using System;
using Networking;


using UnityEngine;

public class City : MonoBehaviour
{
    public UILabel LimitLevel;
    public UISprite Background;

    public UILabel CityName;

    public UIButton CityButton;

    private CityData mCityData;
    private MapSettingInfo mMapInfo;
    private int mMapID;

    public void Init(CityData rData)
    {
        mCityData = rData;
        // The map type is turned into a map ID that depends on the player's camp.
        mMapID = Player.me.GetCampMap(mCityData.mMapType);
        mMapInfo = MapManager.Instance.GetMapSettingInfo(mMapID);
        // With no map entry, the error is logged and the city is hidden before any label is set.
        if (mMapInfo == null)
        {
            Debug.LogError("沒有找到" + mCityData.mMapType + "在maplist表中");
            gameObject.SetActive(false);
            return;
        }
        LimitLevel.text = string.Format(GetColorString(mMapInfo.mMapLevel), mMapInfo.mMapLevel);
        CityName.text = mMapInfo.name;

        SetCityPosition();

        // GetCurMapName drops a parenthesized suffix first, so a current map named Town(2) matches
        // a city named Town.
        if (mMapInfo.name == GetCurMapName())
        {
            Background.spriteName = "dt_30";
            NGUITools.MakePixelPerfect(Background.transform);
        }
        
    }

    public void OnCityClick()
    {
            if (Player.me.GetLevel() < mMapInfo.mMapLevel)
            {
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("UIWorldMap_Trans"), 0);
            }
            else
            {
                PlayerManager.Instance.OnClickStopMainPlayerAI();
                UIManager.Instance.CloseUI("UIWorldMap", true);
                RemoteProcedureCall.CallServerScript("UseUnlimitedTrans", 1, mMapID);
            }
    }

    /// <summary>
    /// Returns an NGUI color-tagged format whose {0} receives the level: red if the player is below
    /// it, green otherwise.
    /// </summary>
    private string GetColorString(int rLimitLevel)
    {
        if (Player.me.GetLevel() < rLimitLevel)
        {
            return "[FF0000]({0}級)";
        }
        return "[00FF00]({0}級)";
    }

    private string GetCurMapName()
    {
        MapSettingInfo info = LevelManager.loadMapInfo;
        if (info != null)
        {
            int index = info.name.IndexOf("(");
            if (index > 0)
            {
                return info.name.Substring(0, index);
            }
            return info.name;
        }
        return string.Empty;
    }

    private void SetCityPosition()
    {
        //0,60
        string[] vectorString = mCityData.mMapIconPosition.Split(',');
        // Example: 0,60 becomes (0, 60, 0). Without a comma the position is left unchanged, and a
        // part that is not an integer makes int.Parse throw.
        if (vectorString != null && vectorString.Length > 1)
        {
            this.transform.localPosition = new Vector3(int.Parse(vectorString[0]), int.Parse(vectorString[1]));
        }
    }
}
