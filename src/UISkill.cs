/*
 * Window whose base window is set up for the Skill function on open.
 */
using UnityEngine;

/// <summary>
/// 旧版界面，暂时废弃
/// </summary>
public class UISkill : UIBase
{
    public UIBaseWindow baseWindow;
    public override void OpenWindow(UIFont font, UIInfo info)
    {

        base.OpenWindow(font, info);
        baseWindow.Init(eFunctionType.Skill, false);

    }
}
