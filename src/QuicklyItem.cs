/*
 * Parses one table row into a quick-use entry: the id, then the four ItemIndex parts in order,
 * then a shared cooldown.
 */
using UnityEngine;

public class QuicklyItem : TabItemBase
{
    public ItemIndex itemIndex;
    public float commomCD;

    public override void AnalyzeData(string[] strData)
    {
        int index = 0;
        this.id = int.Parse(strData[index++]);
        this.itemIndex = new ItemIndex();
        this.itemIndex.nGenre = int.Parse(strData[index++]);
        this.itemIndex.nDetailType = int.Parse(strData[index++]);
        this.itemIndex.nParticular = int.Parse(strData[index++]);
        this.itemIndex.nLevel = int.Parse(strData[index++]);
        // Invariant culture makes a cooldown such as 1.5 parse the same under any system locale.
        this.commomCD = float.Parse(strData[index++], System.Globalization.CultureInfo.InvariantCulture);
    }
}
