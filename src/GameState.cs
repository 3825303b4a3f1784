/*
 * Base class for the game's states, with empty lifecycle hooks. A state's name is its full runtime
 * type name, so IsState("InGameState") matches only that class.
 */
using UnityEngine;

public abstract class GameState
{
    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }

    public virtual void OnOverlap()
    {
    }

    public virtual void OnResume()
    {
    }

    public virtual void Update()
    {
    }

    public bool IsState(string name)
    {
        return name == this.Name();
    }

    public string Name()
    {
        return base.GetType().FullName;
    }
}
