/*
 * Shows a small home world boss tip window in one of two modes set by the Lua-supplied data: a
 * confirmation box listing the entry cost, or a live countdown. OpenWindow sets the buttons and
 * shows the tab for that mode. FixedUpdate refreshes the countdown. OnClickEvent sends the entry
 * request on okBtn, and any click closes the window.
 */
using UnityEngine;

public class UIHomeWBTips : UIBase
{
    public UIButton[] btns;
    public UIMainGeneralItem[] tabs;
    public UIGrid itemGrid;
    public UIGrid btnGrid;
    private UIHomeWBTipsData mData;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        mData = info.mUIData as UIHomeWBTipsData;
        // Without data the window keeps the prefab's default buttons and tabs, and FixedUpdate
        // does nothing.
        if (mData == null)
        {
            return;
        }

        // Countdown mode shows only the second button, while the message box mode shows both.
        if (mData.showType == UIHomeWBTipsData.ShowType.emCoolDown)
        {
            btns[0].gameObject.SetActive(false);
            btns[1].gameObject.SetActive(true);
        }
        else if (mData.showType == UIHomeWBTipsData.ShowType.emMsgBoxTips)
        {
            btns[0].gameObject.SetActive(true);
            btns[1].gameObject.SetActive(true);

            // In this mode val is the boss id, used to look up the cost item, currency type and
            // amount shown in the description.
            var bossInfo = Singleton<WorldBossSetting>.Instance.GetBossItemById(mData.val, eFunctionType.eFunctionType_HomeWorldBossInfo) as WorldBossHomeItemInfo;
            var item = UIPropItemMgr.Instance.GetPropItem(this, itemGrid.transform);
            item.gameObject.SetActive(true);
            item.FastSetClickDefault(null);
            item.Init(bossInfo.costItem, 3, 0, true);
            tabs[0].mDes.text = string.Format("[562408]消耗首領巢穴入場券：{0}\n或消耗{1}{2}直接挑戰\n（優先消耗入場券）[-]", bossInfo.costItem.materialNum, UIHelper.ParseCurrency2LabelName((int)bossInfo.costType), bossInfo.cost);
        }

        // The tab index equals the enum value, so tab 0 is the message box and tab 1 the
        // countdown, and every other tab is hidden.
        for (int i = 0; i < tabs.Length; i++)
        {
            if(i == (int)mData.showType)
            {
                tabs[i].gameObject.SetActive(true);
            }
            else
            {
                tabs[i].gameObject.SetActive(false);
            }
        }

        // Flags both grids to lay out again now that buttons and the item changed visibility.
        itemGrid.repositionNow = true;
        btnGrid.repositionNow = true;
    }

    public override void CloseWindow()
    {
		base.CloseWindow();
	}

    public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "okBtn":
                if (mData.showType != UIHomeWBTipsData.ShowType.emCoolDown)
                {
                    UIManager.Instance.CloseUI("UIWorldBoss", true);
                    Networking.RemoteProcedureCall.CallServerScript("WorldBossCmd", new object[] { "ApplyInHomeBoss", mData.val });
                    var info = Singleton<WorldBossSetting>.Instance.GetBossItemById(mData.val, eFunctionType.eFunctionType_HomeWorldBossInfo);
                    // Stores a comma-led map id and position string, for example ",3,10,20" for
                    // map 3 at position 10, 20.
                    HomeWorldBossUI.posLink = string.Format(",{0},{1},{2}", info.mapId, info.Pos.x, info.Pos.y);
                }
                break;
        }

        // Every click closes the window, including buttons other than okBtn.
        Close();
    }

    void FixedUpdate()
    {
        if (mData == null || mData.showType != UIHomeWBTipsData.ShowType.emCoolDown)
        {
            return;
        }

        // In countdown mode val is an end time on the GetTime clock. With val 1000 and time 940,
        // 60 remains and is formatted by ChangeTime. At 0 or below the window closes.
        var val = mData.val - (int)GameUtils.GetTime();
        if (val <= 0)
        {
            Close();
            return;
        }

        tabs[1].mDes.text = string.Format("[562408]你在當前層通行時間將在{0}後失效，失效後將強制把你踢出場景[-]", UIHelper.ChangeTime(val));
    }
}

public class UIHomeWBTipsData : UIData
{
    public ShowType showType;
    public int val;
    public enum ShowType : int
    {
        emMsgBoxTips    = 0,  //提示面板
        emCoolDown      = 1,  //wb倒計時
    }

    public override void AnalyzeToData2(LuaInterface.LuaTable param)
    {
       base.AnalyzeToData2(param);
       // Lua numbers arrive boxed as double, so each is unboxed to double before narrowing to int.
       // For example, nShowType 1 becomes emCoolDown.
       showType = (UIHomeWBTipsData.ShowType)(int)(double)param["nShowType"];
       val = (int)(double)param["nVal"];
    }
}
