/*
 * Hosts the card window. Opening loads the card resources, sets an empty refresh handler,
 * initializes the base window with the requested function tab and mirrors the card tip state. It
 * listens for Key_CardTips until CloseWindow releases the resources and removes the listener.
 */
using UnityEngine;
using Card;

public class UICard : UIBase
{
    public UIBaseWindow mBaseWindow;

    #region UIBase

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        CardMgr.Instance.LoadCardBuddle();

        mBaseWindow.RefreshEvent = RefreshUI;
        eFunctionType type = eFunctionType.FunctionType_Card;
        UICardData data = info.mUIData as UICardData;
        // Without UICardData, the window opens on the card tab.
        if (data != null) type = data.WhichOpen;
        mBaseWindow.Init(type, false);

        bool cardState = Singleton<UIMainTips>.Instance.GetTipState(UIMainTips.MainTipType.PlayerCard);
        mBaseWindow.SetFuncTipsState(eFunctionType.FunctionType_Card, cardState);
        Messenger<bool>.AddListener("Key_CardTips", OnCardTips);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        CardMgr.Instance.ReleaseBuddle();
        Messenger<bool>.RemoveListener("Key_CardTips", OnCardTips);
    }

    private void OnCardTips(bool state)
    {
        mBaseWindow.SetFuncTipsState(eFunctionType.FunctionType_Card, state);
    }

    private void RefreshUI(eFunctionType func)
    {
    }

    #endregion

}

public class UICardData : UIData
{
    public eFunctionType WhichOpen;

    public UICardData(eFunctionType func = eFunctionType.FunctionType_Card)
    {
        WhichOpen = func;
    }
}
