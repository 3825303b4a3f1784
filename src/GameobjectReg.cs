/*
 * Hides this GameObject on Escape, staying subscribed to GameReturn only while enabled.
 */
using UnityEngine;

public class GameobjectReg : MonoBehaviour
{
    void OnEnable()
    {
        // The matching unsubscribe in OnDisable keeps an inactive object from lingering in the
        // chain.
        Singleton<GameReturn>.Instance.onClickReturn += OnClickReturn;
    }
    void OnDisable()
    {
        Singleton<GameReturn>.Instance.onClickReturn -= OnClickReturn;
    }

    void OnClickReturn()
    {
        this.gameObject.SetActive(false);
    }
}
