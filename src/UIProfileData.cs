/*
 * Holds the tab UIProfile opens first and the name of the player whose profile it shows.
 */
using UnityEngine;

public class UIProfileData : UIData
{

    public eFunctionType mWhichOpen = eFunctionType._100;
    public string mNpcName;

    public UIProfileData(eFunctionType mType,string npcName)
    {
        mWhichOpen = mType;
        mNpcName = npcName;
    }

}
