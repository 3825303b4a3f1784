/*
 * Switches the mail window between its inbox and send panels as toggles turn on, and records which
 * one is current. Toggles turning off are ignored, so the state follows the last toggle turned on.
 * A toggle with any other name throws.
 */
using UnityEngine;
using System;

public class UIMail : MonoBehaviour
{
    public GameObject m_MailBox;
    public GameObject m_MailBoxbtn;
    public GameObject m_MailBoxText;
    public GameObject m_MailSend;

    public GameObject applyList;
    public GameObject friendsRecommend;
    public UIMailData.State currentState { get; private set; }

    public GameObject UIRelations;
    public GameObject UIMailSendText;
    void OnEnable()
    {
    }

    //UnityEvent
    public void OnClickEvent(GameObject arg0)
    {
        string name = arg0.name;
        // Only the text before the first '_' picks the action; btnApplyList does nothing.
        string[] names = name.Split(new char[] { '_' });

        switch (names[0])
        {

            case "btnApplyList":
                break;
            case "btnInfo":
                // Opens the profile of the local player's own character.
                UIProfile.ShowProfile(Player.me.GetNpc().name,false);
                break;
        }
    }

    public void InitMailBox()
    {
        m_MailBox.SetActive(true);
        m_MailBoxbtn.SetActive(true);
        m_MailBoxText.SetActive(false);
        m_MailSend.SetActive(false);
        // Unlike InitMailSend, this also hides the send text object.
        UIMailSendText.SetActive(false);
    }
    public void InitMailSend()
    {
        m_MailBoxbtn.SetActive(false);
        m_MailBoxText.SetActive(false);
        m_MailBox.SetActive(false);
        m_MailSend.SetActive(true);
    }


    public void OnUIToggleChanged(GameObject go)
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        switch (go.name)
        {
            case "MailBox":
                if (toggle.value)
                {
                    currentState = UIMailData.State.MailBox;
                    InitMailBox();
                }
                break;
            case "MailSend":
                if (toggle.value)
                {
                    currentState = UIMailData.State.MailSend;
                    InitMailSend();
                }
                break;
            default:
                // Toggles other than the two named tabs are not expected here and raise an
                // exception.
                throw new ArgumentOutOfRangeException();
        }
    }
}
