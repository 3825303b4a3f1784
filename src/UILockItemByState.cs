/*
 * Tracks which special states currently lock an item and shows objLockItem while at least one of
 * them is active. Subclasses feed it lock and unlock messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILockItemByState : MonoBehaviour
{
    public GameObject objLockItem;

    BetterList<SpecialState> _allState = new BetterList<SpecialState>();
	protected void OnSpecialStateLock(SpecialState spState, bool isLock)
	{
        if(isLock)
        {
            // Duplicate locks are ignored, so a single unlock clears a state however many times it
            // was locked.
            if (!_allState.Contains(spState))
            {
                _allState.Add(spState);
            }
        }
        else
        {
            _allState.Remove(spState);
        }

        objLockItem.SetActive(_allState.size > 0);
	}
}
