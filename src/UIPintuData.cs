/*
 * Carries the task target id that UIPintu copies into mId when opened.
 */
using UnityEngine;

public class UIPintuData : UIData
{

    public int mId;

    public UIPintuData(int id)
    {
        mId = id;
    }

}
