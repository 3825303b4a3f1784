/*
 * Replaces the base NPC reaction with a delegate that receives the clicked GameObject, and with no
 * delegate assigned a hit does nothing.
 */
using UnityEngine;

public class ClickRoleModel : ClickNpcHandler
{
    public delegate void OnClickRoleModel(GameObject obj);

    public OnClickRoleModel onClickRoleModel;

    protected override void OnClickModel(Collider model)
    {
        if (onClickRoleModel != null)
        {
            onClickRoleModel(model.gameObject);
        }
    }
}
