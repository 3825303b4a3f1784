/*
 * Escape runs a fallback chain: every handler subscribed to onClickReturn runs first;
 * noneReturnBtn runs only when that list is empty; with neither set, the exit dialog from GameData
 * is shown.
 */
using UnityEngine;

public class GameReturn : Singleton<GameReturn>
{
    public OnClickReturnBtn onClickReturn;
    public OnClickReturnBtn noneReturnBtn;

    public delegate void OnClickReturnBtn();

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscapeKeyDown();
        }
    }

    public void OnEscapeKeyDown()
    {
        if (onClickReturn != null)
        {
            onClickReturn.Invoke();
        }
        else
        {
            if (noneReturnBtn != null)
            {
                noneReturnBtn.Invoke();
            }
            else
            {
                GameData.Instance.ntModule.showExitDialog();
            }
        }
    }

    public void OnClickReturnBtnInCity()
    {
        // MsgBoxReturn removes itself when invoked, so it absorbs one Escape press and does
        // nothing more.
        onClickReturn += MsgBoxReturn;
    }

    void MsgBoxReturn()
    {
        onClickReturn -= MsgBoxReturn;
    }

    void OnAgree(bool agree)
    {
        if (agree)
        {
            Application.Quit();
        }
    }
}
