using Networking;
using UnityEngine;

/// <summary>
/// Numbers that fly over NPCs (KNPC_SYNC_FLYCHAR): damage, heals, misses. Each is a label put
/// above the NPC on the UI root and styled by c_jumpwordtext, whose type is the NPC_FLYCHAR_TYPE
/// name, with "_PET" after it for a pet's numbers (owner 1); it rises for a second and goes.
/// </summary>
public static class JumpWordShorMgr
{
    const float LifeTime = 1f;
    const float RiseHeight = 60f;
    static readonly Vector3 HeadOffset = new Vector3(0f, 2.2f, 0f);

    public static void Show(Npc npc, KNPC_SYNC_FLYCHAR info, byte owner)
    {
        if (info.byType == (byte)NPC_FLYCHAR_TYPE.EMPTY)
        {
            return;
        }
        Actor actor = npc.GetActor();
        UIManager ui = UIManager.Instance;
        if (actor == null || Camera.main == null || ui == null || ui.uicamera == null || ui.mUIRoot == null)
        {
            return;
        }
        Vector3 screenPos = Camera.main.WorldToScreenPoint(actor.transform.position + HeadOffset);
        // Behind the camera.
        if (screenPos.z < 0)
        {
            return;
        }
        GameObject go = new GameObject("JumpWord");
        go.transform.parent = ui.mUIRoot;
        go.transform.localScale = Vector3.one;
        Vector3 pos = ui.mUIRoot.InverseTransformPoint(ui.uicamera.ScreenToWorldPoint(screenPos));
        pos.z = 0f;
        go.transform.localPosition = pos;

        UILabel label = go.AddComponent<UILabel>();
        string type = ((NPC_FLYCHAR_TYPE)info.byType).ToString() + (owner > 0 ? "_PET" : string.Empty);
        label.text = c_jumpwordtext.SetThisLabel(type, info.nValue, label);
        TweenPosition.Begin(go, LifeTime, pos + Vector3.up * RiseHeight);
        Object.Destroy(go, LifeTime);
    }
}
