using UnityEngine;

/// <summary>
/// Base of the dungeon's scene elements (triggers and the like). On Start it makes sure the
/// object has a collider, a unit box scaled by the object's transform when none is there, and
/// hands over to OnStart.
/// </summary>
public class DngEle : MonoBehaviour
{
    protected Collider mCollider;

    void Start()
    {
        mCollider = GetComponent<Collider>();
        if (mCollider == null)
        {
            mCollider = gameObject.AddComponent<BoxCollider>();
        }
        OnStart();
    }

    public virtual void OnStart()
    {
    }
}
