/*
 * Shows the family-battle city map and the player's own family panel. On enable it subscribes to
 * the city message and asks FamilyManager for city data. When that message arrives, Init lays out
 * one reused or cloned city entry per configured map entry, then fills the own-family panel from
 * the proxy. City entries call back into ShowTip to open the detail tip. The background texture
 * context is loaded on Awake and released on destroy.
 */
using UnityEngine;
using FendeDex;
using System.Collections.Generic;

public class FamilyBattle : MonoBehaviour
{
    public FamilyBattleTip CityInformationTip;
    public FamilyBattleMyFamily MyFamilyCityInfo;

    public GameObject CityTemplate;
    public GameObject CityContainer;

    public GameObject Tips;

    public UITexture mTexture;
    UITextureContext mTexContent;

    private void Awake()
    {
        // A context already held is released before it is replaced by the new load.
        if (mTexContent != null)
        {
            mTexContent.Release();
        }
        mTexContent = UIHelper.LoadTex("textures/family/zjz_09", "zjz_09", mTexture);
    }

    private void OnDestroy()
    {
        if (mTexContent != null)
        {
            mTexContent.Release();
        }
    }

    void OnEnable() 
    {
        // The listener is added before the request so the reply reaches Init; OnDisable removes it
        // so a hidden panel does not rebuild.
        Messenger.AddListener("FamilyMsg_ShowFamilyBattleCity", this.Init);
        FamilyManager.Instance.ShowFamilyBattleCityInfo();
    }

    void OnDisable() 
    {
        Messenger.RemoveListener("FamilyMsg_ShowFamilyBattleCity", this.Init);
    }

    public void Init()
    {
        CreateCity();
        SetMyFamilyInfo();
    }

    void SetMyFamilyInfo()
    {
        FamilyBattleCityInfomation rCityInfo = FamilyProxy.GetMyFamilyBattleCityInfo();
        if (rCityInfo != null)
        {
            MyFamilyCityInfo.Init(Singleton<FamilySettingMgr>.Instance.GetFamilyBattleDataByID(rCityInfo.mCityID), rCityInfo);
        }
        else
        {
            // With no own city, null map data makes the own-family panel show its empty titles.
            MyFamilyCityInfo.Init(null, rCityInfo);
        }
    }

    void CreateCity()
    {
        // Children of CityContainer are reused in order: entry n fills child n if it exists,
        // otherwise a new child is cloned from CityTemplate. For example, 5 map entries and 3
        // children reuse children 0 to 2 and clone two more.
        int index = 0;

        foreach (KeyValuePair<int, FamilyBattleMapData> mapInfo in
            Singleton<FamilySettingMgr>.Instance.mBattleMapDatas)
        {
            FamilyBattleCityInfomation rCityInformation = FamilyProxy.GetFamilyBattleCityInfo(mapInfo.Value.mID);

            if (index < CityContainer.transform.childCount)
            {
                FamilyBattleCityInfo rTempComp = CityContainer.transform.GetChild(index).GetComponent<FamilyBattleCityInfo>();
                rTempComp.SetInfo(mapInfo.Value, rCityInformation);
                rTempComp.gameObject.SetActive(true);
            }
            else
            {
                GameObject rCopy = NGUITools.AddChild(CityContainer.gameObject, CityTemplate);
                rCopy.SetActive(true);
                FamilyBattleCityInfo rComponent = rCopy.GetComponent<FamilyBattleCityInfo>();

                if (rComponent != null)
                {
                    rComponent.SetInfo(mapInfo.Value, rCityInformation);
                }
            }
            index++;
        }

        // Children beyond the map entry count are hidden, not destroyed, so 3 entries with 5
        // children leave children 3 and 4 inactive.
        while (index < CityContainer.transform.childCount)
        {
            CityContainer.transform.GetChild(index++).gameObject.SetActive(false);
        }
    }

    public void ShowTip(FamilyBattleMapData rCityMapInfo, FamilyBattleCityInfomation rCityInformation)
    {
        CityInformationTip.gameObject.SetActive(true);
        CityInformationTip.Init(rCityMapInfo, rCityInformation);
    }

    public void OnTipClick()
    {
        Tips.SetActive(true);
    }

    public void OnTipCloseClick()
    {
        Tips.SetActive(false);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
