/*
 * Builds an expandable category tab. UpdateShow creates one toggle per minor category under the
 * table and picks the toggle to select on expansion. OnToggleValueChange plays the shared
 * TweenScale open or closed and re-lays the parent table once expansion finishes.
 */
using UnityEngine;
using ITrading;

public class UITardingMMainItem : MonoBehaviour {

	public UILabel tabItemName;
    public UIToggle subItem;
    public UITable table;
    private TweenScale ts;
    private UIToggle defaultToggle;
    private UIToggle firstToggle;

    void Awake()
    {
        // The tween sits on an ancestor of the table and is reused for every open and close.
        ts = NGUITools.FindInParents<TweenScale>(table.gameObject);
    }
    
    public void UpdateShow(bool mainMajor, TradingMarketItemClass itemClass)
    {
        tabItemName.text = itemClass.major.szName;
        UIToggle nToggle = null;
        defaultToggle = null;
        foreach (var minor in itemClass.minors)
        {

            GameObject goi = UIBase.Instantiate(subItem.gameObject, table.transform, string.Format("minor_{0}", minor.Key));
            goi.GetComponent<UIMainGeneralItem>().mDes.text = minor.Value.szName;
            // On the main major, the default is the minor matching UITradingBuyPage.Minor.
            // Otherwise the default falls back to the first toggle built that did not match.
            if (mainMajor && minor.Key == UITradingBuyPage.Minor)
            {
                defaultToggle = goi.GetComponent<UIToggle>();
            }
            else if (nToggle == null)
            {
                nToggle = goi.GetComponent<UIToggle>();
            }
            // firstToggle keeps the first minor built and is used once no default remains.
            if (firstToggle == null)
                firstToggle = goi.GetComponent<UIToggle>();

            goi.SetActive(true);
        }

        if (defaultToggle == null)
        {
            defaultToggle = nToggle;
        }

        table.repositionNow = true;
    }

    public void OnToggleValueChange(UIToggle toggle)
    {
        ts.gameObject.SetActive(true);

        if (!toggle.value)
        {
            // Registered as one-shot, so each callback runs only after this tween finishes. On
            // collapse, the object is hidden only if the toggle is still off by then.
            EventDelegate.Add(ts.onFinished, () => { if (!toggle.value) ts.gameObject.SetActive(false); }, true);
        }
        else 
        {
            // After an expansion finishes, the enclosing UITable is repositioned to fit the grown
            // content.
            EventDelegate.Add(ts.onFinished, () => NGUITools.FindInParents<UITable>(ts.gameObject).repositionNow = true, true);
        }

       ts.Play(toggle.value);
      
       if (toggle.value)
       {
            // The default is consumed on the first expansion, and later expansions select
            // firstToggle.
            if (defaultToggle != null)
            {
                defaultToggle.value = true;
                defaultToggle = null;
            }
            else if (firstToggle != null)
            {
                firstToggle.value = true;
            }
       }
    }
}
