/*
 * Registers itself as UIManager.mReconnect in Awake and starts hidden. OnConnect shows it, and
 * OnEndConnect hides it only if it is active.
 */
using UnityEngine;

public class UIReconnect : UIBase
{
    private void Awake()
    {
        UIManager.mReconnect = this;
        base.gameObject.SetActive(value: false);
    }

    public void OnConnect()
    {
        base.gameObject.SetActive(value: true);
    }

    public void OnEndConnect()
    {
        if (base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(value: false);
        }
    }
}
