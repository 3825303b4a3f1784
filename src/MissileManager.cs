/*
 * Keeps a lazily created single instance that turns MissileBaseInfo records into pooled missile
 * GameObjects. Add gives a record an id, parks it in a pending table and calls the loader. The
 * loader looks up the template, spawns the pooled prefab, sets up its Missile component and
 * effects, then moves the record from the pending table to the live table keyed by id. Remove
 * hands the object back to the pool. Templates are read from MissileSetting once and cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissileManager
{
    /// <summary>
    /// Prefab from Resources that every missile is spawned from. Init loads it and builds its pool.
    /// </summary>
    GameObject missileRes;
    private static MissileManager _instance;
    private Dictionary<uint, GameObject> dicMissileRes = new Dictionary<uint, GameObject>();
    private uint IDCreater;

    /// <summary>
    /// Creates the instance on first use. After Destory drops it, the next Get builds a new one,
    /// which reloads the prefab, builds the pool again and restarts ids at 100.
    /// </summary>
    public static MissileManager Get()
    {
        if (_instance == null)
            Create();

        return _instance;
    }
    public static void Create()
    {
        if (_instance == null)
            _instance = new MissileManager();
    }
    public static void Destory()
    {
        if (_instance != null)
            _instance = null;
    }

    private Dictionary<int, MissileTemplate> dicTemplate = new Dictionary<int, MissileTemplate>();
    private Dictionary<uint, MissileBaseInfo> dicMissileBaseInfo = new Dictionary<uint, MissileBaseInfo>();

    public MissileManager()
    {
        Init();
    }

    public void Init()
    {
        // Ids start at 100. In Add, a MissileID of 0 means a new id is needed, and 0 is also the
        // value Add returns on failure.
        IDCreater = 100;
        missileRes = Resources.Load<GameObject>("MissileRes");
        ObjectPools.CreatePoolTools(missileRes, -1, 120, ObjectPools.PoolType.Effect, null, null, null);
    }

    uint GenID()
    {
        uint ret = IDCreater;
        IDCreater++;
        return ret;
    }

    public uint Add(MissileBaseInfo baseInfo)
    {
        // A nonzero MissileID given by the caller is kept, and it overwrites any pending entry
        // with that id.
        if (baseInfo.MissileID == 0)
        {
            baseInfo.MissileID = GenID();
        }
        dicMissileBaseInfo[baseInfo.MissileID] = baseInfo;
        // Returns 0 when the template cannot be found.
        if (!LoadMissileRes(baseInfo.MissileID))
        {
            return 0;
        }
        return baseInfo.MissileID;
    }

    public void Remove(uint missileID)
    {
        // Unknown or already removed ids are ignored. A known object leaves the live table at once
        // and goes back to the pool after a 2 second delay.
        if (!dicMissileRes.ContainsKey(missileID))
            return;
        GameObject go = dicMissileRes[missileID];
        ObjectPools.DeSpwanObject(go, ObjectPools.PoolType.Effect, 2.0f);
        dicMissileRes.Remove(missileID);
    }

    private bool LoadMissileRes(uint missileId)
    {
        MissileBaseInfo baseInfo = dicMissileBaseInfo[missileId];
        MissileTemplate data = MissileManager.Get().GetMissileTemplate(baseInfo.TemplateId);
        if (data == null)
        {
            Debug.LogErrorFormat("templateData == null， missileId = {0}", missileId);
            return false;
        }
        return DirectLoadRes(missileId, data.arrMissileRes.holdEffectAssetBundleName, data.arrMissileRes.szHoldEffectName, data.arrMissileRes.flyEffectAssetBundleName, data.arrMissileRes.szFlyEffectName);
    }

    private bool DirectLoadRes(uint nMissileId, string holdResAssetBundleName, string holdResName, string flyResAssetBundleName, string flyResName)
    {

        if (!dicMissileBaseInfo.ContainsKey(nMissileId))
        {
            return false;
        }
        MissileBaseInfo baseInfo = dicMissileBaseInfo[nMissileId];

		// Reuses pooled objects. An existing Missile component is reset so that timers and state
		// from its last life are gone; otherwise a new component is added.
		Transform go = ObjectPools.SpwanObject(missileRes, ObjectPools.PoolType.Effect, Vector3.zero, Quaternion.identity);
        Missile missile = go.gameObject.GetComponent<Missile>();
        if (missile == null)
        {
            missile = go.gameObject.AddComponent<Missile>();
        }
        else
        {
            missile.ResetData();
        }
        // Load must come before CopyFromBaseInfo, which reads the base info and life time that
        // Load has set.
        missile.Load(baseInfo);
        missile.CopyFromBaseInfo(baseInfo);
		// Ground-plane position at height 0; PutOnTerrain lifts it later.
		go.transform.position = new Vector3(baseInfo.MpsX, 0, baseInfo.MpsY);
        dicMissileRes[nMissileId] = go.gameObject;
        // From here on, the record lives only inside the Missile.
        dicMissileBaseInfo.Remove(nMissileId);
        uint launcherID = baseInfo.LauncherID;
        VisualEffectGroup group = VisualEffectGroup.Other;
        // Effects of the local player's own missiles go to the Player group, and all others to
        // Other.
        if (Player.me != null && Player.me.GetNpc() != null && launcherID == Player.me.GetNpc().id)
        {
            group = VisualEffectGroup.Player;
        }
        if (!string.IsNullOrEmpty(flyResName))
        {
            // The fly effect loops and follows the missile's activity and rotation.
            // OnFlyEffectLoaded wires up its client components once it has loaded.
            VisualEffect vfxFly = ResourceManager<GameObject, VisualEffectManager>.GetInstance().CreateVisualEffect(flyResAssetBundleName, flyResName, group, missile.OnFlyEffectLoaded);
            if (vfxFly != null)
            {
                VfxDesc vfxDescFly = new VfxDesc();
                vfxDescFly.bindActive = true;
                vfxDescFly.bindRotate = true;
                vfxDescFly.loop = true;
                vfxFly.SetDesc(vfxDescFly);
                missile.vfxFly = vfxFly;
            }
        } 

        if (!string.IsNullOrEmpty(holdResName)) 
        {
            VisualEffect vfxHold = ResourceManager<GameObject, VisualEffectManager>.GetInstance().CreateVisualEffect(holdResAssetBundleName, holdResName, group, null);
            if (vfxHold != null)
            {
                VfxDesc vfxDescHold = new VfxDesc();
                vfxDescHold.bindActive = true;
                vfxDescHold.bindRotate = true;
                vfxDescHold.loop = true;
                vfxHold.SetDesc(vfxDescHold);
                missile.vfxHold = vfxHold;
                // Only a missile that has a hold effect is put into the wait state here.
                missile.DoWait();
            }
        }
        return true;
    }

    public Missile GetMissile(uint missileID)
    {
        if (!dicMissileRes.ContainsKey(missileID))
            return null;
        // Unity's null check also treats a destroyed object as null, so a destroyed object gives
        // null here.
        if (dicMissileRes[missileID] != null)
        {
            return dicMissileRes[missileID].GetComponent<Missile>();
        }
        return null;
    }

    public MissileTemplate GetMissileTemplate(int nTemplateId)
    {
        // Templates load once from MissileSetting and are then cached. Ids missing from the table
        // return null and are not cached, so they are looked up again on every call.
        if (dicTemplate.ContainsKey(nTemplateId))
        {
            return dicTemplate[nTemplateId];
        }
        if (MissileSetting.IsContainTemplateId(nTemplateId))
        {
            MissileTemplate data = MissileSetting.LoadMissileTemplateData(nTemplateId);
            dicTemplate[nTemplateId] = data;
            return data;
        }
        return null;
    }
}
