/*
 * Cut-scene action that starts a named clip on a scene object's legacy Animation component. It
 * ends on the next update without waiting for the clip to finish.
 */
using System;
using UnityEngine;

public class ActionPlayAnim : ActionMonoGeneric<ActionNodePlayAnim, ActionPlayAnim>
{
    public override string GetDescString()
    {
        string target = string.Format("播放在{0}上面的動畫{1}", GetGameObjName(node.playOn), node.animName);

        return target;
    }
}

[Serializable]
public class ActionNodePlayAnim : ActionNodeGeneric<ActionNodePlayAnim, ActionPlayAnim>
{
    public GameObject playOn;
    public string animName;

    public ActionNodePlayAnim() : base("SceneAnim")
    {
    }

    #region IActionImpl

    protected override void OnBegin()
    {
        // If playOn is unset or has no Animation component, nothing plays, and the action still
        // ends normally.
        if (playOn != null)
        {
            var anim = playOn.GetComponent<Animation>();
            if (anim != null)
            {
                anim.Play(animName);
            }
        }
        base.OnBegin();
    }

    protected override void OnUpdate()
    {
        EndAction();
        base.OnUpdate();
    }


    /// <summary>
    /// Order must match Save: object reference first, then clip name.
    /// </summary>
    public override void Load(ActionLoader loader)
    {
        playOn = loader.LoadObjectRef();
        animName = loader.LoadString();
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveObjectRef(playOn);
        loader.SaveString(animName);
    }

    #endregion
}
