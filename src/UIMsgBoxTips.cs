/*
 * Shows a single confirm/cancel dialog through the scene instance registered in Awake. The static
 * Show overloads fill in the default title and button texts from StringsMgr and forward to OnShow;
 * with no instance, the call does nothing. Each show replaces the stored callbacks, so only the
 * latest pair fires. Either button hides the root before calling its callback.
 */
using UnityEngine;
using UnityEngine.Events;


public class UIMsgBoxTips : MonoBehaviour
{
    public static UIMsgBoxTips Instance { get; private set; }

    [SerializeField] UILabel titleLabel;
    [SerializeField] UILabel contentLabel;
    [SerializeField] UILabel btnSureLabel;
    [SerializeField] UILabel btnCancleLabel;
    [SerializeField] GameObject root;

    /// <summary>
    /// Either may be null, in which case the button only closes the dialog.
    /// </summary>
    UnityAction onClickSureBtn = null;
    UnityAction onClickCancleBtn = null;

    void Awake()
    {
        Instance = this;
    }

    public static void Show(string content, UnityAction callback = null, UnityAction cancleCallback = null)
    {
        string title = StringsMgr.GetString("G_TIP_WORD");
        Show(title, content, callback, cancleCallback);
    }

    public static void Show(string title, string content, UnityAction callback = null, UnityAction cancleCallback = null)
    {
        string btnSure = StringsMgr.GetString("G_CONFIRM_WORD");
        string btnCancle = StringsMgr.GetString("G_STR_CANCEL");
        Show(title, content, btnSure, btnCancle, callback, cancleCallback);
    }

    public static void Show(string title, string content, string btnSureStr, string btnCancaleStr, UnityAction callback = null, UnityAction cancleCallback = null)
    {
        if (Instance != null)
        {
            Instance.OnShow(title, content, btnSureStr, btnCancaleStr, callback, cancleCallback);
        }        
    }

    private void OnShow(string title, string content, string btnSureStr, string btnCancaleStr, UnityAction callback = null, UnityAction cancleCallback = null)
    {
        btnSureLabel.text = btnSureStr;
        btnCancleLabel.text = btnCancaleStr;
        titleLabel.text = title;
        contentLabel.text = content;
        onClickSureBtn = callback;
        onClickCancleBtn = cancleCallback;

        root.SetActive(true);
    }

    /// <summary>
    /// The dialog hides before the callback runs, so a new dialog that the callback opens through
    /// Show stays up.
    /// </summary>
    public void OnClickSureBtn()
    {
        root.SetActive(false);
        if (onClickSureBtn != null)
        {
            onClickSureBtn();
        }
    }

    public void OnClickCancleBtn()
    {
        root.SetActive(false);
        if (onClickCancleBtn != null)
        {
            onClickCancleBtn();
        }
    }
}
