/*
 * Tracks the dungeon air walls that are open, keyed by trap name, plus a pool of hidden wall
 * effect objects. LoadAreaCollision turns a point string into positions and builds a
 * DngAreaCollision from them. CloseAreaCollision recycles and destroys one wall. GetParticle and
 * RecycleParticle hand effect objects out of the pool and take them back. All open walls and
 * pooled objects are destroyed when a level load begins and when the manager is released.
 */
using System;
using System.Collections.Generic;
using Engine;
using UnityEngine;
using System.Collections;

public class DngAreaCollisionMgr : Singleton<DngAreaCollisionMgr>
{
    /// <summary>
    /// 气墙特效模板，首次需要时加载
    /// 若对象池是空的，由它复制一个
    /// </summary>
    GameObject m_ParticleTemp;

    //开的气墙
    Dictionary<string, DngAreaCollision> m_AreaCollision = new Dictionary<string, DngAreaCollision>();
    //气墙对象池
    Stack<GameObject> m_AreaCollisionParticle = new Stack<GameObject>();

    public DngAreaCollisionMgr() : base()
    {
        GameMessage<MSG_LevelLoad>.msgHandlers += OnSceneLoad;
    }

    public override void Release()
    {
        ClearDngAreaCollision();
        base.Release();
    }

    private void OnSceneLoad(MSG_LevelLoad load)
    {
        // Only the Begin phase clears, so the old scene's walls are gone before the new scene is
        // set up.
        if (load.operaType == MSG_LevelLoad.OperaType.Begin)
        {
            ClearDngAreaCollision();
        }
    }

    /// <summary>
    /// 开启一道气墙
    /// </summary>
    public void LoadAreaCollision(string trapName,string posStr)
    { 
        // A name already present just reactivates the existing wall and ignores posStr, so a
        // wall's points are fixed by its first call.
        if(m_AreaCollision.ContainsKey(trapName))
        {
            if(m_AreaCollision[trapName] != null)
            {
                m_AreaCollision[trapName].gameObject.SetActive(true);
            }
            return;
        }

        // Example: "<10,20><30,40>" becomes "10,20>30,40>" and splits into "10,20", "30,40" and a
        // trailing empty entry, which the loop skips.
        string[] posStrs = posStr.Replace("<", string.Empty).Split('>');
        if (posStrs.Length > 0)
        {
            List<Vector3> vectorList = new List<Vector3>();
            foreach (var pos in posStrs)
            {
                if (string.IsNullOrEmpty(pos))
                {
                    continue;
                }
                string[] tmpPos = pos.Split(',');
                Vector3 position = GetPositionFromString(tmpPos);
                vectorList.Add(position);
            }

            DngAreaCollision.AreaCollisionData data = new DngAreaCollision.AreaCollisionData(trapName, vectorList.ToArray());
            DngAreaCollision collision = GameObjectUtil.CreateGameobjectWithT<DngAreaCollision>();
            collision.Init(data);
            m_AreaCollision[trapName] = collision;
        }      
    }

    /// <summary>
    /// 关闭气墙
    /// </summary>
    public void CloseAreaCollision(string trapName)
    {
        if (m_AreaCollision.ContainsKey(trapName))
        {
            DngAreaCollision collision = m_AreaCollision[trapName];
            if(collision != null)
            {
                // Recycle runs while the wall's game object still exists. The object is then
                // destroyed and the name freed for a later LoadAreaCollision.
                collision.Recycle();
                UnityEngine.Object.Destroy(collision.gameObject);
            }           
            m_AreaCollision.Remove(trapName);
        }
    }

    /// <summary>
    /// 获取气墙
    /// </summary>
    public GameObject GetParticle()
    {
        GameObject particle = null;
        if (m_AreaCollisionParticle.Count > 0)
        {
            particle = m_AreaCollisionParticle.Pop();
        }
        else
        {
            // The template is loaded from Resources once, the first time the pool is empty, and
            // reused for later copies.
            if(m_ParticleTemp == null)
            {
                m_ParticleTemp = Resources.Load<GameObject>("Effect/kongqiqiang");
            }
            particle = GameObject.Instantiate(m_ParticleTemp);
        }

        return particle;
    }

    /// <summary>
    /// 回收气墙
    /// </summary>
    public void RecycleParticle(GameObject go)
    {
        if (go != null)
        {
            m_AreaCollisionParticle.Push(go);
            // Detaching keeps the pooled object from being destroyed along with its former parent,
            // and hiding it keeps it unseen until GetParticle returns it.
            go.transform.parent = null;
            go.SetActive(false);
        }

    }

    private void ClearDngAreaCollision()
    {
        foreach (DngAreaCollision collision in m_AreaCollision.Values)
        {
            if (collision != null)
            {
                GameObject.Destroy(collision.gameObject);
            }
        }
        m_AreaCollision.Clear();

        foreach (GameObject go in m_AreaCollisionParticle)
        {
            if (go != null)
            {
                GameObject.Destroy(go);
            }
        }
        m_AreaCollisionParticle.Clear();
    }

    private static Vector3 GetPositionFromString(string[] posStr)
    {
        // Only the first two fields are read, as integers; a missing or non-numeric field throws.
        // The pair becomes a Unity position on the current map.
        int x = int.Parse(posStr[0]);
        int y = int.Parse(posStr[1]);
        return GameUtils.ServerToUnityPosition(LevelManager.currentMapId, x, y);
    }
}
