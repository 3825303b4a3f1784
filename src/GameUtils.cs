/*
 * Static helpers shared across the game. They convert server coordinates, directions, speeds and
 * frame counts into Unity units, using a 128-to-1 scale and per-map offsets from MapManager. They
 * also snap positions onto the grid map, the navmesh or fly-layer colliders, draw random numbers
 * through GameRandom, convert times, colors and version strings, and turn Unity types into JSON.
 * HttpPost and HttpGet send requests with WebClient and hand the response text to AsynDataSender,
 * a component that holds the result until its FixedUpdate and then calls the caller's callback, so
 * callbacks run inside Unity's frame loop. RandItemList keeps a copy of an array and returns
 * shuffled copies of it.
 */
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System;
using System.Net;
using System.IO;
using UnityEngine;
using UnityEngine.AI;

public class GameUtils
{
    /// <summary>
    /// Server coordinates are Unity units times 128: a server x of 256 is 2 Unity units before the
    /// map offset is added.
    /// </summary>
    public const float ServerToUnityScale = 128f;
    /// <summary>
    /// Server simulation rate in frames per second. FramePerSecondInServer feeds
    /// ServerToUnitySpeed, and its reciprocal below, about 0.0556 s, feeds ServerToUnityTime.
    /// </summary>
    public const float FramePerSecondInServer = 18;    
    public const float SecondPerFrameInServer = 1 / FramePerSecondInServer;    
    
    /// <summary>
    /// Straight-line length of the difference between the two positions, so swapping the arguments
    /// gives the same result.
    /// </summary>
    public static float GetNpcDistance(Npc npcA, Npc npcB) 
    {
        return (npcB.GetPosition() - npcA.GetPosition()).magnitude;
    } 

