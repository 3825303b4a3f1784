/*
 * Static helpers that UI code calls to turn game data into display text, sprite names and colors,
 * and to drive NGUI widgets, tweens, cameras and preview models. Most methods keep no state: they
 * read from managers such as Player, ItemManager, StringsMgr, TaskManager and the Lua script
 * manager, and write straight into the widget passed in. Text helpers build NGUI color tags of the
 * form [rrggbb]...[-], or strip tags out again. ShowUIModel and ReleaseUIModel work as a pair over
 * one UIModelArgs object, which holds the preview's root, camera and effect instances between the
 * two calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using LuaInterface;


/// <summary>
/// 显示类helper函数
/// </summary>
public static class UIHelper
{
    // Show state of a reward in the daily and fund reward lists: with its count.
    public const uint ST_NEW_DAILY = (uint)UIPropItem.ITEM_SHOW_STATE.COUNT;
    private static VisualEffect.EffectLoadedCallback effectLoadedCallback;

    /// <summary>
    /// Fills the {0} slot of strName with the player's faction id, so a pattern such as "name_{0}"
    /// becomes "name_3" for faction 3. A pattern with no {0} comes back unchanged.
    /// </summary>
    public static string GetNameByJob(string strName)
    {
        string n = string.Format(strName, Player.me.GetFactionId());

        return n;
    }

    //设置NPC身上的任务状态
        /// <param name="npc"></param>
        /// <param name="item"></param>
        /// <returns>npc下方任务状态是否销毁</returns>
    public static bool SetTaskNpcState(Npc npc, UISprite item)
    {
        // Only Dialoger NPCs consult the task manager. A result of 1 or 2 picks the matching task
        // sprite. Any other positive result keeps the current sprite but still returns true.
        if (npc.kind == NpcKind.Dialoger)
        {
            int n = TaskManager.Instance.CheckTaskOnNpc(npc.tempID);
            if (n > 0)
            {
                if (n == 1)
                {
                    item.spriteName = "task_state_1";
                }
                else if (n == 2)
                {
                    item.spriteName = "task_state_2";
                }

                return true;
            }
        }

        // When the NPC is not a Dialoger or has no task, the method still returns true on map 2001
        // and false everywhere else.
        if (LevelManager.currentMapId == 2001)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The label sits under a sprite parent. Both the text and the parent's sprite follow the
    /// level, so level 3 gives "bq_3". A level of 0 or below hides the whole parent.
    /// </summary>
    public static void SetPetTitleInfo(UILabel lab, int developLevel)
    {
        if (developLevel > 0)
        {
            lab.text = string.Format("{0}階", developLevel);
            lab.transform.parent.GetComponent<UISprite>().spriteName =
                        string.Format("bq_{0}", developLevel);
            lab.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            lab.transform.parent.gameObject.SetActive(false);
        }
    }

    #region 标牌叠小方法

    //自动调整label和labbg大小
    public static void FixedBgSizeByLabel(UILabel label, UISprite labBg, Vector2 offset)
    {
        // Text that is empty after trimming counts as no text, so the background shrinks to the
        // offset alone instead of using the label's printed size.
        if (!string.IsNullOrEmpty(label.text.Trim()))
        {
            FixedBgSizeByLabel(label.printedSize, labBg, offset);
        }
        else
        {
            FixedBgSizeByLabel(Vector2.zero, labBg, offset);
        }
    }

    public static bool ShowPlayerReflectModel()
    {
        Npc player = Player.me.GetNpc();
        //本地判断一下最根本的，非变身，非采集，也不是放技能
        return !player.IsInDisguise()
            && !player.IsInCollect() && !player.isInDomainChangeState;
    }

    /// <summary>
    /// The int cast truncates each float sum. For example, a printed width of 101.7 with an x
    /// offset of 20 gives a width of 121.
    /// </summary>
    public static void FixedBgSizeByLabel(Vector2 printedSize, UISprite labBg, Vector2 offset)
    {
        labBg.width = (int)(printedSize.x + offset.x);
        labBg.height = (int)(printedSize.y + offset.y);
    }

    /// <summary>
    /// Picks the largest non-zero unit and shows it with the next unit down. About 90061 seconds
    /// gives the days-and-hours text with 1 and 1, and 3700 seconds gives the hours-and-minutes
    /// text with 1 and 1. Zero or negative input falls through to the seconds text with 0.
    /// </summary>
    public static string ChangeTimeSencond(long ftime)
    {
        DateTime time_n = DateTime.Now.AddSeconds(ftime);
        TimeSpan ts1 = time_n - DateTime.Now;

        if (ts1.Days > 0)
        {
            return
                string.Format(
                    StringsMgr.GetString("C_STR_TIMEDESC_FOUR"),
                    ts1.Days,
                    ts1.Hours);
        }
        else if(ts1.Hours > 0)
        {
            return
                string.Format(
                StringsMgr.GetString("C_STR_TIMEDESC_THREE"),
                ts1.Hours,
                ts1.Minutes);
        }
        else if (ts1.Minutes > 0)
        {
            return
                string.Format(
                    StringsMgr.GetString("C_STR_TIMEDESC_TWO"),
                    ts1.Minutes,
                    ts1.Seconds
                );
        }
        else if (ts1.Seconds > 0)
        {
            return
                string.Format(
                    StringsMgr.GetString("C_STR_TIMEDESC_ONE"),
                    ts1.Seconds
                    );
        }
        else
        {
         return
            string.Format(
                StringsMgr.GetString("C_STR_TIMEDESC_ONE"),
                0
                );
        }
    }

    #endregion

    /// <summary>
    /// 技能描述
    /// </summary>
    /// <param name="sklId"></param>
    /// <returns></returns>
    public static string GetSklDesc(int sklId, int sklLv)
    {
        // Collects every magic attribute of the skill at this level and hands them to the array
        // form of GetMagicDesc, which joins their lines.
        FightSkillMagic sklMagic = FightSkillManager.instance.GetSkillMagic(sklId, sklLv);
        List<MagicAttrib> magicAttriLst = sklMagic.GetSkillAllMagic();
        return GetMagicDesc(magicAttriLst.ToArray());
    }

    /// <summary>
    /// sklIds acts as the set of ids already visited. The id is appended to the caller's own list,
    /// so passing the same list again with the same id logs an error and returns an empty string.
    /// When sklIds is null, a fresh list is made.
    /// </summary>
    public static string GetSklDescWithChild(int sklId, int sklLv, List<int> sklIds = null)
    {
        if (sklIds == null)
        {
            sklIds = new List<int>();
        }
        if (sklIds.Contains(sklId))
        {
            Debug.LogError("error! sub skill settings made a circle!");
            return string.Empty;
        }

        sklIds.Add(sklId);

        FightSkillTemplate tem = FightSkillManager.instance.GetSkillLevelTemplate(sklId, sklLv);

        // The text is the level template's radius, cooldown and property descriptions, each filled
        // in by GetDesc and joined with newlines. The last part has no trailing newline.
        string desc = GetDesc(tem.redius, tem.dictRediusValue, sklLv) + "\n";

        desc = desc + GetDesc(tem.cooldown, tem.dictCoolDownValue, sklLv) + "\n";


        desc += GetDesc(tem.proprety, tem.dictPropretyValue, sklLv);

        return desc;
    }

    /// <summary>
    /// Each outer key is a placeholder number, and each inner map gives that placeholder's value
    /// per level. For every key with an entry at nLevel, "{key}" in srcData is replaced by the
    /// value truncated to int. For example, "Range {0}" with {0: {3: 12.7}} at level 3 gives "Range
    /// 12". A key with no entry at nLevel sets the text to empty.
    /// </summary>
    public static string GetDesc(string srcData, Dictionary<int, Dictionary<int, float>> dictData, int nLevel)
    {
        int[] dictDataValue = new int[dictData.Count];
        int val;
        foreach (KeyValuePair<int, Dictionary<int, float>> kvp in dictData)
        {
            if (kvp.Value.ContainsKey(nLevel))
            {
                val = (int)kvp.Value[nLevel];
                dictDataValue[kvp.Key] = val;
                srcData = srcData.Replace("{" + kvp.Key + "}", "" + (int)kvp.Value[nLevel]);
            }
            else
            {
                srcData = "";
            }
        }
        return srcData;
    }

    //魔法效果
    public static string GetMagicDesc(MagicAttrib[] attrLst)
    {
        // Each attribute's description is appended with its own newline. Attributes whose
        // description is empty add nothing, so an empty array gives an empty string.
        string attrDesc = string.Empty;
        for (int i = 0, length = attrLst.Length; i < length; ++i)
        {
            string desc = GetMagicDesc(attrLst[i]);
            if (!string.IsNullOrEmpty(desc))
            {
                attrDesc = string.Format("{0}{1}\n", attrDesc, desc);
            }
        }
        return attrDesc;
    }

    /// <summary>
    /// Copies the attribute values into a 1-based Lua table. With _isGreaterZero, values of 0 or
    /// below are left out: those slots stay nil, and the later values are not shifted down.
    /// </summary>
    public static string GetMagicDesc(MagicAttrib attr,bool _isGreaterZero = false)
    {
        string attrDesc = string.Empty;
        LuaTable table = LuaScriptMgr.Instance.NewLuaTable();
        int[] values = attr.value;
        for (int i = 0, length = values.Length; i < length; ++i)
        {
            if (_isGreaterZero)
            {
                if (values[i] > 0)
                    table[i + 1] = values[i];
            }
            else
            {
                table[i + 1] = values[i];
            }
        }
        // The Lua function FightSkill.GetMagicDesc receives the attribute type's name string, the
        // value table, null and two false flags. Only its first return value is used.
        object[] strDesc = LuaScriptMgr.Instance.CallTableFunction("FightSkill", "GetMagicDesc", new object[] {
            MagicDesc.GetStringFromId(attr.attribType),table, null, false ,false });
        // The table is released as soon as the call returns, since nothing else here uses it.
        table.Dispose();
        if (strDesc != null && strDesc.Length > 0)
        {
            string desc = (string)strDesc[0];
            // The emptiness check ignores line breaks, so a result made only of line breaks counts
            // as empty. The returned text comes from the original result, so it keeps its line
            // breaks, with <...> tags stripped.
            desc = desc.Replace("\r", "").Replace("\n", "");//去处空行成功为止,在此在多的空行
            if (!string.IsNullOrEmpty(desc))
            {
                attrDesc = simpleClearColorSymbol(strDesc[0].ToString());
            }
        }
        return attrDesc;
    }

    /// <summary>
    /// Strips the span from the last '&lt;' seen up to the next '&gt;', then restarts the scan
    /// after each removal until a full pass removes nothing. For example, "&lt;c&gt;fire&lt;/c&gt;"
    /// becomes "fire". A '&gt;' with no earlier '&lt;' is kept, and so is a trailing '&lt;' with no
    /// '&gt;'.
    /// </summary>
    private static string simpleClearColorSymbol(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            int start = -1;
            bool isFinish = false;
            while (!isFinish && str.Length > 0)
            {
                int length = str.Length;
                // index is advanced inside the loop body, so isFinish is set only when a whole
                // pass ends without a removal.
                for (int index = 0; index < length;)
                {
                    if (str[index] == 0x3c)//<
                    {
                        start = index;
                    }
                    else if (str[index] == 0x3e && start >= 0)//>
                    {
                        str = str.Remove(start, index - start + 1);
                        start = -1;
                        break;
                    }
                    if (++index == length)
                        isFinish = true;
                }
            }
        }
        return str;
    }

    /// <summary>
    /// Uses the same scan as simpleClearColorSymbol but over square brackets, so NGUI color tags
    /// vanish: "[ff0000]10[-]" becomes "10". Any other bracketed text, such as "[tip]", is removed
    /// too.
    /// </summary>
    public static string ClearColorSymbol(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            int start = -1;
            bool isFinish = false;
            while (!isFinish && str.Length > 0)
            {
                int length = str.Length;
                for (int index = 0; index < length;)
                {
                    if (str[index] == 0x5b)
                    {
                        start = index;
                    }
                    else if (str[index] == 0x5d && start >= 0)
                    {
                        str = str.Remove(start, index - start + 1);
                        start = -1;
                        break;
                    }
                    if (++index == length)
                        isFinish = true;
                }
            }
        }
        return str;
    }

    //"255,255,255,255"==>color
    public static Color StringToRGBAColor(string val)
    {
        // Four parts give red, green, blue and alpha bytes. Any other count uses the first three
        // parts with alpha 255, so "255,0,0" is opaque red. Each part must parse as a number from
        // 0 to 255, and fewer than three parts throw.
        string[] parts = val.Split(',');
        if (parts.Length == 4)
        {
            return new Color32(byte.Parse(parts[0]), byte.Parse(parts[1]), byte.Parse(parts[2]), byte.Parse(parts[3]));
        }
        else
            return new Color32(byte.Parse(parts[0]), byte.Parse(parts[1]), byte.Parse(parts[2]), 255);
    }

    //"1,-1"==>vector2
    public static Vector2 String2Vector2(string val)
    {
        // Exactly two parts are required. Any other count, null or "", gives zero. The decimal
        // point is always '.', whatever the device's culture.
        if (string.IsNullOrEmpty(val))
            return Vector2.zero;
        string[] parts = val.Split(',');
        if (parts.Length != 2)
            return Vector2.zero;
        return new Vector2(float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
    }

    //"1,-1,1"==>vector3
    public static Vector3 String2Vector3(string val)
    {
        // Null or empty text, or fewer than three parts, gives zero. Parts past the third are
        // ignored. Parsing uses the invariant culture, so '.' is always the decimal point.
        if (string.IsNullOrEmpty(val))
            return Vector3.zero;
        string[] parts = val.Split(',');
        if (parts.Length < 3)
            return Vector3.zero;
        return new Vector3(float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Equal counts count as enough. Only a cost above what is owned turns the owned number red,
    /// while "/cost" keeps its own gray tag either way. For example, 3 and 5 gives
    /// "[e83232]3[-][454545]/5[-]".
    /// </summary>
    public static string GetOwnCostNumShowString(int ownNum, int costNum)
    {
        string format = "[0096ff]{0}[-][454545]/{1}[-]";
        if (costNum > ownNum)
        {
            format = "[e83232]{0}[-][454545]/{1}[-]";
        }
        return string.Format(format, ownNum, costNum);
    }

    /// <summary>
    /// When there is enough, the whole "own/cost" sits in one color tag. When short, only the owned
    /// number is tagged, and "/cost" carries no color of its own.
    /// </summary>
    public static string NotEnoughWhiteAndRedString(int ownNum, int costNum)
    {
        string format = "[00ff00]{0}/{1}[-]";
        if (costNum > ownNum)
        {
            format = "[ff0000]{0}[-]/{1}";
        }
        return string.Format(format, ownNum, costNum);
    }

    //通过货币类型不然拿到图片名称
    public static string GetMoneySpriteName(int moneyType)
    {
        // Experience and family money have their own sprite names. Every other type maps to
        // "money_" plus its number, so 3 gives "money_3".
        switch ((eCurrencyType)moneyType)
        {
            case eCurrencyType.EC_TYPE_Exp:
                return "icon_exp";
            case eCurrencyType.EC_Type_FAMILYMONEY:
                return "familymoney";
            default:
                return string.Format("money_{0}", moneyType);
        }
    }

    #region PlayerCommon 
    /// <summary>
    /// Check if player have enough money.
    /// </summary>
    /// <param name="moneyType"></param>
    /// <param name="totalCost"></param>
    /// <returns></returns>
    public static bool CheckMoney(byte moneyType, int totalCost)
    {
        // Holding exactly the cost counts as enough.
        return Player.me.GetMyECNum((eCurrencyType)moneyType) >= totalCost;
    }

    #endregion

    //格式化数值
    //获取“六位归一化”数值，返回字符串
    public static string NormalizeCountFor6(int count)
    {
		// Counts below 100000 print as they are. From 100000 to 99999999, the count is divided by
		// 10000 and given the first unit of StringsMgr.cstr_unit. From 100000000 up, it is divided
		// by 100000000 and given the second unit. Division truncates: 123456 gives "12" plus the
		// first unit, and 250000000 gives "2" plus the second. Negative counts print unchanged.
		StringBuilder builder = new StringBuilder();

        int result = count; 
        string unit = string.Empty;
        if (count >= 100000)
        {
            //万
            if (count < 100000000)
            {
                result = count / 10000;
                unit = StringsMgr.cstr_unit[0];
            }
            //亿
            else
            {
                result = count / 100000000;
                unit = StringsMgr.cstr_unit[1];
            }
        }

        builder.Append(result);
        builder.Append(unit);

        return builder.ToString();
    }

    //获取“五位归一化”数值，返回字符串
    public static string NormalizeCountFor5(int count)
    {
        // Follows the same rule as NormalizeCountFor6, but the first unit starts at 10000. So 9999
        // prints as is, and 25000 gives "2" plus the first unit.
        StringBuilder builder = new StringBuilder();

        int result = count;
        string unit = string.Empty;
        if (count >= 10000)
        {
            //万
            if (count < 100000000)
            {
                result = count / 10000;
                unit = StringsMgr.cstr_unit[0];
            }
            //亿
            else
            {
                result = count / 100000000;
                unit = StringsMgr.cstr_unit[1];
            }
        }

        builder.Append(result);
        builder.Append(unit);

        return builder.ToString();
    }

    //数值从万开始计算
    //获取“8位归一化”数值，返回字符串
    public static string NormalizeCountFor8(long count,bool showYi = true)
    {
        // With showYi, counts from 10000000 get the first unit (12345678 gives "1234"), and counts
        // from 100000000 get the second unit (250000000 gives "2"). Without showYi, every count
        // from 10000000 up is divided by 10000 with the first unit, so 2500000000 gives "250000".
        // Below 10000000 the count prints unchanged.
        StringBuilder builder = new StringBuilder();

        long result = count;
        string unit = string.Empty;

        if (showYi)
        {
            if (count >= 10000000)
            {
                //万
                if (count < 100000000)
                {
                    result = count / 10000;
                    unit = StringsMgr.cstr_unit[0];
                }
                //亿
                else
                {
                    result = count / 100000000;
                    unit = StringsMgr.cstr_unit[1];
                }
            }
        }
        else
        {
            if (count >= 10000000)
            {
                //万
                result = count / 10000;
                unit = StringsMgr.cstr_unit[0];
            }
            else if (count >= 1000000000)
            {
                //亿
                result = count / 100000000;
                unit = StringsMgr.cstr_unit[1];
            }

        } 

        builder.Append(result);
        builder.Append(unit);

        return builder.ToString();
    }

    #region 时间

    /// <summary>
    /// 分钟时间转成24小时各式
    /// </summary>
    /// <param name="minTime">分钟数</param>
    /// <returns></returns>
    public static string Min2Hour24Format(uint minTime)
    {
        // secTime holds minutes here. It is split into hours and the leftover minutes, and the
        // minutes are always two digits. A one-digit hour prints unpadded, so 75 gives "1:15", 615
        // gives "10:15" and 6000 gives "100:00".
        uint secTime = minTime;
        uint hourTime = secTime / 60;
        secTime %= 60;

        if (hourTime / 10 > 0)
        {
            string hourTimeStr = string.Format("{0}{1}:{2}{3}", 
                (int)(hourTime / 10), (int)(hourTime % 10), (int)(secTime / 10), (int)(secTime % 10));
            return hourTimeStr;
        }

        string timeStr = string.Format("{0}:{1}{2}", 
            (int)(hourTime % 10), (int)(secTime / 10), (int)(secTime % 10));

        return timeStr;
    }

    /// <summary>
    /// 秒转分钟
    /// </summary>
    /// <param name="secTime"></param>
    /// <returns></returns>
    public static string Sec2Min24Format(uint secTime)
    {
        // Splits seconds into minutes and seconds, each padded to two digits. Minutes wrap at 60,
        // so 125 gives "02:05" and 3725 also gives "02:05".
        uint minTime = secTime;
        uint min = minTime / 60;
        minTime %= 60;
        min %= 60;

        string timeStr = string.Format("{0}{1}:{2}{3}", 
            (int)(min / 10), (int)(min % 10), (int)(minTime / 10), (int)(minTime % 10));
        return timeStr;
    }

    /// <summary>
    /// 秒转小时
    /// </summary>
    /// <param name="secTime"></param>
    /// <returns></returns>
    public static string Sec2Hour24Format(int secTime)
    {
        // hour holds the count of minutes and day the count of hours. The result reads
        // hours:minutes:seconds, with minutes and seconds always two digits and hours padded only
        // from 10 up. So 3725 gives "1:02:05" and 36000 gives "10:00:00".
        int minTime = secTime;
        int hour = minTime / 60;
        int day = hour / 60;
        minTime %= 60;
        hour %= 60;

        if (day / 10 > 0)
        {
            string dayTimeStr = string.Format("{0}{1}:{2}{3}:{4}{5}",
                day / 10, day % 10, hour / 10, hour % 10, minTime / 10, minTime % 10);
            return dayTimeStr;
        }

        string timeStr = string.Format("{0}:{1}{2}:{3}{4}",
            day % 10, hour / 10, hour % 10, minTime / 10, minTime % 10);

        return timeStr;
    }

    /// <summary>
    /// 将float类型表示的剩余时间转化为String
    /// </summary>
    /// <param name="left">剩余时间</param>
    /// <returns>转换后的字符串</returns>
    public static string ParseLeftTime2String(float left)
    {
        // Rounds the time up to whole seconds, then shows the largest non-zero unit with the next
        // unit down. It uses the same four tiers as ChangeTimeSencond, but with the shop
        // time-limit strings. For instance, 90060.5 rounds up to 90061 and shows days and hours, 1
        // and 1. Under a minute, the last tier shows only the seconds.
        int timeInt = Mathf.CeilToInt(left);
        DateTime time_n = DateTime.Now.AddSeconds(timeInt);
        TimeSpan ts1 = time_n - DateTime.Now;

        if (ts1.Days > 0)
        {
            return
                string.Format(
                    StringsMgr.GetString("UIIBSHOP_TIMELIMIT1"),
                    ts1.Days,
                    ts1.Hours);
        }
        else if(ts1.Hours > 0)
        {
            return
                string.Format(
                StringsMgr.GetString("UIIBSHOP_TIMELIMIT2"),
                ts1.Hours,
                ts1.Minutes);
        }
        else if (ts1.Minutes > 0)
        {
            return
                string.Format(
                    StringsMgr.GetString("UIIBSHOP_TIMELIMIT3"),
                    ts1.Minutes,
                    ts1.Seconds
                );
        }
        else
        {
         return
            string.Format(
                StringsMgr.GetString("UIIBSHOP_TIMELIMIT4"),
                ts1.Seconds
                );
        }
    }

    #endregion
    
    //获取人物职业的技能名称图片名字
    public static string GetJobNameSprite(int job)
    {
        return string.Format("faction_{0}", job);
    }

    //获取人物职业的头像图片名字
    public static string GetJobHeadSprite(int job)
    {
        return string.Format("job_{0}", job);
    }

    //获取人物职业的小图片名字
    public static string GetJobSmallIcon(int job)
    {
        // Returns the same name as GetJobNameSprite, such as "faction_2" for job 2.
        return string.Format("faction_{0}", job);
    }


    /// <summary>
    /// 根据Job值获取职业名称
    /// </summary>
    /// <param name="job">job</param>
    /// <returns></returns>
    public static string GetJobDes(int job)
    {
        // The number is cast straight to Job, so values outside the enum are passed through as
        // they are.
        return ItemManager.GetJobString((Job)job);
    }

    //设置职业头像图标
    public static void SetJobHeadSprite(UISprite sprite, int job)
    {
        // Unity's bool test on the sprite also skips a destroyed component. The head sprite goes
        // through DynamicAtlasMgr, while the other job and camp setters below write spriteName
        // directly.
        if (sprite)
        {
            DynamicAtlasMgr.Instance.SetUISprite(sprite, GetJobHeadSprite(job));
        }
    }

    //设置技能名称图标
    public static void SetJobSprite(UISprite sprite, int job)
    {
        if (sprite)
        {
            sprite.spriteName = GetJobNameSprite(job);
        }
    }

    public static void SetJobSmallIcon(UISprite sprite, int job)
    {
        if (sprite)
        {
            sprite.spriteName = GetJobSmallIcon(job);
        }
    }

    public static void SetCampSprite(UISprite sprite, int camp)
    {
        if (sprite)
        {
            // Camp 1 gives "ctname_1".
            sprite.spriteName = string.Format("ctname_{0}", camp);
        }
    }

    /// <summary>
    /// 设置称号
    /// </summary>
    /// <param name="item"></param>
    /// <param name="abData"></param>
    public static void SetABTitle(UIMainGeneralItem item, AbilityTitle abData)
    {
        // Hides the description child and shows the title as an icon. Either child may be missing.
        if (item != null)
        {
            if (item.mDes != null)
                item.mDes.gameObject.SetActive(false);
            if (item.mIcon != null)
                SetABTitle(item.mIcon, abData);
        }
    }

    /// <summary>
    ///  设置称号
    /// </summary>
    /// <param name="titleSprite"></param>
    /// <param name="abData"></param>
    public static void SetABTitle(UISprite titleSprite, AbilityTitle abData)
    {
        // Nothing happens until the shared title atlas has been loaded. The scale is reset to one
        // before the new atlas and sprite are applied, so a scale left over from earlier use does
        // not carry into the new icon.
        if (UIManager.ms_title_atlas == null)
            return;

        titleSprite.transform.localScale = Vector3.one;
        titleSprite.atlas = UIManager.ms_title_atlas;
        titleSprite.spriteName = abData.Titleicon;
        titleSprite.MakePixelPerfect();
    }

    public static bool SetABTitle(UILabel titleLabel, UISprite titleSprite, int abLevel)
    {
        // The label is hidden first in every case. On a missing level the sprite keeps whatever it
        // showed, an error is logged and false is returned.
        titleLabel.gameObject.SetActive(false);
        AbilityTitle abData = AbilityTitleMgr.Get(abLevel);
        if (abData != null)
        {
            SetABTitle(titleSprite, abData);
            return true;
        }
        Debug.LogError("SetABTitle Faild !! there is no abLevel " + abLevel);
        return false;
    }

    public static UITextureContext LoadTex(string abName, string resName, UITexture tex)
    {
        // Loads without resetting the texture size. The other overload lets the caller choose.
        return UITextureLoader.Load(abName, resName, tex, null, false);
    }

    public static UITextureContext LoadTex(string abName, string resName, UITexture tex, bool _isResetSize)
    {
        return UITextureLoader.Load(abName, resName, tex, null, _isResetSize);
    }

    public static string GetStringFormat(string strKey, params object[] args)
    {
        // Looks up the localized pattern by key and fills it with args.
        return string.Format(StringsMgr.GetString(strKey), args);
    }

    //设置按钮是否可用
    public static void SetButtonState(UIButton btn, UISprite Bg, bool state)
    {
        // The button may be null, in which case only the background changes. The background itself
        // is required. The disabled state tints it with GrayColor.
        if (btn != null)
        {
            btn.isEnabled = state;
        }
        if (state)
        {
            Bg.color = Color.white;
        }
        else
        {
            Bg.color = GrayColor;
        }
    }

    public static void PlayAlpha(TweenAlpha a, float duration, float fFrom, float fTo, float delay)
    {
        // ResetToBeginning runs after the new values are set, so the tween restarts from fFrom
        // even when it is called mid-play. PlayPosition and PlayScale below follow the same order.
        a.from = fFrom;
        a.to = fTo;
        a.duration = duration;
        a.delay = delay;

        a.ResetToBeginning();
        a.PlayForward();
    }

    public static void PlayPosition(TweenPosition a, float duration, Vector3 fFrom, Vector3 fTo, float delay)
    {
        a.from = fFrom;
        a.to = fTo;
        a.duration = duration;
        a.delay = delay;

        a.ResetToBeginning();
        a.PlayForward();
    }

    public static void PlayScale(TweenScale a, float duration, Vector3 fFrom, Vector3 fTo, float delay)
    {
        a.from = fFrom;
        a.to = fTo;
        a.duration = duration;
        a.delay = delay;

        a.ResetToBeginning();
        a.PlayForward();
    }

    /// <summary>
    /// Reuses the existing children of parent in order, activating each one, and clones template only
    /// for the slots beyond them. Children left over are deactivated. childCount is read before the
    /// loop, so the clones made here are never counted as reused children. callback receives each
    /// item with its index, 0..totalCount-1.
    /// </summary>
    public static void InitItem<T>(Transform parent, T template, int totalCount, Callback<T, int> callback) where T:Component
    {
        int childCount = parent.childCount;
        int childIndex = 0;
        for (int i = 0; i < totalCount; i++)
        {
            T item = null;

            if (childIndex < childCount)
            {
                item = parent.GetChild(childIndex++).GetComponent<T>();
                item.gameObject.SetActive(true);
            }
            else
            {
                // Clones go under parent after the reused children, so a later call counts them in
                // childCount and reuses them.
                item = UIBase.Instantiate(template.gameObject, parent, "").GetComponent<T>();
            }


            if (callback != null)
            {
                callback(item, i);
            }
        }

        // Leftover children are only hidden, never destroyed, so a later call with a larger count
        // can reuse them.
        while (childIndex < childCount)
        {
            parent.GetChild(childIndex++).gameObject.SetActive(false);
        }
    }

    //设置称号
    public static void SetTitle(AbilityTitle title, UISprite sprite)
    {
        // A null title, or a title with empty text, leaves the sprite unchanged.
        if (title != null)
        {
            if (!string.IsNullOrEmpty(title.title))
            {
                SetABTitle(sprite, title);
            }
        }
    }

    public static string GetFiveAttrSprName(SERIES_TYPE mType)
    {
        // Metal maps to the sprite named icon_gold. Any series not listed gives an empty name.
        SERIES_TYPE tmpenum = mType;
        switch (tmpenum)
        {
            case SERIES_TYPE.series_fire:
                return "icon_fire";
            case SERIES_TYPE.series_metal:
                return "icon_gold";
            case SERIES_TYPE.series_water:
                return "icon_water";
            case SERIES_TYPE.series_wood:
                return "icon_wood";
            case SERIES_TYPE.series_earth:
                return "icon_earth";
        }

        return "";
    }

    /// <summary>
    /// Opaque black, used as the disabled tint in SetButtonState. It is public and mutable, so
    /// changing it affects every later call.
    /// </summary>
    public static Color GrayColor = new Color(0, 0, 0, 1);

    /// <summary>
    /// 使相机变灰(时间默认是0.1)
    /// </summary>
    /// <param name="meshCamera">需要置灰的相机</param>
    /// <param name="enable">true / false</param>
    /// <param name="duration">时间默认是0.1</param>
    public static void SetCameraGray(Camera meshCamera, bool enable, float duration = 0.1f)
    {
        //检查相机是否为空
        if (meshCamera == null)
            return;
        // Adds GreyScreen on first use and reuses it afterwards. The duration is written on every
        // call, then the effect is switched on or off.
        GreyScreen ind = meshCamera.GetComponent<GreyScreen>();
        if (ind == null)
            ind = meshCamera.gameObject.AddComponent<GreyScreen>();
        ind.mGradientTime = duration;
        ind.enabled = enable;
    }


    //设置货币图标图片
    public static void SetMoneySprite(UISprite sprite, eRewardType type)
    {
        if (sprite)
        {
            sprite.spriteName = ItemManager.GetISpriteNameOfRewardType(type);
        }
    }

    public static string GetMoneyLableSprite(eRewardType type)
    {
        return ItemManager.GetEmotionNameOfRewardType(type);
    }

    public static string GetMoneyName(int type)
    {
        return ItemManager.GetNameOfRewardType((eRewardType)type);
    }

    public static string ShowLabColor(string content, float val)
    {
        // Ratio bands: 1 and above is orange, 0.9 to under 1 purple, 0.6 to under 0.9 blue, 0.3 to
        // under 0.6 green. Anything else, including negatives and NaN, is normal. For example,
        // 0.75 gives the blue color text.
        if (val >= 1)
        {
            return ItemManager.GetColorStr(content, PropQuality.Orange, false);
        }
        else if (val < 1 && val >= 0.9)
        {
            return ItemManager.GetColorStr(content, PropQuality.Purple, false);
        }
        else if (val < 0.9 && val >= 0.6)
        {
            return ItemManager.GetColorStr(content, PropQuality.Blue, false);
        }
        else if (val < 0.6 && val >= 0.3)
        {
            return ItemManager.GetColorStr(content, PropQuality.Green, false);
        }
        else
        {
            return ItemManager.GetColorStr(content, PropQuality.Normal, false);
        }
    }

    /// <summary>
    /// Uses the same bands as ShowLabColor. Brackets are stripped from the quality color and "ff"
    /// is appended so HexColorToColor gets an alpha. The gray fallback already ends in an alpha,
    /// and its extra "ff" lies past the eight characters HexColorToColor reads.
    /// </summary>
    public static void SetBgColor(UISprite bg, float val)
    {
        string color = "";

        if (val >= 1)
        {
            color = ItemManager.GetColorStr(PropQuality.Orange, false);
        }
        else if (val < 1 && val >= 0.9)
        {
            color = ItemManager.GetColorStr(PropQuality.Purple, false);
        }
        else if (val < 0.9 && val >= 0.6)
        {
            color = ItemManager.GetColorStr(PropQuality.Blue, false);
        }
        else if (val < 0.6 && val >= 0.3)
        {
            color = ItemManager.GetColorStr(PropQuality.Green, false);
        }
        else
        {
            color = "B9B9B9FF";
        }

        color = color.Replace("[", "").Replace("]", "") + "ff";
        bg.color = HexColorToColor(color);
    }

    #region 枚举转化

    /// <summary>
    /// 浮点数转整型
    /// </summary>
    /// <param name="f">目标浮点数</param>
    /// <returns>转化值</returns>
    public static int floatToInt(float f)
    {
        // Rounds to the nearest integer, with halves going away from zero. For a positive f,
        // (int)(f*10+5)/10 equals floor(f+0.5), so 2.5 gives 30/10 = 3 and 2.49 gives 29/10 = 2.
        // The negative branch mirrors this, so -2.5 gives -30/10 = -3.
        int r = 0;
        if (f > 0)
        {
            r = ((int)((f) * 10 + 5) / 10);
        }
        else if (f < 0)
        {
            r = ((int)((f) * 10 - 5) / 10);
        }
        else
        {
            r = 0;
        }
        return r;
    }

    #endregion

    public static void SetMeshCameraActive(bool active)
    {
        // Both the GameObject and the Camera component are set. Turning the camera on therefore
        // also re-enables one whose component alone was switched off, as RenderToTexture does when
        // it gets no texture.
        Camera camera = UIManager.Instance.meshcamera;
        if (camera != null)
        {
            camera.gameObject.SetActive(active);
            camera.enabled = active;
        }
    }

    /// <summary>
    /// 解析配置中的称号
    /// </summary>
    /// <param name="titleString"></param>
    /// <param name="titleSplitString"></param>
    /// <param name="contentSpiltString"></param>
    /// <returns></returns>
    public static List<PlayerProfileSettingMgr.TitleData> ParseCustomTitle(string titleString, string titleSplitString="~!@#$%", string contentSpiltString="^&*%!")
    {
        // Parses text such as "3^&*%!Hero~!@#$%5" into the entries (3, "Hero") and (5, "").
        // Entries are split by titleSplitString, and each entry by contentSpiltString. The first
        // field must parse as an int id, and the second, when present, is the content. Fields past
        // the second are ignored, entries whose id does not parse are skipped, and null or empty
        // input gives an empty list. The raw input is logged on every call.
        Debug.Log("ParseCustomTitle:" + titleString);
        List<PlayerProfileSettingMgr.TitleData> list = new List<PlayerProfileSettingMgr.TitleData>();
        if (!string.IsNullOrEmpty(titleString))
        {
            string[] _tempArray = titleString.Split(new string[]{ titleSplitString }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < _tempArray.Length; i++)
            {
                if(!string.IsNullOrEmpty(_tempArray[i]))
                {
                    var _contentString = _tempArray[i].Split(new string[] { contentSpiltString }, System.StringSplitOptions.RemoveEmptyEntries);
                    int _id = 0;
                    if (int.TryParse(_contentString[0], out _id))
                    {
                        string _content = "";
                        if (_contentString.Length > 1)
                        {
                            _content = _contentString[1];
                        }
                        list.Add(new PlayerProfileSettingMgr.TitleData
                        {
                            Id = _id,
                            Content = _content
                        });

                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// color转化（输入参数"FCEDCAFF"，"FCEDCA"）
    /// </summary>
    /// <param name="strColor"></param>
    /// <returns></returns>
    public static Color HexColorToColor(string strColor)
    {
        // Reads two hex digits each for red, green, blue and alpha from the first eight
        // characters, as in "FCEDCAFF". Text of seven characters or fewer, including six-digit
        // colors, logs an error and gives white. Null or empty text gives white with no log.
        // Convert.ToInt32 with base 16 accepts the "0x" prefix added here, and a non-hex digit
        // throws.
        Color currColor = Color.white;
        if (strColor != "" && strColor != null)
        {
            if (strColor.Length > 7)//FCE3C6FF
            {
                int r, g, b,a;
                r = Convert.ToInt32("0x" + strColor.Substring(0, 2), 16);
                g = Convert.ToInt32("0x" + strColor.Substring(2, 2), 16);
                b = Convert.ToInt32("0x" + strColor.Substring(4, 2), 16);
                a = Convert.ToInt32("0x" + strColor.Substring(6, 2), 16);
                currColor = new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
            }
            else
            {
                Debug.LogError("Check Your Color:" + strColor);
            }
        }
        return currColor;
    }

    /// <summary>
    /// 根据货币类型获取图片资源名字
    /// eCurrencyType之前有个UIHelper.GetMoneySpriteName
    /// </summary>
    /// <returns></returns>
    public static string GetEC_IconName(eCurrencyType ecType)
    {
        // Delegates to GetMoneySpriteName through the enum's number.
        return GetMoneySpriteName((int)ecType);
    }

    public static string GetLabColor(int countInBag, int needNum)
    {
        // Equal counts count as enough and get the first color.
        if (countInBag >= needNum)
            return string.Format("[66C00EFF]{0}/{1}[-]", countInBag, needNum);
        return string.Format("[FF0000FF]{0}/{1}[-]", countInBag, needNum);
    }

    public static string ParseCurrency2LabelName(int currency)
    {
        // Maps currency codes to inline tags. Codes not listed give an empty string.
        switch (currency)
        {
            case 1:
                return "<g>"; ;
            case 2:
                return "<bg>";
            case 3:
                return "<s>";
            case 4:
                return "<bs>";
            case 10:
                return "<jh>";
            case 11:
                return "<cl>";
            case 12:
                return "<jx>";
            default:
                return "";
        }
    }

    /// <summary>
    ///  解析1,31,26,5格式
    /// </summary>
    /// <param name="gdpl"></param>
    /// <returns></returns>
    public static ItemIndex Parse2ItemIndex(string[] gdpl)
    {
        // Reads four strings as genre, detail type, particular and level, as in
        // ["1","31","26","5"]. Extra entries are ignored. A null or shorter array leaves the
        // default ItemIndex, and a non-numeric entry throws.
        ItemIndex mItemIndex = new ItemIndex();
        if (gdpl != null && gdpl.Length >= 4)
        {
            mItemIndex.nGenre = int.Parse(gdpl[0]);
            mItemIndex.nDetailType = int.Parse(gdpl[1]);
            mItemIndex.nParticular = int.Parse(gdpl[2]);
            mItemIndex.nLevel = int.Parse(gdpl[3]);
        }

        return mItemIndex;
    }

    /// <summary>
    /// 解析（Btn）内容信息
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="param"></param>
    public static void ParseSignAction(eActBtnClickEventType eventType, string param, UIData rData = null)
    {
        // Event types other than the three handled here do nothing.
        switch (eventType)
        {
            case eActBtnClickEventType.npcPos:
                {
                    NpcPosLink.OnClick(param);
                }
                break;
            case eActBtnClickEventType.openUI:
                {
                    //打开界面，并且附带相关数据
                    if (rData == null)//参数都没传进来
                        UIManager.Instance.OpenUI(param);
                    else
                        UIManager.Instance.OpenUI(param, rData);
                }
                break;
            case eActBtnClickEventType.useItem:
                { 
                    //使用物品 1。同类的所有物品取出来 2。循环遍历操作
                    int _index1, _index2, _index3, _index4 = 0;
                    // param lists items as "genre,detail,particular,level" entries separated by
                    // ';'. Entries without exactly four integers are skipped.
                    string[] _strArray = param.Split(new char[] { ';' });
                    //遍历所有格式数据
                    bool isCan = false;
                    string itemName = "";
                    for (int i = 0; i < _strArray.Length; i++)
                    {
                        string[] _temp = _strArray[i].Split(new char[] { ',' });
                        if (_temp.Length == 4 &&
                            Int32.TryParse(_temp[0], out _index1) &&
                            Int32.TryParse(_temp[1], out _index2) &&
                            Int32.TryParse(_temp[2], out _index3) &&
                            Int32.TryParse(_temp[3], out _index4))
                        { 
                            ItemIndex index = new ItemIndex
                            {
                                nGenre = _index1,
                                nDetailType = _index2,
                                nParticular = _index3,
                                nLevel = _index4
                            };
                            //获取物品
                            Item item = ItemManager.instance.GetItemByIndex(index, ITEM_ROOM.MAINBAG);
                            // Every listed item found in the main bag whose cell is non-zero is
                            // used once, not only the first one found.
                            if(item != null)
                            {
                                // The first item name seen, whether the item was found or only
                                // created from its index, is kept in its quality color for the
                                // tip.
                                if (string.IsNullOrEmpty(itemName))
                                {
                                    itemName =  ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality,false);
                                }
                                var pos = PlayerItem.GetItemPos(item.id);
                                if (PlayerItem.GetRoom(pos.room).GetCell(pos.x, pos.y) != 0)
                                {
                                    ProtocolFuns.UseItem(pos, Player.me.GetNpc().id, 1);
								    isCan = true;
                                }
                            }
                            else
							{
                                if (string.IsNullOrEmpty(itemName))
                                {
                                    item = Item.CreateItem(index);
                                    if (item != null)
                                    {
                                        itemName = ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality, false);
                                    }
                                }
                            }

                        }
                    }

                    // The tip shows only when no item was used and at least one entry gave an item
                    // name.
                    if (!isCan && !string.IsNullOrEmpty(itemName))
                    {
                        UIManager.Instance.PushScreenTip(string.Format(StringsMgr.GetString("C_NEEDITEM"), itemName));
                    }
                }
                break;
        }
    }


    /// <summary>
    /// 把eRewardType转化为eCurrencyType
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static eCurrencyType RewardType2CurrencyType(eRewardType type)
    {
        // Covers the eleven types that exist on both sides. CurrencyType2RewardType maps the same
        // eleven pairs back, and any other value becomes EC_UnKnown here.
        switch (type)
        {
            case eRewardType.REWARD_Type_Exp:
                return eCurrencyType.EC_TYPE_Exp;
            case eRewardType.REWARD_Type_Jinbi:
                return eCurrencyType.EC_TYPE_JINBI;
            case eRewardType.REWARD_Type_Yinbi:
                return eCurrencyType.EC_TYPE_YINBI;
            case eRewardType.REWARD_Type_Xianyu:
                return eCurrencyType.EC_TYPE_XIANYU;
            case eRewardType.REWARD_Type_Lingyu:
                return eCurrencyType.EC_TYPE_LINGYU;
            case eRewardType.REWARD_Type_XiaYi:
                return eCurrencyType.EC_Type_XIAYI;
            case eRewardType.REWARD_Type_WuXun:
                return eCurrencyType.EC_Type_WUXUN;
            case eRewardType.REWARD_Type_FamilyDonate:
                return eCurrencyType.EC_Type_FAMILYDONATE;
            case eRewardType.REWARD_Type_FamilyMoney:
                return eCurrencyType.EC_Type_FAMILYMONEY;
            case eRewardType.REWARD_Type_CuLian:
                return eCurrencyType.EC_TYPE_CuLian;
            case eRewardType.REWARD_Type_JiangXin:
                return eCurrencyType.EC_TYPE_JiangXin;
            default:
                return eCurrencyType.EC_UnKnown;
        }
    }

    /// <summary>
    /// Inverse of RewardType2CurrencyType over the same eleven pairs. Any other value becomes
    /// REWARD_Type_None.
    /// </summary>
    public static eRewardType CurrencyType2RewardType(eCurrencyType type)
    {
        switch (type)
        {
            case eCurrencyType.EC_TYPE_Exp:
                return eRewardType.REWARD_Type_Exp;
            case eCurrencyType.EC_TYPE_JINBI:
                return eRewardType.REWARD_Type_Jinbi;
            case eCurrencyType.EC_TYPE_YINBI:
                return eRewardType.REWARD_Type_Yinbi;
            case eCurrencyType.EC_TYPE_XIANYU:
                return eRewardType.REWARD_Type_Xianyu;
            case eCurrencyType.EC_TYPE_LINGYU:
                return eRewardType.REWARD_Type_Lingyu;
            case eCurrencyType.EC_Type_XIAYI:
                return eRewardType.REWARD_Type_XiaYi;
            case eCurrencyType.EC_Type_WUXUN:
                return eRewardType.REWARD_Type_WuXun;
            case eCurrencyType.EC_Type_FAMILYDONATE:
                return eRewardType.REWARD_Type_FamilyDonate;
            case eCurrencyType.EC_Type_FAMILYMONEY:
                return eRewardType.REWARD_Type_FamilyMoney;
            case eCurrencyType.EC_TYPE_CuLian:
                return eRewardType.REWARD_Type_CuLian;
            case eCurrencyType.EC_TYPE_JiangXin:
                return eRewardType.REWARD_Type_JiangXin;
            default:
                return eRewardType.REWARD_Type_None;
        }
    }

    /// <summary>
    /// 根据目标物品列表的物品数及目标物品数一致，并以传入的物品为模板生成
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="templateItem"></param>
    /// <param name="count"></param>
    public static void GenerateItem<T>(List<T> list, T templateItem, int count) where T : MonoBehaviour
    {
        // Extra items beyond count are only hidden and stay in the list. Missing items are cloned
        // from templateItem under its parent and appended, and clones copy the template's active
        // state. Nothing is shown here: shrinking from 5 to 3 and growing back to 5 leaves items 3
        // and 4 hidden until the caller activates them.
        if (list.Count > count)
        {
            for (int i = list.Count - 1; i > count - 1; --i)
            {
                var item = list[i];
                item.gameObject.SetActive(false);
            }
        }
        else if (list.Count < count)
        {
            int stepCount = count - list.Count;
            for (int i = 0; i < stepCount; i++)
            {
                var item = GameObject.Instantiate(templateItem, templateItem.transform.parent);
                list.Add(item);
            }
        }
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go == null)
        {
            return;
        }
        // Skips SetActive when the state already matches, and ignores a null object.
        if (go.activeSelf != state)
        {
            go.SetActive(state);
        }
    }

    public static bool ProcessUse(ItemIndex index, string className, int[] param)
    {
       // Delegates to UITips.ProcessUse unchanged.
       return UITips.ProcessUse(index, className, param);
    }

    public static void RenderToTexture(Camera camera,UITexture texture)
    {
        // Without a texture, the camera component is switched off so it stops rendering, and an
        // error is logged.
        if (texture == null)
        {
            camera.enabled = false;
            Debug.LogError("texture is null");
            return;
        }

        // One RenderToUITexture component is added per camera on first use, and it is
        // re-initialised on every later call.
        RenderToUITexture render = camera.gameObject.GetComponent<RenderToUITexture>();
        if (render==null)
        {
            render = camera.gameObject.AddComponent<RenderToUITexture>();
        }
        render.Init(camera,texture);
    }

    public static void TrickHide(GameObject gameObject)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }

    public static string ChangeTime(float ftime)
    {
        // Truncates to whole seconds. Hours appear only when non-zero and are not padded, and
        // minutes are padded only when hours show. So 3725 gives "1:02:05" and 65 gives "1:05".
        int fTime = (int)ftime;
        int hour = fTime / 3600;
        int min = (fTime % 3600) / 60;
        int sec = fTime % 60;
        if (hour > 0)
        {
            return string.Format("{0}:{1}:{2}", hour, min < 10 ? string.Format("0{0}", min) : min.ToString(),
                sec < 10 ? string.Format("0{0}", sec) : sec.ToString());
        }
        else
        {
            return string.Format("{0}:{1}", min, sec < 10 ? string.Format("0{0}", sec) : sec.ToString());
        }
    }

    /// <summary>
    /// 获取角色相机配置文件索引值
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public static int GetRoleCameraConfigIndex(string val)
    {
        // Accepts either the number or the series name for each of the five entries. Anything else
        // falls back to 0, the same as "1".
        switch (val)
        {
            case "1"://伏藏罗道
            case "series_wood":
                return 0;
            case "2"://叶竖风
            case "series_water":
                return 1;
            case "3"://赤炎将离
            case "series_fire":
                return 2;
            case "4"://撒人间
            case "series_earth":
                return 3;
            case "5"://奚令时
            case "series_metal":
                return 4;
        }
        return 0;
    }

    public static bool GameObjectIsFar(GameObject go)
    {
        // True only when all three local coordinates exceed 10000, which FarPosition (20000 on
        // each axis) satisfies.
        return go.transform.localPosition.x > 10000f && go.transform.localPosition.y > 10000f && go.transform.localPosition.z > 10000f;
    }

    public static void MoveGameObjectFar(GameObject go)
    {
        // Parks the object at FarPosition in its parent's space, where GameObjectIsFar reports
        // true.
        go.transform.localPosition = FarPosition;
    }


    static Vector3 farPosition = new Vector3(0,5000f,0f);
    public static void MoveGameoObjectZero(GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
    }

    public static Vector3 FarPosition = new Vector3(20000f,20000f,20000f);


    public static string GetGodWeaponModelResName(int modelId)
    {
        // The model id is padded to three digits, so 7 gives "weapon_007".
        string resName = string.Format("weapon_{0:D3}", modelId);
        return resName;
    }

    public static string GetGodWeaponModelAbName(int factionId, string resName)
    {
        // resName is lowercased into the bundle path under the faction's class folder.
        string abName = string.Format("actorskeleton/weapons/class{0}/{1}", factionId, resName.ToLower());
        return abName;
    }

    public static string GetGodWeaponEffectResName(int factionId, int effectId)
    {
        // A negative effect id gives null. The faction id is padded to two digits, so faction 3
        // with effect 12 gives "class03_wuqi_12".
        if (effectId < 0)
        {
            return null;
        }
        string resName = string.Format("class{0:D2}_wuqi_{1}", factionId, effectId);
        return resName;
    }

    public static string GetGodWeaponEffectAbName(int factionId, string resName)
    {
        // A null resName passes through as null, so the result of GetGodWeaponEffectResName can be
        // passed in directly.
        if (resName == null)
        {
            return null;
        }
        string abName = string.Format("effects/equip/class{0:D2}/{1}", factionId, resName.ToLower());
        return abName;
    }

    public static string GetNormalizeCount(int count)
    {
        // Follows the same rule as NormalizeCountFor6, but the first unit starts at 1000000. So
        // 999999 prints as is, and 1234567 gives "123" plus the first unit.
        StringBuilder builder = new StringBuilder();

        int result = count; 
        string unit = string.Empty;
        if (count >= 1000000)
        {
            //万
            if (count < 100000000)
            {
                result = count / 10000;
                unit = StringsMgr.cstr_unit[0];
            }
            //亿
            else
            {
                result = count / 100000000;
                unit = StringsMgr.cstr_unit[1];
            }
        }

        builder.Append(result);
        builder.Append(unit);

        return builder.ToString();
    }

    public static string GetNormalizeCount(uint count)
    {
        // The uint version of the same rule, so values from 2147483648 up, which int cannot hold,
        // also get the second unit.
        StringBuilder builder = new StringBuilder();

        uint result = count;
        string unit = string.Empty;
        if (count >= 1000000)
        {
            //万
            if (count < 100000000)
            {
                result = count / 10000;
                unit = StringsMgr.cstr_unit[0];
            }
            //亿
            else
            {
                result = count / 100000000;
                unit = StringsMgr.cstr_unit[1];
            }
        }

        builder.Append(result);
        builder.Append(unit);

        return builder.ToString();
    }

    //显示VIP
    public static void SetVIPIcon(int vip, UISprite icon, UISprite icon2 = null)
    {
        // Levels under 10 use one digit sprite and hide icon2. From 10 up, the tens go to icon and
        // the ones to icon2, so 12 shows "1" and "2". Without icon2, only the tens digit appears.
        if (vip < 10)
        {
            icon.spriteName = vip.ToString();
            icon.MakePixelPerfect();

            if (icon2 != null)
            {
                icon2.gameObject.SetActive(false);
            }
        }
        else
        {
            int shi= vip / 10;
            int ge = vip % 10;

            icon.spriteName = shi.ToString();
            icon.MakePixelPerfect();

            if (icon2 != null)
            {
                icon2.spriteName = ge.ToString();
                icon2.MakePixelPerfect();
                icon2.gameObject.SetActive(true);
            }
        }
    }

    #region  vip配置表

    public static void SetVipInfo(UISprite vipIcon, UILabel lvLab, int vipLv)
    {
        // The level picks a badge sprite in bands: 0, 1 to 4, 5 to 8, 9 to 12, and everything
        // else, including negatives. Every branch sets the same two gradient colors, so only the
        // sprite varies with level.
        string iconStr = "zx_09";
        Color topC = GameUtils.HexToColor("FFF56FFF");//默认金色
        Color bottomC = GameUtils.HexToColor("FFDBA5FF");
        if (vipLv == 0)
        {
            iconStr = "zx_09";
            topC = GameUtils.HexToColor("FFF56FFF");//默认金色
            bottomC = GameUtils.HexToColor("FFDBA5FF");
        }
        else if (vipLv >= 1 && vipLv <= 4)
        {
            iconStr = "zx_06";
            topC = GameUtils.HexToColor("FFF56FFF");//默认金色
            bottomC = GameUtils.HexToColor("FFDBA5FF");
        }
        else if (vipLv > 4 && vipLv <= 8)
        {
            iconStr = "zx_05";
            topC = GameUtils.HexToColor("FFF56FFF");//默认金色
            bottomC = GameUtils.HexToColor("FFDBA5FF");
        }
        else if (vipLv > 8 && vipLv <= 12)
        {
            iconStr = "zx_07";
            topC = GameUtils.HexToColor("FFF56FFF");//默认金色
            bottomC = GameUtils.HexToColor("FFDBA5FF");
        }
        else
        {
            iconStr = "zx_08";
            topC = GameUtils.HexToColor("FFF56FFF");//默认金色
            bottomC = GameUtils.HexToColor("FFDBA5FF");
        }
        vipIcon.spriteName = iconStr;
        lvLab.text = vipLv.ToString();
        lvLab.gradientTop = topC;
        lvLab.gradientBottom = bottomC;
    }

    #endregion

    #region  ui模型展示

    /// <summary>
    /// 将模型显示到UITexture上
    /// 控制模型
    /// 坐标不需要考虑，员工父节点已经确定了坐标
    /// </summary>
    public static void ShowUIModel(UIModelArgs uiModelArgs)
    {
        // A mesh and a target texture are required. The root and camera are created on first use
        // and reused on later calls with the same args.
        if (uiModelArgs == null)
            return;

        if (uiModelArgs.avatarMesh == null)
        {
            Debug.LogError("avatarMesh is null");
            return;
        }

        if (uiModelArgs.texture == null)
        {
            Debug.LogError("target texture is null");
            return;
        }

        if (uiModelArgs.rootNode == null)
        {
            uiModelArgs.rootNode = new GameObject("ModelRoot");
            // The root survives scene loads and stays until ReleaseUIModel destroys it.
            GameObject.DontDestroyOnLoad(uiModelArgs.rootNode);
        }

        //将mesh挂到节点下
        uiModelArgs.avatarMesh.gameObject.transform.parent = uiModelArgs.rootNode.transform;
        uiModelArgs.avatarMesh.gameObject.transform.localPosition = Vector3.zero;
        uiModelArgs.avatarMesh.gameObject.transform.localRotation = Quaternion.identity;
        // The preview camera's culling mask below shows only the UIMesh layer, so the mesh must be
        // on it to appear.
        uiModelArgs.avatarMesh.SetLayer(Layers.UIMesh);
        
        //相机初始化
        if (uiModelArgs.camera == null)
        {
            // A camera made here is owned by the args object and destroyed by ReleaseUIModel.
            uiModelArgs.camera = new GameObject("Camera").AddComponent<Camera>();
        }

        //相机挂到节点下
        uiModelArgs.camera.gameObject.transform.parent = uiModelArgs.rootNode.transform;
        uiModelArgs.camera.gameObject.transform.localPosition = uiModelArgs.cameraPosition;
        uiModelArgs.camera.gameObject.transform.localRotation = Quaternion.Euler(uiModelArgs.cameraRotation);
        uiModelArgs.camera.fieldOfView = uiModelArgs.fieldOfView;
        uiModelArgs.camera.cullingMask = LayerMask.GetMask(Layers.UIMesh.ToString());
        // Clearing to a transparent color keeps the texture see-through around the model.
        uiModelArgs.camera.clearFlags = CameraClearFlags.Color;
        uiModelArgs.camera.backgroundColor = Color.clear;
        uiModelArgs.camera.allowMSAA = false;
        uiModelArgs.camera.allowHDR = false;
        uiModelArgs.camera.nearClipPlane = 1;
        uiModelArgs.camera.farClipPlane = 100;

        // Runs after the camera is fully set up, binding this camera's output to the UITexture.
        RenderToTexture(uiModelArgs.camera, uiModelArgs.texture);

        //设置倒影
        if(uiModelArgs.hasReflection)
        {
            uiModelArgs.avatarMesh.AddReflection(uiModelArgs.reflectionOffset);
        }

        //处理旋转
        if(uiModelArgs.rotateObj != null)
        {
            uiModelArgs.rotateObj.mTarget = uiModelArgs.avatarMesh.gameObject.transform;
        }

        //处理特效
        if(uiModelArgs.effectAbName.Count == uiModelArgs.effectResName.Count)
        {
            // Effects are rebuilt only when the bundle and resource name lists match in length.
            // Earlier instances are stopped and dropped first, so repeated calls do not stack
            // effects. bindRotate is read at the same index, so it must be at least as long.
            for(int i = 0; i < uiModelArgs.effectInstance.Count; ++i)
            {
                uiModelArgs.effectInstance[i].Stop();
            }
            uiModelArgs.effectInstance.Clear();

            for (int i = 0; i < uiModelArgs.effectAbName.Count; ++i)
            {
                // 播放Effect
                VisualEffect sigleEffIns = ResourceManager<GameObject, VisualEffectManager>.GetInstance().CreateVisualEffect(
                    uiModelArgs.effectAbName[i].ToLower(),
                    uiModelArgs.effectResName[i].ToLower(),
                    default(VisualEffectGroup),
                    new VisualEffect.EffectLoadedCallback((effectObj) =>
                    {
                        //设置特效层为ui模型摄影机层，否则无法渲染，只有此特效管理器会设置层
                        GameObjectTools.SetLayerRecursively(effectObj, Layers.UIMesh);
                    }));
                // An effect that fails to create is skipped. Each created effect is bound to the
                // mesh, set to loop, and kept in effectInstance so it can be stopped later.
                if (null != sigleEffIns)
                {
                    VfxDesc desc = sigleEffIns.VfxDescription;
                    desc.bindActive = true;
                    desc.bindRotate = uiModelArgs.bindRotate[i];
                    desc.loop = true;
                    sigleEffIns.VfxDescription = desc;
                    sigleEffIns.PlayOn(uiModelArgs.avatarMesh.gameObject, Vector3.zero);
                    uiModelArgs.effectInstance.Add(sigleEffIns);
                }
            }

        }
    }

    /// <summary>
    /// 释放UI模型资源
    /// </summary>
    /// <param name="uiModelArgs"></param>
    public static void ReleaseUIModel(UIModelArgs uiModelArgs)
    {
        // Releases the mesh resources, then destroys the camera and the root, nulling each so the
        // next ShowUIModel builds fresh ones.
        if (uiModelArgs == null)
            return;

        if (uiModelArgs.avatarMesh != null)
        {
            uiModelArgs.avatarMesh.ReleaseAll();
            uiModelArgs.avatarMesh = null;
        }

        if (uiModelArgs.camera != null)
        {
            GameObject.Destroy(uiModelArgs.camera.gameObject);
            uiModelArgs.camera = null;
        }

        if (uiModelArgs.rootNode != null)
        {
            GameObject.Destroy(uiModelArgs.rootNode);
            uiModelArgs.rootNode = null;
        }

        // Effects are stopped but the list is kept. ShowUIModel clears it on its next pass over
        // the effects.
        for(int i = 0; i < uiModelArgs.effectInstance.Count; ++i)
        {
            uiModelArgs.effectInstance[i].Stop();
        }
    }

#endregion

    #region  运营活动用到接口
    public static int GetActBeginTime(int nType, int nClientIndex)
    {
        // Calls Lua WealManager.GetWealData for the type and client index, and reads slot 5 of the
        // returned table as the begin time. Lua numbers arrive as double, hence the cast through
        // double to int. When Lua returns nothing, an error is logged and 0 is returned.
        object[] result = LuaScriptMgr.Instance.CallTableFunction("WealManager", "GetWealData", nType, nClientIndex);
        if (result != null)
        {
            LuaTable wealDataTable = result[0] as LuaTable;
            int nTime = (int)(double)wealDataTable[5];
            return nTime;
        }
        else
        {
            Debug.LogError("pls check your active config!");
        }
        return 0;
    }

    public static int GetAwardId(int nType, int nClientIndex)
    {
        // Same call as GetActBeginTime, reading slot 6 as the award id.
        object[] result = LuaScriptMgr.Instance.CallTableFunction("WealManager", "GetWealData", nType, nClientIndex);
        if (result != null)
        {
            LuaTable wealDataTable = result[0] as LuaTable;
            int nId = (int)(double)wealDataTable[6];
            return nId;
        }
        else
        {
            Debug.LogError("pls check your active config!");
        }
        return 0;
    }

    public static int GetActEndTime(int nType, int nClientIndex)
    {
        // Same call, reading slot 7 as the end time.
        object[] result = LuaScriptMgr.Instance.CallTableFunction("WealManager", "GetWealData", nType, nClientIndex);
        if (result != null)
        {
            LuaTable wealDataTable = result[0] as LuaTable;
            int nTime = (int)(double)wealDataTable[7];
            return nTime;
        }
        else
        {
            Debug.LogError("pls check your active config!");
        }
        return 0;
    }

    public static int GetShowFlagType(int nType, int nClientIndex)
    {
        // Same call, reading slot 8 as the flag type.
        object[] result = LuaScriptMgr.Instance.CallTableFunction("WealManager", "GetWealData", nType, nClientIndex);
        if (result != null)
        {
            LuaTable wealDataTable = result[0] as LuaTable;
            int nFlagType = (int)(double)wealDataTable[8];
            return nFlagType;
        }
        else
        {
            Debug.LogError("pls check your active config!");
        }
        return 0;
    }

    public static int GetWealId(int nType, int nClientIndex)
    {
        // Same call, reading slot 1 as the weal id.
        object[] result = LuaScriptMgr.Instance.CallTableFunction("WealManager", "GetWealData", nType, nClientIndex);
        if (result != null)
        {
            LuaTable wealDataTable = result[0] as LuaTable;
            int nId = (int)(double)wealDataTable[1];
            return nId;
        }
        else
        {
            Debug.LogError("pls check your active config!");
        }
        return 0;
    }

    #endregion

    #region MainUIOperate

    /// <summary>
    /// 主UI操作
    /// 用于分解一系列复杂操作为单个操作,方便处理时机
    /// </summary>
    /// <param name="operateVal">操作枚举</param>
    public static void MainUIOperate(int operateVal)
    {
        //关闭所有界面
        if ((operateVal & 1) > 0)
        {
            //关闭多个UI
           UIManager.Instance.CloseAllUI();
            // Bits are tested in the order 1, 2, 4, 8, 16 and can be combined, so 3 closes every
            // UI and then stops pathing. Bit 1 also hides the chat panel when it is showing.
            UIMain uiMain = UIManager.Instance.mUIMain;
            if (uiMain && !uiMain.mChat.Hide)
            { 
                //关闭聊天界面
                uiMain.mChat.Hide = true;
            }
        }
        //停止自动寻路
        if ((operateVal & 2) > 0)
        {
            // Bit 2 stops the player AI, the auto path and the auto task.
            Messenger<bool>.Broadcast("StopMainPlayerAI", true);
            Messenger.Broadcast("StopAutoPath");
            AutoTask.StopTask(true);
        }
        //隐藏ui上主角色按键
        if ((operateVal & 4) > 0)
        {
            UIMain uiMain = UIManager.Instance.mUIMain;
            if (uiMain && uiMain.mFunctionsBtn.activeSelf)
            { 
                // Bit 4 switches the main UI into fight state only while mFunctionsBtn is active.
                // Bit 8 switches it back only while mSkillBtnParent is active. RequireReceiver
                // logs an error if nothing handles switchFightState.
                uiMain.SendMessage("switchFightState",true, SendMessageOptions.RequireReceiver);
            }
        }
        //打开ui上主角色按键
        if ((operateVal & 8) > 0)
        {
            UIMain uiMain = UIManager.Instance.mUIMain;
            if (uiMain && uiMain.mSkillBtnParent.activeSelf)
            { 
                uiMain.SendMessage("switchFightState", false, SendMessageOptions.RequireReceiver);
            }
        }
        if ((operateVal & 16) > 0)
        { 
            // Bit 16 broadcasts the newbie guide's show-top-right-functions message.
            Messenger<bool>.Broadcast("Key_NewbieGuideShowTopRightFunc",true);
        }

    }

    #endregion


    public static string GetCardQltBg(PropQuality q)
    {
        // The three orange grades share one card frame, while each red grade has its own.
        // Qualities not listed give an empty string.
        switch (q)
        {
            case PropQuality.Normal:
                return "kp_s0";
            case PropQuality.Green:
                return "kp_s1";
            case PropQuality.Blue:
                return "kp_s2";
            case PropQuality.Purple:
                return "kp_s3";
            case PropQuality.Orange:
            case PropQuality.Orange2:
            case PropQuality.Orange3:
                return "kp_s4";
            case PropQuality.Red1:
                return "kp_s5";
            case PropQuality.Red2:
                return "kp_s6";
            case PropQuality.Red3:
                return "kp_s7";
            default:
               return "";
        }
    }

    public static string GetCardTexBg(PropQuality q)
    {
        // Same grading as GetCardQltBg, for the large card background sprites.
        switch (q)
        {
            case PropQuality.Normal:
                return "kp_b0";
            case PropQuality.Green:
                return "kp_b1";
            case PropQuality.Blue:
                return "kp_b2";
            case PropQuality.Purple:
                return "kp_b3";
            case PropQuality.Orange:
            case PropQuality.Orange2:
            case PropQuality.Orange3:
                return "kp_b4";
            case PropQuality.Red1:
                return "kp_b5";
            case PropQuality.Red2:
                return "kp_b6";
            case PropQuality.Red3:
                return "kp_b7";
            default:
               return "";
        }
    }

    public static string GetGemQltBg(PropQuality q)
    {
        // Gem frames use one sprite for all orange grades and one for all red grades.
        switch (q)
        {
            case PropQuality.Normal:
                return "sg_q0";
            case PropQuality.Green:
                return "sg_q1";
            case PropQuality.Blue:
                return "sg_q2";
            case PropQuality.Purple:
                return "sg_q3";
            case PropQuality.Orange:
            case PropQuality.Orange2:
            case PropQuality.Orange3:
                return "sg_q4";
            case PropQuality.Red1:
            case PropQuality.Red2:
            case PropQuality.Red3:
                return "sg_q5";
            default:
               return "";
        }
    }

    public static string GetItemQltBg(PropQuality q)
    {
        // Orange2 and Orange3 use 4, red grades use 5 and gold grades use 6. Any other quality
        // uses its own enum value, so those box names follow the enum numbering.
        int r = 0;
        switch (q)
        {
            case PropQuality.Orange2: 
            case PropQuality.Orange3: 
                r = 4;
                break;
            case PropQuality.Red1: 
            case PropQuality.Red2: 
            case PropQuality.Red3: 
                r = 5;
                break;
            case PropQuality.Gold1: 
            case PropQuality.Gold2: 
            case PropQuality.Gold3: 
                r = 6;
                break;
            default:
                r = (int)q;
                break;
        }
        return string.Format("box_q{0}", r);
    }

    public static void SetLabelOffset(UILabel label, ref float y, float offset = 0)
    {
        // Places the label at the current y, then moves y down by the label's height minus its
        // line spacing plus offset. For example, y 0, height 30, spacingY 4 and offset 2 put the
        // label at 0 and leave y at -28. An empty label is placed but takes no room.
        label.transform.localPosition = Vector3.up * y;
        if (!string.IsNullOrEmpty(label.text))
        {
            y -= (label.height - label.spacingY + offset);
        }
    }

}
