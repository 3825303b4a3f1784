using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The dodge (闪现) settings, an ini file like the jump settings: [Main] MaxDodgeCount, then one
/// section a dodge step, Dodge00, Dodge01…, with Speed, MaxDodgeDistance, MaxDodgeHeight,
/// HeightInc, FallSpeedScale, IsFullScreen and Effect (the state effect id shown).
/// </summary>
public class DodgeSetting
{
    public struct DodgeData
    {
        public float speed;
        public float maxDodgeDistance;
        public float maxDodgeHeight;
        public float heightInc;
        public float fallSpeedScale;
        public bool isFullScreen;
        public int effect;
    }

    public static int maxDodgeCount;
    public static Dictionary<int, DodgeData> dicDodgeDatas = new Dictionary<int, DodgeData>();

    public static void LoadData(byte[] data)
    {
        IniFile iniFile = new IniFile(data);
        maxDodgeCount = Convert.ToInt32(iniFile.GetString("Main", "MaxDodgeCount", "1"));
        dicDodgeDatas.Clear();
        for (int i = 0; i < maxDodgeCount; ++i)
        {
            string section = string.Format("Dodge{0:D2}", i);
            DodgeData dodgeData = new DodgeData();
            dodgeData.speed = (float)Convert.ToDouble(iniFile.GetString(section, "Speed", "20"), CultureInfo.InvariantCulture);
            dodgeData.maxDodgeDistance = (float)Convert.ToDouble(iniFile.GetString(section, "MaxDodgeDistance", "10"), CultureInfo.InvariantCulture);
            dodgeData.maxDodgeHeight = (float)Convert.ToDouble(iniFile.GetString(section, "MaxDodgeHeight", "1"), CultureInfo.InvariantCulture);
            dodgeData.heightInc = (float)Convert.ToDouble(iniFile.GetString(section, "HeightInc", "0.5"), CultureInfo.InvariantCulture);
            dodgeData.fallSpeedScale = (float)Convert.ToDouble(iniFile.GetString(section, "FallSpeedScale", "1"), CultureInfo.InvariantCulture);
            dodgeData.isFullScreen = Convert.ToInt32(iniFile.GetString(section, "IsFullScreen", "0")) > 0;
            dodgeData.effect = Convert.ToInt32(iniFile.GetString(section, "Effect", "0"));
            dicDodgeDatas[i] = dodgeData;
        }
    }

    public static float GetSpeed(int step)
    {
        DodgeData d;
        return dicDodgeDatas.TryGetValue(step, out d) ? d.speed : -1;
    }

    public static float GetMaxDodgeDistance(int step)
    {
        DodgeData d;
        return dicDodgeDatas.TryGetValue(step, out d) ? d.maxDodgeDistance : -1;
    }

    public static float GetMaxDodgeHeight(int step)
    {
        DodgeData d;
        return dicDodgeDatas.TryGetValue(step, out d) ? d.maxDodgeHeight : -1;
    }

    public static float GetHeightInc(int step)
    {
        DodgeData d;
        return dicDodgeDatas.TryGetValue(step, out d) ? d.heightInc : -1;
    }

    /// <summary>
    /// Grows with the height to fall relative to the dodge height, up to twice the set scale.
    /// </summary>
    public static float GetFallSpeedScale(int step, float offsetHeight)
    {
        DodgeData d;
        if (!dicDodgeDatas.TryGetValue(step, out d))
            return -1;
        return d.fallSpeedScale * Mathf.Min(offsetHeight / d.maxDodgeHeight, 2);
    }

    /// <summary>
    /// Seconds from start to landing: the rise at full speed and the fall at the fall scale.
    /// </summary>
    public static float GetTotalTime(int step, float offsetHeight)
    {
        float heightInc = GetHeightInc(step);
        return GetMaxDodgeDistance(step) * (heightInc + (1 - heightInc) / GetFallSpeedScale(step, offsetHeight)) / GetSpeed(step);
    }

    public static int GetEffect(int step)
    {
        DodgeData d;
        return dicDodgeDatas.TryGetValue(step, out d) ? d.effect : 0;
    }

    public static bool IsFullScreen(int step)
    {
        DodgeData d;
        return dicDodgeDatas.TryGetValue(step, out d) && d.isFullScreen;
    }
}
