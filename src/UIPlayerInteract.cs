/*
 * A window that hosts the UIInteract menu for other players. Opening it publishes the window as
 * Instance, closes the menu, registers the button-cull rules and listens for the close-all key;
 * closing it undoes the instance and the listener. OpenUI drops targets that are null, the local
 * player, not players, or enemies before anything opens.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 调用此UI会自动打开 UIInteract
/// </summary>
public class UIPlayerInteract : UIBase
{
    static public UIPlayerInteract Instance { get; private set; }
    public UIInteract mInteractUI;

    public List<InteractBtnCullInfo> mCullInfo;
    public List<eInteractBtnType> mAllBtnTypes;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        Instance = this;
        CloseUI();

        // Each cull entry registers, for its calling UI, which of mAllBtnTypes are to be culled.
        for (int i = 0; i < mCullInfo.Count; i++)
        {
	            InteractBtnManager.Instance.AddCullInfo(mCullInfo[i].mCallUI, mAllBtnTypes, mCullInfo[i].mCullTypes);
        }

        //interact按钮响应
        Messenger.AddListener("Key_CloseAllUI", mInteractUI.Close);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Instance = null;
        Messenger.RemoveListener("Key_CloseAllUI", mInteractUI.Close);
    }

    public void OpenUI(Npc npc, eInteractCallUI callUI = eInteractCallUI.ECUComm)
    {
        if (npc == null)
            return;

        if (npc.IsMainPlayer())
            return;

        if (npc.kind != NpcKind.Player)
            return;

        if (NpcRelation.IsEnemy(Player.me.GetNpc(), npc))
            return;

        // Players with an empty KinTongCall open the menu straight from the Npc; all others go
        // through UIManager by name.
        if (string.IsNullOrEmpty(npc.KinTongCall))
        {
            mInteractUI.Open(npc, callUI);
        }
        else
        {
            // 需要立刻查看
            UIManager.Instance.OpenPlayerInteractUI(npc.name, callUI);
        }
    }

    public void OpenUI(PlayerInteractInfo info)
    {
        // Opens the menu from a prepared info object, with none of the target checks.
        mInteractUI.Open(info);
    }

    public void CloseUI()
    {
        mInteractUI.Close();
    }

}
