/*
 * Connects one display slot to the friend picker: ShowTips binds the slot and opens the menu, and
 * GetProposeName returns the menu's last choice.
 */
using UnityEngine;

public class ProposeSelect : MonoBehaviour
{
    public UIMainGeneralItem selecetedItem;
    public ProposeSelectMenu menu;
    public string GetProposeName()
    {
        return menu.GetSelName() ;
    }

    public void ShowTips()
    {
        menu.SetSelectItem(selecetedItem);
        menu.gameObject.SetActive(true);
    }
    public void CloseTips()
    {
        menu.gameObject.SetActive(false);
    }
}
