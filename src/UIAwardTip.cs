/*
 * Shows a titled popup of reward icons. OpenTip activates it, clones the icon template under the
 * grid once per material, initializes each clone's UIPropItem and lays the grid out. Disabling the
 * object, as Close does, destroys every grid child, so the next opening starts from an empty grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAwardTip : MonoBehaviour
{
    public UILabel Title;
    public UIGrid Grid;
    public GameObject IconTemplate;

    List<UIPropItem> Items = new List<UIPropItem>();

    public void OpenTip(List<CommonMaterialData> rItems, string rTitle)
    {
        gameObject.SetActive(true);
        Title.text = rTitle;
        for (int i = 0; i < rItems.Count; ++i)
        {
            GameObject IconObj = NGUITools.AddChild(Grid.gameObject, IconTemplate);
            IconObj.SetActive(true);

            UIPropItem uiItem = IconObj.GetComponent<UIPropItem>();
            if (uiItem != null)
            {
                uiItem.Init(rItems[i], 3u);
                uiItem.FastSetClickDefault(IconObj);
            }
            Items.Add(uiItem);
        }

        Grid.Reposition();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        NGUITools.DestroyChildren(Grid.transform);
    }
}
