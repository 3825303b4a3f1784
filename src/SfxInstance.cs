/*
 * Drives one sound effect on a pooled AudioSource, from start to stop and release back to the
 * shared audio manager singleton. Play, PlayAt, PlayOn and FadeIn record how to play and ask the
 * manager for permission. The sound starts in OnPlayStart once a source exists, either from the
 * internal constructor or later through OnAssetLoaded. Update must be called every frame with the
 * elapsed time. It caps volume, runs fades, follows a bound object and ends playback. Stop
 * notifies the manager and, when auto-dispose was requested, disposes the instance.
 */
using UnityEngine;
using System;

public class SfxInstance : IDisposable
{
    string mAudioObjName = string.Empty;
    Vector3 _mPlayPosition;
    Quaternion _mPlayRotation;
    bool _mFadeIn = false;

    //audio info
    string _mAbName;
    string _mClipName;
    AudioClip _mClip;
    bool _mDisposed;
    SfxDesc _mDesc;

    //play info
    bool _mPlaying;
    float _mPlayTime;
    GameObject _mBindObj;
    AudioSource _mSource;
    bool _mAutoDispose;
    float _mFadeSpeed;
    bool _mIsValid;

    public SfxInstance(string abName, string clipName, SfxDesc desc)
    {
        _mAbName = abName;
        _mClipName = clipName;
        _mDesc = desc;
        _mAutoDispose = false;
        _mIsValid = true;
    }

    internal SfxInstance(AudioClip clip, SfxDesc desc, AudioSource audioSource)
    {
        _mClip = clip;
        _mDesc = desc;
        _mAutoDispose = false;
        _mIsValid = true;
        _mAbName = "IMAudio";
        _mClipName = clip.name;
        _mSource = audioSource;
        _mSource.clip = clip;
    }

    /// <summary>
    /// Checks run in order: disposed, not playing, clip not yet loaded, no source. With no clip,
    /// the instance stops unless the desc allows waiting for the load.
    /// </summary>
    internal void Update(float t)
    {
        if (_mDisposed)
        {
            return;
        }
        if (!IsPlaying())
        {
            return;
        }
        if (null == _mClip)
        {
            if (!_mDesc.playEventIfNotLoad)
            {
                Stop();
            }

            return;
        }

        if (null == _mSource)
        {
            return;
        }

        // Non-looping clips get one second of slack, so a 3 second clip stops once accumulated
        // play time passes 4 seconds.
        if (_mPlayTime > _mClip.length + 1 && !_mDesc.loop)
        {
            Stop();
        }

        // During a fade, volume changes by t times speed each frame: a speed of 0.5 at t = 0.1
        // adds 0.05. The result is capped by the manager's music volume and the desc volume. A
        // fade-out ends playback once volume reaches zero.
        if (Mathf.Abs(_mFadeSpeed) > 0 && null != _mSource)
        {
            float vol = _mSource.volume + t * _mFadeSpeed;
            _mSource.volume = Mathf.Min(ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().MusicVolume, vol);
            if (_mSource.volume > _mDesc.volume)
            {
                _mSource.volume = _mDesc.volume;
            }

            if (_mSource.volume <= Mathf.Epsilon && _mFadeSpeed < 0)
            {
                Stop();
            }
        }
        else
        {
            // Without a fade, the volume cap follows the source: BGM sources use music volume,
            // sources named "IMAudio" use dialog volume, and all others use effect volume. Each is
            // also capped by the desc volume.
            if (null != _mSource)
            {
                if ( ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().IsBGM(_mSource))
                {
                    _mSource.volume = Mathf.Min(ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().MusicVolume, _mDesc.volume);
                }
                else if(_mSource.name.Equals("IMAudio"))
                {
                    _mSource.volume = Mathf.Min(ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().DialogAudioVolume, _mDesc.volume);
                }
                else
                {
                    float musicVolume = Mathf.Min(ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().AudioVolume, _mDesc.volume);
                    _mSource.volume = Mathf.Min(_mDesc.volume, musicVolume);
                }
            }
        }

        // A bound object drags the source along each frame. With bindActive set, the sound stops
        // when that object goes inactive in the hierarchy.
        if (null != _mSource && null != _mBindObj)
        {
            _mSource.transform.position = _mBindObj.transform.position;

            if (_mDesc.bindRotation)
            {
                _mSource.transform.rotation = _mBindObj.transform.rotation;
            }

            if (!_mBindObj.activeInHierarchy && _mDesc.bindActive)
            {
                Stop();
            }
        }

        _mPlayTime += t;
    }

    public void SetDesc(SfxDesc desc)
    {
        if (_mPlaying)
        {
            Debug.LogError("Current audio is playing, can't set the desc");
            return;
        }

        _mDesc = desc;
    }

    public SfxDesc GetDesc()
    {
        return _mDesc;
    }

    /// <summary>
    /// Stop runs first and may re-enter Dispose through auto-dispose. It clears the playing flag
    /// before doing so, so the inner call finishes and this call returns at the disposed check.
    /// </summary>
    public void Dispose()
    {
       Stop();

        if (_mDisposed)
        {
            return;
        }

        _mDisposed = true;


        if (null != _mSource)
        {
            // Hands the source back to the manager, which owns pooled sources.
            ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().DesPawn(_mSource, true);

            _mSource = null;
        }
        
        if (null != _mClip)
        {
            _mClip = null;
        }

    }

