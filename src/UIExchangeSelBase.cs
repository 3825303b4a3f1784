/*
 * Base for type-selection panels. Refresh shows the panel and calls Init only the first time, with
 * mInit guarding later calls. Close hides the panel without resetting mInit.
 */
using UnityEngine;
using Mall;

public class UIExchangeSelBase:MonoBehaviour
{
    public UITable mMainTypeTabel;

    protected bool mInit;

    protected virtual void Init()
    {
    }

    public virtual void Refresh()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if(!mInit)
        {
            Init();
            mInit = true;
        }
    }

    public virtual void Close()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
