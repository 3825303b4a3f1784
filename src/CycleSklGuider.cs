/*
 * Sizes a circle marker from param0 and slides it toward the joystick direction; GetPos reports
 * the marker's world position.
 */
using UnityEngine;

public class CycleSklGuider : SkillGuider
{
	public override void Init(GuiderData data)
	{
		ResPath = "SkillGuider/cycle";
		base.Init(data);
		mResTrans.localScale = new Vector3(GameUtils.ServerToUnityPosition(data.param0) / mMeshSize.x, 1, GameUtils.ServerToUnityPosition(data.param0) / mMeshSize.y);
		mResTrans.localPosition = Vector3.zero;
	}

	protected override void JoystickMsg( Vector3 dir, MSG_SkillGuiderJoystic msg )
	{
		// The offset is half of maxDistance at full ratio: ratio 1 with maxDistance 10 puts the
		// center 5 local units out.
		mResTrans.localPosition = dir.normalized * msg.ratio * mGuiderData.maxDistance * 0.5f;
	}

	public override Vector3 GetPos()
	{
		return mResTrans.position;
	}
}