    public bool IsPlaying()
    {
        return _mPlaying;
    }

    //设置当前播放状态
    public void SetPlayState(bool isPlay)
    {
        _mPlaying = isPlay;
    }

    /// <summary>
    /// Play is refused if the instance is disposed, already playing or vetoed by the manager. With
    /// no source yet, Play returns false but leaves the instance marked playing, so a later
    /// OnAssetLoaded still starts the sound.
    /// </summary>
    public bool Play(bool disposeWhenDone = false, string audioObjName = "AudioSrc")
    {
        if (_mDisposed || _mPlaying)
        {
            return false;
        }

        if (!ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().CanPlaySoundEffect(this))
        {
            return false;
        }

        _mPlaying = true;

        _mAutoDispose = disposeWhenDone;
        mAudioObjName = audioObjName;
        if ( null == _mSource)
        {
            return false;
        }
        OnPlayStart();

        return true;
    }

    /// <summary>
    /// The stored position and rotation apply only when no bind object is set, including one left
    /// over from an earlier PlayOn.
    /// </summary>
    public bool PlayAt(Vector3 pos, Quaternion quat, bool disposeWhenDone = false)
    {
        _mPlayPosition = pos;
        _mPlayRotation = quat;
        if (!Play(disposeWhenDone,"AudioSrc"))
        {
            return false;
        }

        return true;
    }

    public bool PlayOn(GameObject o, bool disposeWhenDone = false)
    {
        _mBindObj = o;

        if (!Play(disposeWhenDone, "AudioSrc"))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Volume is applied here only for sources not named "IMAudio". A pending fade-in then
    /// overrides it with 0.
    /// </summary>
    void OnPlayStart()
    {
        _mSource.loop = _mDesc.loop;
        _mSource.name = mAudioObjName;

        if (_mDesc.volume > Mathf.Epsilon)
        {
            float musicVolume = Mathf.Min( ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().AudioVolume, _mDesc.volume);

            if (!mAudioObjName.Equals("IMAudio"))
            {
                _mSource.volume = Mathf.Min(_mDesc.volume, musicVolume);
            }
        }

        if (_mFadeIn)
        {
            _mSource.volume = 0;
        }

        // A custom rolloff with the desc distances is used only for fully 3D sounds, where
        // spatialBlend is exactly 1.
        if (_mDesc.spatialBlend == 1f)
        {
            _mSource.rolloffMode = AudioRolloffMode.Custom;
            _mSource.maxDistance = _mDesc.maxDistance;
            _mSource.minDistance = _mDesc.minDistance;
        }

        if (null != _mBindObj)
        {
            _mSource.transform.position = _mBindObj.transform.position;

            if (_mDesc.bindRotation)
            {
                _mSource.transform.rotation = _mBindObj.transform.rotation;
            }
        }
        else
        {
            _mSource.transform.position = _mPlayPosition;
            _mSource.transform.rotation = _mPlayRotation;
        }

        // The source is activated and played only while the playing flag still holds.
        if (IsPlaying())
        {
             _mSource.gameObject.SetActive(true);
            _mSource.Play();
            ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().OnPlayStart(this);
        }

        _mSource.spatialBlend = _mDesc.spatialBlend;

        if (_mSource.spatialBlend <= Mathf.Epsilon)
        {
            _mSource.spatialize = false;
        }

        _mPlayTime = 0f;
    }

    /// <summary>
    /// FadeIn always names the source "BGM", so Update later caps it by music volume.
    /// </summary>
    public bool FadeIn(float fadeSpeed, bool disposeWhenDone = false)
    {
        _mFadeSpeed = fadeSpeed;
        _mFadeIn = true;

        if (!Play(disposeWhenDone, "BGM"))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// FadeOut only sets a negative speed. The actual stop happens in Update when volume reaches
    /// zero.
    /// </summary>
    public void FadeOut(float fadeSpeed)
    {
        _mFadeSpeed = -fadeSpeed;
        _mFadeIn = false;
    }

    /// <summary>
    /// Stop also marks the instance invalid, and nothing in this class sets it valid again.
    /// </summary>
    public void Stop()
    {
        if (!_mPlaying)
        {
            return;
        }

        _mPlaying = false;
        _mPlayTime = 0;

        _mIsValid = false;
        //source可能已被释放，先判断

        if (null != _mSource)
        {
            _mSource.Stop();
        }

        ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().OnPlayEnd(this);

        if (_mAutoDispose)
        {
            Dispose();
        } 
    }

    public string GetAbName()
    {
        return _mAbName;
    }

    public string GetClipName()
    {
        return _mClipName;
    }

    public AudioSource GetSource()
    {
        return _mSource;
    }

    public AudioClip GetClip()
    {
        return _mClip;
    }

    public bool IsValid()
    {
        return _mIsValid;
    }

    /// <summary>
    /// The clip is taken from the loaded source, so GetClip is null until this runs for instances
    /// built by the public constructor.
    /// </summary>
    public void OnAssetLoaded(AudioSource source)
    {
        _mSource = source;
        _mClip = source.clip;

        OnPlayStart();
    }
}
