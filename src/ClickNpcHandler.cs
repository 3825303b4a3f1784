/*
 * Casts a ray from the main camera through the pointer position against a configurable layer mask
 * and reacts to the collider it hits. By default a click on a non-player NPC within 20 units makes
 * it the player's target, and a dialogue NPC also starts a conversation. ProcessInput is the entry
 * point, and subclasses replace the reaction by overriding OnClickModel.
 */
using System;
using UnityEngine;

public class ClickNpcHandler : MonoBehaviour
{
    /// <summary>
    /// true:可以打开对话UI false:虽然有数据但不能打开对话UI
    /// </summary>
    public static bool OpenHandler = true;

    public LayerMask handleLayerMask;
    Ray ray;
    RaycastHit rayHit;

    public void ProcessInput() 
    {
        // The static OpenHandler flag gates the raycast for every instance at once, but the
        // function-switch step below still runs when it is false.
        if (ClickNpcHandler.OpenHandler && this.RayCast(Input.mousePosition, ref rayHit))
        {
            OnClickModel(rayHit.collider);
        }

        UIMain uiMain = UIManager.Instance.mUIMain;
        if (uiMain && uiMain.mFunctionSwitchBtn.name.Equals("toFightBtn"))
        {
            uiMain.OnClickEvent(uiMain.mFunctionSwitchBtn.gameObject);
        }
    }

    protected virtual void OnClickModel(Collider model)
    {
        Actor actor = model.GetComponent<Actor>();
        if (actor != null)
        {
            Npc npc = actor.GetUserData() as Npc;
            if (npc != null && !npc.IsMainPlayer())
            {
                // Empty-template NPCs and NPCs farther than 20 units from the player's own NPC
                // return before Player.me.target is set, so they leave the target unchanged.
                if ((npc.templateData != null && npc.templateData.bIsEmptyNpc)
                    || GameUtils.GetNpcDistance(npc, Player.me.GetNpc()) > 20f)
                {
                    return;
                }
                Player.me.target = npc;
                    
                switch (npc.kind)
                {
                    case NpcKind.Dialoger:
                        PlayerManager.Instance.OnClickStopMainPlayerAI();
                        Player.me.TalkTo(npc);
                        break;
                    default:
                        break;
                }
            }
        } 
 
    }

    private bool RayCast(Vector3 pos, ref RaycastHit hit)
    {
        if (Camera.main != null && Camera.main.enabled)
        {
            ray = Camera.main.ScreenPointToRay(pos);
            // Only hits within 1000 units on handleLayerMask count, and with no enabled main
            // camera RayCast reports no hit.
            return Physics.Raycast(ray, out hit, 1000.0f, (int)handleLayerMask);
        }
        return false;
    }
}
