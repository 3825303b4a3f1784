/*
 * Fills three labels with the text BagInfo returns for the player's NPC series, then repositions
 * the grid; Close only hides the object.
 */
using UnityEngine;
public class AttributeTips : MonoBehaviour
{
    public UIScrollView ScrollView;
    public UIGrid Grid;
    public UILabel Labwx, Labxg, Labxk;

    public void Init()
    {
        SERIES_TYPE series = Player.me.GetNpc().series;
        Wx(series);
    }

    public void Wx(SERIES_TYPE series)
    {
        BagInfo.Instance.GetQueryData(0);
        WxInfo info = BagInfo.Instance.GetQueryData((int)series);
        if (info != null)
        {
            Labwx.text = info.Wx;
            Labxg.text = info.Xg;
            Labxk.text = info.Xk;
        }
        // Runs even when no series data is found, leaving the labels unchanged.
        Grid.Reposition();
    }


    public void Close()
    {
        gameObject.SetActive(false);
    }
}
