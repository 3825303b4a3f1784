/*
 * Holds serializable map data: a per-cell average height and layer, and an axis-aligned box whose
 * corners grow point by point and are written through custom ISerializable members.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class GridData
{
    public float avgHeight = 0.0f;
    public int layer = 0;
}

[Serializable]
public class AABB : ISerializable
{
    public Vector3 leftBot;
    public Vector3 rightTop;

    /// <summary>
    /// Writes the six corner components under fixed keys. The serialization constructor reads the
    /// same keys, so the two must change together.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {

        info.AddValue("lb_x", leftBot.x);
        info.AddValue("lb_y", leftBot.y);
        info.AddValue("lb_z", leftBot.z);
        info.AddValue("rt_x", rightTop.x);
        info.AddValue("rt_y", rightTop.y);
        info.AddValue("rt_z", rightTop.z);
    }

    public AABB()
    {
    }

    public AABB(SerializationInfo info, StreamingContext context)
    {
        leftBot = new Vector3((float)info.GetValue("lb_x", typeof(float)),
                              (float)info.GetValue("lb_y", typeof(float)),
                              (float)info.GetValue("lb_z", typeof(float)));
        rightTop = new Vector3((float)info.GetValue("rt_x", typeof(float)),
                               (float)info.GetValue("rt_y", typeof(float)),
                               (float)info.GetValue("rt_z", typeof(float)));
    }

    /// <summary>
    /// Expands the box on X and Z and flattens Y to zero. From zero corners, adding (3,5,-2) gives
    /// leftBot (0,0,-2) and rightTop (3,0,0).
    /// </summary>
    public void Add(Vector3 point)
    {
        leftBot = Vector3.Min(point, leftBot);
        rightTop = Vector3.Max(point, rightTop);

        leftBot.y = 0;
        rightTop.y = 0;
    }
}
