using UnityEngine;

/// <summary>
/// Plays the current dungeon's animations (the map table's enter, same-map and exit animations and
/// the cutscene triggers) through CutSceneMgr. Animation id N is the cut scene "dngani_N" in the
/// asset bundle "cutscene/dngani". A count limits how often one role sees an animation; the times
/// played are kept in PlayerPrefs per role.
/// </summary>
public class DngWorldManager : ResourceManager<DngWorldData, DngWorldManager>
{
    private const string AniAssetBundle = "cutscene/dngani";

    public void PlayCurDngAni(int aniId, CutSceneAniOver onOver)
    {
        CutSceneMgr cutSceneMgr = ResourceManager<GameObject, CutSceneMgr>.GetInstance();
        if (aniId == 0 || cutSceneMgr == null)
        {
            if (onOver != null)
                onOver();
            return;
        }
        cutSceneMgr.PlayCutScene(AniAssetBundle, "dngani_" + aniId, onOver);
    }

    /// <summary>
    /// A negative count plays every time; otherwise the animation plays only while the role has
    /// seen it fewer than count times. When it does not play, onOver is called at once.
    /// </summary>
    public void PlayCurDngAniWithCheckAndSave(int aniId, int count, CutSceneAniOver onOver)
    {
        if (count >= 0)
        {
            string key = string.Format("DngAni_{0}_{1}", Player.me.GetGuidString(), aniId);
            int played = PlayerPrefs.GetInt(key, 0);
            if (played >= count)
            {
                if (onOver != null)
                    onOver();
                return;
            }
            PlayerPrefs.SetInt(key, played + 1);
        }
        PlayCurDngAni(aniId, onOver);
    }

    /// <summary>
    /// Stops the sound effects still playing from the dungeon left behind (the BGM goes on).
    /// </summary>
    public void ReleaseDngEffets()
    {
        SoundEffectMgr sfxMgr = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance();
        if (sfxMgr != null)
            sfxMgr.StopAllAudioEffect();
    }
}
