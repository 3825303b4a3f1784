using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The copies of one template object (a list's item) under a parent, kept for reuse: Get hands out
/// an idle copy (or makes one), Release and ReleaseAll take copies back and hide them.
/// </summary>
public class ItemObjectPool<T> where T : Component
{
    readonly GameObject mTemplate;
    readonly Transform mParent;
    readonly List<T> mUsed = new List<T>();
    readonly Stack<T> mIdle = new Stack<T>();

    /// <summary>preCount copies are made at once.</summary>
    public ItemObjectPool(GameObject template, Transform parent, int preCount)
    {
        mTemplate = template;
        mParent = parent;
        for (int i = 0; i < preCount; i++)
        {
            mIdle.Push(Create());
        }
    }

    T Create()
    {
        GameObject go = Object.Instantiate(mTemplate, mParent);
        go.transform.localScale = mTemplate.transform.localScale;
        go.SetActive(false);
        return go.GetComponent<T>();
    }

    /// <summary>
    /// An idle copy (a new one when none is idle), under the parent; active shows it, otherwise
    /// the caller shows it when it is filled.
    /// </summary>
    public T Get(bool active = false)
    {
        T item = mIdle.Count > 0 ? mIdle.Pop() : Create();
        item.transform.SetParent(mParent, false);
        mUsed.Add(item);
        if (active)
        {
            item.gameObject.SetActive(true);
        }
        return item;
    }

    /// <summary>Takes a copy back (hidden with hide).</summary>
    public void Release(T item, bool hide = true)
    {
        if (item == null || !mUsed.Remove(item))
        {
            return;
        }
        if (hide)
        {
            item.gameObject.SetActive(false);
        }
        mIdle.Push(item);
    }

    /// <summary>Takes every copy back, hidden.</summary>
    public void ReleaseAll()
    {
        for (int i = 0; i < mUsed.Count; i++)
        {
            if (mUsed[i] != null)
            {
                mUsed[i].gameObject.SetActive(false);
                mIdle.Push(mUsed[i]);
            }
        }
        mUsed.Clear();
    }
}
