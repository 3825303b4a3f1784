using UnityEngine;

/// <summary>
/// A row of the red packet lists: the packet it shows and its wish; the kinds of row add the rest.
/// </summary>
public class UIRedPacketItemBase : MonoBehaviour
{
    public UILabel mContentLabel;

    protected RedPacketMgr.RedPacketData mRedPacketData;

    public virtual void SetItem(RedPacketMgr.RedPacketData redPacketData)
    {
        mRedPacketData = redPacketData;
    }
}