    /// <summary>
    /// Compares squared distances so no square root is taken, and the boundary counts as inside:
    /// points (0,0) and (3,4) with distance 5 give 25 &lt;= 25, which is true.
    /// </summary>
    public static bool InDistance(float x1, float y1, float x2, float y2, float distance)
    {
        return ((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) <= distance * distance;
    }

    /// <summary>
    /// Uses Unity x and z and drops the height v.y. It subtracts the map offset, scales by 128 and
    /// truncates toward zero: offsetX 10 and v.x 12.5 give mpsX = 2.5 * 128 = 320. Detail finer
    /// than 1/128 unit is lost, so a round trip through ServerToUnityPosition need not return the
    /// same point.
    /// </summary>
    public static void UnityToServerPosition(int mapId, Vector3 v, out int mpsX, out int mpsY)
    {
        MapSettingInfo mapSetting = MapManager.Instance.GetMapSettingInfo(mapId);
        mpsX = (int)((v.x - mapSetting.offsetX) * GameUtils.ServerToUnityScale);
        mpsY = (int)((v.z - mapSetting.offsetY) * GameUtils.ServerToUnityScale);
    }

    /// <summary>
    /// Inverse of UnityToServerPosition: server x 320 with offsetX 10 gives 12.5. The result has y
    /// 0, so callers that need ground height must correct it, for example with ToFixPosition.
    /// </summary>
    public static Vector3 ServerToUnityPosition(int mapId, int x, int y)
    {
        MapSettingInfo mapSetting = MapManager.Instance.GetMapSettingInfo(mapId);
        return new Vector3(x / GameUtils.ServerToUnityScale + mapSetting.offsetX, 0, y / GameUtils.ServerToUnityScale + mapSetting.offsetY);
    }
    /// <summary>
    /// Same as the int overload, except that a map without settings yields Vector3.zero instead of
    /// an offset position.
    /// </summary>
    public static Vector3 ServerToUnityPosition(int mapId, uint x, uint y)
    {
        MapSettingInfo mapSetting = MapManager.Instance.GetMapSettingInfo(mapId);
        if(mapSetting == null)
            return Vector3.zero;
        return new Vector3(x / GameUtils.ServerToUnityScale + mapSetting.offsetX, 0, y / GameUtils.ServerToUnityScale + mapSetting.offsetY);
    }
    
    //碰撞,攻击范围等伤害中心
    public static float ServerToUnityPosition(int pixel)
    {
        // Scales a server length without any map offset, so 64 becomes 0.5. This suits sizes and
        // ranges rather than map positions.
        return pixel / GameUtils.ServerToUnityScale;
    }    

    /// <summary>
    /// Edit coordinates are already in Unity units, so only the map offset is added. When the map
    /// has no settings, the miss is logged and the raw coordinates come back unchanged.
    /// </summary>
    public static Vector3 EditToUnityPosition(int mapId, int x, int y)
    {
        MapSettingInfo mapSetting = MapManager.Instance.GetMapSettingInfo(mapId);
        if(mapSetting==null)
        {
            UnityEngine.Debug.Log("maplist.txt 沒有地圖配置 templateId =" + mapId);
            return new Vector3(x, 0, y);
        }
        return new Vector3(x + mapSetting.offsetX, 0, y + mapSetting.offsetY);
    }

    /// <summary>
    /// 5.625 is 360 / 64, so each step of dir is one sixty-fourth of a turn about the up axis, and
    /// larger dir values give smaller angles. For example, dir 16 gives 270 degrees, dir 32 gives
    /// 180, and dir 0 gives 360, the same rotation as 0.
    /// </summary>
    public static Quaternion ServerToUnityDirection(int dir)
    {
        //16方向            
        float dirAngle = 5.625f * (64 - dir);
        //濾波角度           
        Quaternion FilterRotation = Quaternion.AngleAxis(dirAngle, Vector3.up);
        return FilterRotation;
    }

    /// <summary>
    /// Converts per-frame server movement into Unity units per second: speed 8 gives 8 * 18 * 4 /
    /// 128 = 4.5.
    /// </summary>
    public static float ServerToUnitySpeed(int speed)
    {
        //本地每秒移動像素 = 服務器每幀移動像素 * FramePerSecondInServer * 每像素米
        return speed * FramePerSecondInServer * 4 / GameUtils.ServerToUnityScale;
    }

    /// <summary>
    /// Frames to seconds at 18 frames per second, so 36 frames give 2 seconds.
    /// </summary>
    public static float ServerToUnityTime(int serverFrame)
    {
        return SecondPerFrameInServer * serverFrame;
    }

    /// <summary>
    /// Packs major.minor.patch into one comparable integer: "1.2.3" gives 10203. Minor and patch
    /// must stay below 100 or they spill into the next field; "1.100.0" equals "2.0.0". Any part
    /// count other than three, or a part that Int32.Parse rejects, gives 99999999, which is at
    /// least as large as any version within those limits.
    /// </summary>
    public static int VersionParse(string info)
    {
        string[] vers = info.Split('.');
        if (vers.Length != 3)
            return 99999999;  //错误版本号
        try
        {
            return Int32.Parse(vers[0]) * 10000 + Int32.Parse(vers[1]) * 100 + Int32.Parse(vers[2]);
        }
        catch
        {
            return 99999999;
        }
    }

    /// <summary> 修正坐标到附近可行走路上(如果附近都都行走则不修正) </summary>
    /// <param name="curPos">当前坐标</param>
    /// <param name="areaNav">导航类型,默认为地面导航1,飞行导航8</param>
    /// <param name="sampleDistacne">最大检测范围</param>
    /// <returns></returns>
    public static Vector3 ToFixPosition(Vector3 curPos, int areaNav = 1, float sampleDistacne = 2f)
    {
        // While a map is loading, nothing is sampled and the input is returned as is. Bit 1 of
        // areaNav selects the ground path and takes priority, so 9 is treated as ground. Bit 8
        // alone selects the fly path, and any other value returns the input unchanged.
        if (LevelManager.isLoadingMap)
            return curPos;
        // On the ground path the grid map only adjusts the height. The navmesh sample within
        // sampleDistacne then moves the point horizontally onto area mask 1. If no grid map is
        // loaded, the input is returned before any navmesh sampling.
        if ((areaNav & 1) > 0)
        {
            GridMapMgr gridMgr = ResourceManager<TextAsset, GridMapMgr>.GetInstance();
            GridMap mGridMap = gridMgr.GetCurrGridMap();
            if (mGridMap == null)
                return curPos;
            //仅对地面导航做处理
            int x, y;
            if (mGridMap.GetCellIndex(curPos, out x, out y))
            {
                GridData mCellOrigin = mGridMap.GetCellAt(x, y);
                int walkX, walkY;
                // A layer-0 cell is replaced by the nearest walkable cell when one is found. Only
                // that cell's height is used below; its x and z are not copied into curPos.
                if (mCellOrigin != null && mCellOrigin.layer == 0 && mGridMap.GetNearestWalkable(x, y, out walkX, out walkY))
                {
                    mCellOrigin = mGridMap.GetCellAt(walkX, walkY);
                }

                // Only a cell with a nonzero layer contributes height, so a layer-0 cell with no
                // walkable neighbour leaves y as it was.
                if (mCellOrigin != null && mCellOrigin.layer != 0)
                {
                    curPos.y = mCellOrigin.avgHeight;
                }
            }

            NavMeshHit groundHit;
            if (NavMesh.SamplePosition(curPos, out groundHit, sampleDistacne, 1))
            {
                curPos = groundHit.position;
            }
        }
        else if ((areaNav & 8) > 0)
        {
            //仅对飞行导航做处理
            Ray ray = new Ray(new Vector3(curPos.x, curPos.y + 500, curPos.z), -Vector3.up);
            RaycastHit raycastHit;
            // On the fly path the ray starts 500 units above the point and runs 1500 down,
            // reaching 1000 below it, against the SceneFly layers. The hit, if any, is then
            // snapped to navmesh area mask 8 within 200 units.
            if (Physics.Raycast(ray, out raycastHit, 1500, LayerMasks.SceneFly))
            {
                curPos = raycastHit.point;
            }

            NavMeshHit navMeshHit;
            if (NavMesh.SamplePosition(curPos, out navMeshHit, 200, 8))
            {
                curPos = navMeshHit.position;
            }
        }


        return curPos;
    }

    /// <summary>
    /// 闪避点专用,不能对着怪物闪
    /// </summary>
    public static Vector3 ToFixPositionDodge(Vector3 curPos, int areaNav = 1)
    {
        // Unlike ToFixPosition, this runs even while a map loads. The downward ray from 500 above
        // spans 2000 units and hits Scene layers for ground navigation, or SceneFly otherwise. The
        // navmesh sample then uses area mask 1 within 200 units whatever areaNav is.
        Ray ray = new Ray(new Vector3(curPos.x, curPos.y + 500, curPos.z), -Vector3.up);
        RaycastHit raycastHit;
        if (Physics.Raycast(ray, out raycastHit, 2000, (areaNav & 1) > 0 ? LayerMasks.Scene : LayerMasks.SceneFly))
        {
            curPos = raycastHit.point;
        }

        NavMeshHit navMeshHit;
        if (NavMesh.SamplePosition(curPos, out navMeshHit, 200, 1))
        {
            curPos = navMeshHit.position;
        }

        return curPos;
    }

    /// <summary> 修正坐标到离目标最近的可行走点 </summary>
    /// <param name="curPos">当前点</param>
    /// <param name="areaNav">导航类型,默认为地面导航1,飞行导航8</param>
    /// <returns></returns>
    public static Vector3 ToNavPosition(Vector3 curPos, int areaNav = 1)
    {
        // Only navmesh sampling, with a fixed 200-unit radius: bit 1 picks area mask 1, otherwise
        // bit 8 picks mask 8. If neither bit is set, or nothing is found within range, the input
        // comes back unchanged.
        if (LevelManager.isLoadingMap)
            return curPos;

        if ((areaNav & 1) > 0)
        {
            NavMeshHit navMeshHit;
            if (NavMesh.SamplePosition(curPos, out navMeshHit, 200, 1))
            {
                curPos = navMeshHit.position;
            }
        }
        else if ((areaNav & 8) > 0)
        {
            NavMeshHit navMeshHit;
            if (NavMesh.SamplePosition(curPos, out navMeshHit, 200, 8))
            {
                curPos = navMeshHit.position;
            }
        }

        return curPos;
    }

    /// <summary>
    /// 获取0-1之间的随机数
    /// </summary>
    /// <returns></returns>
    public static double MathRandom()
    {
        // Divides the GameRandom draw by int.MaxValue, so the result stays between 0 and 1 as long
        // as the draw does not exceed int.MaxValue. A draw of half of int.MaxValue gives about
        // 0.5.
        uint max = int.MaxValue;
        int width = (int)GameRandom.Random(max);
        return width / (double)max * 1;
    }

    /// <summary> 获取范围大于0的随机数 [1,max] </summary>
    public static int MathRandom(uint max)
    {
        // Maps a draw w from [0, int.MaxValue) onto [1, max] by truncating w * max / int.MaxValue
        // + 1. With max 6, a draw at half of int.MaxValue gives 4 and a draw of 0 gives 1. A max
        // of 0 always gives 1.
        uint rangemax = int.MaxValue;
        int widthNum = (int)GameRandom.Random(rangemax);
        int randomNum = (int)(widthNum * (double)max / rangemax + 1);
        return randomNum;
    }

    /// <summary>
    /// 在min和max之间获得随机数.
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static int MathRandom(uint min, uint max)
    {
        //交换数据类型为int 解决UInt32随机数的Range问题
        uint temp;
        // Reversed bounds are swapped, so (10, 3) behaves like (3, 10). The draw from
        // GameRandom.Random(scope + 1) is added to min: for (3, 10), scope is 7, and a draw from 0
        // to 7 gives 3 to 10 inclusive.
        if (min > max)
        {
            temp = min;
            min = max;
            max = temp;
        }
        uint scope = max - min;
        int widthNum = (int)GameRandom.Random(scope + 1);
        int randomNum = (int)(widthNum + (long)min);
        return randomNum;
    }

    /// <summary>
    /// 获得UTC时间戳,秒
    /// </summary>
    /// <returns></returns>
    public static long GetTime()
    {
        // Server-aligned current time from ServerTime, which adds the offset recorded at
        // ServerTime.Init to the local clock.
        return ServerTime.GetCurTime();
    }

    /// <summary>
    /// One part is seconds, two parts are minutes:seconds, and three are hours:minutes:seconds, so
    /// ["1", "30", "15"] gives 3600 + 1800 + 15 = 5415. Any other count returns 0, and a
    /// non-numeric part makes Int32.Parse throw.
    /// </summary>
    public static long StringToSecond(string[] configTime)
    {
        int seconds;
        int minutes;
        int hours;
        if (configTime.Length == 1)
        {
            seconds = Int32.Parse(configTime[0]);
            return seconds;
        }
        else if (configTime.Length == 2)
        {
            minutes = Int32.Parse(configTime[0]);
            seconds = Int32.Parse(configTime[1]);
            return seconds + 60 * minutes;
        }
        else if (configTime.Length == 3)
        {
            hours = Int32.Parse(configTime[0]);
            minutes = Int32.Parse(configTime[1]);
            seconds = Int32.Parse(configTime[2]);
            return hours * 3600 + minutes * 60 + seconds;
        }
        return 0;
    }

    /// <summary>
    /// date time 转当前时间的秒数
    /// </summary>
    /// <param name="datetime"></param>
    /// <returns></returns>
    public static long DateTimeToUnixTime(DateTime datetime)
    {
        // The epoch is converted to local time, so a local DateTime measures correctly against it.
        // The cast truncates fractional seconds.
        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
        return (long)(datetime - dt).TotalSeconds;
    }

    /// <summary>
    /// UNIXTime 秒后日期时间
    /// </summary>
    /// <param name="unixtime"></param>
    /// <returns></returns>
    public static DateTime UnixTimeToDateTime(long unixtime)
    {
        // Inverse of DateTimeToUnixTime: adds the seconds to the epoch expressed in local time, so
        // the result is local wall-clock time.
        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
        dt = dt.AddSeconds(unixtime);
        return dt;
    }

    /// <summary>
    /// 获得汉化时间
    /// </summary>
    /// <param name="_seconds"></param>
    /// <returns></returns>
    public static string GetChineseTime(long _seconds)
    {
    	string strResult;	
    	// 90061 seconds gives 1 day, 1 hour and 1 minute; leftover seconds are dropped except
    	// when under a minute.
    	long lDay = _seconds / 60 / 60 / 24;
    	long lHour = (_seconds - lDay * 24*60*60 ) /60/60;
    	long lMinute = (_seconds - lDay * 24 * 60 * 60 - lHour*60*60 ) / 60;
    
    	// The largest nonzero unit picks the localized format: 3700 seconds give lHour 1 and
    	// lMinute 1 under Time_Hour. Zero or negative input falls through to Time_Seconds with the
    	// raw value.
    	if (lDay > 0 )
    	{
    	    strResult = string.Format(StringsMgr.GetString("Time_Day"), lDay, lHour, lMinute); 
    	}
        else if (lHour > 0)
    	{
    	    strResult = string.Format(StringsMgr.GetString("Time_Hour"),lHour, lMinute);
    	}
    	else if (lMinute > 0)
    	{
    	    strResult = string.Format(StringsMgr.GetString("Time_Minute"),lMinute);
    	}
    	else
    	{
            strResult = string.Format(StringsMgr.GetString("Time_Seconds"), _seconds);
        }
    	return strResult;
    }
    
    public static string ShowTimeString(DateTime dataTime)
    {
        // The localized format receives year, month, day, hour and minute as arguments 0 to 4.
        return string.Format(StringsMgr.GetString("UIHUDTitle_Title_EXPIREDTIME_DESC"),dataTime.Year,dataTime.Month,dataTime.Day,dataTime.Hour,dataTime.Minute);
    }

    public static string ShowYMDTimeString(DateTime dataTime)
    {
        return string.Format("{0}年{1}月{2}日", dataTime.Year, dataTime.Month, dataTime.Day);
    }

    public static string ShowMDHTimeString(DateTime dataTime)
    {
        return string.Format("{0}月{1}日{2}時", dataTime.Month, dataTime.Day, dataTime.Hour);
    }

    public static string GetFixedTime(int lastTime)
    {
        // ts equals lastTime seconds, so it is a duration, not a clock reading. Years count as 365
        // days and months as 30 days: 400 days give 1 year, 40 days give 1 month and 20 days give
        // 20 days, each followed by the localized "before" suffix.
        TimeSpan ts = DateTime.Now.AddSeconds(lastTime) - DateTime.Now;
        if (ts.Days >= 1)
        {
            if ((ts.Days / 365) >= 1)
            {
                int year = ts.Days / 365;
                return string.Format("{0}{1}{2}", year, StringsMgr.GetString("C_STR_TIMEDESC_YEAR"), StringsMgr.GetString("C_STR_TIMEDESC_BEFORE"));
            }
            if (ts.Days / 30 >= 1)
            {
                int month = ts.Days / 30;
                return string.Format("{0}{1}{2}", month, StringsMgr.GetString("C_STR_TIMEDESC_MONTH"), StringsMgr.GetString("C_STR_TIMEDESC_BEFORE"));
            }
            return string.Format("{0}{1}{2}", ts.Days, StringsMgr.GetString("C_STR_TIMEDESC_DAY"), StringsMgr.GetString("C_STR_TIMEDESC_BEFORE"));
        }
        // Under a day, the largest nonzero of hours, minutes and seconds is shown alone, so 3725
        // seconds give 1 hour. Zero or negative lastTime gives an empty string.
        if (ts.Hours > 0)
            return string.Format("{0}{1}{2}", ts.Hours, StringsMgr.GetString("C_STR_TIMEDESC_HOUR"), StringsMgr.GetString("C_STR_TIMEDESC_BEFORE"));
        if (ts.Minutes > 0)
            return string.Format("{0}{1}{2}", ts.Minutes, StringsMgr.GetString("C_STR_TIMEDESC_MINUTES"), StringsMgr.GetString("C_STR_TIMEDESC_BEFORE"));
        if (ts.Seconds > 0)
            return string.Format("{0}{1}{2}", ts.Seconds, StringsMgr.GetString("C_STR_TIMEDESC_SECONDS"), StringsMgr.GetString("C_STR_TIMEDESC_BEFORE"));
        return string.Empty;
    }

    public static string ColorByQuality(int qlt)
    {
        return "[00ff00]{0}[-]";
    }

    /// <summary>
    /// Copies the 0-to-1 channels unchanged into x, y, z and w.
    /// </summary>
    public static UnityEngine.Vector4 ColorToRGBA(UnityEngine.Color col)
    {
        return new UnityEngine.Vector4(col.r, col.g, col.b, col.a);
    }

    /// <summary>
    /// Expects channels from 0 to 255 and divides each by 255, so (255, 128, 0, 255) becomes
    /// roughly (1, 0.5, 0, 1).
    /// </summary>
    public static UnityEngine.Color RGBAToColor(UnityEngine.Vector4 vec)
    {
        return new UnityEngine.Color(vec.x / 255, vec.y / 255, vec.z / 255, vec.w / 255);
    }

    /// <summary>
    /// Hue, saturation and value land in x, y and z, and HSVToColor reads them back in the same
    /// order.
    /// </summary>
    public static UnityEngine.Vector3 ColorToHSV(UnityEngine.Color color)
    {
        float h;
        float s;
        float b;

        UnityEngine.Color.RGBToHSV(color, out h, out s, out b);
        return new UnityEngine.Vector3(h, s, b);
    }

    public static UnityEngine.Color HSVToColor(UnityEngine.Vector3 vec)
    {
        return UnityEngine.Color.HSVToRGB(vec.x, vec.y, vec.z);
    }

    /// <summary>
    /// Quantizes to Color32, then packs red into the top byte and alpha into the lowest, so opaque
    /// red becomes 0xFF0000FF. Uint2Color unpacks the same layout.
    /// </summary>
    public static uint Color2Uint(UnityEngine.Color color)
    {
        UnityEngine.Color32 color32 = (UnityEngine.Color32)color;
        return ((uint)color32.r << 24) | ((uint)color32.g << 16) | ((uint)color32.b << 8) | color32.a;
    }

    public static UnityEngine.Color Uint2Color(uint c32)
    {
        float r = ((c32 & 0xff000000) >> 24) / 255.0f;
        float g = ((c32 & 0x00ff0000) >> 16) / 255.0f;
        float b = ((c32 & 0x0000ff00) >> 8) / 255.0f;
        float a = (c32 & 0x000000ff) / 255.0f;
        return new UnityEngine.Color(r, g, b, a);
    }

    /// <summary>
    /// Reads the first six hex digits as red, green and blue and sets alpha to 1, ignoring any
    /// digits after the sixth: "FF8000" gives (1, about 0.5, 0, 1). Fewer than six characters make
    /// Substring throw, and non-hex digits make byte.Parse throw.
    /// </summary>
    public static UnityEngine.Color HexToColor(string hex)
    {
        byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        float r = br / 255f;
        float g = bg / 255f;
        float b = bb / 255f;
        float a = 1f;
        return new UnityEngine.Color(r, g, b, a);
    }

    public static UnityEngine.Texture GetColorMaskByJob(Job job)
    {
        // The numeric value of job completes the Resources path, so job 3 loads "UI/color/mask_3".
        // The as-cast gives null when the asset is missing or is not a Texture.
        string path = string.Format("{0}{1}", "UI/color/mask_", (int)(job));
        return UnityEngine.Resources.Load(path) as UnityEngine.Texture;
    }

    public static string GetECName(int index)
    {
        // The index goes straight into StringsMgr.CurrencyName without a range check.
        return StringsMgr.CurrencyName[index];
    }

    public static string GetDefaultHairColorByJob(int index)
    {
        // Indices 0 to 5 map to eight-digit hex strings, and anything else maps to an empty
        // string. HexToColor reads only the first six digits of such a string.
        switch (index)
        {
            case 0:
                //濯黑之髪
                return "000000ff";
            case 1:
                return "6A6A6AFF";
            case 2:
                return "C8C8C8FF";
            case 3:
                return "922A15ff";
            case 4:
                return "140202FF";
            case 5:
                return "948B8BFF";
            default:
                return "";
        }
    }

    /// <summary>
    /// Walks the array in place, swapping each position with one chosen uniformly from the whole
    /// array by UnityEngine.Random.
    /// </summary>
    void arrrandom(ref int[] arr)
    {
        int index;
        int temp;
        for (int i = 0; i < arr.Length; i++)
        {
            index = UnityEngine.Random.Range(0, arr.Length);
            if (index != i)
            {
                temp = arr[i];
                arr[i] = arr[index];
                arr[index] = temp;
            }
        }
    }
}

/// <summary>
/// Keeps its own copy of the array given at construction, so later changes to the caller's array do
/// not reach it. The element objects themselves are shared.
/// </summary>
class RandItemList<T>
{
    T[] item;
    public RandItemList(T[] obj)
    {
        item = new T[obj.Length];
        for (int i = 0; i < obj.Length; i++)
        {
            item[i] = obj[i];
        }
    }

