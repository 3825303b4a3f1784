/*
 * After SetCacheParent has been given a parent that still exists, destroying this object moves all
 * of its children under a new object with the same name created beneath that parent. Each child
 * keeps its local position and scale, and its local rotation is reset to identity.
 */
using UnityEngine;

public class UITalkBaseCameraGuard : MonoBehaviour
{
	private Transform cacheParent;

	public void SetCacheParent(Transform ts)
	{
		cacheParent = ts;
	}

	void OnDestroy()
	{
		if (cacheParent)
		{
			GameObject o = new GameObject(transform.name);
			o.transform.parent = cacheParent;
			o.transform.localPosition = Vector3.zero;
			o.transform.localScale = Vector3.one;
			o.transform.localRotation = Quaternion.Euler(Vector3.zero);
			while(transform.childCount > 0)
			{
				Transform tran = transform.GetChild(0);
				Vector3 pos = tran.localPosition;
				Vector3 scale = tran.localScale;
				Quaternion qua = o.transform.localRotation;
				tran.parent = o.transform;
				tran.localPosition = pos;
				tran.localScale = scale;
				tran.localRotation = qua;
			}
		}
	}
}
