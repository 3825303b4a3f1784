/*
 * Rank window controller. On open it fills the menu from RankSetting, picks the starting menu id
 * (2 unless UIRankData supplies one) and broadcasts MSG_RankFirstEnter with that menu. A
 * SELECT_MENU message then records the current menu, sets the list title and requests that rank
 * type's data; the DATA_RESP message fills the list and finds the player's own row. Both handlers
 * stay subscribed only while the component is enabled.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class UIRank : UIBase {

    public UIRankMenu uiRankMenu;//r@
    public UIRankListTitle uiRankTitle;//r@
    public UIRankList uiRankList;//r@

    public UILabel lblMyRank;
    public UILabel lblMyBattlePoint;
    public UILabel MyRankFieldTitle;
    RankMenuTemplate menu;


    void Awake() {
    }

    void OnDestroy() {
    }

    void OnEnable() {

        GameMessage<MSG_RANK.SELECT_MENU>.msgHandlers += OnSelectMenu;
        GameMessage<MSG_RANK.DATA_RESP>.msgHandlers += OnRankData;
    }

    void OnDisable() {
        GameMessage<MSG_RANK.SELECT_MENU>.msgHandlers -= OnSelectMenu;
        GameMessage<MSG_RANK.DATA_RESP>.msgHandlers -= OnRankData;
    }

    public override void OpenWindow( UIFont font, UIInfo info) {
        base.OpenWindow( font, info);

        var dict = RankSetting.Instance.rankMenuDic;
        foreach ( var p in dict ) {
            uiRankMenu.AddMenu( p.Value );
        }

        if ( info.mUIData != null ) {
            UIRankData menuData = info.mUIData as UIRankData;
            // The selected id becomes the key into the menu dictionary below, so it must exist
            // there.
            m_nid = menuData.select;
        }

        GameMessage<MSG_RankFirstEnter>.Call( new MSG_RankFirstEnter() {
            mMenu = dict[ m_nid ]
        } );


        uiRankMenu.SortMenu();
    }


    public override void Close() {

        base.Close();
    }


    public override void CloseWindow() {
        base.CloseWindow();
    }

    public override void OnClickEvent( GameObject obj ) {
        base.OnClickEvent( obj );
        switch ( obj.name ) {
            case "closeBtn":
                Close();
                break;
        }
    }


    public override void ReConnect() {
        Close();
    }

    /// <summary>
    /// Returns the menu set by the last SELECT_MENU, null until one arrives; row items read it to
    /// format values.
    /// </summary>
    public RankMenuTemplate GetCurMenu() {
        return menu;
    }

    public void OnSelectMenu( MSG_RANK.SELECT_MENU ev ) {
        menu = ev.menuItem;
        int rankType = menu.rankTypeId;
        RankTypeTemplate setting = RankSetting.Instance.GetRankType( rankType );
        if ( setting != null ) {
            uiRankTitle.Set( setting );

            RankSystem.Instance.ReqRank( rankType );
        }
    }

    /// <summary>
    /// Ignores responses that arrive before any menu is chosen or that belong to another rank type
    /// than the current menu's, such as a late reply for an earlier selection.
    /// </summary>
    public void OnRankData( MSG_RANK.DATA_RESP ev ) {
        if ( null == menu ) return;

        MyRankFieldTitle.text = menu.mMyShowString;

        int rankType = menu.rankTypeId;
        if ( rankType == ev.rankdata.template.id ) {
            uiRankList.InitType( ev.rankdata.template );
            if ( null != ev.rankdata.jRankList ) {
                uiRankList.Set( ev.rankdata.jRankList );

                string myName = Player.me.GetNpc().name;

                JSONObject jRankList = ev.rankdata.jRankList;
                // Defaults kept when the player's row is not found: a not-in-rank text and the
                // player's own stat for this rank type.
                lblMyRank.text = StringsMgr.GetString( "NoInRank" );
                lblMyBattlePoint.text = ShowRoleInformation(menu.rankTypeId);
                for ( int i = 0; i < jRankList.Count; ++i ) {
                    // Element 3 of each row holds an escaped JSON object whose n entry is the name
                    // compared with the player's.
                    JSONObject rankData = new JSONObject( Regex.Unescape( jRankList[i].list[3].str ) );
                    if ( null != rankData && null != rankData[ "n" ] ) {
                        string name = Regex.Unescape( rankData[ "n" ].str );
                        if ( name == myName ) {
                            string field = menu.mShowField ?? "";
                            // Reads the menu's show field; an unset field name reads the empty
                            // key.
                            int val = rankData[ field ].i;

                            if ( 23 == menu.id ) { // 冲队榜
                                // Menu 23 stores a 1-based value, so a value of 5 looks up entry 4
                                // and shows its stage and star.
                                WingSystemSettingData godRideData = Singleton<GodRideManager>.Instance.GetGodRideData( val - 1 );  // id 0 起始
                                lblMyBattlePoint.text = string.Format( "{0}階{1}星", godRideData.Stage, godRideData.Star );
                            }
                            else {
                                lblMyBattlePoint.text = val.ToString();
                            }
                            // Position in the full list, so a match at index 4 shows 5; the scan
                            // does not stop, so a later match overwrites an earlier one.
                            lblMyRank.text = ( i + 1 ).ToString();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a rank type to the local player's current value: 1 level, 2 battle point, 5 pet
    /// battle-queue point, 7 charm; any other type shows --/--.
    /// </summary>
    private string ShowRoleInformation(int str)
    {
        string showNumber;
        switch(str)
        {
            case 1:
                int playerLevel = Player.me.GetLevel();
                showNumber = playerLevel.ToString();
                break;
            case 2:
                int playerPower = Player.me.curBattlePoint;
                showNumber = playerPower.ToString();
                break;
            case 5:
                int pplPower = Player.me.mPets.GetBattleQueueBattlePoint();
                showNumber = pplPower.ToString();
                break;
            case 7:
                int charm = Player.me.GetCharmValue();
                showNumber = charm.ToString();
                break;
            default:
                showNumber = "--/--";
                break;
        }

        return showNumber;
    }

    /// <summary>
    /// Starting menu id when the window data gives none.
    /// </summary>
    private int m_nid = 2;

}
