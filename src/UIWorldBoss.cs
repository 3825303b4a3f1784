/*
 * Hosts the world boss window, choosing which boss category tab opens and keeping each tab's hint
 * marker in step with the server. Opening adds the hint listener and then asks the server for the
 * state, and closing removes the listener.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWorldBoss : UIBase
{
    public UIBaseWindow mBaseWindow;
	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);

        UIWorldBossData data = info.mUIData as UIWorldBossData;
        // A positive OpenType opens that tab directly. Otherwise the first entry in mTypeInfos
        // whose system is opened is chosen, and nothing is initialised if none are opened.
        if (data != null && data.OpenType > 0)
        {
            mBaseWindow.Init((eFunctionType)data.OpenType, false);
        }
        else
        {
            for (int i = 0; i < mBaseWindow.mTypeInfos.Count; ++i)
            {
                if (OpenSystemManager.Instance.IsOpened(mBaseWindow.mTypeInfos[i].mType))
                {
                    mBaseWindow.Init(mBaseWindow.mTypeInfos[i].mType, false);
                    break;
                }
            }
        }

        // The listener is added before the request so the server's reply has a handler.
        Messenger<List<int>>.AddListener("Key_GetWorldBossRedTipsState", OnRefreshTips);
        Networking.RemoteProcedureCall.CallServerScript("WorldBossCmd", new object[] { "GetRedTipsState" });
	}

    public override void CloseWindow()
    {
		base.CloseWindow();

        Messenger<List<int>>.RemoveListener("Key_GetWorldBossRedTipsState", OnRefreshTips);
	}

    void OnRefreshTips(List<int> bossState)
    {
        // Positions 0 to 3 map to WorldBoss, CM, ClanWorldBoss and HomeLandBoss, and any positive
        // value turns that hint on. A shorter list leaves the later tabs unchanged.
        if (bossState.Count > 0)
            mBaseWindow.SetFuncTipsState(eFunctionType.WorldBoss, bossState[0]>0);
        if (bossState.Count > 1)
            mBaseWindow.SetFuncTipsState(eFunctionType.CM, bossState[1] > 0);
        if (bossState.Count > 2)
            mBaseWindow.SetFuncTipsState(eFunctionType.ClanWorldBoss, bossState[2] > 0);
        if (bossState.Count > 3)
            mBaseWindow.SetFuncTipsState(eFunctionType.HomeLandBoss, bossState[3] > 0);
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Only the part of the name before the first underscore is matched.
        string[] args = obj.name.Split(new char[] { '_' });
        switch (args[0])
        {
            case "closeBtn":
                Close();
                break;
        }
    }
}

public class UIWorldBossData :UIData
{
    public int OpenType { get; private set; }

    public override void AnalyzeToData2(LuaInterface.LuaTable param2)
    {
    }

    public UIWorldBossData(int openType)
    {
        OpenType = openType;
    }
}
