/*
 * A debug panel that turns key presses and button clicks into diagnostic actions. These actions
 * dump loaded-resource lists to the error log, switch between two pages, start logging, broadcast
 * server-debug messages and list actor hierarchies. Update handles at most one shortcut per frame.
 * The resource dumps each read a manager singleton's loaded list and log one line per entry,
 * adding a total only when bMsg is true. The NPC list is rebuilt by RefreshLogNpc: it clears the
 * grid, then hands each child of the actor manager to the recursive RefreshNpc, which adds a label
 * row for every leaf it reaches.
 */
using System.Collections.Generic;
using UnityEngine;
using ManyMgrs;
/// <summary>
/// 调试界面
/// </summary>
public class UIDebug : UIBase
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened UIDebug.
    /// </summary>
    static public UIDebug instance;

    public UILabel tip;

    public GameObject pageRoot1;

    public GameObject pageRoot2;

    private int mPage = 1;
    public UILabel debugInfo;

    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Only page 2 is hidden at start; pageRoot1 keeps whatever active state the prefab gives
        // it.
        pageRoot2.SetActive(false);
    }

    void Update()
    {
        // Keys are tested in a fixed order with a return after each match, so if Delete and M are
        // released in the same frame only the unload runs.
        if (Input.GetKeyUp(KeyCode.F1))
        {
            return;
        }

        if (Input.GetKeyUp(KeyCode.F2))
        {
            return;
        }

        if (Input.GetKeyUp(KeyCode.Delete))
        {
            AssetBundleManager.GetInstance().UnloadZeroRefBuddles();
            return;
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            ShowBundle(true);
            return;
        }

        //打印这帧的资源
        if (Input.GetKeyUp(KeyCode.A))
        {
            // Dumps every resource manager with bMsg false, so per-manager totals are left out;
            // BtnRes runs the same sequence.
            ShowModel(false);
            ShowVfxDefCollection(false);
            ShowSfxDefCollection(false);
            ShowVisualEffect(false);
            ShowSimpleGeneralRes(false);
            return;
        }
        if (Input.GetKeyUp(KeyCode.M))
        {
            ShowModel(true);
            return;
        }
        if (Input.GetKeyUp(KeyCode.V))
        {
            ShowVfxDefCollection(true);
            return;
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            ShowSfxDefCollection(true);
            return;
        }
        if (Input.GetKeyUp(KeyCode.E))
        {
            ShowVisualEffect(true);
            return;
        }
    }

    ///<summary>
    ///打印ShowBundle的所有文件
    ///</summary>
    public void ShowBundle(bool bMsg = true)
    {
    }

    ///<summary>
    ///打印ShowModel的所有文件
    ///</summary>
    public void ShowModel(bool bMsg = true)
    {
        // Each entry logs its bundle name, resource name and reference count at error level.
        List<ModelManager.ResourceRef> list = ModelManager.GetInstance().GetAllLoadedRes();
        foreach (ModelManager.ResourceRef item in list)
        {
            Debug.LogError(string.Format("包名：{0},資源名：{1}, 引用數量：{2}", item.abName, item.resName, item.refCnt));
        }

        // The total is the list count: with three loaded models, three entry lines are logged and
        // then "total 3". Passing false logs only the entries.
        if (bMsg)
        {
            Debug.LogError(string.Format("total {0}", list.Count));
        }
    }

    ///<summary>
    ///打印ShowVfxDefCollection的所有文件
    ///</summary>
    public void ShowVfxDefCollection(bool bMsg = true)
    {
        List<VfxDefCollectionMgr.ResourceRef> list = VfxDefCollectionMgr.GetInstance().GetAllLoadedRes();
        foreach (VfxDefCollectionMgr.ResourceRef item in list)
        {
            Debug.LogError(string.Format("包名：{0},資源名：{1}, 引用數量：{2}", item.abName, item.resName, item.refCnt));
        }

        if (bMsg)
        {
            Debug.LogError(string.Format("total {0}", list.Count));
        }
    }

    ///<summary>
    ///打印ShowSfxDefCollection的所有文件
    ///</summary>
    public void ShowSfxDefCollection(bool bMsg = true)
    {
        List<SfxDefCollectionMgr.ResourceRef> list = SfxDefCollectionMgr.GetInstance().GetAllLoadedRes();
        foreach (SfxDefCollectionMgr.ResourceRef item in list)
        {
            Debug.LogError(string.Format("包名：{0},資源名：{1}, 引用數量：{2}", item.abName, item.resName, item.refCnt));
        }

        if (bMsg)
        {
            Debug.LogError(string.Format("total {0}", list.Count));
        }
    }

    ///<summary>
    ///打印ShowVisualEffect的所有文件
    ///</summary>
    public void ShowVisualEffect(bool bMsg = true)
    {
    }

    ///<summary>
    ///打印ShowSimpleGeneralRes的所有文件
    ///</summary>
    public void ShowSimpleGeneralRes(bool bMsg = true)
    {
        // Same pattern as ShowModel, applied to the simple general resource manager's list.
        List<SimpleGeneralResMgr.ResourceRef> list = SimpleGeneralResMgr.GetInstance().GetAllLoadedRes();
        foreach (SimpleGeneralResMgr.ResourceRef item in list)
        {
            Debug.LogError(string.Format("包名：{0},資源名：{1}, 引用數量：{2}", item.abName, item.resName, item.refCnt));
        }

        if (bMsg)
        {
            Debug.LogError(string.Format("total {0}", list.Count));
        }
    }

    private void Load(string path)
    {
        string dirName = System.IO.Path.GetDirectoryName(path).Replace("\\", "/");
        string fileName = path.Replace(dirName + '/', "");
    }

    private void Release(string path)
    {
        string dirName = System.IO.Path.GetDirectoryName(path).Replace("\\", "/");
        string fileName = path.Replace(dirName + '/', "");
    }

    public void UpdateDebugInfo(string info)
    {
        // Replaces the label text outright rather than appending.
        debugInfo.text = info;
    }

    /// <summary>
    /// Dispatches on the clicked object's name, so button names in the prefab must match these
    /// strings exactly. Any other name does nothing.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        if (obj.name == "BtnPage1")
        {
            pageRoot1.SetActive(true);
            pageRoot2.SetActive(false);
        }
        else if (obj.name == "BtnPage2")
        {
            pageRoot1.SetActive(false);
            pageRoot2.SetActive(true);
        }
        else if (obj.name == "BtnLogError")
        {
            tip.text = "BtnLogError";
            Debug.LogError("--BtnLogError--");
            // Writes a marker error first, then opens the Reporter's log view.
            Reporter.Instance.ShowLog();
        }
        else if (obj.name == "BtnClose")
        {
            UIManager.Instance.CloseUI(gameObject.name, true);
        }
        else if (obj.name == "BtnLogAll")
        {
            tip.text = "BtnLogAll";
            MyDebug.Instance.StartLog(MyDebug.MyLogType.Log_All, true);
        }
        else if (obj.name == "BtnLogNext")
        {
            tip.text = "BtnLogNext";
            // Only writes the value 1 under the PlayerPrefs key "UIDebug"; this class never reads
            // it back.
            PlayerPrefs.SetInt("UIDebug", 1);
        }
        else if (obj.name == "BtnServerPos")
        {
            tip.text = "BtnServerPos";
            // Broadcast by message name, so only listeners registered for "ShowServerPos" react.
            Messenger.Broadcast("ShowServerPos");
        }
        else if (obj.name == "BtnServerMissile")
        {
            tip.text = "BtnServerMissile";
            Messenger.Broadcast("ServerMissile");
        }
        else if (obj.name == "BtnLogNpc")
        {
            tip.text = "BtnLogNpc";
            // Shows the NPC panel before RefreshLogNpc rebuilds its rows.
            transform.Find("panel/Page1/LogNpc").gameObject.SetActive(true);
            RefreshLogNpc();
        }
        else if (obj.name == "BtnBundle")
        {
            ShowBundle(false);
        }
        else if (obj.name == "BtnRes")
        {
            ShowModel(false);
            ShowVfxDefCollection(false);
            ShowSfxDefCollection(false);
            ShowVisualEffect(false);
            ShowSimpleGeneralRes(false);
        }
    }

    private void RefreshLogNpc()
    {
        // All paths are fixed relative to this panel. If the prefab hierarchy changes, Find
        // returns null and the following GetComponent or gameObject access throws.
        GameObject _npcPanel = transform.Find("panel/Page1/LogNpc").gameObject;
        UIScrollView _scrollView = _npcPanel.transform.Find("LogNpc/Scroll View").GetComponent<UIScrollView>();
        UIGrid _grid = _npcPanel.transform.Find("LogNpc/Scroll View/Grid").GetComponent<UIGrid>();
        GameObject _item = _npcPanel.transform.Find("LogNpc/Scroll View/Item").gameObject;
        // DestroyImmediate is used because the loop tests childCount. Destroy only removes objects
        // at the end of the frame, so the count would never drop and the loop would not finish.
        while (_grid.transform.childCount > 0)
        {
            DestroyImmediate(_grid.transform.GetChild(0).gameObject);
        }

        GameObject _actorMgr = ClientActorMgr.GetInstance().gameObject;
        for (int i = 0; i < _actorMgr.transform.childCount; i++)
        {
            Transform _trans = _actorMgr.transform.GetChild(i);
            // Expects an Actor component on every actor-manager child; only a null NPC is handled,
            // by prefixing "null npc".
            Actor _actor = _trans.GetComponent<Actor>();
            Npc _npc = _actor.NPC;
            string _npcPath = string.Empty;
            if (_npc == null)
            {
                // For example, a child named Actor_5 with no NPC starts its path as "null
                // npc/Actor_5".
                _npcPath = "null npc/" + _trans.name;
            }
            else
            {
                _npcPath = _npc.name + "/" + _trans.name;
            }

            RefreshNpc(_trans, _npcPath);
            // Adds a blank spacer row between actors but not after the last one, so three actors
            // get two spacers.
            if (i != _actorMgr.transform.childCount - 1)
            {
                GameObject _newItem = NGUITools.AddChild(_grid.gameObject, _item);
                _newItem.GetComponent<UILabel>().text = " ";
                _newItem.SetActive(true);
            }
        }

        // The template row is hidden so it does not show; each clone was activated on its own.
        _item.SetActive(false);
        // Lays the rows out after all clones exist, then resets the scroll view's position.
        _grid.Reposition();
        _scrollView.ResetPosition();

        // Assigning onClick replaces any earlier handler, so repeated refreshes do not stack close
        // handlers.
        UIEventListener.Get(_npcPanel.transform.Find("LogNpc/Close/Close").gameObject).onClick = (GameObject _go) =>
        {
            _npcPanel.SetActive(false);
        };
    }

    private void RefreshNpc(Transform _trans, string _path)
    {
        // A transform becomes a row when it has no children, is named with Shadow, Bip or Bone, or
        // carries a ParticleSystem. Recursion stops there, so a whole bone or particle subtree
        // appears as one line.
        if (_trans.childCount <= 0 || _trans.name.Contains("Shadow") || _trans.name.Contains("Bip") || _trans.name.Contains("Bone") || _trans.GetComponent<ParticleSystem>() != null)
        {
            GameObject _npcPanel = transform.Find("panel/Page1/LogNpc").gameObject;
            UIGrid _grid = _npcPanel.transform.Find("LogNpc/Scroll View/Grid").GetComponent<UIGrid>();
            GameObject _item = _npcPanel.transform.Find("LogNpc/Scroll View/Item").gameObject;
            GameObject _newItem = NGUITools.AddChild(_grid.gameObject, _item);
            // The row shows the accumulated path, for example "Orc/Actor_5/body/mesh".
            _newItem.GetComponent<UILabel>().text = _path;
            _newItem.SetActive(true);
            return;
        }
        else
        {
            for (int i = 0; i < _trans.transform.childCount; i++)
            {
                Transform _child = _trans.transform.GetChild(i);
                // Depth-first recursion, so rows appear in hierarchy order with each child's name
                // appended to the path.
                RefreshNpc(_child, _path + "/" + _child.name);
            }
        }
    }
}
