/*
 * Loads a fan marker prefab chosen by angle, scales it to the radius in param1, and destroys the
 * instance when the guider is disabled.
 */
using UnityEngine;

public class FanSklGuider : SkillGuider
{
	public override void Init(GuiderData data)
	{
		int angle = data.param0;
		// For example, param0 = 60 loads SkillGuider/fan_60; fans of 90 degrees or less measure
		// the radius against the mesh x size, wider ones against y.
		ResPath = string.Format("SkillGuider/fan_{0}", angle);
		base.Init(data);
		float length = angle <= 90 ? mMeshSize.x : mMeshSize.y;
		mResTrans.localScale = new Vector3(GameUtils.ServerToUnityPosition(data.param1) / length, 1, GameUtils.ServerToUnityPosition(data.param1) / length);
		mResTrans.localPosition = Vector3.zero;
	}

	public override void DisableGuider()
	{
		base.DisableGuider();
		Destroy(mResTrans.gameObject);
	}
}
