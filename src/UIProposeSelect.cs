/*
 * Chooser that opens UIPropose with the player or right-hand type and no proposal, so UIPropose
 * loads the list for that type and shows its propose button, then closes itself; closeBtn just
 * closes.
 */
using LuaInterface;
using UnityEngine;

using Prosper = Networking.RemoteProcedureCall;

public class UIProposeSelect : UIBase
{

    public override void OnClickEvent(GameObject obj)
    {
        string windowName = obj.name;
        switch (windowName)
        {
            case "PlayerPropose":
                {
                    UIProposeData data = new UIProposeData();
                    data.coupleType = CoupleType.emType_Player;

                    UIManager.Instance.OpenUI("UIPropose", data);
                    Close();
                }
                break;
            case "RighHandPropose":
                {
                    UIProposeData data = new UIProposeData();
                    data.coupleType = CoupleType.emType_RightHand;

                    UIManager.Instance.OpenUI("UIPropose", data);
                    Close();
                }
                break;

            case "closeBtn":
                {
                    Close();
                }
                break;

        }
    }
};