    public Type ShowType()
    {
        return typeof(T);
    }

    /// <summary>
    /// Returns the stored array itself, so writes by the caller change what later calls see.
    /// </summary>
    public T[] GetItems()
    {
        return item;
    }

    /// <summary>
    /// Works on a copy and leaves the stored order unchanged. Arrays of fewer than two items come
    /// back as that copy. Otherwise Length swaps of two distinct random positions are made; the
    /// loop that picks a distinct index ends only because at least two positions exist.
    /// </summary>
    public T[] GetDisruptedItems()
    {
        T[] tmpItem = new T[item.Length];
        for (int i = 0; i < tmpItem.Length; i++)
            tmpItem[i] = item[i];

        if (tmpItem.Length < 2)
            return tmpItem;

        // Seeded from the millisecond part of the clock, 0 to 999, so calls that see the same
        // millisecond value produce the same order.
        System.Random r = new System.Random(System.DateTime.Now.Millisecond);

        for (int i = 0; i < tmpItem.Length; i++)
        {
            int a = r.Next(0, tmpItem.Length);
            int b;
            do
            {
                b = r.Next(0, tmpItem.Length);
            }
            while (b == a);
            T temp = tmpItem[a];
            tmpItem[a] = tmpItem[b];
            tmpItem[b] = temp;
        }
        return tmpItem;
    }
}

public class HttpRequest
{
}

public class HttpPost : HttpRequest
{
    /// <summary>
    /// Request target, body and body kind. Only the exact value "json" adds an application/json
    /// Content-Type; other values send no Content-Type header.
    /// </summary>
    protected string url;
    protected string content;
    protected string content_type;

