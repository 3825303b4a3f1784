/*
 * Two-level map from a first key to an inner dictionary; reading the indexer with an unknown first
 * key adds and returns a new empty inner dictionary.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	new public Dictionary<T2, T3> this[T1 key]
	{
		get
		{
			if (!ContainsKey(key))
			{
				Dictionary<T2, T3> dict = new Dictionary<T2, T3>();
				Add(key, dict);
				return dict;
			}
			else
			{
				Dictionary<T2, T3> dict;
				TryGetValue(key, out dict);
				return dict;
			}
		}
	}

	public bool ContainsKey(T1 key1, T2 key2)
	{
		Dictionary<T2, T3> dict;
		// Unlike the indexer, the two-key check never creates an inner dictionary.
		if (!TryGetValue(key1, out dict) || dict == null)
		{
			return false;
		}
		return dict.ContainsKey(key2);
	}
}
