/*
 * Shows the series-learning tab for one meridian zone. Refresh receives a MeridianData, fills four
 * series slots (ids 1–4) from SeriesMeridianMgr and places a marker on the chosen slot. It also
 * lists the learning materials of the series whose SeriesTypeToggles entry is on. Clicks on items
 * named seriesItem_N or materialItem_N move the slot and material selection markers. CurSelZoneId
 * and CurSelItemIndex expose the current choice, which UISeriesMeridian reads when the learn
 * button is pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using Networking;

public class UISeriesLearn : MonoBehaviour
{
    public UIBase  BaseUI;

    public GameObject SeriesItemSelObj;

    public UIMainGeneralItem[] SeriesItems;
    public GameObject[] NoSeriesObj;
    public GameObject[] TipsObjs;
    public UIToggle[] SeriesTypeToggles;

    public UIGrid MaterialGrid;
    public GameObject MaterialSelObj;
    public UILabel MaterialSelDesLabel;

    public SeriesMeridianMgr.MeridianData CurMeridianData{get;private set;}

    /// <summary>
    /// Materials for the series of the active toggle. This stays null until a toggle turns on,
    /// because the parameterless RefreshMaterial returns early while it is null.
    /// </summary>
    private List<ItemIndex> mMaterailList;

    private int mMaterialSelIndex;

    /// <summary>
    /// A value of -1 means no slot has been chosen yet. Once set, the selection survives later
    /// Refresh calls.
    /// </summary>
    private int mSeriesItemSelIndex = -1;

    public int CurSelZoneId
    {
        // Converts the 0-based slot index to a 1-based series id: slot 2 gives 3, and the initial
        // -1 gives 0.
        get{return mSeriesItemSelIndex + 1;}
    }

    public ItemIndex? CurSelItemIndex
    {
        get
        {
            // Returns null when no list has been loaded or the selected index is past its end, for
            // example when the list is empty.
            if(mMaterailList == null || mMaterailList.Count <=mMaterialSelIndex)
                return null;

            return mMaterailList[mMaterialSelIndex];
        }
    }

    /// <summary>
    /// Selection rule: an existing selection is kept. Otherwise the first slot without level data
    /// wins, and if every slot has data, the lowest SeriesLvl wins. The first slot wins a tie
    /// because the comparison is a strict &lt;. For example, levels 3, 1, 1, 2 select slot 1.
    /// </summary>
    public void Refresh(SeriesMeridianMgr.MeridianData meridianData)
    {
        CurMeridianData = meridianData;

        int minSeriesLvl = int.MaxValue;
        int minLvlIndex = 0;

        // Four slots are fixed, so SeriesItems, NoSeriesObj and TipsObjs each need at least four
        // entries.
        for (int i=0; i < 4; ++i)
        {
            SeriesMeridianMgr.SeriesLevelData seriesLvlData = 
                Singleton<SeriesMeridianMgr>.Instance.
                    GetSeriesLevelData(meridianData.ZoneId, i + 1);

            if(seriesLvlData == null)
            {
                if (mSeriesItemSelIndex < 0)
                {
                    mSeriesItemSelIndex = i;
                }
            }
            else if (seriesLvlData.SeriesLvl < minSeriesLvl)
            {
                minSeriesLvl = seriesLvlData.SeriesLvl;
                minLvlIndex = i;
            }

            RefreshSeriesItem(
                    Singleton<SeriesMeridianMgr>.Instance.GetSeriesLevelData(meridianData.ZoneId, i + 1),
                    i);
        }

        // Runs after the slots so the active toggle's material list is rebuilt with current bag
        // counts.
        RefreshMaterial();

        if (mSeriesItemSelIndex < 0)
        {
            mSeriesItemSelIndex = minLvlIndex;
        }

        SeriesItemSelObj.transform.position = SeriesItems[mSeriesItemSelIndex].transform.position;
    }

    private void RefreshSeriesItem(SeriesMeridianMgr.SeriesLevelData seriesLvlData, int index)
    {
        // Exactly one of the filled item or its placeholder is shown for each slot.
        SeriesItems[index].gameObject.SetActive(seriesLvlData != null);
        NoSeriesObj[index].SetActive(seriesLvlData == null);

        if(seriesLvlData != null)
        {
             UIMainGeneralItem item = SeriesItems[index];

            DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, seriesLvlData.SeriesIcon
                , null);
            
            item.mDes.text = seriesLvlData.SeriesLvl.ToString();
            // Turns literal backslash-n sequences in the series description into real line breaks.
            item.mExtLabel.text = seriesLvlData.SeriesDes.Replace("\\n", "\n");

            // The battle-point text is written only when the extra object carries a UILabel.
            UILabel battlePointLabel = item.mExtObj.GetComponent<UILabel>();
            if (battlePointLabel)
            {
                battlePointLabel.bitmapFont = UIManager.Instance.mFightFont;
                battlePointLabel.text = string.Format("戰鬥力\n {0}", seriesLvlData.BattlePoint);
            }
        }

        // The learnable tip is evaluated for every slot, filled or empty, using the zone stored in
        // CurMeridianData at the start of Refresh.
        TipsObjs[index].SetActive(
            Singleton<SeriesMeridianMgr>.Instance.SeriesCanLearn(
                CurMeridianData.ZoneId, index+1));
    }

    public void OnClickEvent(GameObject obj)
    {

        string[] strVal = obj.name.Split('_');

        switch(strVal[0])
        {
            case "seriesItem":
                {
                    // N in seriesItem_N is the 0-based slot index, the same scale as
                    // mSeriesItemSelIndex.
                    int index = int.Parse(strVal[1]);
                    if(mSeriesItemSelIndex != index)
                    {
                        mSeriesItemSelIndex = index;
                        SeriesItemSelObj.transform.position = obj.transform.position;
                
                    }
                }
                break;
            case "materialItem":
                {
                    int index = int.Parse(strVal[1]);

                    // Clicking the material that is already selected shows its tooltip. Clicking a
                    // different one selects it.
                    if(mMaterialSelIndex == index)
                    {
                        UIManager.Instance.ShowTips(
                            obj.GetComponent<UIPropItem>().mItem);
                    }

                    else
                    {
                        SelMaterial(index);
                    }
                }
                break;
        }
    }

    public void OnClickSeriesToggle(UIToggle toggle)
    {
        // Toggle callbacks fire when a toggle turns off as well as on, so only the one turning on
        // acts. Its array position + 1 is the series id, and the material selection resets to the
        // first entry.
        if(toggle.value)
        {
            for (int i=0; i<SeriesTypeToggles.Length; ++i)
            {
                if(SeriesTypeToggles[i] == toggle)
                {
                    RefreshMaterial(i+1);
                    SelMaterial(0);
                    break;
                }
            }
        }
    }



    /// <summary>
    /// Reapplies whichever toggle is currently on. The first one found wins.
    /// </summary>
    private void RefreshMaterial()
    {
        if(mMaterailList == null)
            return;

        for (int i=0; i < SeriesTypeToggles.Length; ++i)
        {
            if(SeriesTypeToggles[i].value)
            {
                RefreshMaterial(i + 1);
                break;
            }
        }
    }

    private void RefreshMaterial(int seriesId)
    {
        mMaterailList = Singleton<SeriesMeridianMgr>.Instance.GetSeriesLearnMaterials(seriesId);

        int curChildCount = MaterialGrid.transform.childCount;

        // The post-increment compares before counting, so the grid only grows until it has as many
        // children as materials. For example, 2 children and 5 materials add 3 items.
        while (curChildCount++< mMaterailList.Count)
        {
            UIPropItem item = UIPropItemMgr.Instance.GetPropItem(BaseUI, MaterialGrid.transform, Vector3.zero, "item", "NGUI", false);
            // Newly created items send their clicks to OnClickEvent, which reads the
            // materialItem_N name set in OnMaterialItemCallback.
            item.FastSetClickEvent(this, "OnClickEvent", null);
        }

        UIHelper.InitItem<UIPropItem>(MaterialGrid.transform, null, mMaterailList.Count,
            OnMaterialItemCallback);

        MaterialGrid.Reposition();
    }

    private void OnMaterialItemCallback(UIPropItem item, int index)
    {
        item.name = string.Format("materialItem_{0}", index);
        item.Init(mMaterailList[index],2, 0,null,0);
        int curCount = ItemManager.instance.GetItemNumInBag(mMaterailList[index]);
        // Shows the bag count against a fixed requirement of 1, for example "3/1".
        item.mNumLabel.text = string.Format("{0}/{1}", curCount, 1);
    }

    private void SelMaterial(int index)
    {
        // An out-of-range index is ignored, so SelMaterial(0) on an empty list leaves the previous
        // selection and label unchanged.
        if(index >= mMaterailList.Count)
            return;

        mMaterialSelIndex = index;

        MaterialSelObj.transform.position = MaterialGrid.transform.GetChild(mMaterialSelIndex).position;

        Item item = Item.CreateItem(mMaterailList[index]);

        // {0} is the element name from aryExtParam[0], and {1}~{2} is the level range from
        // aryExtParam[1] and [2].
        MaterialSelDesLabel.text = string.Format("附加{1}~{2}級{0}屬性之力", 
            GetSeriesDes(item.info.aryExtParam[0]), item.info.aryExtParam[1], item.info.aryExtParam[2]);
    }


    private string GetSeriesDes(int seriesId)
    {
        // Ids outside the five listed elements produce an empty name.
        switch((SERIES_TYPE)(seriesId))
        {
            case SERIES_TYPE.series_metal: return "金";
            case SERIES_TYPE.series_wood: return "木";
            case SERIES_TYPE.series_water: return "水";
            case SERIES_TYPE.series_fire: return "火";
            case SERIES_TYPE.series_earth: return "土";
        }

        return "";
    }
}
