using UnityEngine;

/// <summary>
/// Sits on a role model of the role choice and hands the end of its entrance animation (an
/// animation event) on to the window.
/// </summary>
public class LoginAniCallProxy : MonoBehaviour
{
    public UIChooseRoleEx chooseRole;

    public void OnAniOver()
    {
        if (chooseRole == null)
            return;
        chooseRole.RoleAnimationOver = true;
        chooseRole.OnAvatarMeshAniOver();
    }
}
