/*
 * Plays sound effects, background music and dialogue clips, pooling AudioSource objects separately
 * for each loaded clip. Requests go through CreateSfxInst. It checks a per-clip play count and
 * cooldown kept in shared SfxPlayDesc records. It then either spawns a source for a cached clip or
 * queues the instance until OnClipLoaded delivers the clip. Returned sources go into an idle pool,
 * and a coroutine wakes every CullDelay seconds to destroy sources idle longer than that and
 * release clips that are no longer in use. Dialogue audio follows a priority order given by
 * eDialogAduioType, and each active dialogue lowers effect and music volume through
 * reference-counted CutDownAudioAndMusic calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Memory;

/// <summary>
/// 声音管理器
/// </summary>
public class SoundEffectMgr : ResourceManager<AudioClip, SoundEffectMgr>
{
    /// <summary>
    /// The declared order is the dialogue priority used by CanPlayDialog: a later member can
    /// interrupt an earlier one, and None means no dialogue is playing.
    /// </summary>
    public enum eDialogAduioType
    {
        None = 0,
        NpcDialog,
        Chat,
        Task,
        NewbieGuide,
    }
    /// <summary>
    /// Loaded from PlayerPrefs in OnInitManager and clamped to 0..1 by DialogAudioVolume.
    /// </summary>
    private float _mDialogAudioVolume = 1f;
    /// <summary>
    /// Play bookkeeping shared by every instance created for the same bundle and clip key;
    /// CanPlaySoundEffect reads it, OnPlayStart and OnPlayEnd update it.
    /// </summary>
    internal class SfxPlayDesc
    {
        /// <summary>
        /// Counts CreateSfxInst calls for this key, starting at 1 for the call that created the
        /// record.
        /// </summary>
        public int refCnt;
        /// <summary>
        /// Number of instances of this key currently playing, compared against SfxDesc.maxPlayCnt.
        /// </summary>
        public int playcnt;
        public float lastPlayTime;

        public SfxPlayDesc()
        {
            this.refCnt = 1;
            this.playcnt = 0;
            // float.MinValue makes Time.time minus this value enormous, so any cooldown passes on
            // the first play.
            this.lastPlayTime = float.MinValue;
        }
    }

    #region Pool

    public const int CullThreshold = 0;
    /// <summary>
    /// Used both as the wait between cull passes and as the idle age after which a clip's pooled
    /// sources are destroyed.
    /// </summary>
    public const float CullDelay = 60; //1 minute

    /// <summary>
    /// Instances waiting for a clip that is still loading; the first request for an asset creates
    /// the entry and starts the load.
    /// </summary>
    Dictionary<AssetIndex, List<SfxInstance>> _assetLoadList;
    /// <summary>
    /// Loaded clips; an entry here lets Spawn serve the asset and makes DesPawn pool a source
    /// rather than destroy it.
    /// </summary>
    Dictionary<AssetIndex, AudioClip> _cache;
    /// <summary>
    /// Sources currently handed out per asset; CleanPools releases a clip only when this list is
    /// empty.
    /// </summary>
    Dictionary<AssetIndex, LinkedList<AudioSource>> _poolSpawns;
    /// <summary>
    /// Idle sources ready for reuse; Push appends to the end and Spawn takes from the front.
    /// </summary>
    Dictionary<AssetIndex, LinkedList<AudioSource>> _poolDespawns;
    /// <summary>
    /// Time a source of the asset was last returned, or the time the clip was first loaded;
    /// CleanPools compares it against CullDelay.
    /// </summary>
    Dictionary<AssetIndex, float> _poolTimes;

    /// <summary>
    /// The key is the normalized bundle name followed by the clip name, or IMAudio followed by the
    /// clip name for runtime chat clips.
    /// </summary>
    Dictionary<string, SfxPlayDesc> _mSfxPlayDescs;   // [abName,clipName,<playset,count>]

    /// <summary>
    /// Instances updated each frame; removals requested through OnPlayEnd wait in _mAllToStop until
    /// UpdatePlaySfx has finished iterating.
    /// </summary>
    List<SfxInstance> _mAllPlaying;
    List<SfxInstance> _mAllToStop;

    List<AudioSource> _mAllAudioSrcs;

    /// <summary>
    /// Idle sources across all pools; the cull coroutine keeps running while this is above zero.
    /// </summary>
    int _gameObjectCountInPool = 0;
    /// <summary>
    /// Prevents Push from starting a second cull coroutine.
    /// </summary>
    bool cullingActive = false;

    private float _mAudioVolume;
    private float _mMusicVolume;

    private SfxInstance _mCurrBGM;

    #endregion

    /// <summary>
    /// Instances registered by PreloadAudio, keyed by sound id, for PlayAudioById and ReleaseById.
    /// </summary>
    Dictionary<int, SfxInstance> loopSfxList = new Dictionary<int, SfxInstance>();

    /// <summary>
    /// Creates all containers, restores the three volumes from PlayerPrefs with a default of 1, and
    /// subscribes to the messenger events for component playback, click sounds and disconnects.
    /// </summary>
    protected override void OnInitManager(out ResManagerInitDesc desc)
    {
        _mAllAudioSrcs = new List<AudioSource>();
        _mSfxPlayDescs = new Dictionary<string, SfxPlayDesc>();
        _assetLoadList = new Dictionary<AssetIndex, List<SfxInstance>>();
        _cache = new Dictionary<AssetIndex, AudioClip>();
        _poolSpawns = new Dictionary<AssetIndex, LinkedList<AudioSource>>();
        _poolDespawns = new Dictionary<AssetIndex, LinkedList<AudioSource>>();
        _poolTimes = new Dictionary<AssetIndex, float>();

        _mAllPlaying = new List<SfxInstance>();
        _mAllToStop = new List<SfxInstance>();
        mSfxComponent = new Dictionary<PlaySFXClipComponent, SfxInstance>();

        desc = new ResManagerInitDesc();
        desc.maxZeroRefCnt = 8;
        _mAudioVolume = PlayerPrefs.GetFloat("OnSetAudioVulume", 1f);
        _mMusicVolume = PlayerPrefs.GetFloat("OnSetBGMVulume", 1f);
        _mDialogAudioVolume = PlayerPrefs.GetFloat("OnSetDialogAudioVulume", 1f);
        Messenger<PlaySFXClipComponent, bool>.AddListener("PlaySFXClipComponent", OnPlaySFXClipComponent);
        Messenger<string>.AddListener("PlayClickAudio", PlayAudioByName);
        Messenger.AddListener("Key_NetDisconnect", OnNetDisconnect);
    }

    /// <summary>
    /// Defaults: one-shot, non-spatial, up to 3 simultaneous plays and no cooldown.
    /// </summary>
    public SfxInstance CreateSfxInst(string abName, string clipName)
    {
        SfxDesc sfxDesc = new SfxDesc();
        sfxDesc.loop = false;
        sfxDesc.maxPlayCnt = 3;
        sfxDesc.cooldown = 0f;
        sfxDesc.bindActive = true;
        sfxDesc.bindRotation = true;
        sfxDesc.spatialBlend = 0.0f;
        sfxDesc.playEventIfNotLoad = false;
        return CreateSfxInst(abName, clipName, sfxDesc);
    }

    public SfxInstance CreateSfxInst(string abName, string clipName, SfxDesc desc, eAssetLoadQueue assetQueue = eAssetLoadQueue.Back)
    {
        // Normalizes the bundle name: if it already contains the lowercased clip name it is only
        // lowercased, otherwise the clip name is appended as a folder; e.g. sound/ui with Click
        // becomes sound/ui/click, while sound/ui/click with Click stays as it is.
        if (abName.Contains(clipName.ToLower()))
            abName = abName.ToLower();
        else
            abName = (abName + "/" + clipName).ToLower();

        SfxInstance result = new SfxInstance(abName, clipName, desc);
        // The play-desc key is the normalized name plus the clip name as given, e.g.
        // sound/ui/clickClick; the count below is updated even when the play is then refused.
        string keyname = abName + clipName;
        SfxPlayDesc currPlayDesc = null;
        if (!_mSfxPlayDescs.TryGetValue(keyname, out currPlayDesc))
        {
            _mSfxPlayDescs[keyname] = new SfxPlayDesc();
        }
        else
        {
            currPlayDesc.refCnt++;
        }

        // A refused instance is still returned, but with no source and no pending load.
        if (CanPlaySoundEffect(result))
        {
            AssetIndex assetIndex = new AssetIndex();
            assetIndex.AssetBundleName = abName;
            assetIndex.AssetName = clipName;
            // For a cached clip the source is spawned and attached at once, before this method
            // returns.
            if (_cache.ContainsKey(assetIndex))
            {
                var source = Spawn(assetIndex);
                if (source != null)
                {
                    source.clip = _cache[assetIndex];
                    result.OnAssetLoaded(source);
                }
                else
                    Debug.LogError("should have this audiosource.");
            }
            else
            {
                // Only the first waiter triggers Load; later requests for the same asset join the
                // list and are served by the same OnClipLoaded call.
                if (!_assetLoadList.ContainsKey(assetIndex))
                {
                    List<SfxInstance> sfxLoadList = new List<SfxInstance>();
                    sfxLoadList.Add(result);
                    _assetLoadList.Add(assetIndex, sfxLoadList);
                    Load(abName, clipName, OnClipLoaded, null, assetQueue);
                }
                else
                {
                    List<SfxInstance> sfxLoadList = _assetLoadList[assetIndex];
                    sfxLoadList.Add(result);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Refuses when the key already has maxPlayCnt plays running, or when fewer than cooldown
    /// seconds have passed since the last start. E.g. with a cooldown of 0.5 and a last start at
    /// 10.0, a call at 10.4 is refused and one at 10.5 is allowed. A key with no desc is always
    /// allowed.
    /// </summary>
    public bool CanPlaySoundEffect(SfxInstance inst)
    {
        bool result = true;
        SfxPlayDesc currPlayDesc = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().GetCurrPlayDesc(inst.GetAbName(), inst.GetClipName());
        if (currPlayDesc != null)
        {
            if (inst.GetDesc().maxPlayCnt <= currPlayDesc.playcnt)     //max play count
            {
                result = false;
            }
            float deltaTime = Time.time - currPlayDesc.lastPlayTime;
            if (inst.GetDesc().cooldown > deltaTime)
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Load callback: caches the clip and makes sure the clip's pool lists and pool time exist. It
    /// then spawns and attaches one source for each waiting instance before dropping the wait list.
    /// </summary>
    void OnClipLoaded(Object rObj, string abName, string resName, object arg)
    {
        AudioClip audioClip = rObj as AudioClip;
        if (audioClip == null)
        {
            Debug.LogErrorFormat("Load auodio object failed. AssetBundleName = {0}, AssetName = {1}",
                     abName, resName);
            return;
        }
        AssetIndex assetIndex = new AssetIndex();
        assetIndex.AssetBundleName = abName;
        assetIndex.AssetName = resName;
        _cache.Add(assetIndex, audioClip);
        // The pool lists outlive CleanPools releasing the clip, so a reload reuses them rather
        // than adding them again.
        if (!_poolDespawns.ContainsKey(assetIndex))
        {
            _poolDespawns.Add(assetIndex, new LinkedList<AudioSource>());
        }
        if (!_poolSpawns.ContainsKey(assetIndex))
        {
            _poolSpawns.Add(assetIndex, new LinkedList<AudioSource>());
        }
        if (!_poolTimes.ContainsKey(assetIndex))
        {
            _poolTimes.Add(assetIndex, Time.time);
        }
        if (_assetLoadList.ContainsKey(assetIndex))
        {
            for (int j = 0; j < _assetLoadList[assetIndex].Count; j++)
            {
                SfxInstance inst = _assetLoadList[assetIndex][j];
                AudioSource source = Spawn(assetIndex);
                source.clip = audioClip;
                inst.OnAssetLoaded(source);
            }
            _assetLoadList.Remove(assetIndex);
        }
    }

    /// <summary>
    /// Prefers the oldest idle source of the asset. Otherwise it creates a new AudioSource under
    /// this manager, tagged with a GameObjectPoolItem so DesPawn can find its pool. The caller
    /// assigns the clip, and the method returns null if the clip is not cached.
    /// </summary>
    public AudioSource Spawn(AssetIndex assetIndex)
    {
        if (assetIndex == null)
        {
            Debug.LogError("Invalid AssetIndex to spawn");
            return null;
        }
        if (!_cache.ContainsKey(assetIndex))
        {
            Debug.LogErrorFormat("AssetCache doesn't have AssetIndex {0}", assetIndex);
            return null;
        }
        AudioClip audioClip = _cache[assetIndex];

        LinkedList<AudioSource> despawned = _poolDespawns[assetIndex];
        if (despawned.Count > 0)
        {
            var player = despawned.First;
            despawned.RemoveFirst();
            _gameObjectCountInPool--;
            _poolSpawns[assetIndex].AddLast(player.Value);
            return player.Value;
        }


        GameObject obj = new GameObject("AudioSrc", typeof(AudioSource));
        var source = obj.GetComponent<AudioSource>();
        obj.transform.parent = transform;
        var entity = obj.AddComponent<GameObjectPoolItem>();
        entity.AssetIndex = assetIndex;

        _poolSpawns[assetIndex].AddLast(source);

        return source;
    }

    /// <summary>
    /// Returns a source to its asset's idle pool and refreshes the asset's pool time, which
    /// postpones culling by CullDelay. A source whose clip has already been released is destroyed
    /// instead.
    /// </summary>
    public void DesPawn(AudioSource source, bool deactive = true)
    {
        if (source == null)
        {
            Debug.LogError("Invalid spawned object to despawn.");
            return;
        }
        GameObjectPoolItem item = source.gameObject.GetComponent<GameObjectPoolItem>();
        if (item == null)
        {
            Debug.LogError("GameObject isn't spawned by Pool");
            return;
        }

        AssetIndex assetIndex = item.AssetIndex;
        if (assetIndex == null || !_cache.ContainsKey(assetIndex))
        {
            UnityEngine.Object.Destroy(source.gameObject);
            return;
        }
        _poolTimes[assetIndex] = Time.time;
        LinkedList<AudioSource> despawned = _poolDespawns[assetIndex];
        Push(despawned, source, deactive);

        LinkedList<AudioSource> spawned = _poolSpawns[assetIndex];
        if (spawned.Count > 0)
        {
            spawned.Remove(source);
        }

    }

    /// <summary>
    /// Pooled objects are reparented under the manager and, by default, deactivated; the first idle
    /// object starts the cull coroutine.
    /// </summary>
    void Push(LinkedList<AudioSource> list, AudioSource souce, bool deactive = true)
    {
        if (deactive)
        {
            souce.gameObject.SetActive(false);
        }
        souce.transform.parent = transform;
        list.AddLast(souce);
        _gameObjectCountInPool++;
        if (!cullingActive && _gameObjectCountInPool > 0)
        {
            cullingActive = true;
            StartCoroutine(CullUnsedObjects());
        }
    }

    /// <summary>
    /// Waits CullDelay seconds, then cleans every CullDelay seconds until no idle sources remain.
    /// It then clears cullingActive so that the next Push starts it again.
    /// </summary>
    IEnumerator CullUnsedObjects()
    {
        yield return new WaitForSeconds(CullDelay);
        while (_gameObjectCountInPool > 0)
        {
            CleanPools();
            if (_gameObjectCountInPool <= 0)
                break;
            yield return new WaitForSeconds(CullDelay);
        }
        cullingActive = false;
        yield return null;
    }

    /// <summary>
    /// Destroys all idle sources of each asset left idle longer than CullDelay. If none of that
    /// asset's sources are handed out either, the clip is released to the resource manager and
    /// removed from _cache. E.g. a source returned at t=100 survives a pass at t=150 and is
    /// destroyed by the first pass after t=160.
    /// </summary>
    void CleanPools()
    {
        foreach (KeyValuePair<AssetIndex, float> kv in _poolTimes)
        {
            if (kv.Value + CullDelay < Time.time)
            {
                LinkedList<AudioSource> list = _poolDespawns[kv.Key];
                while (list.Count > 0)
                {
                    AudioSource player = list.First.Value;
                    list.RemoveFirst();
                    UnityEngine.Object.Destroy(player.gameObject);
                    _gameObjectCountInPool--;
                }
                if (_poolSpawns[kv.Key].Count == 0)
                {
                    AudioClip audio = null;
                    if (_cache.TryGetValue(kv.Key, out audio))
                    {
                        Release(kv.Key.AssetBundleName, kv.Key.AssetName, audio);
                        _cache.Remove(kv.Key);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The setter clamps to 0..1, so 1.5 becomes 1 and -0.2 becomes 0; AudioVolume and
    /// DialogAudioVolume clamp the same way.
    /// </summary>
    public float MusicVolume
    {
        get { return _mMusicVolume; }
        set
        {
            _mMusicVolume = value;
            if (_mMusicVolume > 1.0f)
            {
                _mMusicVolume = 1.0f;
            }

            if (_mMusicVolume < 0.0f)
            {
                _mMusicVolume = 0.0f;
            }
        }
    }

    public float AudioVolume
    {
        get { return _mAudioVolume; }
        set
        {
            _mAudioVolume = value;
            if (_mAudioVolume > 1.0f)
            {
                _mAudioVolume = 1.0f;
            }

            if (_mAudioVolume < 0.0f)
            {
                _mAudioVolume = 0.0f;
            }

        }
    }

    public float DialogAudioVolume
    {
        get { return _mDialogAudioVolume; }
        set
        {
            _mDialogAudioVolume = value;
            if (_mDialogAudioVolume > 1.0f)
            {
                _mDialogAudioVolume = 1.0f;
            }

            if (_mDialogAudioVolume < 0.0f)
            {
                _mDialogAudioVolume = 0.0f;
            }
        }
    }

    /// <summary>
    /// Per-frame order: instance updates first, then base manager work, then the dialogue
    /// completion check.
    /// </summary>
    protected override void OnUpdate()
    {
        UpdatePlaySfx();
        base.OnUpdate();
        CheckAudio();
    }

    /// <summary>
    /// The old track fades out at the same speed the new one fades in; the new track loops, plays
    /// even if its clip is not loaded yet and allows two concurrent plays of its clip.
    /// </summary>
    public void PlayBGM(string abName, string clipName, float fadeInSpeed = 1.0f)
    {
        if (_mCurrBGM != null)
        {
            _mCurrBGM.FadeOut(fadeInSpeed);
        }

        SfxDesc sfxDesc = new SfxDesc();
        sfxDesc.playEventIfNotLoad = true;
        sfxDesc.maxPlayCnt = 2;
        sfxDesc.spatialBlend = 0.0f;
        sfxDesc.loop = true;
        sfxDesc.cooldown = 0.0f;
        sfxDesc.volume = 1.0f;
        _mCurrBGM = CreateSfxInst(abName, clipName, sfxDesc);
        _mCurrBGM.FadeIn(fadeInSpeed, true);
    }

    /// <summary>
    /// 通过文件名播放音效
    /// </summary>
    /// <param name="resName">文件名</param>
    void PlayAudioByName(string resName)
    {
        // Resolves the config id for the name; if there is none, a numeric name such as 1203 is
        // used directly as the id.
        int nSoundId = Singleton<SfxSetting>.Instance.GetIdByResName(resName);
        if (nSoundId == 0)
            int.TryParse(resName, out nSoundId);
        if (nSoundId != 0)
        {
            PlayUIAudio(nSoundId);
            return;
        }
        Debug.LogError("pls check your config sfx.txt !" + resName);
    }

    /// <summary>
    /// With maxPlayCnt 1, a UI sound is refused while the same sound is still playing; its load
    /// goes to the front of the queue.
    /// </summary>
    public void PlayUIAudio(int nID)
    {
        SfxSetting.SfxInfo info = Singleton<SfxSetting>.Instance.GetSfxByID(nID);
        if (info != null)
        {
            SfxDesc des = new SfxDesc();
            des.maxPlayCnt = 1;
            des.playEventIfNotLoad = true;
            des.spatialBlend = 0.0f;
            des.volume = 1.0f;

            SfxInstance sfxInstance = CreateSfxInst(info.abName, info.resName, des, eAssetLoadQueue.Front);
            if (sfxInstance != null)
                sfxInstance.Play();
        }
    }

    /// <summary>
    /// Creates a reusable instance allowed up to 50 simultaneous plays and registers it under the
    /// id, replacing any earlier registration.
    /// </summary>
    public SfxInstance PreloadAudio(int mId, eAssetLoadQueue queue = eAssetLoadQueue.Front)
    {
        SfxSetting.SfxInfo info = Singleton<SfxSetting>.Instance.GetSfxByID(mId);
        if (info != null)
        {
            SfxDesc des = new SfxDesc();
            des.maxPlayCnt = 50;
            des.playEventIfNotLoad = true;
            des.spatialBlend = 0.0f;
            des.volume = 1.0f;

            SfxInstance sfxInstance = CreateSfxInst(info.abName, info.resName, des, queue);
            if (!loopSfxList.ContainsKey(mId))
                loopSfxList.Add(mId, sfxInstance);
            else
                loopSfxList[mId] = sfxInstance;
            return sfxInstance;
        }
        return null;
    }

    /// <summary>
    /// Ids that were never preloaded are ignored.
    /// </summary>
    public void PlayAudioById(int mId)
    {
        if (loopSfxList.ContainsKey(mId))
        {
            SfxInstance sfxInstance = loopSfxList[mId];
            sfxInstance.SetPlayState(false);
            sfxInstance.Play(false);
        }
    }

    /// <summary>
    /// Disposes the registered instance and unregisters the id, so PlayAudioById ignores it
    /// afterwards.
    /// </summary>
    public void ReleaseById(int mId)
    {
        if (loopSfxList.ContainsKey(mId))
        {

            SfxInstance sfxInstance = loopSfxList[mId];
            sfxInstance.Dispose();
            loopSfxList.Remove(mId);
        }
    }

    /// <summary>
    /// Static entry through the manager singleton; each instance is recorded in m_loopSfx, looping
    /// or not, so that StopUIAudioStatic can stop it.
    /// </summary>
    public static void PlayUIAudioStatic(int nId, bool _isLoop = false)
    {
        SfxSetting.SfxInfo info = Singleton<SfxSetting>.Instance.GetSfxByID(nId);
        if (info != null)
        {
            SfxDesc des = new SfxDesc();
            des.maxPlayCnt = 1;
            des.playEventIfNotLoad = true;
            des.spatialBlend = 0.0f;
            des.volume = 1.0f;
            des.loop = _isLoop;
            SfxInstance sfxInstance = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().CreateSfxInst(info.abName, info.resName, des, eAssetLoadQueue.Front);
            sfxInstance.Play();
            m_loopSfx.Add(sfxInstance);
        }
    }

    static List<SfxInstance> m_loopSfx = new List<SfxInstance>();
    /// <summary>
    /// Immediately destroys the GameObject of each recorded instance's source, then forgets all
    /// recorded instances.
    /// </summary>
    public static void StopUIAudioStatic()
    {
        if (m_loopSfx != null && m_loopSfx.Count > 0)
        {
            for (int i = 0; i < m_loopSfx.Count; i++)
            {
                if (m_loopSfx[i].GetSource() != null)
                    DestroyImmediate(m_loopSfx[i].GetSource().gameObject);
            }
        }
        m_loopSfx.Clear();
    }

    /* ===audio impl==== */
    internal SfxPlayDesc GetCurrPlayDesc(string abName, string clipName)
    {
        // Returns null when no instance was ever created for this key.
        string name = abName + clipName;
        SfxPlayDesc currDesc;
        if (_mSfxPlayDescs.TryGetValue(name, out currDesc))
            return currDesc;
        return null;
    }

    /// <summary>
    /// Counts the start and stamps its time for CanPlaySoundEffect, and adds the instance to the
    /// per-frame update list; an instance whose key has no desc is neither counted nor updated.
    /// </summary>
    internal void OnPlayStart(SfxInstance inst)
    {
        string key = inst.GetAbName() + inst.GetClipName();
        SfxPlayDesc currDesc = null;
        if (_mSfxPlayDescs.TryGetValue(key, out currDesc))
        {
            ++currDesc.playcnt;
            currDesc.lastPlayTime = Time.time;
            _mAllPlaying.Add(inst);
        }
    }

    /// <summary>
    /// Removal from _mAllPlaying is deferred to UpdatePlaySfx so the list does not change while it
    /// is being iterated.
    /// </summary>
    internal void OnPlayEnd(SfxInstance inst)
    {
        string key = inst.GetAbName() + inst.GetClipName();
        SfxPlayDesc currDesc = null;
        if (_mSfxPlayDescs.TryGetValue(key, out currDesc))
        {
            --currDesc.playcnt;
            _mAllToStop.Add(inst);
        }
    }

    /// <summary>
    /// Updates each playing instance, then removes those whose end was reported through OnPlayEnd.
    /// </summary>
    void UpdatePlaySfx()
    {
        for (int i = 0; i != _mAllPlaying.Count; ++i)
        {
            _mAllPlaying[i].Update(Time.deltaTime);
        }

        for (int i = 0; i != _mAllToStop.Count; ++i)
        {
            _mAllPlaying.Remove(_mAllToStop[i]);
        }

        _mAllToStop.Clear();
    }

    public SfxInstance GetCurrBGM() { return _mCurrBGM; }

    public bool IsBGM(AudioSource audio)
    {
        return _mCurrBGM != null && _mCurrBGM.GetSource() == audio;
    }

    /// <summary>
    /// Stops each playing instance except those that share the current BGM's clip name.
    /// </summary>
    public void StopAllAudioEffect()
    {
        for (int i = 0; i < _mAllPlaying.Count; i++)
        {
            if (_mCurrBGM == null || _mAllPlaying[i].GetClipName() != _mCurrBGM.GetClipName())
                _mAllPlaying[i].Stop();
        }
    }


    public void PlayAudio(string filePath)
    {
        StartCoroutine(GetAudio(filePath));
    }
    /// <summary>
    /// Loads a local file as an audio clip. The clip is queued if earlier chat clips are waiting or
    /// if Chat or higher-priority dialogue is playing; otherwise it plays at once, so arrival order
    /// is kept.
    /// </summary>
    IEnumerator GetAudio(string filePath)
    {
        WWW www = new WWW("file://" + filePath);
        yield return www;
        if (www.error == null)
        {
            AudioClip clip = www.GetAudioClip(true);
            if (clip)
            {
                if (mChatAudioQueue.Count > 0 || mCurDialogType >= eDialogAduioType.Chat)
                {
                    mChatAudioQueue.Enqueue(clip);
                }
                else
                {
                    PlayDialogAudio(clip, eDialogAduioType.Chat);
                }
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Number of outstanding CutDownAudioAndMusic cuts.
    /// </summary>
    public int RefCount { get { return mRefCount; } }
    /// <summary>
    /// Passes a volume of 0, so this mutes effects and music unless a cut is already active, in
    /// which case it only raises the count.
    /// </summary>
    public void TurnOffAudioAndMusic(bool cut = true)
    {
        CutDownAudioAndMusic(cut, eDialogAduioType.None, 0f);
    }
    /// <summary>
    /// 静音操作
    /// </summary>
    /// <param name="cut">静音开启或者关闭</param>
    /// <param name="audioType">播放的类型</param>
    /// <param name="cusVolum">如果优先级不能播放新的声音,修改当前的声音的大小</param>
    public void CutDownAudioAndMusic(bool cut = true, eDialogAduioType aduioType = eDialogAduioType.None, float cusVolum = 0.2f)
    {

        // Reference-counted ducking: the first cut saves the current volumes and lowers both to at
        // most cusVolum, and the cut that brings the count back to zero restores them. E.g.
        // volumes of 0.8 with a dialogue cut at 0.2 become 0.2, and a nested TurnOffAudioAndMusic
        // only raises the count to 2 without muting.
        if (cut)
        {
            Debug.Log("Cuttrue mRefCount:" + mRefCount);

            if (mRefCount++ == 0)
            {
                mAudioVolume = AudioVolume;
                mMusicVolume = MusicVolume;
                AudioVolume = Mathf.Min(cusVolum, mAudioVolume);
                MusicVolume = Mathf.Min(cusVolum, mMusicVolume);
            }
        }
        else
        {
            Debug.Log("CutFalse mRefCount:" + mRefCount);
            if (--mRefCount == 0)
            {
                AudioVolume = mAudioVolume;
                MusicVolume = mMusicVolume;
            }

            // An unmatched release at count 0 goes to -1 without restoring anything and is reset
            // to 0 here.
            if (mRefCount < 0)
            {
                mRefCount = 0;
            }
        }
    }

    /// <summary>
    /// 播放对话类的声音
    /// </summary>
    /// <param name="audioType">对话声音类型,不同的类型之间有权限</param>
    public void PlayDialogAudio(string abName, string clipName, eDialogAduioType audioType)
    {
        // Priority is checked before any instance is created, so a refused request does not load
        // the clip.
        if (CanPlayDialog(audioType))
        {
            SfxDesc des = new SfxDesc();
            des.maxPlayCnt = 1;
            des.playEventIfNotLoad = true;
            des.spatialBlend = 0.0f;
            des.volume = 1.0f;

            SfxInstance sfxInstance = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().CreateSfxInst(abName, clipName, des, eAssetLoadQueue.Front);
            SetDialogAudioState(sfxInstance, audioType);
        }
    }

    public void PlayDialogAudio(AudioClip clip, eDialogAduioType audioType)
    {
        if (CanPlayDialog(audioType))
        {
            // Runtime clips use one dedicated source, created on first use and not taken from the
            // pools.
            if (!mChatAudioSource)
            {
                GameObject obj = new GameObject("AudioSrc", typeof(AudioSource));
                mChatAudioSource = obj.GetComponent<AudioSource>();
                obj.transform.parent = transform;
            }

            SfxDesc des = new SfxDesc();
            des.maxPlayCnt = 1;
            des.playEventIfNotLoad = true;
            des.spatialBlend = 0.0f;
            des.volume = 1.0f;

            SfxInstance sfxInstance = new SfxInstance(clip, des, mChatAudioSource);
            // Play bookkeeping for these clips uses an IMAudio-prefixed key in place of a bundle
            // name.
            string _cachekey = string.Format("IMAudio{0}", clip.name);
            SfxPlayDesc currPlayDesc = null;
            if (!_mSfxPlayDescs.TryGetValue(_cachekey, out currPlayDesc))
            {
                _mSfxPlayDescs[_cachekey] = new SfxPlayDesc();
            }
            else
            {
                currPlayDesc.refCnt++;
            }
            SetDialogAudioState(sfxInstance, audioType);
        }
    }
    /// <summary>
    /// Allowed when the requested type is at or above the current one in enum order; e.g. a Chat
    /// clip is refused while Task audio plays, but NewbieGuide can interrupt Task.
    /// </summary>
    bool CanPlayDialog(eDialogAduioType audioType)
    {
        return mCurDialogType <= audioType;
    }
    void SetDialogAudioState(SfxInstance ins, eDialogAduioType audioType)
    {
        if (CanPlayDialog(audioType))
        {
            // The interrupted dialogue's cut is released before the new dialogue adds its own,
            // keeping one cut per active dialogue.
            if (mDialogAudio != null)
            {
                mDialogAudio.Stop();
                CutDownAudioAndMusic(false, mCurDialogType);
            }
            mDialogAudio = ins;
            mCurDialogType = audioType;
            // Chat clips are kept after playing; other dialogue types are disposed when done.
            if (audioType == eDialogAduioType.Chat)
                mDialogAudio.Play(false, "IMAudio");
            else
                mDialogAudio.Play(true, "IMAudio");
            // Uses the default cusVolum, lowering effects and music to at most 0.2 while the
            // dialogue plays.
            CutDownAudioAndMusic(true, mCurDialogType);
        }
    }

    void CheckAudio()
    {
        // When the dialogue has finished, its cut is released, a runtime-loaded IMAudio clip is
        // destroyed, the priority slot is freed and the next queued chat clip starts.
        if (mDialogAudio != null && !mDialogAudio.IsValid())
        {
            CutDownAudioAndMusic(false, mCurDialogType);
            if (mDialogAudio.GetAbName().Equals("IMAudio"))
            {
                GameObject.Destroy(mDialogAudio.GetClip());
            }
            mDialogAudio = null;
            mCurDialogType = eDialogAduioType.None;
            if (mChatAudioQueue.Count > 0)
                PlayDialogAudio(mChatAudioQueue.Dequeue(), eDialogAduioType.Chat);
        }
    }

    #region Interface

    /// <summary>
    /// One instance per component, created on its first play and dropped on stop.
    /// </summary>
    Dictionary<PlaySFXClipComponent, SfxInstance> mSfxComponent = new Dictionary<PlaySFXClipComponent, SfxInstance>();
    /// <summary>
    /// Priority of the dialogue now playing; None when idle.
    /// </summary>
    eDialogAduioType mCurDialogType;
    AudioSource mChatAudioSource;
    Queue<AudioClip> mChatAudioQueue = new Queue<AudioClip>();
    SfxInstance mDialogAudio;
    /// <summary>
    /// Volumes saved by the first cut and restored when the cut count returns to zero; kept apart
    /// from the live _m values.
    /// </summary>
    float mAudioVolume;
    float mMusicVolume;
    int mRefCount;
    /// <summary>
    /// On play, reuses or creates the component's instance and plays it attached to bind, or at the
    /// origin when there is no bind. On stop, stops the instance and removes the mapping, so the
    /// next play creates a fresh instance.
    /// </summary>
    void OnPlaySFXClipComponent(PlaySFXClipComponent component, bool play)
    {
        SfxInstance inst = null;
        mSfxComponent.TryGetValue(component, out inst);

        if (play)
        {
            if (null == inst)
            {
                inst = CreateSfxInst(component.abName, component.clipName, component.desc);
                mSfxComponent[component] = inst;
            }

            if (component.bind != null)
            {
                if (null != inst)
                    inst.PlayOn(component.bind, true);
            }
            else
            {
                if (null != inst)
                {
                    inst.PlayAt(Vector2.zero, Quaternion.identity, component.autoDispose);
                }
            }
        }
        else
        {
            if (null != inst)
            {
                inst.Stop();
                mSfxComponent.Remove(component);
            }
        }
    }
    #endregion

    /// <summary>
    /// Discards pending chat clips and stops the current dialogue.
    /// </summary>
    void OnNetDisconnect()
    {
        mChatAudioQueue.Clear();
        if (mDialogAudio != null)
            mDialogAudio.Stop();
    }
}
