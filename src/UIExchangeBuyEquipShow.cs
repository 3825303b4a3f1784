/*
 * An equipment filter bar with two drop-downs, one for body part and one for tier. Awake builds
 * the option rows from one template and names each row after its choice. OnClickEvent splits the
 * clicked object's name on underscores to tell which control or option was hit. The current filter
 * lives in the static fields mCurPart and mCurLv, where 0 means no filter. Each choice that sets
 * or clears a filter calls OnSearch.
 */
using UnityEngine;

public class UIExchangeBuyEquipShow : MonoBehaviour
{
    public UILabel eTitle;
    public UILabel lvlTitle;
    public GameObject eSelect;
    public GameObject lvlSelect;
    public UIGrid eGrid;
    public UIGrid lvlGrid;
    public UISprite eSelBg;
    public UISprite lvlSelBg;

    public GameObject itemTemp;

    /// <summary>
    /// Static, so shared by all instances. Awake, Reset and the no-filter options set it back to 0.
    /// </summary>
    public static int mCurPart = 0;
    public static int mCurLv = 0;

    /// <summary>
    /// Part row i is named part_i, and its click selects entry i of this array.
    /// </summary>
    public ITEM_EQUIP_DETAILTYPE[] mSearchDetailTypes;
    public System.Action OnSearch;

    private void Awake()
    {
        GameObject item = eGrid.AddChildFromTemplate(itemTemp, "noPart", false);
        if (item != null)
        {
            item.SetActive(true);
            UILabel lable = item.GetComponentInChildren<UILabel>(true);
            if (lable != null)
            {
                lable.text = "無篩選";
            }
        }
        for (int i = 0; i < mSearchDetailTypes.Length; i++)
        {
            GameObject partItem = eGrid.AddChildFromTemplate(itemTemp, string.Format("part_{0}", i), false);
            if (partItem != null)
            {
                partItem.SetActive(true);
                UILabel label = partItem.GetComponentInChildren<UILabel>(true);
                if (label != null)
                {
                    label.text = ItemManager.GetPartDes((int)mSearchDetailTypes[i]);
                }
            }
        }
        eGrid.repositionNow = true;
        // 55 per row plus 10, counting the no-filter row. For example, 4 detail types give 5 rows
        // and a height of 285.
        eSelBg.height = (mSearchDetailTypes.Length + 1) * 55 + 10;

        mCurPart = 0;

        item = lvlGrid.AddChildFromTemplate(itemTemp, "nolvl", false);
        if (item != null)
        {
            item.SetActive(true);
            UILabel lable = item.GetComponentInChildren<UILabel>(true);
            if (lable != null)
            {
                lable.text = "無篩選";
            }
        }
        // Rows are named lv_1 to lv_16, so the name suffix is the tier number itself.
        for (int i = 0; i < 16; i++)
        {
            GameObject lvItem = lvlGrid.AddChildFromTemplate(itemTemp, string.Format("lv_{0}", i + 1), false);
            if (lvItem != null)
            {
                lvItem.SetActive(true);
                UILabel label = lvItem.GetComponentInChildren<UILabel>(true);
                if (label != null)
                {
                    label.text = string.Format("{0}階", i + 1);
                }
            }
        }
        lvlGrid.repositionNow = true;
        lvlSelBg.height = 505;
        lvlSelBg.width = 330;

        mCurLv = 0;
    }

    public void Reset()
    {
        mCurPart = 0;
        eTitle.text = "部位篩選";
        eSelect.SetActive(false);

        mCurLv = 0;
        lvlSelect.SetActive(false);
        lvlTitle.text = "等階篩選";
    }

    public void OnClickEvent(GameObject obj)
    {
        // For example, "part_3" splits into "part" and "3". Names without an underscore, such as
        // "eSel", give a single element.
        string[] sArray = obj.name.Split(new char[]{'_'});
        switch (sArray[0])
        {
            case "eSel":
                eSelect.SetActive(true);
                return;
            case "noPart":
                eTitle.text = "部位篩選";
                mCurPart = 0;
                eSelect.SetActive(false);
                if (OnSearch != null)
                {
                    OnSearch();
                }
                return;
            case "part":
                // The suffix is an index into mSearchDetailTypes. mCurPart stores the detail type
                // value, not the index.
                int part = int.Parse(sArray[1]);
                mCurPart = (int)mSearchDetailTypes[part];
                eSelect.SetActive(false);
                eTitle.text = ItemManager.GetPartDes(mCurPart);
                if (OnSearch != null)
                {
                    OnSearch();
                }
                return;
            case "lvlSel":
                lvlSelect.SetActive(true);
                return;
            case "lv":
                // The tier is taken straight from the suffix, from 1 to 16.
                mCurLv = int.Parse(sArray[1]);
                lvlSelect.SetActive(false);
                lvlTitle.text = string.Format("{0}階", mCurLv);
                if (OnSearch != null)
                {
                    OnSearch();
                }
                return;
            case "nolvl":
                mCurLv = 0;
                lvlSelect.SetActive(false);
                lvlTitle.text = "等階篩選";
                if (OnSearch != null)
                {
                    OnSearch();
                }
                return;
            // The background closers dismiss a drop-down without searching.
            case "bgClose1":
                eSelect.SetActive(false);
                return;
            case "bgClose2":
                lvlSelect.SetActive(false);
                return;
        }
    }
}
