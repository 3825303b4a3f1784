/*
 * Pools background-effect GameObjects cloned from mTemp, hands them to UIPropItem requesters, and
 * records which ones each requester holds by instance ID. Start pre-creates mInitCount inactive
 * clones, spread over several frames. GetBgEffectItem takes an idle object from the queue or
 * instantiates a new one, then reparents it, activates it and files its ID under the requester's
 * key. ReleaseAll sends a requester's objects back through Enqueue. Enqueue keeps at most
 * mMaxCount idle objects and destroys any beyond that. Awake publishes the static Instance and
 * broadcasts a readiness message.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIPropBgEffectMgr : MonoBehaviour
{
    static int mMaxCount = 60;
    public int mInitCountPerframe = 5;
    public GameObject mTemp;
    public int mInitCount = 0;

    Dictionary<int, GameObject> mAllItem = new Dictionary<int, GameObject>();

    Queue<GameObject> mPools = new Queue<GameObject>();

    Dictionary<int, List<int>> mUseItems = new Dictionary<int, List<int>>();

    private static UIPropBgEffectMgr mInstance;

    void Awake()
    {
        mInstance = this;
        Messenger.Broadcast("Key_PropManagerPrepared");
    }

    IEnumerator Start()
    {
        for (int i = 0; i < mInitCount;)
        {
            // Yields one frame whenever i + 1 is a multiple of mInitCountPerframe: with 5, the
            // first frame creates 4 clones and each later frame creates 5.
            if (((i + 1) % mInitCountPerframe) == 0)
            {
                yield return null;
            }

            GameObject gb = GameObject.Instantiate(mTemp.gameObject);
            gb.transform.parent = transform;
            gb.SetActive(false);

            // mAllItem maps every clone's instance ID to the object, so IDs stored in mUseItems
            // can be turned back into objects on release.
            mAllItem[gb.GetInstanceID()]= gb;

            mPools.Enqueue(gb);

            ++i;
        }       
    }

    public GameObject GetBgEffectItem(UIPropItem request, Transform parent, Vector3 locPos, string Name, string slayer = "NGUI")
    {
        if (request == null || parent == null)
        {
            return null;
        }
             
        GameObject uiItem = null;
        if (mPools.Count > 0)
        {
            uiItem = mPools.Dequeue();
            uiItem.name = Name;
        }
        if (uiItem == null)
        {
            GameObject gb = GameObject.Instantiate(mTemp.gameObject);
            // Assigning parent keeps the world rotation, so the clone's local rotation is saved
            // and restored to keep the template's orientation.
            Quaternion q = gb.transform.localRotation;
            gb.transform.parent = transform;
            gb.transform.localRotation = q;

            uiItem = gb;
            mAllItem[uiItem.gameObject.GetInstanceID()] = uiItem;
        }

        // The layer is applied to the whole hierarchy, so the child effect renders on the
        // requested layer.
        setLayer(uiItem.transform, LayerMask.NameToLayer(slayer));

        uiItem.transform.parent = parent;
        uiItem.transform.localPosition = locPos;
        uiItem.transform.localScale = Vector3.one;
        uiItem.gameObject.SetActive(true);

        // The key is the requester's GameObject instance ID, and one requester can accumulate
        // several effect objects under it.
        int key = request.gameObject.GetInstanceID();
        if (!mUseItems.ContainsKey(key))
        {
            mUseItems[key] = new List<int>();
        }
        mUseItems[key].Add(uiItem.gameObject.GetInstanceID());

        // bgEffectObj holds only the most recently handed-out object.
        request.bgEffectObj = uiItem;
        uiItem.GetComponent<UISprite>().enabled = true;
        uiItem.GetComponent<UISpriteAnimation>().enabled = true;
        


        return uiItem;
    }

    public static UIPropBgEffectMgr Instance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Depth-first recursion that assigns the layer to the transform and to every descendant.
    /// </summary>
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

    void Enqueue(GameObject item)
    {
        if (item == null)
        {
            return;
        }

        // Idle objects are deactivated, parented back under the manager and reset to the NGUI
        // layer. Once the pool reaches mMaxCount, extra objects are destroyed instead.
        if (mPools.Count < mMaxCount)
        {
            item.SetActive(false);
            item.transform.parent = transform;
            setLayer(item.transform, Layers.NGUI);

            mPools.Enqueue(item);
        }
        else
        {
            UnityEngine.GameObject.Destroy(item.gameObject);
        }
    }

    public void ReleaseAll(UIPropItem request)
    {
        if (request == null)
        {
            return;
        }

        int key = request.gameObject.GetInstanceID();
        List<int> mids = null;
        // Every tracked object goes back through Enqueue, and the requester's entry and reference
        // are cleared.
        if (mUseItems.TryGetValue(key, out mids))
        {
            for (int i = 0; i < mids.Count; ++i)
            {
                Enqueue(mAllItem[mids[i]]);
            }
            mUseItems.Remove(key);
            request.bgEffectObj = null;
        }else
        {
            // A requester with no tracked entry has its bgEffectObj destroyed immediately rather
            // than pooled.
            if (request.bgEffectObj != null)
            {
                DestroyImmediate(request.bgEffectObj);
            }
        }
    }
}
