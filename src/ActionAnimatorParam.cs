/*
 * Sets an integer parameter on the Animator of a chosen GameObject when the node begins, and ends
 * the action on its first update. If the object or its Animator is missing, nothing is set, but
 * the action still ends.
 */
using UnityEngine;

public class ActionAnimatorParam : ActionMonoGeneric<ActionAnimatorParamNode, ActionAnimatorParam>
{
	public override string GetDescString ()
	{
		return string.Format ("設置animator {0} 的參數：{1} 為 {2}", node.o, node.paramName, node.paramValue);
	}
}

[System.Serializable]
public class ActionAnimatorParamNode : ActionNodeGeneric<ActionAnimatorParamNode, ActionAnimatorParam>
{
	public GameObject o;
	public string paramName;
	public int paramValue;
	public ActionAnimatorParamNode () : base ("SetAnimatorParam")
	{
	} 

	/// <summary>
	/// Field order must match Save: object reference, parameter name, integer value.
	/// </summary>
	public override void Load (ActionLoader loader)
	{
		this.o = loader.LoadObjectRef ();
		this.paramName = loader.LoadString ();
		this.paramValue = loader.LoadInt ();
	}

	public override void Save (ActionLoader loader)
	{
		loader.SaveObjectRef (this.o);
		loader.SaveString (this.paramName);
		loader.SaveInt (this.paramValue);
	}

	protected override void OnBegin ()
	{
		if (this.o != null) {
			Animator ani = this.o.GetComponent<Animator> ();
			if (ani != null) {
				ani.SetInteger (this.paramName, this.paramValue);
			}
		}
		base.OnBegin ();
	}

	protected override void OnUpdate ()
	{
		this.EndAction ();
		base.OnUpdate ();
	}
}
