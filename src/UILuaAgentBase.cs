/*
 * Bridges a UI component to a Lua table named by className. Awake hands the Lua side this object
 * and its assigned lists, then Start, window open and close, clicks and tween ends are passed to
 * Lua functions of the same name.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UILuaAgentBase : UIBase
{
    public static string awakeClassName;
    public string className;


    public List<GameObject> gameobjs;
    public List<UIButton> buttons;
    public List<UILabel> labels;
    public List<UISprite> sprites;
    public List<UIGrid> grids;

    /// <summary>
    /// UI数据对像
    /// </summary>
    private UIInfo mUIInfo;


    public void Awake()
    {
        // The slots hold the component, then the objects, buttons, labels, grids and sprites;
        // grids come before sprites, unlike the field order, so the Lua Init must read them by
        // these slots.
        LuaTable param = LuaScriptMgr.Instance.NewLuaTable();
        param[0] = this;
        param[1] = LuaScriptMgr.Instance.ListToTable(gameobjs);
        param[2] = LuaScriptMgr.Instance.ListToTable(buttons);
        param[3] = LuaScriptMgr.Instance.ListToTable(labels);
        param[4] = LuaScriptMgr.Instance.ListToTable(grids);
        param[5] = LuaScriptMgr.Instance.ListToTable(sprites);


        // With no className set on the component, the static awakeClassName is used, so it must be
        // set before the object wakes.
        if (string.IsNullOrEmpty(className))
            className = string.Copy(UILuaAgentBase.awakeClassName);

        // Init runs before Awake, so the Lua Awake can use the references it received.
        LuaScriptMgr.Instance.CallTableFunction(className, "Init", param);
        LuaScriptMgr.Instance.CallTableFunction(className, "Awake");
    }

    // Use this for initialization
    private void Start()
    {
        LuaScriptMgr.Instance.CallTableFunction(className, "Start");
    }

    /// <summary>
    /// 界面打开
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        // The base runs first and mUIInfo is stored before the Lua OpenWindow, which is called
        // with no arguments.
        base.OpenWindow(font, info);

        this.mUIInfo = info;

        LuaScriptMgr.Instance.CallTableFunction(className, "OpenWindow");
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        LuaScriptMgr.Instance.CallTableFunction(className, "CloseWindow");
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        // Clicks go only to Lua and never to the base.
        LuaScriptMgr.Instance.CallTableFunction(className, "OnClickEvent", obj);
    }


    public virtual void OnUITweenOver(GameObject obj)
    {
        LuaScriptMgr.Instance.CallTableFunction(className, "OnUITweenOver", obj);
    }

}
