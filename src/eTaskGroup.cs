/// <summary>
/// Task groups whose changes windows listen for: the VIP recharge group (VipManager) and the
/// material dungeon's group, which holds the scene score (UIMaterialInfo.TASK_GROUP).
/// </summary>
public enum eTaskGroup
{
    RechargeVipLevel = 2083,
    SceneScore = 4425,
}
