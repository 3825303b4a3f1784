/*
 * Parses jump settings from INI data into static tables and answers per-step queries from them.
 * LoadData reads the global values from the Main section, then one section per jump step, from
 * Jump00 up to one below MaxJumpCount, and stores each as a JumpData keyed by step index. Each
 * getter looks its step up in dicJumpDatas and returns a fallback (-1, 0, false or Vector3.zero)
 * when that step was not loaded. GetTotalTime combines several getters into a jump duration, so
 * LoadData must run first for any of them to return configured values.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class JumpSetting
{
    public struct JumpData
    {
        public float speed; 
        public float maxJumpDistance;
        public float maxJumpHeight;
        public float heightInc;
        public float fallSpeedScale;
        public bool isFullScreen;
        public int[] effect;            //1:攻击者,2:本门,3:异门,4:中立,5:被攻击者
        public Vector3 targetPos;
    }

    public static int maxJumpCount;
    public static Dictionary<int, JumpData> dicJumpDatas = new Dictionary<int, JumpData>();
    public static float jumpCommonCoolDown;
    public static float jumpTimeScale;

    /// <summary>
    /// Number of slots in each effect array; GetEffect expects faction values from 1 to this count.
    /// </summary>
    private static int FACTION_COUNT = 5;

    public static void LoadData(byte[] data)
    {
        IniFile iniFile = new IniFile(data);
        string value = iniFile.GetString("Main", "MaxJumpCount", "4");
        maxJumpCount = Convert.ToInt32(value);

        value = iniFile.GetString("Main", "JumpCommonCoolDown", "0.5");
        jumpCommonCoolDown = (float)Convert.ToDouble(value, CultureInfo.InvariantCulture);

        value = iniFile.GetString("Main", "JumpTimeScale", "1");
        jumpTimeScale = (float)Convert.ToDouble(value, CultureInfo.InvariantCulture);

        // Steps are indexed from 0 and D2 pads to two digits, so the default MaxJumpCount of 4
        // loads sections Jump00 to Jump03.
        for (int i = 0; i < maxJumpCount; ++i)
        {
            string section = string.Format("Jump{0:D2}", i);
            string strSpeed = iniFile.GetString(section, "Speed", "13");
            string strMaxJumpDist = iniFile.GetString(section, "MaxJumpDistance", "24");
            string strMaxJumpHeight = iniFile.GetString(section, "MaxJumpHeight", "5");
            string strHeightInc = iniFile.GetString(section, "HeightInc", "0.8");
            string strFallSpeedScale = iniFile.GetString(section, "FallSpeedScale", "0.5");
            string strFullScreen = iniFile.GetString(section, "IsFullScreen", "0");
            string strEffect = iniFile.GetString(section, "Effect", "0");

            string targetPosX = iniFile.GetString(section, "TargetPosX", "0");
            string targetPosY = iniFile.GetString(section, "TargetPosY", "0");

            JumpData jumpData = new JumpData();
            jumpData.isFullScreen = Convert.ToInt32(strFullScreen) > 0;
            jumpData.speed = (float)Convert.ToDouble(strSpeed, CultureInfo.InvariantCulture);
            jumpData.maxJumpDistance = (float)Convert.ToDouble(strMaxJumpDist, CultureInfo.InvariantCulture);
            jumpData.maxJumpHeight = (float)Convert.ToDouble(strMaxJumpHeight, CultureInfo.InvariantCulture);
            jumpData.heightInc = (float)Convert.ToDouble(strHeightInc, CultureInfo.InvariantCulture);
            jumpData.fallSpeedScale = (float)Convert.ToDouble(strFallSpeedScale, CultureInfo.InvariantCulture);
            jumpData.effect = ConvertEffect(strEffect);
            float x = (float)Convert.ToDouble(targetPosX, CultureInfo.InvariantCulture);
            float z = (float)Convert.ToDouble(targetPosY, CultureInfo.InvariantCulture);
            // TargetPosY is stored as the z coordinate, and y is always 0.
            jumpData.targetPos = new Vector3(x, 0, z);

            // Add throws ArgumentException if a step is already present, so LoadData expects an
            // empty dictionary.
            dicJumpDatas.Add(i, jumpData);
        }
    }

    /// <summary>
    /// Turns the Effect string into one value per faction: a single value such as "2" fills all
    /// five slots, five comma-separated values fill them in order, and any other count logs an
    /// error and leaves every slot at 0. An empty string also yields all zeros.
    /// </summary>
    private static int[] ConvertEffect(string str)
    {
        int[] effect = new int[FACTION_COUNT];
        if (str != string.Empty)
        {
            string[] strValues = str.Split(',');
            if (strValues.Length == 1)
            {
                int v = Convert.ToInt32(strValues[0]);
                for (int i = 0; i < FACTION_COUNT; ++i)
                {
                    effect[i] = v;
                }
            }
            else if (strValues.Length == FACTION_COUNT)
            {
                for (int i = 0; i < FACTION_COUNT; ++i)
                {
                    effect[i] = Convert.ToInt32(strValues[i]);
                }
            }
            else
            {
                Debug.LogError("jump config is invalid");
            }
        }
        return effect;
    }

    public static float GetSpeed(int step)
    {
        if (!dicJumpDatas.ContainsKey(step))
        {
            return -1;
        }
        return dicJumpDatas[step].speed;
    }

    public static float GetMaxJumpDistance(int step)
    {
        if (!dicJumpDatas.ContainsKey(step))
        {
            return -1;
        }
        // The configured distance is shortened by 1.5, so the default of 24 gives 22.5.
        return dicJumpDatas[step].maxJumpDistance - 1.5f;
    }

    public static float GetMaxJumpHeight(int step)
    {
        if (!dicJumpDatas.ContainsKey(step))
        {
            return -1;
        }
        return dicJumpDatas[step].maxJumpHeight;
    }

    public static float GetHeightInc(int step)
    {
        if (!dicJumpDatas.ContainsKey(step))
        {
            return -1;
        }
        return dicJumpDatas[step].heightInc;
    }

    public static float GetFallSpeedScale(int step, float offsetHeight)
    {
        if (!dicJumpDatas.ContainsKey(step))
        {
            return -1;
        }
        // Scales fallSpeedScale by the ratio of offsetHeight to the step's maxJumpHeight, with the
        // ratio capped at 2. With the defaults 0.5 and 5, an offset of 5 gives 0.5, and an offset
        // of 15 is capped to 0.5 * 2 = 1.
        return dicJumpDatas[step].fallSpeedScale * Mathf.Min((offsetHeight / GetMaxJumpHeight(step)), 2);
    }

    public static float GetTotalTime(int step, float offsetHeight)
    {
        float maxJumpDis = GetMaxJumpDistance(step);
        float heightInc = GetHeightInc(step);
        float speed = GetSpeed(step);
        // The distance is split into a rising share heightInc at full speed and a falling share (1
        // - heightInc) slowed by the fall scale. With the defaults and an offset of 5: 22.5 * (0.8
        // + 0.2 / 0.5) / 13 = 27 / 13, about 2.08. An offset of 0 makes the fall scale 0, and the
        // float division then gives infinity.
        return maxJumpDis * (heightInc + (1 - heightInc) / GetFallSpeedScale(step, offsetHeight)) / speed;
    }

    public static int GetEffect(int step, int faction)
    {
        if (!dicJumpDatas.ContainsKey(step))
        {
            return 0;
        }
        // faction is 1-based, so faction 1 reads effect[0].
        return dicJumpDatas[step].effect[faction - 1];
    }

    public static bool IsFullScreen(int step)
    {
        if (!dicJumpDatas.ContainsKey(step))
        {
            return false;
        }
        return dicJumpDatas[step].isFullScreen;
    }

    public static Vector3 GetTargetPos(int step)
    {
        if (!dicJumpDatas.ContainsKey(step))
        {
            return Vector3.zero;
        }
        return dicJumpDatas[step].targetPos;
    }
}
