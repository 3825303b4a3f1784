/*
 * Keeps a registry of dropped items keyed by server id. A drop, whether from MSG_ObjDrop, the
 * debug buttons or a direct call, snaps its position to the ground, registers a DropDesc and
 * queues a PickUpCmds.DropAt in a CmdBuffer. Pickups queue PickUpCmds.PickUp for ids already
 * registered, and RemoveDropItem and GetDropDesc let the commands read and shrink the registry.
 * The buffer is pumped in Update, so spawning and removal happen later, and Awake must run before
 * any Drop because it creates the dictionary and the buffer. AddItem events of the PickUp kind
 * also spawn a flying UI effect at the player.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ManyMgrs;

public class PickupManager : MonoBehaviour
{
    /// <summary>
    /// 缓存掉落物品的数据，等待捡起
    /// </summary>
    public class DropDesc
    {
        /// <summary>
        /// The server-assigned key that matches the entry's key in _mDropItems.
        /// </summary>
        public int serverSideId;
        public GameObject loadedObj;
        public DropItem dropItem;
        public DropDesc(int serverId)
        {
            serverSideId = serverId;
            // The constructor leaves loadedObj and dropItem unset.
            loadedObj = null;
        }
    }

    #region editorVars;
    /// <summary>
    /// Debug drops increment this id and debug picks decrement it, so the buttons pick the most
    /// recent drop first.
    /// </summary>
    public int testServerId = 0;
    public GameObject testActor = null;
    public Vector3 testDropDir;
    public bool debug = false;
    #endregion

    #region logicVars;

    /// <summary>
    /// 掉落物品集合
    /// </summary>
    private Dictionary<int, DropDesc> _mDropItems = null;

    /// <summary>
    /// 命令缓冲区，异步接受命令
    /// </summary>
    private CmdBuffer _mBuffer = null;

    /// <summary>
    /// 单例的方式获取实例
    /// </summary>
    private static PickupManager _instance;
    #endregion

    void OnGUI()
    {
        if (debug)
        {
            if (GUI.Button(new Rect(400, 10, 100, 50), "drop"))
            {
                Transform trans = null;
                if (null != testActor)
                    trans = testActor.transform;
                else
                    trans = PlayerView.GetLocal().GetActor().transform;

                // The sphere sample with y zeroed has horizontal length at most 1, so after
                // scaling the offset lies within 10 units of the actor.
                Vector3 offset = UnityEngine.Random.insideUnitSphere;
                offset.y = 0;
                offset *= UnityEngine.Random.Range(1f, 10f);
                Drop("Dropabcdefg", uint.MaxValue, testDropPath, testServerId++, trans.gameObject, trans.position + offset,0);
            }

            if (GUI.Button(new Rect(400, 80, 100, 50), "Pick"))
            {
                Transform trans = null;
                if (null != testActor)
                    trans = testActor.transform;
                else
                    trans = PlayerView.GetLocal().GetActor().transform;

                // The guard keeps the decrement from going below 0.
                if (testServerId > 0)
                    PickAndRemove(--testServerId, trans.gameObject, true);
            }
        }
    }

    /// <summary>
    /// 静态单例,获取实例
    /// </summary>
    public static PickupManager GetInstance()
    {
        // Returns the instance that ran Awake last, or null before any has.
        return _instance;
    }

    /// <summary>
    /// 物品掉出
    /// </summary>
    /// <param name="serverId">服务器产生的掉落物品Id</param>
    /// <param name="fullResPath">掉落物全路径</param>
    /// <param name="pos">掉落位置</param>
    public void Drop(string itemName, uint itemNameColor, string fullResPath, int serverId, GameObject oActor, Vector3 pos, int nBelongPlayer = 0)
    {
        RaycastHit hitInfo;

        // The ray starts 1000 above and reaches 5 below pos; a hit lifts the drop 0.1 above the
        // ground, and a miss keeps pos unchanged.
        if (Physics.Raycast(pos + Vector3.up * 1000, -Vector3.up, out hitInfo, 1005, LayerMasks.Scene))
            pos = hitInfo.point + Vector3.up * 0.1f;

        // A duplicate id is logged and ignored, and the first registration stays.
        if (_mDropItems.ContainsKey(serverId))
        {
            Debug.LogError("Already has item id dropped " + serverId);
            return;
        }

        //记录产生的Droped表
        _mDropItems.Add(serverId, new DropDesc(serverId));

        //发送指令
        _mBuffer.AddCmd(new PickUpCmds.DropAt(itemName, itemNameColor, fullResPath, serverId, oActor, pos, nBelongPlayer));
    }

    /// <summary>
    /// 准备捡起物品，如果在距离范围内，直接捡起
    /// </summary>
    public void PickAndRemove(int serverId, GameObject oActor, bool remove = true)
    {
        DropDesc dropDesc;

        // Unknown ids are ignored; the entry is not removed here but through RemoveDropItem.
        if (_mDropItems.TryGetValue(serverId, out dropDesc))
            _mBuffer.AddCmd(new PickUpCmds.PickUp(oActor, serverId, dropDesc, remove));
    }

    public void ClearAll()
    {
        foreach (KeyValuePair<int, DropDesc> pair in _mDropItems)
        {
            // PickAndRemove only queues a command here and does not touch the dictionary itself.
            PickAndRemove(pair.Key, null, true);
        }
    }

    void OnSceneWasLoaded()
    {
        ClearAll();
    }

    public string testDropPath = "drop/items/yinbi_s";

    #region systemMethods

    /// <summary>
    /// 初始化单例
    /// </summary>
    void Awake()
    {
        // A later Awake replaces the static instance.
        _instance = this;
        _mBuffer = new CmdBuffer();
        _mDropItems = new Dictionary<int, DropDesc>();
        this.gameObject.AddComponent<UIPanel>();
        // Update re-applies this layer if anything changes it.
        this.gameObject.layer = Layers.Pickup;

        // All three subscriptions are removed again in OnDestroy.
        Messenger.AddListener("Key_OnSceneLoaded", OnSceneWasLoaded);
        GameMessage<MSG_ObjDrop>.msgHandlers += OnDropMsg;

        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
    }

    void OnDestroy()
    {
        GameMessage<MSG_ObjDrop>.msgHandlers -= OnDropMsg;
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger.RemoveListener("Key_OnSceneLoaded", OnSceneWasLoaded);
    }

    void OnAddItem(uint itemId, byte way)
    {
        if ((PropDef.eAddItemWay)way == PropDef.eAddItemWay.PickUp)
        {
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Load(
                "ui/uidropfly", "UIFlyAttach", ItemLoaded, itemId, false);
        }
    }

    static void ItemLoaded(UnityEngine.Object rObj, string abName, string resName, object arg)
    {
        // The cast yields null when the loaded asset is not a GameObject, and the method then
        // returns early.
        GameObject rFlyEffectInstance = UnityEngine.Object.Instantiate(rObj) as GameObject;
        if (null == rFlyEffectInstance)
        {
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Release(abName, resName, rFlyEffectInstance, false);
            return;
        }

        FlyItem rItem = rFlyEffectInstance.GetComponent<FlyItem>();
        if (rItem != null)
        {
            // The argument is unboxed as uint, matching the itemId passed by OnAddItem.
            rItem.itemId = (uint)arg;
            rItem.UpdateItemAttr();
        }

        // Without a player actor the effect stays where it was instantiated.
        if (Player.me != null)
				if (Player.me.GetNpc() != null)
					if (Player.me.GetNpc().GetActor() != null)
			        rFlyEffectInstance.transform.position = Player.me.GetNpc().GetActor().transform.position;

        UIFlyToTarget rAttach = rFlyEffectInstance.GetComponent<UIFlyToTarget>();
        if (rAttach != null)
        {
            rAttach.Init();
        }
    }

    /// <summary>
    /// 处理指令
    /// </summary>
    void Update()
    {
        _mBuffer.Update();

        if (gameObject.layer != Layers.Pickup)
        {
            gameObject.layer = Layers.Pickup;
        }
    }

    /// <summary>
    /// 系统掉落物通信
    /// </summary>
    void OnDropMsg(MSG_ObjDrop msg)
    {
        if (msg.dropType == MSG_ObjDrop.DropType.addDrop)
        {
            ObjData tData;

            // An unknown definition or one without a DropFile produces no drop.
            if (!ObjManager.Instance.TryGetObjData(msg.itemDefId, out tData))
                return;

            if (string.IsNullOrEmpty(tData.DropFile))
                return;
            
            Drop(msg.displayName, msg.displayColor, tData.DropFile, msg.itemServerId, null, msg.dropPos, msg.nBelongPlayer);
        }
        else if (msg.dropType == MSG_ObjDrop.DropType.removeDrop)
        {
            // A removal may arrive without a picking actor, in which case null is passed on.
            if (msg.actorPickup != null)
                PickAndRemove(msg.itemServerId, msg.actorPickup.gameObject);
            else
                PickAndRemove(msg.itemServerId, null);
        }
    }
    #endregion

    internal void RemoveDropItem(int serverId)
    {
        // Removing an id that is not present is a no-op.
        _mDropItems.Remove(serverId);
    }

    internal DropDesc GetDropDesc(int id)
    {
        DropDesc dropDesc = null;

        if (!_mDropItems.TryGetValue(id, out dropDesc))
            return null;

        return dropDesc;
    }

    public GameObject GetItemListObj()
    {
        return this.gameObject;
    }

    public Dictionary<int, DropDesc> GetItemList()
    {
        return _mDropItems;
    }
}
