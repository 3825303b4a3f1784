/*
 * Pools UIPropItem components cloned from mTemp and lends them to UIBase requesters, recording
 * each loan by instance ID under the requester's key. GetPropItem reuses a queued item or
 * instantiates one, then names, layers, positions and activates it. With update set, the item is
 * also added to a per-requester list that OnFixedUpdate walks when an outside caller invokes it.
 * Release returns a single item and ReleaseAll returns all of a requester's items. Both send items
 * back through Enqueue, which keeps at most mMaxCount idle items and destroys the rest. Awake
 * publishes the static Instance and broadcasts a readiness message.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIPropItemMgr : MonoBehaviour
{
    /// <summary>
    /// The layers an item can be put on.
    /// </summary>
    public static class UIKey
    {
        public const string NGUI = "NGUI";
    }

    static int mMaxCount = 60;
    public int mInitCountPerframe = 5;
    public UIPropItem mTemp;
    public int mInitCount = 0;

    Dictionary<int, UIPropItem> mAllItem = new Dictionary<int, UIPropItem>();

    Queue<UIPropItem> mPools = new Queue<UIPropItem>();

    Dictionary<int, List<int>> mUseItems = new Dictionary<int, List<int>>();

    /// <summary>
    /// Holds only items requested with update set, grouped by requester key.
    /// </summary>
    Dictionary<int, List<UIPropItem>> mFixedUpdateItems = new Dictionary<int, List<UIPropItem>>();

    private static UIPropItemMgr mInstance;

    void Awake()
    {
        mInstance = this;
        Messenger.Broadcast("Key_PropManagerPrepared");
    }

    IEnumerator Start()
    {
        for (int i = 0; i < mInitCount; )
        {
            // Yields once when i + 1 is a multiple of mInitCountPerframe, so creation is spread
            // across frames; with 5, the first frame makes 4 items.
            if (((i + 1) % mInitCountPerframe) == 0)
            {
                yield return null;
            }

            GameObject gb = GameObject.Instantiate(mTemp.gameObject);
            gb.transform.parent = transform;
            gb.SetActive(false);
            UIPropItem item = gb.GetComponent<UIPropItem>();
            // Indexed by the GameObject's instance ID, which is the same ID that GetPropItem and
            // Release use.
            mAllItem[gb.GetInstanceID()] = item;
            mPools.Enqueue(item);

            ++i;
        }  
    }

    /// <summary>
    /// Forwards OnFixedUpdate to every registered item of every requester. Nothing is called while
    /// no items have been registered with update.
    /// </summary>
    public void OnFixedUpdate()
    {
        if (mFixedUpdateItems.Count > 0)
        {
            var it = mFixedUpdateItems.GetEnumerator();
            while (it.MoveNext())
            {
                var it2 = it.Current.Value.GetEnumerator();
                while (it2.MoveNext())
                {
                    it2.Current.OnFixedUpdate();
                }
            }
        }
    }

    public UIPropItem GetPropItem(UIBase request, Transform parent, Vector3 locPos = default(Vector3), string Name = "", string slayer = "NGUI", bool update = false)
    {
        if (request == null || parent == null)
        {
            return null;
        }

        UIPropItem uiItem = null;
        if (mPools.Count > 0)
        {
            uiItem = mPools.Dequeue();
        }
        if (uiItem == null)
        {
            GameObject gb = GameObject.Instantiate(mTemp.gameObject);
            // Assigning parent keeps the world rotation, so the clone's original local rotation is
            // saved and reapplied.
            Quaternion q = gb.transform.localRotation;
            gb.transform.parent = transform;
            gb.transform.localRotation = q;

            uiItem = gb.GetComponent<UIPropItem>();
            mAllItem[uiItem.gameObject.GetInstanceID()] = uiItem;
        }
        // The name is set on both reused and new items, so a pooled item never keeps the name from
        // its previous loan.
        uiItem.name = Name;
        setLayer(uiItem.transform, LayerMask.NameToLayer(slayer));
        uiItem.transform.parent = parent;
        uiItem.transform.localPosition = locPos;
        uiItem.transform.localScale = Vector3.one;
        uiItem.gameObject.SetActive(true);

        // Items are keyed by the requester's GameObject instance ID, and one requester may hold
        // many items.
        int key = request.gameObject.GetInstanceID();
        if (!mUseItems.ContainsKey(key))
        {
            mUseItems[key] = new List<int>();
        }
        mUseItems[key].Add(uiItem.gameObject.GetInstanceID());

        if (update)
        {
            if (!mFixedUpdateItems.ContainsKey(key))
            {
                mFixedUpdateItems[key] = new List<UIPropItem>();
            }
            mFixedUpdateItems[key].Add(uiItem);
        }
        

        return uiItem;
    }

    public static UIPropItemMgr Instance
    {
        get
        {
            return mInstance;
        }
    }

    void setLayer(Transform ts, int layer)
    {
        if (ts.gameObject.layer != layer)
        {
            ts.gameObject.layer = layer;
        }

        if (ts.childCount > 0)
        {
            int count = ts.childCount;
            for (int i = 0; i < count; ++i)
            {
                setLayer(ts.GetChild(i), layer);
            }
        }
    }

    void Enqueue(UIPropItem item)
    {
        if (item == null)
        {
            return;
        }

        if (mPools.Count < mMaxCount)
        {
            // Item.Release runs before the item is queued. This method does not change the layer
            // or deactivate the item.
            item.Release();
            item.transform.parent = transform;
            mPools.Enqueue(item);
        }
        else
        {
            UnityEngine.GameObject.Destroy(item.gameObject);
        }
    }

    public void Release(UIBase request, UIPropItem item)
    {
        if (request == null || item == null)
        {
            return;
        }

        int key = request.gameObject.GetInstanceID();
        List<int> mids = null;
        if (mUseItems.TryGetValue(key, out mids))
        {
            int iid = item.gameObject.GetInstanceID();
            // Removes the item's ID from the requester's list even when the item is not found in
            // mAllItem.
            mids.Remove(iid);

            // Only items this manager created go back to the pool; any other item is just
            // deactivated.
            if (mAllItem.ContainsKey(iid))
            {
                Enqueue(item);
                // The layer is reset after Enqueue because Enqueue does not touch it.
                setLayer(item.transform, Layers.NGUI);
            }else
            {
                item.gameObject.SetActive(false);
            }
        }else
        {
            // If the requester has no entry, the item is hidden rather than pooled.
            item.gameObject.SetActive(false);
        }

        List<UIPropItem> updateList = null;
        // The update registration is dropped whether or not the requester had a tracked entry.
        if (mFixedUpdateItems.TryGetValue(key, out updateList))
        {
            updateList.Remove(item);
        }
    }

    public void ReleaseAll(UIBase request)
    {
        if (request == null)
        {
            return;
        }
        int key = request.gameObject.GetInstanceID();

        List<int> mids = null;
        if (mUseItems.TryGetValue(key, out mids))
        {
            for (int i = 0; i < mids.Count; ++i)
            {
                // Each ID in mUseItems was recorded together with an mAllItem entry when the item
                // was created, so this lookup resolves it.
                Enqueue(mAllItem[mids[i]]);
            }
        }
        // The requester's key and its update list are removed even when nothing was tracked.
        mUseItems.Remove(key);

        if (mFixedUpdateItems.ContainsKey(key))
        {
            mFixedUpdateItems.Remove(key);
        }
    }
}
