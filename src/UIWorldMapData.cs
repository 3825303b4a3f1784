/*
 * Carries which tab the world-map window opens on, defaulting to WorldMap.
 */
using UnityEngine;

public class UIWorldMapData : UIData
{
	public eFunctionType mWhichOpen;

    public UIWorldMapData(eFunctionType open = eFunctionType.WorldMap)
    {
        mWhichOpen = open;
    }
}
