/*
 * Static settings for one preview model: asset bundle and resource names, an "open" trigger, and
 * transform strings in the semicolon-separated form that LoadShowModel.SetModel splits. No second
 * model or effect is named. The offset, scale and rotate getters switch to two-segment values when
 * resName_2 is set, because SetModel then reads segment 1.
 */
using UnityEngine;

public class TaskCompleteStep_One
{
    public static string resName = "book_Mesh";
    public static string abName = "actorskeleton/book";

    public static string resName_2 = "";
    public static string abName_2 = "";

    public static string effectAbName = "";
    public static string effectResName = "";

    /// <summary>
    /// With resName_2 empty a single segment is returned. rotate's trailing ";" splits "20,179,0;"
    /// into ["20,179,0", ""], and only the first part is read.
    /// </summary>
    public static string offset
    {
        get
        {
            if (string.IsNullOrEmpty(resName_2))
            {
                return "-0.177,0.015,0.568";
            }
            else
            {
                return "0,0,0;0,0,0";
            }
        }
    }

    public static string scale
    {
        get
        {
            if (string.IsNullOrEmpty(resName_2))
            {
                return "2,2,2";
            }
            else
            {
                return "1,1,1;1,1,1";
            }
        }
    }

    public static string rotate
    {
        get
        {
            if (string.IsNullOrEmpty(resName_2))
            {
                return "20,179,0;";
            }
            else
            {
                return "0,0,0;0,0,0";
            }
        }
    }

    /// <summary>
    /// Fires once on the first model as soon as its mesh is ready.
    /// </summary>
    public static string playtriggername = "open";
    public static string playtriggername_2 = "";
    public static int index = -1;

    public static string resAbPicName = "";
    public static string resPicName = "";
    public static Vector2 picPos = new Vector2(0f, 0f);
    public static Vector2 picwh = new Vector2(0f, 0f);

    public static string Model2EndAnimationName
    {
        get
        {
            return "";
        }
    }

    public static bool IsHideSecondModel
    {
        get
        {
            return false;
        }
    }
}
