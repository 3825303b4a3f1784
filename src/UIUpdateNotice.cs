/*
 * Shows update notices from the login screen. Opening the window starts a coroutine that downloads
 * a notice list from a host taken from ServerLstMgr and builds one title entry per notice. If the
 * download fails or the list is empty, the window closes itself. Every way out (error, empty list,
 * confirm or return) broadcasts Key_GetServerList, and the confirm and return paths also show the
 * login server selection UI.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class UIUpdateNotice : UIBase
{
    public GameObject TitleTemplate;
    public UIGrid TitleContainer;
    public UILabel Content;
    public UIButton ConfirmButton;
    public GameObject ParentContainer;
    List<UpdateNoticeData> mUpdateNoticeDatas = new List<UpdateNoticeData>();

    void Awake()
    {
        EventDelegate.Add(ConfirmButton.onClick, OnConfimButtonClick);
    }

    void OnConfimButtonClick()
    {
        // Closing this window hands control back to the login flow: the server list is requested
        // and the server selection UI is shown.
        Messenger.Broadcast("Key_GetServerList");
        UIManager.Instance.CloseUI("UIUpdateNotice", true);

        if (UILogin.GetInstance() != null)
            UILogin.GetInstance().mServerSelUI.SetActive(true);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    public override void OnClickReturn()
    {
        base.OnClickReturn();
        Messenger.Broadcast("Key_GetServerList");

        if (UILogin.GetInstance() != null)
            UILogin.GetInstance().mServerSelUI.SetActive(true);
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        LoadServerJson();
    }

    public void SetContent(string rContent)
    {
        // The text is wrapped in an NGUI colour tag, with [-] ending the colour.
        Content.text = string.Format("[572508]{0}[-]", rContent);
    }

    void LoadServerJson()
    {
        // Only the part of mPermissionPath before the first '/' is kept as the host. The notice
        // endpoint is then requested over plain HTTP.
        string jsonUrl = string.Format("http://{0}/api/notice", ServerLstMgr.Instance.mPermissionPath.Split('/')[0]);
        StartCoroutine(LoadJson(jsonUrl));
    }

    IEnumerator LoadJson(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        // On a download error, the login flow goes on without notices: the server list is
        // requested, the panel is hidden and the window closes.
        if (!string.IsNullOrEmpty(www.error))
        {
            Messenger.Broadcast("Key_GetServerList");
            ParentContainer.SetActive(false);
            Debug.LogError(www.error);
            UIManager.Instance.CloseUI("UIUpdateNotice", true);
        }
        else
        {
            string requestStr = System.Text.Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length);
            JSONObject jsonObject = new JSONObject(requestStr);
            JSONObject Notices = jsonObject["Notice"];
            // A missing or empty Notice array is handled the same way as a failed download.
            if (Notices == null || Notices.Count <= 0)
            {
                Messenger.Broadcast("Key_GetServerList");
                ParentContainer.SetActive(false);
                UIManager.Instance.CloseUI("UIUpdateNotice", true);
            }
            else
            {
                NGUITools.DestroyChildren(TitleContainer.transform);
                ParentContainer.SetActive(true);

                for (int i = 0; i < Notices.Count; i++)
                {
                    UpdateNoticeData updateNoticeData = new UpdateNoticeData();
                    updateNoticeData.Type = int.Parse(Notices[i]["type"].ToString());
                    // The field's ToString text is serialized JSON, so escape sequences are
                    // unescaped and the surrounding double quotes are trimmed.
                    string removeSlashTitle = Regex.Unescape(Notices[i]["title"].ToString()).TrimStart('"');
                    updateNoticeData.Title = removeSlashTitle.TrimEnd('"');
                    updateNoticeData.Status = int.Parse(Notices[i]["status"].ToString());
                    string removeSlashContent = Regex.Unescape(Notices[i]["content"].ToString()).TrimStart('"');
                    updateNoticeData.Content = removeSlashContent.TrimEnd('"');
                    // Only the first notice is marked as the default entry.
                    CreateTitleTemplate(updateNoticeData, i == 0);

                }
                TitleContainer.Reposition();
            }
        }
        // The request is disposed after both the success and failure branches.
        www.Dispose();
    }

    void CreateTitleTemplate(UpdateNoticeData rNoticeData, bool isDefault)
    {
        GameObject obj = NGUITools.AddChild(TitleContainer.gameObject, this.TitleTemplate);
        obj.SetActive(true);
        TitleTemplate childItem = obj.GetComponent<TitleTemplate>();
        if (childItem != null)
        {
            childItem.Init(rNoticeData, isDefault);
        }

    }
}
