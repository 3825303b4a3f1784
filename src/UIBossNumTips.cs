/*
 * Fills the boss stage summary popup for one section with one row per stage, showing the stage
 * name and its combined score. A zero score shows a grey not-cleared text instead. Rows are pooled
 * under the grid and reused on every call.
 */
using UnityEngine;

public class UIBossNumTips : MonoBehaviour
{
    public UIGrid mGrid;

    public void Init(int nSectionId)
    {
        // Every existing row is hidden first, so rows left over from a section with more stages
        // stay hidden.
        for (int i = 0; i < mGrid.transform.childCount; i++)
        {
            mGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        int nCount = LevelDesignDataMgr.LevelDesignGKNum(nSectionId);
        for (int i = 0; i < nCount; ++i)
        {
            GameObject obj = null;
            if (mGrid.transform.childCount > i)
            {
                obj = mGrid.transform.GetChild(i).gameObject;
            }
            else
            {
                // Extra rows are cloned from the first child, so the grid needs at least one
                // template row.
                obj = Instantiate(mGrid.transform.GetChild(0).gameObject);
                obj.transform.parent = mGrid.transform;
            }

            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;

            obj.SetActive(true);

            UILabel lbName = obj.transform.GetChild(0).GetComponent<UILabel>();
            UILabel lbResult = obj.transform.GetChild(1).GetComponent<UILabel>();

            // Stage numbers passed on are 1-based while i is 0-based.
            int nPoint = WeekDailyMission.Instance.GetAllFinalPoint(nSectionId ,i + 1);

            lbName.text = string.Format("副本{0}", i + 1);

            if (nPoint == 0)
            {
                lbResult.color = Color.gray;
                lbResult.text = "暫未通關";
            }
            else
            {
                lbResult.color = Color.white;
                lbResult.text = nPoint.ToString();
            }
        }
        mGrid.Reposition();
    }
}
