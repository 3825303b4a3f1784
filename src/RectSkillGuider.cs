/*
 * Scales a rectangle marker: its width comes from param0 and its length from maxDistance at half
 * the mesh-relative size.
 */
using UnityEngine;

public class RectSkillGuider : SkillGuider
{
	public override void Init(GuiderData data)
	{
		ResPath = "SkillGuider/rect";
		base.Init(data);
		mResTrans.localScale = new Vector3(GameUtils.ServerToUnityPosition(data.param0) / mMeshSize.x, 1, data.maxDistance / mMeshSize.z * 0.5f );
		mResTrans.localPosition = Vector3.zero;
	}
}
