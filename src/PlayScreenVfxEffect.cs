/*
 * Plays screen effects, keeping one live clone per bundle name under the UI camera. PlayVfx loads
 * the effect through SimpleGeneralResMgr the first time and restarts the pooled clone after that,
 * while OnVfxCollectionLoaded builds the pool entry. Each entry holds an expiry time, and
 * FixedUpdate releases entries whose time has passed by destroying the clone and returning the
 * asset.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayScreenVfxEffect : MonoBehaviour
{
    private static PlayScreenVfxEffect m_self=null;
    /// <summary>
    /// Created on first access on a new GameObject under GameClient; Awake on that object clears
    /// the pool.
    /// </summary>
    public static PlayScreenVfxEffect Instance
    {
        get
        {
            if (m_self == null)
            {
                GameObject obj = new GameObject("PlayScreenVfxMgr");
                obj.transform.parent = GameClient.Instance.transform;
                if (obj)
                {
                    m_self = obj.AddComponent<PlayScreenVfxEffect>();
                }
            }
            return m_self;
        }
    }

    private Dictionary<string ,vfxInfo> vfxPool =new Dictionary<string, vfxInfo>();
    private List<string> removeAbList = new List<string>();

    void Awake()
    {
        vfxPool.Clear();
    }
    public void PlayVfx(string strAbName, string strResName, bool autoDispose = true)
    {
        if (!vfxPool.ContainsKey(strAbName))
        {
            ManyMgrs.SimpleGeneralResMgr.GetInstance().Load(strAbName, strResName, OnVfxCollectionLoaded, autoDispose);
        }
        else
        {
            GameObject morecobj = vfxPool[strAbName].cloneObj;
            // Toggling active off and on restarts the pooled clone.
            morecobj.SetActive(false);
            morecobj.SetActive(true);
            if (autoDispose) ResetTime(strAbName); else vfxPool[strAbName].time = float.MaxValue;
        }
    }
    private void ResetTime(string strAbName)
    {
        GameObject cobj = vfxPool[strAbName].cloneObj;
        if (cobj)
        {
            ParticleSystem particleSys = cobj.GetComponent<ParticleSystem>();
            if (particleSys != null)
            {
                // Expiry is one play of the particle system from now; for example, a duration of 2
                // and a start delay of 0.5 at time 100 give 102.5. Without a ParticleSystem on the
                // root, the time is left unchanged.
                float nTemp = particleSys.duration + particleSys.startDelay + Time.realtimeSinceStartup;
                vfxPool[strAbName].time = nTemp;
            }
        }
    }
    void OnVfxCollectionLoaded(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        GameObject clone = Instantiate(obj as GameObject);
        if (clone != null)
        {
            vfxInfo newvfx = new vfxInfo();
            newvfx.abAssets = obj;
            newvfx.strAbName = abName;
            newvfx.strResName = resName;
            newvfx.cloneObj = clone;

            // The clone sits under the UI camera at its origin with unit scale.
            clone.transform.parent = UIManager.Instance.uicamera.transform; 
            clone.transform.localScale = Vector3.one; 
            clone.transform.localPosition = Vector3.zero;


            if (!vfxPool.ContainsKey(abName))
            {
                vfxPool.Add(abName, newvfx);
            }
            else
            {
                vfxPool[abName] = newvfx;
            }
            // arg is the autoDispose flag that PlayVfx passed to Load, so it must be a bool.
            bool autoDispose = (bool)arg;
            if (autoDispose) ResetTime(abName); else vfxPool[abName].time = float.MaxValue;
            clone.name = "gifteffect";
        }
    }
    /// <summary>
    /// Removes the pool entry, destroys its clone and hands the asset back to SimpleGeneralResMgr.
    /// </summary>
    public void Release(string abName)
    {
        if (vfxPool.ContainsKey(abName))
        {
            var vfx = vfxPool[abName];
            vfxPool.Remove(abName);
            
            if (vfx != null)
            {
                DestroyImmediate(vfx.cloneObj);
            }
            ManyMgrs.SimpleGeneralResMgr.GetInstance().Release(vfx.strAbName, vfx.strResName, vfx.abAssets);
        }

        if (removeAbList.Contains(abName))
        {
            removeAbList.Remove(abName);
        }
    }
    void FixedUpdate()
    {
        if (vfxPool.Count > 0)
        {
            // Expired names are gathered first, because Release removes from vfxPool and the
            // dictionary cannot change while its keys are enumerated.
            var vfxDicEnu = vfxPool.Keys.GetEnumerator();
            while (vfxDicEnu.MoveNext())
            {
                if (vfxPool[vfxDicEnu.Current].time < Time.realtimeSinceStartup)
                {
                    removeAbList.Add(vfxDicEnu.Current);
                }
            }
        }
        if (removeAbList.Count > 0)
        {
            for (int ix = 0; ix < removeAbList.Count; ++ix)
            {
                Release(removeAbList[ix]);
            }
        }

        // With no effects pooled, anything left under the UI camera is destroyed.
        if (vfxPool.Count == 0)
        {
            Transform tt = UIManager.Instance.uicamera.transform;
            if (tt.childCount != 0)
            {
                NGUITools.DestroyChildren(tt);
                removeAbList.Clear();
            }
        }
    }

	/// <summary>
	/// Pool entry holding the source asset, the bundle and resource names for Release, the live
	/// clone, and the realtime after which FixedUpdate releases it; float.MaxValue never expires.
	/// </summary>
	public class vfxInfo
    {
        public string strAbName;
        public string strResName;
        public UnityEngine.Object abAssets;
        public GameObject cloneObj;
        public float time;
    }
}
