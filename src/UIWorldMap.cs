/*
 * Opens the world-map window on a tab taken from the optional UIWorldMapData, or on WorldMap when
 * none is given, and hooks two tab callbacks: one builds the real world map on demand, the other
 * can refuse a switch to it.
 */
using UnityEngine;

public class UIWorldMap : UIBase 
{
    public UIMapWrold mMapWorld;

    private UIWorldMapData mUIData;

    public ReallyWorldMap       mReallyWorldMap;        // 后加的新的 世界地图

    public UIBaseWindow mBaseWindow;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        mUIData = info.mUIData as UIWorldMapData;

        mBaseWindow.RefreshEvent = RefreshEvent;
        mBaseWindow.CheckEvent = CheckEvent;

        if (mUIData != null)
        {
            mBaseWindow.Init(mUIData.mWhichOpen);
        }
        else
        {
            mBaseWindow.Init(eFunctionType.WorldMap);
        }
    }

    void RefreshEvent(eFunctionType func)
    {
        if (func == eFunctionType.ReallyWorldMap)
        {
            // The flag keeps Init to one call, so the real world map is built only the first time
            // its tab is refreshed.
            if (!mReallyWorldMap.worldMapInit)
            {
                mReallyWorldMap.Init();
            }
        }
    }

    bool CheckEvent(eFunctionType func)
    {
        if (func == eFunctionType.ReallyWorldMap)
        {
            // On map 3001 a screen tip is shown and false refuses the switch.
            if (LevelManager.currentMapId == 3001)
            {
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("InFamilyMapCannotTransmit"), 0);
                return false;
            }
        }
        return true;
    }
}