    /// <summary>
    /// Created in Send only when a callback is given, and fed by UploadCompleted.
    /// </summary>
    AsynDataSender dataSender;

    public HttpPost(string url, string content, string content_type = "json")
    {
        this.url = url;
        this.content = content;
        this.content_type = content_type;
    }

    /// <summary>
    /// The callback receives the response body, or null when the request errored, was cancelled or
    /// returned nothing. The sender component is created before the upload starts, so the
    /// completion handler finds it; without a callback nothing is delivered. Exceptions other than
    /// WebException thrown while starting, such as a malformed url in new Uri, pass to the caller.
    /// </summary>
    public void Send(Action<object> cb = null)
    {
        using (WebClient client = new WebClient())
        {
            //采取POST方式必须加的header，如果改为GET方式的话就去掉这句话即可
            client.Headers.Add(HttpRequestHeader.ContentEncoding, "utf-8");
            client.Headers.Add(HttpRequestHeader.KeepAlive, "False");

            if (content_type.Equals("json"))
            {
                client.Headers.Add(HttpRequestHeader.ContentType, "application/json");
            }

            client.Headers["User-Agent"] = "Mozilla/5.0 (Windows NT 10.0; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/45.0.2454.101 Safari/537.36";

            client.UploadStringCompleted += UploadCompleted;

            try
            {
                if (cb != null)
                {
                    dataSender = AsynDataSender.Create(cb);
                }

                client.UploadStringAsync(new Uri(url), "POST", content);
            }
            catch (WebException we)
            {
                UnityEngine.Debug.Log(string.Format("ProcessSend POST exception: {0}", we.ToString()));
            }
        }
    }

