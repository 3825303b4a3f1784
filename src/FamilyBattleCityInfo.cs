/*
 * Fills one city entry on the battle map from its configuration and its current ownership, and
 * forwards clicks on it to FamilyBattle to open the city tip.
 */
using UnityEngine;
using FendeDex;

public class FamilyBattleCityInfo : MonoBehaviour
{
    public FamilyBattle MyFamilyBattle;
    public UILabel CityName;
    public UISprite CityType;
    public UILabel FamilyName;
    public UISprite CitySprite;
    public GameObject NoFamilyCompeteGO;
    public GameObject HaveFamilyCompeteGO;

    private FamilyBattleMapData mMapData;
    private FamilyBattleCityInfomation mCityInformation;

    public void SetInfo(FamilyBattleMapData rMapData, FamilyBattleCityInfomation rCityInformation)
    {
        mMapData = rMapData;
        mCityInformation = rCityInformation;
        // A missing record or an empty owner name counts as unowned; the owner name and city-type
        // sprite are set only for owned cities.
        if (rCityInformation == null || string.IsNullOrEmpty(rCityInformation.mOwnerFamilyName))
        {
            NoFamilyCompeteGO.SetActive(true);
            HaveFamilyCompeteGO.SetActive(false);
        }
        else
        {
            HaveFamilyCompeteGO.SetActive(true);
            NoFamilyCompeteGO.SetActive(false);

            FamilyName.text = rCityInformation.mOwnerFamilyName;

            CityType.spriteName = rMapData.mCityTypeSpriteName;
        }
        

        CityName.text = rMapData.mCityName;
        MyFamilyCityTitleInfo.SetCityName(CityName, rMapData.mTitleUpColor, rMapData.mTitleDownColor);
        
        CitySprite.GetComponent<UIButton>().normalSprite = rMapData.mSpriteName;

        // The entry's position comes from configuration, which places each city on the map.
        gameObject.transform.localPosition = rMapData.mSpritePosition;
        CitySprite.MakePixelPerfect();
    }

    public void OnBackgroundClick()
    {
        // City info is fetched again from the proxy at click time, not taken from the copy stored
        // in SetInfo.
        MyFamilyBattle.ShowTip(mMapData, 
            FamilyProxy.GetFamilyBattleCityInfo(mMapData.mID));
    }
}
