/*
 * Shows a rank list eight rows at a time. InitType must run before Set or UpdatePage, which throw
 * otherwise; its first call clones eight row items into the grid, kept for later use. Set stores
 * the JSON array and goes to page 1, and the page buttons change nCurPage and redraw through
 * UpdatePage, which clamps the page and fills the rows.
 */
using System;
using UnityEngine;


public class UIRankList : MonoBehaviour {

    public UIGrid grid;  //r@
    public UIRankListItem template;  //r@

    private const int COUNT_PER_PAGE = 8;

    public UISprite spPageUp, spPageDown;

    public UILabel lblPage;

    

    public Vector3 OriginalPos;
    public Vector3 RightPos;

    //for Arena Page
    public GameObject Page;

    UIRankListItem[] listItem;
    public JSONObject jsonRankList;
    bool bInitType;
    public RankTypeTemplate setting;

    public void Awake() {
        template.gameObject.SetActive( false );
        spPageUp.gameObject.SetActive( false );
        spPageDown.gameObject.SetActive( false );
        lblPage.gameObject.SetActive( false );
    }

    public void MovePagePos(Vector3 rPos)
    {
        Page.transform.localPosition = rPos;
    }

    public void InitType( RankTypeTemplate setting ) {
        bInitType = true;
        this.setting = setting;
        // The pool is built once and kept across rank types, with rows named 00 to 07.
        if ( null == listItem ) {
            listItem = new UIRankListItem[ COUNT_PER_PAGE ];
            for ( int i = 0; i < COUNT_PER_PAGE; ++i ) {
                var rItem = template.Clone( grid.gameObject ) as UIRankListItem;
                rItem.gameObject.name = i.ToString( "00" );
                rItem.gameObject.SetActive( false );
                listItem[ i ] = rItem;
            }
        }

        // Hidden rows still get positioned, so the layout keeps eight row slots.
        grid.hideInactive = false;
        grid.Reposition();
    }


    /// <summary>
    /// 將Rank資料套用至此顯示物件
    /// </summary>
    /// <param name="jsonRankList"></param>
    public void Set( JSONObject jsonRankList) {
        if ( !jsonRankList.IsArray ) {
            throw new Exception( "Error: jsonRankList not a Array Format" );
        }
        this.jsonRankList = jsonRankList;
        nCurPage = 1;
        this.UpdatePage();
    }

    public void UpdatePage() {
        if ( !bInitType ) {
            throw new Exception( "Error: UIRankList Must be Init first" );
        }

        // An empty or missing list hides the pager and every row.
        if ( null == jsonRankList || !jsonRankList.IsArray || 0 == jsonRankList.Count ) {
            spPageUp.gameObject.SetActive( false );
            spPageDown.gameObject.SetActive( false );
            lblPage.gameObject.SetActive( false );
            for ( int i = 0; i < listItem.Length; ++i ) {
                listItem[ i ].gameObject.SetActive( false );
            }

            return;
        }
        else {
            spPageUp.gameObject.SetActive( true );
            spPageDown.gameObject.SetActive( true );
            lblPage.gameObject.SetActive( true );
        }

        // Page count is rounded up: 17 rows give 2 full pages plus 1, so 3.
        int maxCount = jsonRankList.Count / COUNT_PER_PAGE;   //共幾頁
        if ( jsonRankList.Count % COUNT_PER_PAGE != 0 ) {
            maxCount += 1;
        }

        // Clamping keeps nCurPage within 1 to maxCount and hides the arrow that would leave that
        // range; with one page both arrows are hidden.
        if ( nCurPage >= maxCount ) {
            nCurPage = maxCount;
            spPageDown.gameObject.SetActive( false );
        }

        if ( nCurPage <= 1 ) {
            nCurPage = 1;
            spPageUp.gameObject.SetActive( false );
        }

        int startPos = (nCurPage - 1) * COUNT_PER_PAGE;  //如果是第二頁則 (2-1)*8=8,表示從第9筆開始顯示
        int endPos = nCurPage * COUNT_PER_PAGE;              //2*8最後從16筆停止

        int vItem = 0;
        // Fills pooled rows from row 0 with global ranks: page 3 of 17 entries puts rank 17 in row
        // 0 and hides rows 1 to 7.
        for ( int i = startPos; i < jsonRankList.Count && i < endPos; ++i ) {
            listItem[ vItem ].Set( i + 1, setting, jsonRankList[i] );
            listItem[ vItem ].gameObject.SetActive( true );
            ++vItem;
        }

        for ( int i = vItem; i < COUNT_PER_PAGE; ++i ) {
            listItem[ i ].gameObject.SetActive( false );
        }

        lblPage.text = nCurPage + "/" + maxCount;
    }


    /// <summary>
    /// 上一頁
    /// </summary>
    public void OnBtnPageUp() {
        // May drop below 1; UpdatePage clamps it back.
        nCurPage--;
        UpdatePage();
    }

    /// <summary>
    /// 下一頁
    /// </summary>
    public void OnBtnPageDown() {
        nCurPage++;
        UpdatePage();
    }


    /// <summary>
    /// Current page, 1-based; Set resets it to 1.
    /// </summary>
    public int nCurPage = 1;

    public void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "pageUpBtn":
                OnBtnPageUp();
                break;
            case "pageDownBtn":
                OnBtnPageDown();
                break;
        }
    }
}
