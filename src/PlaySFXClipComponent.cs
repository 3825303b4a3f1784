using UnityEngine;

/// <summary>
/// Plays a sound while its object is active: on enable it asks SoundEffectMgr to play the clip,
/// bound to bind when set, and on disable to stop it.
/// </summary>
public class PlaySFXClipComponent : MonoBehaviour
{
    public string abName;
    public string clipName;
    public SfxDesc desc;
    public GameObject bind;
    public bool autoDispose;

    void OnEnable()
    {
        Messenger<PlaySFXClipComponent, bool>.Broadcast("PlaySFXClipComponent", this, true);
    }

    void OnDisable()
    {
        Messenger<PlaySFXClipComponent, bool>.Broadcast("PlaySFXClipComponent", this, false);
    }
}
