/*
 * Asset holding a skill's hit, area-hit and dash entries as arrays. ToDict adds an array to a
 * dictionary by entry name, and a duplicate name throws.
 */
using System.Collections.Generic;
using UnityEngine;


public class ActorSkillData : ScriptableObject {

    public ActorSkillSerializableClass.HitTarget[] hitTarget;
    public ActorSkillSerializableClass.HitAll[] hitAll;
    public ActorSkillSerializableClass.DashToTarget[] dashToTarget;

	public void ToDict<T>( T[] a, Dictionary<string, T> dct)
        where T : ActorSkillSerializableClass.WithKeyName
	{
		for(int i = 0; i != a.Length; ++i )
		{
			dct.Add( a[i].name, a[i] );
		}
	}

}
