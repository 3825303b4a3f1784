/*
 * Base for queued commands: a command starts in Wait, OnBegin moves it to Processing and runs
 * BeginImpl, and subclasses mark it End with SetDone. OnUpdate and OnEnd only forward to their
 * overrides, and _needUpdate is a flag that subclasses set through SetNeedUpdate.
 */
using UnityEngine;

public class CmdBase
{
    internal bool _needUpdate;

    protected CmdBase()
    {
        _state = State.Wait;
    }

    internal void OnBegin()
    {
        _state = State.Processing;

        BeginImpl();
    }

    internal void OnUpdate()
    {
        UpdateImpl();
    }

    internal void OnEnd()
    {
        EndImpl();
    }

    protected virtual void BeginImpl()
    {
    }

    protected virtual void UpdateImpl()
    {
    }

    protected virtual void EndImpl()
    {
    }

    public enum State
    {
        Wait,
        Processing,
        End,
    }

    public void SetState(State state)
    {
        _state = state;
    }

    public State GetState()
    {
        return _state;
    }

    protected void SetDone()
    {
        _state = State.End;
    }

    protected void SetNeedUpdate( bool need )
    {
        _needUpdate = need;
    }

    private State _state;
}
