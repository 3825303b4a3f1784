/*
 * Static settings for a single preview model with no second mesh, no effect and no triggers. The
 * transform strings use LoadShowModel's semicolon-separated form, one segment per model. Each
 * getter returns a two-segment default instead of the single-model value once resName_2 is
 * non-empty, since a second model needs segment 1.
 */
using UnityEngine;

public class TaskCompleteStep_Second
{
    public static string resName = "Wings_012_UI";
    public static string abName = "actorskeleton/wings/wings_012";

    public static string resName_2 = "";
    public static string abName_2 = "";

    public static string effectAbName = "";
    public static string effectResName = "";

    /// <summary>
    /// With resName_2 empty this returns one segment, applied as the first model's world position.
    /// </summary>
    public static string offset
    {
        get
        {
            if (string.IsNullOrEmpty(resName_2))
            {
                return "-0.739,-0.005,2.35";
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
                return "1,1,1";
            }
            else
            {
                return "1,1,1;1,1,1";
            }
        }
    }

    /// <summary>
    /// "0,0,0;" splits into ["0,0,0", ""]; the empty second part is never read because no second
    /// model is named.
    /// </summary>
    public static string rotate
    {
        get
        {
            if (string.IsNullOrEmpty(resName_2))
            {
                return "0,0,0;";
            }
            else
            {
                return "0,0,0;0,0,0";
            }
        }
    }

    /// <summary>
    /// Empty, so no animator trigger is fired for either model.
    /// </summary>
    public static string playtriggername = "";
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
