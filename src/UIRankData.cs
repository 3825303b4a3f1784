/*
 * Holds the rank menu id to open; a custom string that fails to parse is logged and leaves select
 * at 0.
 */
using UnityEngine;

public class UIRankData : UIData {

    public int select;

    public UIRankData() {
    }

    public UIRankData( int id ) {
        select = id;
    }

    public override void AnalyzeToData( string custom, byte[] data ) {
        if ( !int.TryParse( custom, out select ) ) {
            string str = "沒有這個排行榜: menuId =" + custom;
            Debug.Log( str );
        }
    }
}
