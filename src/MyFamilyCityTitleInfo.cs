/*
 * Sets the gradient text of a city title label and the family name beside it. The map-data Init
 * colors the city name from the map's title colors with an outline. The string Init shows a
 * numbered declaring-family entry in one fixed color without an outline. Both go through the two
 * static helpers, which differ only in effectStyle and are also called from FamilyBattleTip.
 */
using FendeDex;
using UnityEngine;

public class MyFamilyCityTitleInfo : MonoBehaviour
{
    public UILabel CityName;
    public UILabel FamilyName;

    public void Init(FamilyBattleMapData rMapData, string rFamilyName)
    {
        CityName.text = rMapData.mCityName;
        SetCityName(CityName, rMapData.mTitleUpColor, rMapData.mTitleDownColor);
        FamilyName.text = rFamilyName;
    }

    public void Init(string rNum, string rFamilyName)
    {
        SetCityNameNoOutline(CityName, new Color(91.0f / 255, 85.0f / 255, 116.0f / 255), new Color(91.0f / 255, 85.0f / 255, 116.0f / 255));
        CityName.text = "宣戰家族"+rNum;
        FamilyName.text = rFamilyName;
    }

    public static void SetCityNameNoOutline(UILabel rCity, Color rUpColor, Color rDonwColor)
    {
        rCity.gradientTop = rUpColor;
        rCity.gradientBottom = rDonwColor;
        rCity.applyGradient = true;
        rCity.effectStyle = UILabel.Effect.None;
    }

    public static void SetCityName(UILabel rCity, Color rUpColor, Color rDonwColor)
    {
        rCity.gradientTop = rUpColor;
        rCity.gradientBottom = rDonwColor;
        rCity.applyGradient = true;
        rCity.effectStyle = UILabel.Effect.Outline;
    }
}
