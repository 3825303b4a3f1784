/*
 * Passes every drag delta on this object to mRoleAtt.AttDrag with false.
 */
using UnityEngine;

public class UIAttDrag : MonoBehaviour
{
    public UIRoleAtt mRoleAtt;

    void OnDrag(Vector2 drag)
    {
        mRoleAtt.AttDrag(drag,false);
    }
}
