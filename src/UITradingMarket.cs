/*
 * Switches page objects with toggles whose names must parse as page indices. The static PageIndex
 * remembers the last page opened, so Awake selects it again on a new instance.
 */
using UnityEngine;

public class UITradingMarket : MonoBehaviour 
{
    public GameObject[] pageObjs;
    public UIToggle[] toggles;
    public static int PageIndex = 0;

    public void OnPageBtnValueChange(UIToggle toggle)
    {
        int index = int.Parse(toggle.name);
        pageObjs[index].SetActive(toggle.value);
        if (toggle.value)
        {
            PageIndex = index;
        }
    }

    private void Awake()
    {
        toggles[PageIndex].value = true;
    }
}
