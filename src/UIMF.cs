/*
 * A window whose close button UIMFPress reveals through Finish; clicking that button closes the
 * window, and closing reports target 3 to TaskManager.
 */
using UnityEngine;

public class UIMF : UIBase
{
    public GameObject close = null;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        TaskManager.Instance.SetCompleteTarget(3);
    }

    public void Finish()
    {
        close.SetActive(true);
    }

    public override void OnClickEvent(GameObject obj)
    {
        if (obj.name == "close")
        {
            this.Close();
        }
    }
}
