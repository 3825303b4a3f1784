/*
 * Shows family boss damage rankings as a scrolling list built from a template item. RefreshUI
 * fills one item per entry with its 1-based rank and the rank type, then lays out the grid and
 * resets the scroll view.
 */
using UnityEngine;
using System.Collections.Generic;

public class FamilyBossDamageRank : MonoBehaviour
{
    public FamilyBossDamageRankItem templateItem;
    public UIGrid grid;
    public UIScrollView scrollView;

    void Awake()
    {
        RegMsg();
    }

    void OnDestroy()
    {
        UnRegMsg();
    }

    private List<FamilyBossDamageRankItem> itemList_ = new List<FamilyBossDamageRankItem>();
    public void RefreshUI(List<FamilyBossDamageRankData> data, FamilyBossRankType type)
    {
        // Requests data.Count items from UIHelper.GenerateItem before itemList_ is indexed below.
        UIHelper.GenerateItem<FamilyBossDamageRankItem>(itemList_, templateItem, data.Count);
        for (int i = 0; i < data.Count; i++)
        {
            itemList_[i].gameObject.SetActive(true);
            itemList_[i].SetData(data[i], i + 1, type);
        }
        // Lays out the grid for the new item count, then moves the scroll view back to its start.
        grid.Reposition();
        scrollView.ResetPosition();
    }

    private void OnRankData()
    {
    }

    private void RegMsg()
    {
    }

    private void UnRegMsg()
    {
    }
}
