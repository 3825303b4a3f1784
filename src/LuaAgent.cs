/*
 * Forwards a GameObject's Unity lifecycle and click events to functions of a Lua table, named by
 * className, through LuaScriptMgr. Awake first calls Init with a table holding this component and
 * the gameobjs list, then calls Awake. Update and FixedUpdate are forwarded only when their flags
 * are set.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

public class LuaAgent : MonoBehaviour
{
    /// <summary>
    /// Awake falls back to this name when className is empty, so it must be set before such a
    /// component wakes, because string.Copy throws on null.
    /// </summary>
    public static string awakeClassName;
    public string className;
    public bool useUpdate;
    public bool useFixedUpdate;
    public List<GameObject> gameobjs;

    public void Awake()
    {
        LuaTable t = LuaScriptMgr.Instance.NewLuaTable();
        // Lua receives the component at index 0 and the gameobjs list, converted to a table, at
        // index 1.
        t[0] = this;
        t[1] = LuaScriptMgr.Instance.ListToTable<GameObject>(gameobjs);
        if (string.IsNullOrEmpty(className))
            className = string.Copy(awakeClassName);
        LuaScriptMgr.Instance.CallTableFunction(className, "Init", t);
        LuaScriptMgr.Instance.CallTableFunction(className, "Awake");
    }

    void Start()
    {
        if (string.IsNullOrEmpty(className))
        {
            Debug.LogError("Lua className is null : " + gameObject.name);
            return;
        }
        LuaScriptMgr.Instance.CallTableFunction(className, "Start");
    }

    void Update()
    {
        if (useUpdate)
            LuaScriptMgr.Instance.CallTableFunction(className, "Update");
    }

    void FixedUpdate()
    {
        if (useFixedUpdate)
            LuaScriptMgr.Instance.CallTableFunction(className, "FixedUpdate");
    }

    void OnDestroy()
    {
        // Lua's OnDestroy runs before Dispose for the same table.
        LuaScriptMgr.Instance.CallTableFunction(className, "OnDestroy");
        LuaScriptMgr.Instance.CallTableFunction(className, "Dispose");
    }

    void OnEnable()
    {
        LuaScriptMgr.Instance.CallTableFunction(className, "OnEnable");
    }

    void OnDisable()
    {
        LuaScriptMgr.Instance.CallTableFunction(className, "OnDisable");
    }

    public void OnClickEvent(GameObject obj)
    {
        LuaScriptMgr.Instance.CallTableFunction(className, "OnClickEvent", obj);
    }
}