    /// <summary>
    /// Checks for an error first, then cancellation, then a null result; only the last branch keeps
    /// the body.
    /// </summary>
    void UploadCompleted(object sender, UploadStringCompletedEventArgs e)
    {
        string rev_data = null;
        if (e.Error != null && !string.IsNullOrEmpty(e.Error.Message))
        {
            UnityEngine.Debug.Log(string.Format("http Error：{0}", e.Error.Message));
        }
        else if (e.Cancelled)
        {
            UnityEngine.Debug.Log(string.Format("http Cancelled : {0}", e.Result));
        }
        else if (e.Result == null)
        {
            UnityEngine.Debug.Log("http Null");
        }
        else
        {
            rev_data = e.Result;
        }

        // The sender object's truth test is Unity's alive check. A null rev_data is pushed on
        // failure, and the sender then calls back with null.
        if (dataSender)
        {
            dataSender.PushData(rev_data);
        }
    }
}

/// <summary>
/// Query parameters are collected with AddParam before Send, and the full url is assembled only
/// when Send runs.
/// </summary>
public class HttpGet : HttpRequest
{
    protected string url;
    int paramCount = 0;

    StringBuilder url_param = new StringBuilder();
    AsynDataSender dataSender;

    public HttpGet(string url)
    {
        this.url = url;
    }

