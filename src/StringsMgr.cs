/*
 * Holds the game's fixed UI strings and a key-to-text translation table. Init fills the table from
 * key/value rows and then installs GetString as UILabel's text translator, so label text resolves
 * through the table after that. GetString reads the same table, so its results depend on Init
 * having run. The other constants and static arrays are display strings and format patterns that
 * other code uses directly.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 字符串管理器，支持多语言翻译
/// </summary>
public class StringsMgr
{
    /// <summary>
    /// Shared by every caller; only Init writes it and GetString reads it.
    /// </summary>
    static Dictionary<string, string> mDicStrings = new Dictionary<string, string>();

    public static string[] cstr_unit = { "萬", "億" };
    public const string cstr_ok = "確定";
    public const string cstr_cancel = "取消";
    public const string cstr_Prompt = "提 示";

    /// <summary>
    /// Format pattern with two placeholders, {0} then {1}.
    /// </summary>
    public static string cstr_server_item_fmt_arr = "{0}區  {1}";

    public const string cstr_server_close = "伺服器正在維護中，請耐心等待或者選擇其他伺服器遊戲";
    /// <summary>
    /// 初始化多语言翻译
    /// </summary>
    /// <param name="lines"></param>
    /// <returns></returns>
    public static bool Init(List<string[]> lines)
    {
        // Each row needs at least two entries: index 0 is the key and index 1 the text; any
        // further entries are ignored.
        foreach( string[] kv in lines )
        {
            // Indexer assignment lets a repeated key overwrite the earlier text instead of
            // throwing; the two-character sequence backslash-n in the text becomes a real newline.
            mDicStrings[kv[0]] = kv[1].Replace("\\n", "\n");
        }
        // From here on UILabel sends its text through GetString; calling Init again adds to or
        // overwrites the table and installs the same translator.
        UILabel.TextTranslator = GetString;
        return true;
    }

    /// <summary>
    /// 获得对应的语言文件字符串
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetString( string key)
    {
        return mDicStrings.GetValue(key);
    }

    public static string[] btnSpriteName = { "box_大按鈕", "box_選中大按鈕" };
    public static string[] SeriesDesc = { "無", "金", "木", "水", "火", "土" };

    public const string cstr_time1 =   "{0}分{1}秒";
    public const string cstr_time_second1 = "{0}秒";
    public const string cstr_time_hour_minu1 = "{0}時{1}分";
    public const string cstr_time_day_hour_minu = "{0}天{1}時{2}分";
    public const string cstr_time_hour = "{0}:{1}:{2}";
    public const string cstr_time_min = "{0}:{1}";

    public static string UITitleInfo_SomeOnesPet = "的同伴";

    public static string UIPetDelete_LeftLab = "[ffffff]解散【{0}】，返還如下道具：[-]";
    public static string UIPet_SetCamp_NoPet = "從左邊列表選擇要上陣的同伴";
    public static string UIPet_SetCamp_Lock = "該陣位{0}級開放";
    public static string UIPet_DeleteFailed = "放生失敗";
    public static string[] MoneyNotEnoughTip = { "元寶不足，請前往儲值介面", "{0}不足,是否需要兌換{0}", "不足", "請輸入兌換數量" ,"使用{0}兌換"};
    public static string[] CurrencyName = { "台幣", "元寶", "綁元", "金幣", "銀幣", "經驗", "正氣值", "武勳", "家族貢獻", "家族資金", "將魂", "猝練值", "匠心值", "尋寶幣" };

    public static string BtnState_CanGet = "領   取";
    public static string BtnState_HasGet = "已領取";
    public static string LifeSkill_Tip = "技藝提升";
    public static string item_noEnough = "{0}不足，前往相應介面獲得";
    public static string item_fulllevel = "{0}已達滿級";
    public static string item_slothavegem = "當前沒有可鑲嵌寶石的孔位";
    public static string item_equipmoregem = "不能再鑲嵌更多此類寶石";
    public static string item_noEnough_hecheng = "材料寶石不足，前往快捷合成介面合成寶石";
    public static string showlevelup_tips1 = "新技能開啟";
    public static string showlevelup_tips2 = "新系統開啟";
    public static string showlevelup_tips3 = "新活動開啟";
    public static string TaskTargetShow_txt1 = "完成進度 :";
    public static string TaskTargetShow_txt2 = "其他獎勵 :";
    public static string TaskTargetShow_txt3 = "領 取";
    public static string TaskTargetShow_txt4 = "啟 動";
}
