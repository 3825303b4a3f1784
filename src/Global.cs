using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide settings that Lua and the channel sign-in fill in (web api, game id, account, payment
/// channel…) and the paths of the assets the windows load by name.
/// </summary>
public class Global
{
    public static bool useAppStore;
    public static bool g_HighlightingOpen;
    public static string unityFontPath = CutSceneUI.unityFontPath;
    public static GameObject lastClickYwButton;
    public static readonly string u3dExtName = ".unity3d";
    public static string ShadowPath;
    public static string ReChargeChannel;
    public static string UserId;
    public static string AppKey;
    public static string SdkVersion;
    public static string Account;
    public static string ExtraData;
    public static float mUICameraZoom = 1f;
    public static string WebApiUrl;
    public static int GameId;

    /// <summary>
    /// Seconds from now (server time) until time; negative once it has passed.
    /// </summary>
    public static long LeftTimeSecond(int time)
    {
        return time - GameUtils.GetTime();
    }

    public static string GetNpcIconPath(string batch_icon)
    {
        return "Icon/Npc/" + batch_icon;
    }

    /// <summary>
    /// The bundle a window is loaded from, as UIManager.OpenUI loads it ("ui/" + name).
    /// </summary>
    public static string getUIPath(string icon)
    {
        return "ui/" + icon;
    }

    /// <summary>
    /// The bundle of a window effect ("effects/ui/" + name; a name may hold a sub folder).
    /// </summary>
    public static string getUIEffectPath(string icon)
    {
        return "effects/ui/" + icon;
    }

    public static UIFont GetUIFont(int fontId)
    {
        return Resources.Load<UIFont>(string.Format("Font/font_{0}", fontId));
    }

    /// <summary>
    /// The bundle of a music track; it holds the clip's name, so SoundEffectMgr loads it as is.
    /// </summary>
    public static string GetBGMABName(string path_name)
    {
        return ("audio/bgm/" + path_name).ToLower();
    }

    /// <summary>
    /// The list bubble sorted in place, ascending or, with desc, descending; returns the list.
    /// </summary>
    public static List<T> PopSort<T>(List<T> data, bool desc) where T : System.IComparable<T>
    {
        for (int i = 0; i < data.Count - 1; i++)
            for (int j = 0; j < data.Count - 1 - i; j++)
                if (desc ? data[j].CompareTo(data[j + 1]) < 0 : data[j].CompareTo(data[j + 1]) > 0)
                {
                    T t = data[j]; data[j] = data[j + 1]; data[j + 1] = t;
                }
        return data;
    }

    /// <summary>
    /// A battle point as a label shows it. sign is the caller's label style (1 or 2); both show the
    /// whole number.
    /// </summary>
    public static string BattlePointChange(int battlePoint, byte sign = 1)
    {
        return battlePoint.ToString();
    }
}