    /// <summary>
    /// Delivers the same way as HttpPost.Send: the body, or null on failure, reaches cb from
    /// AsynDataSender's FixedUpdate.
    /// </summary>
    public void Send(Action<object> cb = null)
    {
        using (WebClient client = new WebClient())
        {
            client.Headers.Add(HttpRequestHeader.KeepAlive, "False");
            client.Headers.Add(HttpRequestHeader.ContentType, "application/x-www-form-urlencoded;charset=utf-8");
            client.Headers["User-Agent"] = "Mozilla/5.0 (Windows NT 10.0; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/45.0.2454.101 Safari/537.36";

            client.OpenReadCompleted += ReadCompleted;

            try
            {
                if (cb != null)
                {
                    dataSender = AsynDataSender.Create(cb);
                }

                client.OpenReadAsync(new Uri(url + url_param.ToString()));
            }
            catch (WebException we)
            {
                UnityEngine.Debug.Log(string.Format("ProcessSend POST exception: {0}", we.ToString()));
            }
        }
    }

    /// <summary>
    /// The using block reads the response stream to its end and disposes it. The text then goes to
    /// the sender as in HttpPost.
    /// </summary>
    public void ReadCompleted(object sender, OpenReadCompletedEventArgs e)
    {
        string rev_data = null;
        if (e.Error != null && !string.IsNullOrEmpty(e.Error.Message))
        {
            UnityEngine.Debug.Log(string.Format("http Error：{0}", e.Error.Message));
        }
        else if (e.Cancelled)
        {
            UnityEngine.Debug.Log(string.Format("http Cancelled : {0}", e.Result));
        }
        else if (e.Result != null)
        {
            using (StreamReader reader = new StreamReader(e.Result))
            {
                rev_data = reader.ReadToEnd();
            }
        }
        else
        {
            UnityEngine.Debug.Log("http Null");
        }

        if (dataSender)
        {
            dataSender.PushData(rev_data);
        }
    }

