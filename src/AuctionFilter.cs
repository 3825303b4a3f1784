/*
 * Manages the accordion of filter groups. Clicking a group header toggles that group's sub-list
 * and collapses every other group. Opening a group highlights its first kind and requests that
 * kind's goods. Awake initialises each group with its index and opens group 0 by default. After
 * each toggle the table is repositioned and the scroll view reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class AuctionFilter : MonoBehaviour
{
    public List<AuctionFilterGroup> groups = new List<AuctionFilterGroup>();
    
    //需要重置的
    public UIScrollView scrollView;
    private UITable table;
    
    public void OnFilterClicked(AuctionFilterGroup clickGroup)
    {
        for (int i = 0; i < groups.Count; ++i)
        {
            // A null sub-list ends the whole pass before Reposition, leaving earlier groups
            // already toggled.
            if (groups[i].subList == null)
            {
                Debug.LogError("subList of groups reference is null");
                return;
            }

            if (clickGroup == groups[i])
            {
                //如果这个已经打开了，可以来收缩
                if (groups[i].subList.gameObject.activeSelf)
                {
                    groups[i].subList.SetActive(false);
                }
                //没打开就可以打开
                else
                {
                    groups[i].subList.SetActive(true);

                    //选择一个第一种类型过滤物品表
                    groups[i].SelectFirstWhenOpen(i);
                }
            }
            else
            {
                groups[i].subList.SetActive(false);
            }
        }

        table.Reposition();
        scrollView.ResetPosition();
    }

    private void Awake()
    {
        table = GetComponent<UITable>();
        Init();
    }

    private void Init()
    {
        for (int i = 0; i < groups.Count; ++i)
        {
            groups[i].Init(i);
        }

        //打开默认组
        groups[0].subList.SetActive(true);

        //选择一个第一种类型过滤物品表
        groups[0].SelectFirstWhenOpen(0);
    }
}
