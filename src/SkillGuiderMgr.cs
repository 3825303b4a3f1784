/*
 * Keeps one object, created by InitSkillGuider, that holds a reusable guider per type code plus
 * valid and invalid outer rings. ShowGuider creates or reuses the guider, initializes it and sizes
 * the ring. Guider-state messages swap the rings, and HideGuider disables the guider and hides
 * everything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class SkillGuiderMgr : MonSingleton<SkillGuiderMgr> {

	public enum SkillGuiderEnum
	{
		Rect = 0x01,
		Fan = 0x02,
		Cycle = 0x03
	}
	
	GameObject mOuterRingObj;

	GameObject mOuterRingInvalid;

	Transform selfTrans;
	/// <summary>
	/// This stays set after HideGuider, so GetGuiderPos keeps returning the last guider's position.
	/// </summary>
	SkillGuider mCurrentGuider;

	float mOuterRatio;//外圈放大比.
	Dictionary<byte,SkillGuider> mDataDict;
	Dictionary<SkillGuiderEnum, Type> mTypeDict;
	public static void InitSkillGuider()
	{
		if(instance == null)
		{
			new GameObject("SkillGuider", typeof(NoDestory), typeof(SkillGuiderMgr));
		}
	}

	public SkillGuiderMgr()
	{
		mOuterRatio = 1.0f;
		mDataDict = new Dictionary<byte, SkillGuider>();
		mTypeDict = new Dictionary<SkillGuiderEnum, Type>{
			{ SkillGuiderEnum.Fan, typeof(FanSklGuider)},
			{ SkillGuiderEnum.Rect, typeof(RectSkillGuider)},
			{ SkillGuiderEnum.Cycle, typeof(CycleSklGuider)}
		};
	}

	void Start()
	{
		selfTrans = transform;
		LoadOuterRing();
		GameMessage<MSG_SklGuiderState>.msgHandlers += OnGuiderValid;
		// The rings are loaded first because HideGuider toggles them.
		HideGuider();
	}

	void OnDestroy()
	{
		GameMessage<MSG_SklGuiderState>.msgHandlers -= OnGuiderValid;
	}

	void LoadOuterRing()
	{
		mOuterRingObj = GameObject.Instantiate(Resources.Load<GameObject>("SkillGuider/outerRingValid"));
		mOuterRingInvalid = GameObject.Instantiate(Resources.Load<GameObject>("SkillGuider/outerRingInvalid"));
		
		ResetOuterRing(mOuterRingObj);
		ResetOuterRing(mOuterRingInvalid);
		
		// This is the scale per unit of diameter: a mesh width of 2 gives 0.5, so maxDistance 8
		// scales to 4 and spans 8 units.
		mOuterRatio = 1.0f/GameObjectUtil.GetMeshSize(mOuterRingObj).x;
	}
	
	void ResetOuterRing(GameObject outer)
	{
		outer.transform.SetParent(selfTrans);
		outer.transform.localPosition = Vector3.zero;
		outer.transform.localScale = Vector3.one;
	}

	public SkillGuider ShowGuider(GuiderData data)
	{
		// Guiders are cached by tp and reused. A tp outside 1 to 3 makes Create throw
		// KeyNotFoundException.
		if(!mDataDict.ContainsKey(data.tp))
		{
			mDataDict[data.tp] = Create((SkillGuiderEnum)data.tp);
		}
		
		mCurrentGuider = mDataDict[data.tp];
		mCurrentGuider.Init(data);
		
		//外圈比例.
		mOuterRingObj.transform.localScale = new Vector3(data.maxDistance *mOuterRatio, 1, data.maxDistance * mOuterRatio);
		gameObject.SetActive(true);
		return mCurrentGuider;
	}

	public void HideGuider()
	{
		if(mCurrentGuider != null)
		{
			mCurrentGuider.DisableGuider();
		}
		
		OuterValid(true);
		
		gameObject.SetActive(false);
	}

	public Vector3 GetGuiderPos()
	{
		if(mCurrentGuider != null)
		{
			return mCurrentGuider.GetPos();
		}
		else {
			// Returns a far-away sentinel position when no guider has been shown.
			return Vector3.one*int.MaxValue;
		}
	}

	SkillGuider Create(SkillGuiderEnum en)
	{
		GameObject go = new GameObject(en.ToString(), mTypeDict[en]);
		go.transform.SetParent(selfTrans, false);
		return go.GetComponent<SkillGuider>();
	}

	void OnGuiderValid(MSG_SklGuiderState msg)
	{
		if(mCurrentGuider != null)
		{
			mCurrentGuider.GuiderValid(msg);
		}
		
		OuterValid(msg.valid);
		
	}

	void OuterValid(bool state)
	{
		mOuterRingObj.SetActive(state);
		mOuterRingInvalid.SetActive(!state);
		if(!state)
		{
			// The invalid ring copies the valid ring's current scale so that it matches the range.
			mOuterRingInvalid.transform.localScale = mOuterRingObj.transform.localScale;
		}
	}
}
