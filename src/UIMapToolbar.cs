/*
 * Shows the current map's toolbar options as a row of icon buttons that can slide out from behind
 * an arrow. Set takes a MapToolbar, reuses or clones one item per option currently in its show
 * time, names each item by its option index, and records per index whether it is shown.
 * FixedUpdate polls every 3 seconds and rebuilds through Set when any option's show time changes.
 * OnClickEvent maps the clicked item's name back to its option. Confirming the exit message box
 * stops the player's AI and asks the server to leave the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapToolbar : MonoBehaviour {
    public UISprite spArrow;
    public TweenPosition tp;
    public UIGrid grid;
    public UIMainGeneralItem itemTemplate;

    MapToolbar toolbar;
    private List<UIMainGeneralItem> options = new List<UIMainGeneralItem>();

    /// <summary>
    /// Whether the row is slid out. showCount is the number of options shown by the last Set.
    /// </summary>
    bool isSpreadOut = false;
    int showCount;

    static UIMapToolbar Instence_;
    public static UIMapToolbar Instence { get { return Instence_; } }

    float nextUpdateTime = 0f;
    Dictionary<int, bool> showingOption = new Dictionary<int, bool>();

    /// <summary>
    /// Toggles the row: the arrow turns 180 degrees and the row slides left by one cell width per
    /// extra item. For example, 3 items with 100-wide cells move to x = -200. Collapsing tweens it
    /// back to zero, or sets it directly when the object is inactive.
    /// </summary>
    public void Reverse()
    {
        isSpreadOut = !isSpreadOut;
        int angle = isSpreadOut ? 180 : 0;
        spArrow.transform.localEulerAngles = new Vector3(0f, 0f, angle);

        if (isSpreadOut)
        {
            if (showCount > 1 && gameObject.activeInHierarchy)
            {
                int n = showCount - 1;
                float moveX = -n * grid.cellWidth;
                if (gameObject.activeInHierarchy)
                {
                    TweenPosition.Begin(tp.gameObject, 0.1f, new Vector3(moveX, 0f, 0f));
                }
                else
                {
                    tp.gameObject.transform.localPosition = new Vector3(moveX, 0f, 0f);
                }
            }
        }
        else
        {
            if (gameObject.activeInHierarchy)
            {
                TweenPosition.Begin(tp.gameObject, 0.1f, Vector3.zero);
            }
            else
            {
                tp.gameObject.transform.localPosition = Vector3.zero;
            }
        }
    }

    public void OnClickEvent(GameObject go)
    {
        if (go.name == "arrow")
        {
            Reverse();
        }
        else
        {
            int idx = -1;
            if (int.TryParse(go.name, out idx))
            {
                // Option clicks share a 1000 ms cooldown key, and an index past the toolbar's
                // options is ignored.
                if (OperateCD.Operate("UIMapToolbarClick", 1000)
                    && toolbar != null)
                {
                    if(idx < toolbar.options.Length)
                    {
                        toolbar.options[idx].OnClick();
                    }
                }                
                
            }
        }
    }

    public void Set(MapToolbar toolbar)
    {
        this.toolbar = toolbar;

        // Every pooled item is hidden first; only options whose IsShowTime is true are shown
        // again.
        showCount = 0;


        for (int i = 0; i < options.Count; ++i)
        {
            options[i].gameObject.SetActive(false);
        }

        showingOption.Clear();

        if (toolbar != null)
        {
            for (int i = 0; i < toolbar.options.Length; ++i)
            {
                MapToolbar.Option option = toolbar.options[i];
                showingOption[i] = false;
                if (option.IsShowTime())
                {
                    UIMainGeneralItem child;
                    if (i < options.Count)
                    {
                        child = options[i];
                    }
                    else
                    {
                        // Items are cloned from the template only when the pool is too short, and
                        // they are kept for later calls.
                        child = MonoBehaviourExtension.Clone(itemTemplate, null) as UIMainGeneralItem;
                        options.Add(child);
                    }

                    child.gameObject.name = i.ToString();
                    child.gameObject.SetActive(true);

                    child.mIcon.spriteName = option.sprite;
                    child.mDes.text = option.name;
                    showingOption[i] = true;
                    showCount++;
                }
            }
        }

        ResetPos();

        grid.Reposition();
        grid.repositionNow = true;
    }

    public void ResetPos()
    {
        // Collapses the row and hides the arrow when at most one option is shown, since there is
        // nothing to slide out.
        isSpreadOut = false;
        spArrow.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

        if (showCount > 1)
        {
            spArrow.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            spArrow.transform.parent.gameObject.SetActive(false);
        }

        tp.gameObject.transform.localPosition = Vector3.zero;
    }

    void Awake()
    {
        Instence_ = this;
        // The template stays hidden; Set activates its clones.
        this.itemTemplate.gameObject.SetActive(false);

        Messenger.AddListener("Key_OnSceneLoaded", OnSceneLoaded);
        UIManager.Instance.AddMessageBoxListener("Key_MapToolbarExit", OnMsgBox);
    }

    void OnDestroy()
    {
        Instence_ = null;

        Messenger.RemoveListener("Key_OnSceneLoaded", OnSceneLoaded);
        UIManager.Instance.RemoveMessageBoxListener("Key_MapToolbarExit", OnMsgBox);
    }

    void FixedUpdate()
    {
        if (Time.time < nextUpdateTime)
        {
            return;
        }
        nextUpdateTime = Time.time + 3f;

        if (toolbar == null)
        {
            return;
        }
        bool isChange = false;
        for (int i = 0; i < toolbar.options.Length; ++i)
        {
            MapToolbar.Option option = toolbar.options[i];
            // Any difference between the recorded and current show state triggers one full Set.
            bool isShowing = showingOption[i];
            bool shouldShow = option.IsShowTime();
            if (isShowing != shouldShow)
            {
                isChange = true;
                break;
            }
        }
        if (isChange)
        {
            Set(toolbar);
        }
    }

    void OnMsgBox(bool isOk)
    {
        if (isOk)
        {
            PlayerManager.Instance.OnClickStopMainPlayerAI();
            Networking.RemoteProcedureCall.CallServerScript("MapToolCmd", "LeaveMap");
        }
    }

    void OnSceneLoaded()
    {
    }
}
