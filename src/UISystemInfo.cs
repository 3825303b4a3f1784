/*
 * Holds settings for one UI: names, open level, start order, dungeon use.
 */
using UnityEngine;


public class UISystemInfo 
{
    public string mUIName;
    public int mUIOpenLevel;
    public string mUIShowName;
    public int mStartOrder;
    public bool mCanOpenInDungeon;
}
