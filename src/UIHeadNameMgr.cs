/*
 * Pools head-up display items per HeadType. Show reuses a released item of that type, or clones
 * headTemp at the type's enum value; it then records the item as in use and calls its Show.
 * ReleaseHead moves the item back to the unused stack. headTemp must be ordered to match
 * HeadType's values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIHeadNameMgr : UIBase
{	
	public GameObject[] headTemp;
	public Transform headParent;
	
	private Dictionary<HeadType, Stack<HeadBase>> _mUnuseHead = new Dictionary<HeadType, Stack<HeadBase>> ();
	private Dictionary<HeadType, List<HeadBase>> _mInusingHead = new Dictionary<HeadType, List<HeadBase>>();
	
	public static UIHeadNameMgr Instance
	{
		get;private set;
	}
	
	void Awake()
	{
		// The latest instance to wake becomes the static Instance.
		Instance = this;
	}
	
	public void Show(HeadType type, Transform target, string val, Vector3 locPos)
	{
		HeadBase item = Get(type);
		if(item != null)
		{
			if(!_mInusingHead.ContainsKey(type))
			{
				_mInusingHead[type] = new List<HeadBase>();
			}
			_mInusingHead[type].Add(item);
			item.Show(target, val, locPos);
		}
	}
	
	public void ReleaseHead(HeadType type, HeadBase head)
	{
		if(!_mInusingHead.ContainsKey(type))
		{
			_mInusingHead[type] = new List<HeadBase>();
		}
		
		if(!_mUnuseHead.ContainsKey(type))
		{
			_mUnuseHead[type] = new Stack<HeadBase>();
		}
		_mInusingHead[type].Remove(head);
		_mUnuseHead[type].Push(head);
	}
	
	//获取（内部实例模式的）
	private HeadBase Get(HeadType type)
	{
		// The stack hands back the most recently released head first.
		if(_mUnuseHead.ContainsKey(type) && _mUnuseHead[type].Count > 0)
		{
			return _mUnuseHead[type].Pop();
		}
		
		HeadBase item = Instantiate(type);
		return item ;
	}
	
	private HeadBase Instantiate(HeadType type)
    {	
        GameObject go = Instantiate(headTemp[(int)type], headParent, type.ToString());
		return go.GetComponent<HeadBase>() ;
    }
}
