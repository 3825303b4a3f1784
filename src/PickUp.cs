/*
 * Holds two commands for item drops. DropAt loads the item prefab through the resource manager; in
 * the load callback it instantiates the prefab, stores it on the PickupManager record for its
 * server id, and starts the DropItem arc. PickUp makes a dropped item fly into the collecting
 * actor once it has landed, polling in UpdateImpl while the item is still loading or falling, and
 * can remove the drop record when the command ends.
 */
using System;
using System.IO;
using ManyMgrs;
using UnityEngine;
using Object = UnityEngine.Object;

public static class PickUpCmds
{
    public class DropAt : CmdBase
    {
        public DropAt(string itemName, uint itemNameColor, string fullPath,
            int serverId, GameObject fromActor, Vector3 dropPos, int nBelongPlayer = 0)
        {
            // The resource name is the path's file name without extension, while the full path
            // serves as the bundle key.
            _resName = Path.GetFileNameWithoutExtension(fullPath);
            _abName = fullPath;
            _serverId = serverId;
            _fromActor = fromActor;
            _pos = dropPos;

            _itemName = itemName;
            _itemColor = itemNameColor;

            // Completion is signalled only from the load callback through SetDone, so no
            // per-update work is requested.
            SetNeedUpdate(false);

            _nBelongPlayer = nBelongPlayer;

            SetState(State.Wait);
        }
        private GameObject _fromActor;
        private Vector3 _pos;
        private string _abName;
        private string _resName;
        private int _serverId;
        private string _itemName;
        private uint _itemColor;
        private int _nBelongPlayer;

        public Vector3 GetPos()
        {
            return _pos;
        }

        protected override void BeginImpl()
        {
            // The command passes itself as the callback parameter so the static callback can reach
            // its fields.
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Load(_abName, _resName, OnResLoaded, this);

            base.BeginImpl();
        }

        private static void OnResLoaded(Object rObj, string abName, string resName, object param)
        {
            GameObject drop = Object.Instantiate(rObj) as GameObject;

            DropAt dropAt = param as DropAt;

            // The command is marked done even when the drop record was removed meanwhile; the
            // instantiated object is then destroyed.
            dropAt.SetDone();

            // The record is looked up by server id when the load finishes, and it may be missing
            // by then.
            PickupManager.DropDesc desc = PickupManager.GetInstance().GetDropDesc(dropAt._serverId);
            if (desc == null)
            {
                if (drop != null)
                {
                    Object.Destroy(drop);
                }
                return;
            }
            desc.loadedObj = drop;

            if (drop != null)
            {
                drop.transform.parent = PickupManager.GetInstance().transform;

                DropItem item = drop.GetComponent<DropItem>();
                desc.dropItem = item;
                if (item != null)
                {
                    // The colour is formatted as lowercase hex without leading zeros, and
                    // DropItem.Init then drops its first two characters.
                    item.Init(dropAt._itemName, string.Format("{0:x}", dropAt._itemColor), abName, resName, dropAt._serverId, dropAt._nBelongPlayer);

                    if (dropAt._fromActor != null)
                    {
                        item.transform.position = dropAt._fromActor.transform.position;
                    }
                    else
                    {
                        item.transform.position = dropAt._pos;
                    }

                    // The arc starts half a unit above the source actor, or above the drop point
                    // when there is no actor, and ends at the drop point.
                    item.DropAtPos(item.transform.position + Vector3.up * 0.5f, dropAt._pos);
                }
            }
            else
            {
                Debug.LogError("DropItem is Null!");
            }
        }
    }

    public class PickUp : CmdBase
    {
        public PickUp(GameObject oActor, int serverId, PickupManager.DropDesc loaded, bool remove)
        {
            SetState(State.Wait);
            _serverId = serverId;
            _actor = oActor;
            _loadedObject = loaded;
            _remove = remove;
        }

        protected override void BeginImpl()
        {
            // With no record passed in, neither flag is touched and nothing flies here.
            if (_loadedObject != null)
            {
                DropItem item = _loadedObject.dropItem;
                if (item != null)
                {
                    // An item already on the ground flies at once and the command finishes;
                    // otherwise the command asks for updates and waits.
                    if (item.isOnGround)
                    {
                        item.FlyToActor(_actor);
                        SetDone();
                    }
                    else
                    {
                        SetNeedUpdate(true);
                    }
                }
                else
                {
                    SetNeedUpdate(true);
                }
            }

            base.BeginImpl();
        }

        protected override void UpdateImpl()
        {
            base.UpdateImpl();
            // The record is fetched fresh on each update because it may be created or removed
            // after this command was made.
            _loadedObject = PickupManager.GetInstance().GetDropDesc(_serverId);
            if (_loadedObject != null)
            {
                if (_loadedObject.loadedObj != null)
                {
                    DropItem item = _loadedObject.dropItem;

                    // Flight also starts before landing once ObjManager no longer returns an
                    // object for the server id.
                    if (item != null && (item.isOnGround || ObjManager.Instance.GetObj(_serverId) == null))
                    {
                        item.FlyToActor(_actor);
                        SetDone();
                    }
                }
            }
            else
            {
                // A missing record ends the command with nothing to fly.
                SetDone();
            }
        }

        protected override void EndImpl()
        {
            base.EndImpl();

            // When _remove is set, ending the command deletes the drop record from PickupManager.
            if (_remove)
            {
                PickupManager.GetInstance().RemoveDropItem(_serverId);
            }
        }

        private PickupManager.DropDesc _loadedObject;
        private GameObject _actor;
        private int _serverId;
        private bool _remove = true;
    }
}
