using System;

/// <summary>
/// One step of an ActionList. The list drives it: Init preloads what the step needs, Begin starts
/// it, Tick runs once a frame until the step calls EndAction, then End closes it. Release frees
/// what Init loaded.
/// </summary>
[Serializable]
public abstract class ActionNode
{
    private string _mName;
    private ActionList _mContext;
    private bool _mEnded;

    /// <summary>
    /// name is the key the step is saved under and that ActionTable looks its factory up by.
    /// </summary>
    protected ActionNode(string name)
    {
        _mName = name;
    }

    public string GetName()
    {
        return _mName;
    }

    /// <summary>
    /// The list that runs this step; its cutScene is the scene being played.
    /// </summary>
    public ActionList GetContext()
    {
        return _mContext;
    }

    public bool IsEnded()
    {
        return _mEnded;
    }

    public void Init(ActionList context)
    {
        _mContext = context;
        PreloadResourceImpl();
    }

    public bool IsReady()
    {
        return IsReadyImpl();
    }

    public void Begin(ActionList context)
    {
        _mContext = context;
        _mEnded = false;
        OnBegin();
    }

    public void Tick()
    {
        OnUpdate();
    }

    public void End()
    {
        OnEnd();
    }

    public void Release()
    {
        ReleaseResourceImpl();
    }

    /// <summary>
    /// Adds the editor component that shows this step on go.
    /// </summary>
    public abstract ActionMono CreateMono(UnityEngine.GameObject go);

    #region IActionImpl
    public abstract void Load(ActionLoader loader);
    public abstract void Save(ActionLoader loader);

    protected void EndAction()
    {
        _mEnded = true;
    }

    protected virtual void OnBegin() { }
    protected virtual void OnUpdate() { }
    protected virtual void OnEnd() { }
    protected virtual void PreloadResourceImpl() { }
    protected virtual bool IsReadyImpl() { return true; }
    protected virtual void ReleaseResourceImpl() { }
    #endregion
}