    /// <summary>
    /// The first parameter starts the query with '?' and later ones with '&amp;', so AddParam("a",
    /// "1") then AddParam("b", "2") yields "?a=1&amp;b=2". Names and values are appended as given,
    /// so callers must encode reserved characters.
    /// </summary>
    public void AddParam(string name, string value)
    {
        if (paramCount == 0)
        {
            url_param.Append('?').Append(name).Append('=').Append(value);
            ++paramCount;
        }
        else
        {
            url_param.Append('&').Append(name).Append('=').Append(value);
            ++paramCount;
        }
    }
}

/// <summary>
/// Carries one result from a web completion handler into Unity's frame loop. All instances are
/// components on one shared GameObject, created on first use and kept across scene loads. Each
/// Create adds a separate component, so concurrent requests do not overwrite each other.
/// </summary>
public class AsynDataSender : UnityEngine.MonoBehaviour
{
    static UnityEngine.GameObject goAsynDataSender;
    object data;
    bool hasData;

    Action<object> cb;
    public static AsynDataSender Create(Action<object> cb)
    {
        if (goAsynDataSender == null)
        {
            goAsynDataSender = new UnityEngine.GameObject();
            goAsynDataSender.name = "AsynThreadCall";
            UnityEngine.Object.DontDestroyOnLoad(goAsynDataSender);
        }

        var asyn = goAsynDataSender.AddComponent<AsynDataSender>();
        asyn.cb = cb;

        return asyn;
    }

