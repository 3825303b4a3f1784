/*
 * Top-level relations window with friends and mail tabs. OpenWindow subscribes to the mail badge
 * message, connects the base window's tab callbacks and calls RefreshPage. RefreshPage picks the
 * page from an explicit state or the static StartState. ShowPage sets StartState, then either
 * refreshes the open window or opens a new one, and OpenWindow picks up StartState from there.
 * CloseWindow undoes the subscription.
 */
using System.Diagnostics;
using Engine;
using UnityEngine;

using Debug = UnityEngine.Debug;

public class UIRelations : UIBase
{
    public UIBaseWindow mBaseWindow;

    public UIRelationsMain mUIRelationsMain;

    public UIMail mUIMail;
    public GameObject mUIMailTabs;

    public override void OnClickEvent(GameObject go)
    {
        switch (go.name)
        {
            case "closeBtn":
                Close();
                break;
        }
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        // Paired with the RemoveListener in CloseWindow. Each open adds one listener and each
        // close removes one.
        Messenger<bool>.AddListener("Key_SetIsMailSP", SetMailSP);
        
        mBaseWindow.RefreshEvent = RefreshEvent;
        mBaseWindow.CheckEvent = CheckEvent;
        

        // Stays null when the UI info carries no UIRelationsData.
        UIRelationsData datda = null;

        if (info.mUIData != null)
        {
            datda = info.mUIData as UIRelationsData;
        }

        RefreshPage(datda);
    }

    public void RefreshPage(UIRelationsData relationData, UIRelationsData.RelationState state = UIRelationsData.RelationState.None)
    {
        UIRelationsData.RelationState newState = state;
        // With no explicit state, the page recorded by ShowPage is used.
        if (state == UIRelationsData.RelationState.None)
            newState = UIRelationsData.StartState;

        if (newState != UIRelationsData.RelationState.Mail)
        {
            mBaseWindow.Init(eFunctionType.Friends, false);
            // Any state other than Mail is passed on to the main relations page along with the
            // custom data.
            mUIRelationsMain.OpenWindow(newState, relationData.CustomData);
        }
        else
        {
            mBaseWindow.Init(eFunctionType.Relation_Mail, false);
        }

        // The mail badge is updated on every page change, whichever tab opened.
        SetMailSP(MailManager.Instance.HaveNoReadMail());
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Tells listeners that the relations notification is off once the window closes.
        Messenger<bool>.Broadcast(MessengerKeyDefine.RelationNotify, false);
        Messenger<bool>.RemoveListener("Key_SetIsMailSP", SetMailSP);
    }

    protected void RefreshEvent(eFunctionType open)
    {
        switch (open)
        {
            case eFunctionType.Friends:
                mUIRelationsMain.gameObject.SetActive(true);
                break;
            case eFunctionType.Relation_Mail:
                mUIMail.gameObject.SetActive(true);
                break;
        }
    }

    protected bool CheckEvent(eFunctionType open)
    {
        // Every tab switch is allowed.
        return true;
    }

    private void Awake()
    {
        SetName(gameObject.name);
    }
    private void SetMailSP(bool IsMail)
    {
        // The extra object on tab index 1 is the mail badge. It is sized to 32 by 32 before being
        // shown or hidden.
        var mailBtn = mBaseWindow.mTypeBtns[1].mExtObj;
        if (mailBtn == null)
            return;
        mailBtn.GetComponent<UIWidget>().width = 32;
        mailBtn.GetComponent<UIWidget>().height =32;
        mailBtn.SetActive(IsMail);
    }

    public static void ShowPage(UIRelationsData.RelationState page, object customData = null)
    {
        const string UIRelations = "UIRelations";
        var info = UIManager.Instance.GetUIInfo(UIRelations);

        // Stored before both branches, so a newly opened window also reads it through RefreshPage.
        UIRelationsData.StartState = page;
        // If the window is already open, its existing data gets the new custom data and the page
        // refreshes in place.
        if (info != null && info.mUI != null)
        {
            var relationData = info.mUIData as  UIRelationsData;
            if (relationData != null)
            {
                relationData.CustomData = customData;
            }
            var ui = info.mUI as UIRelations;
            ui.RefreshPage(relationData, page);
        }
        else
        {
            UIManager.Instance.OpenUI(UIRelations, new UIRelationsData(customData));
        }
    }
}
