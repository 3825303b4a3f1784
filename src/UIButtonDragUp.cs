/*
 * Toggles flight for the local player on a mount: it takes off only when flight is enabled, the
 * player is not already flying and the Mount animation state is active; otherwise, while riding,
 * it calls ClientDoFly(false).
 */
using UnityEngine;

public class UIButtonDragUp : MonoBehaviour {
	public void DoFly()
	{
		Npc npc = Player.me.GetNpc();
		Actor actor = npc != null ? npc.GetActor() : null;
		ActorActionState ass = null;
		if (actor != null)
		{
			ass = actor.GetCurrActionState();
		}
		if (npc != null && !npc.isFlying && npc.enableFly > 0 && npc.IsRideHorse() && ass != null && ass.tag == eActorAnimatorTag.Mount)
		{
			npc.ClientDoFly(true);
		}
		else if (npc != null && npc.IsRideHorse())
		{
			npc.ClientDoFly(false);
		}
	}
}
