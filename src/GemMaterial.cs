using UnityEngine;

/// <summary>
/// The material slot of the gem synthesis windows: the gem that is used up and how many of it the
/// bag holds against how many one synthesis needs.
/// </summary>
public class GemMaterial : MonoBehaviour
{
    public UIPropItem mPropItem;
    public UILabel mCount;

    /// <summary>
    /// Shows rGem with "have/need" below it, green when the bag holds enough, red otherwise.
    /// </summary>
    public void SetMaterial(Item rGem, int rNeedNum)
    {
        int haveCount = ItemManager.instance.GetItemNumInBag(rGem.index);
        if (!mPropItem.gameObject.activeSelf)
            mPropItem.gameObject.SetActive(true);
        mPropItem.Init(rGem, 0, 2147483647);
        mPropItem.FastSetClickDefault(null);
        mCount.text = haveCount >= rNeedNum ? string.Format("[00ff00]{0}[-]/{1}", haveCount, rNeedNum) : string.Format("[ff0000]{0}[-]/{1}", haveCount, rNeedNum);
    }

    /// <summary>
    /// Empties the slot when there is no gem to synthesize.
    /// </summary>
    public void NoMaterial()
    {
        mPropItem.Release();
        mCount.text = string.Empty;
    }
}