    /// <summary>
    /// Only stores the value and raises the flag; the callback runs later, in FixedUpdate.
    /// </summary>
    public void PushData(object data)
    {
        this.data = data;
        hasData = true;
    }

    /// <summary>
    /// Polled every physics step until data arrives. Destroy takes effect later in the frame, so cb
    /// is still called here after it.
    /// </summary>
    private void FixedUpdate()
    {
        if (hasData)
        {
            UnityEngine.Object.Destroy(this);
            if (cb != null)
            {
                cb(data);
            }
        }
    }
}

public static class JSONObjectExtension
{
    /// <summary>
    /// Recursively turns the parsed tree into plain objects. Objects become a Dictionary&lt;string,
    /// object&gt; keyed by keys, with each value taken from list at the same index. Arrays become
    /// object[], and any unhandled type gives null. A repeated key keeps the value of its last
    /// occurrence, because the indexer overwrites.
    /// </summary>
    public static object AsObject(this JSONObject obj)
    {
        switch (obj.type)
        {
            case JSONObject.Type.NULL:
                return null;
            case JSONObject.Type.STRING:
                return obj.str;
            case JSONObject.Type.NUMBER:
                return obj.n;
            case JSONObject.Type.OBJECT:
                {
                    Dictionary<string, object> map = new Dictionary<string, object>();
                    for (int i = 0; i < obj.keys.Count; ++i)
                    {
                        map[obj.keys[i]] = AsObject(obj.list[i]);
                    }

                    return map;
                }
            case JSONObject.Type.ARRAY:
                {
                    object[] array = new object[obj.list.Count];
                    for (int i = 0; i < obj.list.Count; ++i)
                    {
                        array[i] = AsObject(obj.list[i]);
                    }

                    return array;
                }
            case JSONObject.Type.BOOL:
                return obj.b;
            default:
                {
                    return null;
                }
        }
    }
}

public static class JsonUtil
{
    /// <summary>
    /// Vectors and quaternions are stored as objects with fields x, y, z and, for quaternions, w.
    /// The Parse methods read those same names back.
    /// </summary>
    public static JSONObject ToJson(UnityEngine.Vector3 value)
    {
        JSONObject obj = JSONObject.Create(JSONObject.Type.OBJECT);
        obj.AddField("x", value.x);
        obj.AddField("y", value.y);
        obj.AddField("z", value.z);
        return obj;
    }

    public static UnityEngine.Vector3 ParseVector3(JSONObject obj)
    {
        return new UnityEngine.Vector3(obj["x"].f, obj["y"].f, obj["z"].f);
    }

    public static JSONObject ToJson(UnityEngine.Quaternion value)
    {
        JSONObject obj = JSONObject.Create(JSONObject.Type.OBJECT);
        obj.AddField("x", value.x);
        obj.AddField("y", value.y);
        obj.AddField("z", value.z);
        obj.AddField("w", value.w);
        return obj;
    }

    public static UnityEngine.Quaternion ParseQuaternion(JSONObject obj)
    {
        return new UnityEngine.Quaternion(obj["x"].f, obj["y"].f, obj["z"].f, obj["w"].f);
    }

    /// <summary>
    /// Stores world position and rotation but local scale, and ParseTransform writes them back to
    /// the same properties.
    /// </summary>
    public static JSONObject ToJson(UnityEngine.Transform value)
    {
        JSONObject obj = JSONObject.Create(JSONObject.Type.OBJECT);
        obj.AddField("position", ToJson(value.position));
        obj.AddField("rotation", ToJson(value.rotation));
        obj.AddField("localScale", ToJson(value.localScale));
        return obj;
    }

    public static void ParseTransform(UnityEngine.Transform output, JSONObject obj)
    {
        output.localScale = ParseVector3(obj["localScale"]);
        output.rotation = ParseQuaternion(obj["rotation"]);
        output.position = ParseVector3(obj["position"]);
    }

    /// <summary>
    /// Center and size use the vector layout above, and isTrigger is a boolean field read back
    /// through .b.
    /// </summary>
    public static JSONObject ToJson(UnityEngine.BoxCollider value)
    {
        JSONObject obj = JSONObject.Create(JSONObject.Type.OBJECT);
        obj.AddField("center", ToJson(value.center));
        obj.AddField("size", ToJson(value.size));
        obj.AddField("isTrigger", value.isTrigger);
        return obj;
    }

    public static void ParseBoxCollider(UnityEngine.BoxCollider output, JSONObject obj)
    {
        output.center = ParseVector3(obj["center"]);
        output.size = ParseVector3(obj["size"]);
        output.isTrigger = obj["isTrigger"].b;
    }
}
