/*
 * Shows a text split on '|' as one pooled label per piece inside a grid. Setting text returns all
 * labels to the pool, takes one label per piece and asks the grid to reposition. Getting text
 * returns the last value set, while GetParseValue joins the pieces with no separator, so "A|B|C"
 * gives three labels and "ABC".
 */
using UnityEngine;

public class UIVerticalLabel : MonoBehaviour {
    public string text
    {
        get
        {
            return GetValue();
        }
        set
        {
            ProcessValue(value);
        }
    }

    public UIGrid grid;
    public GameObject temp;

    private string mParseValue = string.Empty;
    private string mValue = string.Empty;
    private ItemObjectPool<UILabel> mPool;

    private bool mInit = false;

    /// <summary>
    /// Creates the pool on first use, so temp must be assigned before text is first set.
    /// </summary>
    private void Init()
    {
        if (mInit)
            return;

        mPool = new ItemObjectPool<UILabel>(temp, temp.transform.parent,0);
        mInit = true;

    }

    private void ProcessValue(string text)
    {
        Init();
        mValue = text;
        mParseValue = string.Empty;
        mPool.ReleaseAll();
        string[] split = text.Split('|');
        for (int i = 0; i < split.Length; i++)
        {
            UILabel label = mPool.Get();
            label.text = split[i];
            mParseValue += split[i];
            label.gameObject.SetActive(true);
        }
        grid.repositionNow = true;
    }

    public string GetParseValue()
    {
        return mParseValue;
    }

    public string GetValue()
    {
        return  mValue;
    }
}
