/*
 * Provides a base class for family sub-pages with a scroll list, and a tab container that shows
 * one page at a time. UIFamilyPageInfo caches the family and wires the scroll view's item callback
 * in Awake; subclasses load data in OpenPage and bind rows in OnUpdateItem. UIPageContainer hides
 * tab titles the member lacks the right for. On a tab change it hides the previous page, shows the
 * selected one and calls its OpenPage.
 */
using UnityEngine;

public abstract class UIFamilyPageInfo : MonoBehaviour
{
	[SerializeField]
	protected ScrollViewExtension scrollExtension;

    protected FendeDex.Family family;

	public abstract void OpenPage();

	public abstract void OnClickEvent(GameObject argObj);

	protected virtual void Awake()
	{
        family = FendeDex.FamilyManager.Instance.SelfFamily;
		scrollExtension.onUpdateItem = OnUpdateItem;
	}
	
	protected virtual void OnDisable()
	{

	}

	protected virtual void InitScrollContent(int itemMax, int rCurIndex = 0)
	{
		// Release always runs first; with zero or fewer items the view stays released and is not
		// initialised again.
		scrollExtension.Release();
		if (itemMax > 0)
		{
			scrollExtension.itemMax = itemMax;
			
			// rCurIndex is only tested for being positive: zero or less calls Init(), a positive
			// value calls Init(false).
			if (rCurIndex <= 0)
			{
				scrollExtension.Init();
			}
			else
			{
				scrollExtension.Init(false);
			}
		}
	}

	protected virtual void OnUpdateItem(GameObject arg, int idx)
	{

	}
}

public class UIPageContainer : MonoBehaviour
{
    public UIFamilyPageInfo[] mAllPages;
    public GameObject[] PageTitle;
    public UIGrid Grid;

    int _mPreIndx = -1;

    void Awake()
    {
        // Titles 0 to 3 map to the announcement, appoint, mail and explo rights; any further
        // titles keep their state. The grid is repositioned after all titles are shown or hidden.
        for (int i = 0; i < PageTitle.Length; i++)
        {
            switch (i)
            {
                case 0:
                    CheckSelfRight(PageTitle[i], (int)FendeDex.FamilyRights.ModifyFamilyAnnoounce);
                    break;
                case 1:
                    CheckSelfRight(PageTitle[i], (int)FendeDex.FamilyRights.Appoint);
                    break;
                case 2:
                    CheckSelfRight(PageTitle[i], (int)FendeDex.FamilyRights.SendFamilyMail);
                    break;
                case 3:
                    CheckSelfRight(PageTitle[i], (int)FendeDex.FamilyRights.ModifyExplo);
                    break;
            }
        }

        Grid.Reposition();
    }

    void CheckSelfRight(GameObject rTitle, int rRight)
    {
        if (FamilyHelper.CheckSelfMemberRight(rRight))
        {
            rTitle.SetActive(true);
        }
        else
        {
            rTitle.SetActive(false);
        }
    }

    public void OnTabValueChange(UIToggle toggle)
    {
        if (toggle.value)
        {
            // Tab toggle names must parse as the page index.
            int index = int.Parse(toggle.name);
            UpdatePageInfo(index);
        }
    }
    public void UpdatePageInfo(int idx)
    {
        // The previous page is hidden before the new index is checked, so an invalid index still
        // hides it.
        if (_mPreIndx > -1 && _mPreIndx < mAllPages.Length)
        {
            mAllPages[_mPreIndx].gameObject.SetActive(false);
        }
        if (mAllPages == null || mAllPages.Length == 0 || mAllPages.Length <= idx)
        {
            Debug.LogError("404");
            return;
        }

        mAllPages[idx].gameObject.SetActive(true);
        mAllPages[idx].OpenPage();
        // Stored only after a successful open, so an invalid index keeps the old value.
        _mPreIndx = idx;
    }
}
