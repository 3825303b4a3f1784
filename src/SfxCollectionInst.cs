/*
 * Plays named sound effects for one game object from a table of sound definitions. The constructor
 * indexes the definitions by name, and a later entry overwrites an earlier one with the same name.
 * A sound instance is created through the sound effect manager the first time a name is played or
 * cloned, then reused. ReleaseAll disposes every created instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxCollectionInst
{
    public SfxCollectionInst(SfxDefine[] data, GameObject o)
    {
        _mAllInsts = new Dictionary<string, SfxInstance>();
        _mDatas = new Dictionary<string, SfxDefine>();
        for (int i = 0; i != data.Length; ++i)
        {
            var def = data[i];
            _mDatas[def.name] = def;
        }

        _mBind = o;
    }

    /// <summary>
    /// A name with no definition is ignored without any log.
    /// </summary>
    public void Play(string name)
    {
        if (!_mDatas.ContainsKey(name))
        {
            return;
        }

        SfxInstance inst = null;
        if (!_mAllInsts.TryGetValue(name, out inst))
        {
            _mAllInsts[name] = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().CreateSfxInst(
                _mDatas[name].abName,
                _mDatas[name].clipName,
                _mDatas[name].desc,
                eAssetLoadQueue.Normal
            );
            inst = _mAllInsts[name];
        }

        // With a bound object the sound plays attached to it; otherwise Play is called with the
        // AudioSrc argument.
        if (_mBind != null)
        {
            inst.PlayOn(_mBind, false);
        }
        else
        {
            inst.Play(false, "AudioSrc");
        }
    }

    /// <summary>
    /// Only names already played or cloned have an instance to stop; any other name logs an error.
    /// </summary>
    public void Stop(string name)
    {
        SfxInstance inst;

        if (!_mAllInsts.TryGetValue(name, out inst))
        {
            UnityEngine.Debug.LogError(
                string.Format("doesn't exists define named {0}", name)
            );
            return;
        }

        inst.Stop();
    }

    public void ReleaseAll()
    {
        foreach (var kvp in _mAllInsts )
        {
            kvp.Value.Dispose();
        }
        _mAllInsts.Clear();
    }

    /// <summary>
    /// Returns the same cached instance that Play uses for that name, creating it on first use.
    /// </summary>
    public SfxInstance CloneSfx(string name)
    {
        if (!_mDatas.ContainsKey(name))
        {
            return null;
        }
        SfxInstance inst = null;
        if (!_mAllInsts.TryGetValue(name, out inst))
        {
            _mAllInsts[name] = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().CreateSfxInst(
                _mDatas[name].abName,
                _mDatas[name].clipName,
                _mDatas[name].desc,
                eAssetLoadQueue.Normal
            );
            inst = _mAllInsts[name];
        }
        return inst;
    }

    private Dictionary<string, SfxDefine> _mDatas;
    private Dictionary<string, SfxInstance> _mAllInsts;
    private GameObject _mBind;
}
