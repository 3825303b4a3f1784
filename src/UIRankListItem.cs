/*
 * Draws one ranked row from a JSON entry. Set decodes the escaped object stored at element 3,
 * splits the width between tfLeft and tfRight among the setting's columns by percentage, and fills
 * each column by its field name: rank, player name, job icon, level, value or any other key.
 * Column objects are cloned from fieldTemplate when needed and kept for reuse, and the first three
 * ranks get gradient, outlined text.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;


/// <summary>
/// 完成一個 Rank 顯示的排列；
/// 一個 Rank 可以由許多 Filed 構成
/// 一個 list 中會有許多的 Rank 
/// </summary>
public class UIRankListItem : MonoBehaviour {

    public UIRankListItemField fieldTemplate;//r@
    public UISprite spTemplate;//r@

    public GameObject SelectGO;

    public Transform tfLeft;
    public Transform tfRight;

    public UIRankListItemField[] fields;

    public GameObject Background;

    public UIRank Rank;

    float totalLen;
    public RankTypeTemplate rt;

    void Awake() {
        fieldTemplate.gameObject.SetActive( false );
        spTemplate.gameObject.SetActive( false );
    }

    /// <summary>
    /// 設定指定控制項的Color
    /// </summary>
    /// <param name="rItemField">指定控制項</param>
    /// <param name="rRank">第幾名</param>
    private void SetRankColor( UIRankListItemField rItemField, int rRank )
    {
        // Ranks 1 to 3 each get their own top and bottom colours; other ranks keep white, which
        // the gradient setter does not use for them.
        Color ColorTop = Color.white;
        Color ColorButtom = Color.white;

        switch (rRank)
        {
            case 1:
                ColorTop = new Color(255 / 255f, 247 / 255f, 157 / 255f, 1.0f);
                ColorButtom = new Color(228 / 255f, 196 / 255f, 49 / 255f, 1.0f);
                break;
            case 2:
                ColorTop = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1.0f);
                ColorButtom = new Color(215 / 255f, 215 / 255f, 215 / 255f, 1.0f);
                break;
            case 3:
                ColorTop = new Color(237 / 255f, 189 / 255f, 112 / 255f, 1.0f);
                ColorButtom = new Color(255 / 255f, 149 / 255f, 67 / 255f, 1.0f);
                break;
            default:
                break;
        }

        SetRankGradientColor(rItemField, rRank, ColorTop, ColorButtom);
    }

    private void SetRankGradientColor( UIRankListItemField rItemField, int rRank,Color rTopColor,Color rButtomColor )
    {
        // Top three get a gradient with outline over white; others get plain dark brown text with
        // no effect, which undoes a top-three style on a reused field.
        if (rRank <= 3)
        {
            rItemField.contentItem.mDes.gradientTop = rTopColor;
            rItemField.contentItem.mDes.gradientBottom = rButtomColor;
            rItemField.contentItem.mDes.applyGradient = true;
            rItemField.contentItem.mDes.color = Color.white;
            rItemField.contentItem.mDes.effectStyle = UILabel.Effect.Outline;
        }
        else
        {
            rItemField.contentItem.mDes.applyGradient = false;
            rItemField.contentItem.mDes.effectStyle = UILabel.Effect.None;
            rItemField.contentItem.mDes.color = new Color(78 / 255f, 30 / 255f, 3 / 255f);
        }
    }

    /// <summary>
    /// 顯示一個架構模板
    /// </summary>
    /// <param name="rank"></param>
    /// <param name="setting"></param>
    public void Set( int rank, RankTypeTemplate setting, JSONObject _jsonItem ) {

        // Only odd ranks change the background here, hiding it.
        if (rank % 2 == 1)
            Background.SetActive(false);

        // Element 3 is an escaped JSON object holding this row's fields.
        JSONObject rankData = new JSONObject( Regex.Unescape( _jsonItem.list[3].str ) );
        
        // Usable row width; each column's wide value is a percentage of it.
        totalLen = tfRight.localPosition.x - tfLeft.localPosition.x;

        // Existing fields are cleared and hidden first, so columns beyond this setting's count
        // stay hidden when a row is reused for a type with fewer columns.
        if ( null != fields ) {  // 每一 Rank 囿一格顯示物件，有些格顯示物件的欄位比較少
            for ( int i = 0; i < fields.Length; ++i ) {
                fields[ i ].Clear();
                fields[ i ].gameObject.SetActive( false );
            }

            // Grows the array while keeping existing fields; the new slots stay null until the
            // loop below clones them.
            if ( fields.Length < setting.fields.Length ) {
                var newFields = new UIRankListItemField[ setting.fields.Length ];
                fields.CopyTo( newFields, 0 );
                fields = newFields;
            }
        }
        else {
            fields = new UIRankListItemField[ setting.fields.Length ];
        }

        float vPosX = tfLeft.localPosition.x;
        for ( int i = 0; i < setting.fields.Length; ++i ) {
            var rField = fields[ i ];
            if ( null == rField ) {
                rField = fieldTemplate.Clone( gameObject ) as UIRankListItemField;
                fields[ i ] = rField;
            }
            rField.Clear();
            rField.gameObject.SetActive( true );

            // Example: wide 25 with a row width of 400 gives 100 units, and each column starts
            // where the previous one ended.
            float wide = setting.fields[ i ].wide / 100f * totalLen;
            float left = vPosX;
            float right = left + wide;

            
            // The first column of ranks 1 to 3 always shows the rank number, whatever field it
            // names.
            if ( rank <= 3 && 0 == i ) {
                string _filedName = setting.fields[ i ].name;
                this.SetRankColor(rField, rank);
                rField.Set( rank, rank.ToString(), (UIWidget.Pivot)setting.fields[ i ].align, left, right, _filedName );
            }
            else if ( setting.fields[ i ].name == "rank" ) {
                string _filedName = setting.fields[ i ].name;
                this.SetRankColor(rField, rank);
                rField.Set( rank, rank.ToString(), (UIWidget.Pivot)setting.fields[ i ].align, left, right, _filedName );
            }
            else if ( setting.fields[ i ].name == "n" ) {
                // The name may arrive as a number or as an escaped string.
                JSONObject _val = rankData[ "n" ];
                string str = "";
                if ( null != _val ) {
                    if ( _val.IsNumber ) {
                        str = _val.n.ToString();
                    }
                    if ( _val.IsString ) {
                        str = Regex.Unescape(_val.str) ;
                    }
                }

                //--怕_val為空值--//
                _val = rankData[ "at" ];
                int _fb = 0;

                // at is used only when positive, otherwise 0, and is passed along with the name.
                if ( null != _val && _val.n > 0f ) {
                    _fb = (int)_val.n;
                }

                // Highlights the row whose name equals the local player's name.
                if (string.Equals(str, Player.me.GetPlayerName()))
                {
                    SelectGO.SetActive(true);
                }
                else
                {
                    SelectGO.SetActive(false);
                }

                rField.SetPlayerName( str, _fb, (UIWidget.Pivot)setting.fields[ i ].align, left, right );
            }
            else if ( setting.fields[ i ].name == "job" ) {
                // A missing or non-positive job gives id 0; the column shows only that id's icon,
                // with empty text.
                JSONObject _val = rankData[ setting.fields[ i ].name ];
                int jobId = 0;

                if ( null != _val && _val.n > 0f ) {
                    jobId = (int)_val.n;
                }
                string ss = "";

                rField.Set( rank, ss, (UIWidget.Pivot)setting.fields[ i ].align, left, right,
                    setting.fields[ i ].name,
                    UIHelper.GetJobSmallIcon( jobId ) );
            }
            else if ( setting.fields[ i ].name == "l" ) {  //level
                JSONObject _val = rankData[ setting.fields[ i ].name ];
                string str = "";
                if ( null != _val ) {
                    if ( _val.IsNumber ) {
                        str = _val.n.ToString();
                    }
                    if ( _val.IsString ) {
                        str = Regex.Unescape( _val.str );
                    }
                }
                else {
                    Debug.Log( string.Format( "The RankItem Not Contains Field 【{0}】", setting.fields[ i ].name ) );
                }
                // Level text is set to red before Set.
                rField.contentItem.mDes.color = new Color(173 / 255f, 9 / 255f, 9 / 255f);
                
                
                rField.Set( rank, str, (UIWidget.Pivot)setting.fields[ i ].align, left, right,
                    setting.fields[ i ].name );
            }
            else if ( setting.fields[ i ].name == "v" ) {  //value
                JSONObject _val = rankData[ setting.fields[ i ].name ];
                string str = "";
                if ( null != _val ) {
                    if ( _val.IsNumber ) {
                        // Integer form; a string value replaces it below.
                        str = _val.i.ToString();
                        // Needs Rank assigned with a current menu; for menu 23 a value of 5 shows
                        // entry 4's stage and star.
                        RankMenuTemplate menu = Rank.GetCurMenu();
                        if ( 23 == menu.id ) {  // id==23 是 冲队榜
                            WingSystemSettingData godRideData = Singleton<GodRideManager>.Instance.GetGodRideData( (int)_val.n - 1 );  // id 0 起始
                            str = string.Format( "{0}階{1}星", godRideData.Stage, godRideData.Star );
                        }
                    }
                    if ( _val.IsString ) {
                        str = Regex.Unescape( _val.str );
                    }
                }
                else {
                    Debug.Log( string.Format( "The RankItem Not Contains Field 【{0}】", setting.fields[ i ].name ) );
                }

                rField.contentItem.mDes.color = new Color(173 / 255f, 9 / 255f, 9 / 255f);
                rField.Set( rank, str, (UIWidget.Pivot)setting.fields[ i ].align, left, right,
                    setting.fields[ i ].name );
                

            }
            else if ( !string.IsNullOrEmpty( setting.fields[ i ].name ) ) {//PVPItem
                // Any other named key is read generically and drawn as an award field; an empty
                // name leaves the column blank, but it still takes its width.
                JSONObject val = rankData[ setting.fields[ i ].name ];
                string str = "";
                if ( null != val ) {
                    if ( val.IsNumber ) {
                        str = val.n.ToString();
                    }
                    if ( val.IsString ) {
                        str = Regex.Unescape( val.str );
                    }
                }

                rField.Set( rank, str, (UIWidget.Pivot)setting.fields[ i ].align, left, right,
                        setting.fields[ i ].name, null, AwardType.Award );
            }
            vPosX = right;
        }
    }
}
