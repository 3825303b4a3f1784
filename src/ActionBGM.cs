/*
 * Starts background music when the node begins and ends at once. The bundle name given to PlayBGM
 * comes from clipName through Global.GetBGMABName. The stored abName field is only loaded and
 * saved here, and is not used for playback.
 */
using UnityEngine;
[System.Serializable]
public class ActionBGMNode : ActionNodeGeneric<ActionBGMNode, ActionBGM>
{
    public string abName;
    public string clipName;

    public ActionBGMNode()
        : base("BGM") { }

    protected override void OnBegin()
    {

        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayBGM(Global.GetBGMABName(clipName) ,clipName, 1);
        EndAction();
        base.OnBegin();
    }

    public override void Load(ActionLoader loader)
    {
        abName = loader.LoadString();
        clipName = loader.LoadString();
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveString(abName);
        loader.SaveString(clipName);
    }
}
public class ActionBGM : ActionMonoGeneric<ActionBGMNode,ActionBGM>
{
    public override string GetDescString()
    {
        return string.Format("設置背景音樂為{0}", node.clipName);
    }
}
