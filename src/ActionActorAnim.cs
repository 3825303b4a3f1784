/*
 * Defines an action node that sets an integer parameter or fires a trigger on a cut-scene actor's
 * animator, and a paired component that formats its description. OnBegin applies the value and
 * resets the frame counter. OnUpdate counts frames and, on its second call, optionally undoes the
 * change before ending the action. Load and Save handle the five fields in one fixed order.
 */
using UnityEngine;

public class ActionActorAnim : ActionMonoGeneric<ActionNodeActorAnim, ActionActorAnim>
{
	public override string GetDescString()
	{
		return string.Format("播放actor {0}動畫 {1}", GetMonoObjName(node.actor),node.varName);
	}
}


[System.Serializable]
public class ActionNodeActorAnim : ActionNodeGeneric<ActionNodeActorAnim, ActionActorAnim>
{
	public CutSceneActor actor;
	public eActorAnimParamType paramType;
	public string varName;
	public int value;
	public bool resetToZeroNextFrame;
	/// <summary>
	/// Counts OnUpdate calls since OnBegin; because the switch post-increments, the first update
	/// sees 0 and the second sees 1.
	/// </summary>
	private int numFrame = 0;
	public ActionNodeActorAnim() : base("ActorAnim"){}
	protected override void OnBegin()
	{
		if(actor == null)
			return;
		
		Actor actorEnity = actor.GetActor();
		if(actorEnity != null)
		{
			if(paramType == eActorAnimParamType.Int)
			{
				actorEnity.GetAvatarMesh().GetAnimator().SetInteger(varName, value);
			}
			else if(paramType == eActorAnimParamType.Trigger)
			{
				actorEnity.GetAvatarMesh().GetAnimator().SetTrigger(varName);
			}
		}
		numFrame = 0;
		base.OnBegin();
	}

	protected override void OnUpdate()
	{
		switch (numFrame++)
		{
		case 1:
			if(resetToZeroNextFrame 
				&& actor != null
				&& actor.GetActor() != null)
			{
				if(paramType == eActorAnimParamType.Int)
				{
					actor.GetActor().GetAvatarMesh().GetAnimator().SetInteger(varName, 0);
				}
				else if(paramType == eActorAnimParamType.Trigger)
				{
					actor.GetActor().GetAvatarMesh().GetAnimator().ResetTrigger(varName);
				}
			}
			EndAction();
			break;
		}
		base.OnUpdate();
	}


	public override void Load(ActionLoader loader)
	{
		actor = loader.LoadActorRef();
		paramType = (eActorAnimParamType)loader.LoadInt();
		varName = loader.LoadString();
		value = loader.LoadInt();
		// Stored as an int, so any positive value reads back as true; Save writes only 1 or 0.
		resetToZeroNextFrame = loader.LoadInt() > 0;
	}

	public override void Save(ActionLoader loader)
	{
		loader.SaveActorRef(actor);
		loader.SaveInt((int)paramType);
		loader.SaveString(varName);
		loader.SaveInt(value);
		loader.SaveInt(resetToZeroNextFrame ? 1 : 0);
	}
    
}
