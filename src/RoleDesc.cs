using UnityEngine;

/// <summary>
/// The page of the role choice that describes the chosen class (UIChooseRoleEx fills its labels).
/// </summary>
public class RoleDesc : MonoBehaviour
{
}
