/*
 * Plain holder for one displayed model: its avatar mesh and node, the bundle and resource names
 * for the model and its effect, the coroutine loading that effect, the spawned effect objects, and
 * the rotation and camera used to turn the model.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LuaInterface;

public class ModelNode
{
    public AvatarMesh mesh;
    public GameObject modelNode;
    public string modelABName;
    public string modelResName;
    public string effectAbName;
    public string effectResName;
    public Coroutine loadEffectCoroutine;
    /// <summary>
    /// Created with the object, so it starts out empty rather than null.
    /// </summary>
    public List<GameObject> effect = new List<GameObject>();

    //模型转动相关
    public RotateObj modelPos;
    public Camera modelCamera;
}
