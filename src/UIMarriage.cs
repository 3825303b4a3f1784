/*
 * Enables only the marriage button whose index matches the couple state, and handles clicks by
 * splitting the object name on underscores. State_0 opens the propose picker, State_1 asks the
 * server for a wedding unless the player is in a dynamic map, and any State click closes the
 * window.
 */
using UnityEngine;

public class UIMarriage : UIBase
{
    public UIButton[] stateBtns;
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        int status = Player.me.GetCoupleState();
        for (int i = 0; i < stateBtns.Length; ++i)
        {
            if (status == i)
            {
                stateBtns[i].isEnabled = true;
            }
            else if(stateBtns[i] != null)
            {
                stateBtns[i].isEnabled = false;
            }
        }

    }

    public override void OnClickEvent(GameObject obj)
    {
        string[] names = obj.name.Split('_');
        switch (names[0])
        {
            case "closeBtn":
                Close();
                break;
            case "State":
                // The part after the underscore must be an integer, or int.Parse throws.
                int index = int.Parse(names[1]);
                if (index == 0)
                {
                    UIManager.Instance.OpenUI("UIProposeSelect");
                }
                else if (index == 1)
                {
                    if (!LevelManager.IsCurInDynMap())
                    {
                        Networking.RemoteProcedureCall.CallServerScript("RelationCoupleCmd", new object[] { "ApplyWedding" });
                    }
                }
                Close();
                break;
        }
    }
}
