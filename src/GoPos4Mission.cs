/*
 * Same as GoPos, but takes both descriptions from values 6 and 7, replacing those the base parse
 * set.
 */
using UnityEngine;

public class GoPos4Mission : GoPos
{
    public override void Init(params object[] values)
    {
        base.Init(values);
        mStaticDesc = (string)values[6];
        mDynamicDesc = (string)values[7];
    }
    public override string GetTargetName()
    {
        return "GoPos4Mission";
    }

}
