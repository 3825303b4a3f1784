/*
 * Passes Unity callbacks to the same-named functions of the Lua table given by className; Update
 * and FixedUpdate are passed on only when their flags are set.
 */
using LuaInterface;
using UnityEngine;

public class UILuaAgent : UILuaAgentBase
{
    public bool useUpdate;
    public bool useFixedUpdate;

    void Update()
    {
        if (useUpdate)
            LuaScriptMgr.Instance.CallTableFunction(className, "Update");
    }

    void FixedUpdate()
    {
        if(useFixedUpdate)
        LuaScriptMgr.Instance.CallTableFunction(className, "FixedUpdate");
    }

    /// <summary>
    /// The Lua OnDestroy runs first and Dispose second.
    /// </summary>
    void OnDestroy()
    {
        LuaScriptMgr.Instance.CallTableFunction(className, "OnDestroy");
        LuaScriptMgr.Instance.CallTableFunction(className, "Dispose");
    }
    private void OnEnable()
    {
        LuaScriptMgr.Instance.CallTableFunction(className, "OnEnable");
    }
    private void OnDisable()
    {
        LuaScriptMgr.Instance.CallTableFunction(className, "OnDisable");
    }
}
