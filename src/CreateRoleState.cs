/*
 * A state for role creation that only logs its name on entry and a message on exit; its Update
 * does nothing.
 */
using UnityEngine;

public class CreateRoleState : GameState
{
    public override void OnEnter()
    {
        Debug.Log(this.Name());
    }

    public override void Update()
    {
    }

    public override void OnExit()
    {
        Debug.Log("CreateRoleState exited");
    }
}
