/*
 * While active, the page listens for family list messages, asks FamilyManager for the list on
 * enable, and stops listening on disable or close.
 */
using System.Collections.Generic;
using FendeDex;

public class UIOtherFamilyList:UIFamilyListPage
{
	protected override void OnEnable()
	{
        base.OnEnable();
        // Subscribing before the request means a reply sent during ShowFamilyList still reaches
        // UpdatePage.
        Messenger<int, int, List<FamilyListData>>.AddListener("FamilyMsg_ShowFamilyList", UpdatePage);
        FamilyManager.Instance.ShowFamilyList(0);
    }
    
    protected override void OnDisable()
    {
		base.OnDisable();
        Messenger<int, int, List<FamilyListData>>.RemoveListener("FamilyMsg_ShowFamilyList", UpdatePage);
    }

    public void ClosePage()
    {
        // Deactivating runs OnDisable, which removes the listener.
        this.gameObject.SetActive(false);
    }
}
