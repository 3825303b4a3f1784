/*
 * Window for the layered challenge screen. On open it shows the refresh-time text and asks
 * UIBabelManager to fetch rank data, passing a callback that fills the left, center and right
 * panels once that data is processed. Button clicks are routed by GameObject name to the rule tip,
 * the rank window or the challenge check. Destroying the window tells the manager to drop its rank
 * message handler, so a later open registers it again.
 */
using UnityEngine;

public class UIBabel : UIBase
{
    public UIBabelLeft left;
    public UIBabelCenter center;
    public UIBabelRight right;
    public UILabel refreshBackTime;

    public string timeContent;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        refreshBackTime.text = timeContent;

        // The panels cannot be filled here directly, because the layer state they read is built by
        // the manager only when its rank handler runs, which then invokes this callback.
        UIBabelManager.Instance.OnInit(delegate ()
        {
            left.OnInit();
            center.OnInit();
            right.OnInit();
        });
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);

        switch (obj.name)
        {
            case "ruleBtn":
                left.ShowTip(true);
                break;
            case "ruleBtnClose":
                left.ShowTip(false);
                break;
            case "rankBtn":
                UIManager.Instance.OpenUI("UIRank", new UIRankData(UIBabelManager.Instance.rankMenuId));
                break;
            case "challengeBtn":
                // 0 means the current layer's level and battle point limits are both met; 1 is a
                // level shortfall and 2 a battle point shortfall, with level checked first.
                int isHave = UIBabelManager.Instance.IsHaveChallenge();

                switch (isHave)
                {
                    case 0:
                        // Sends the join request and closes this window; the other two cases only
                        // show a tip and keep the window open.
                        UIBabelManager.Instance.BeginNextChallenge();
                        Debug.Log("挑戰");
                        UIManager.Instance.CloseUI("UIBabel", true);
                        break;
                    case 1:
                        UIManager.Instance.PushScreenTip("您的等級未達到要求!");
                        break;
                    case 2:
                        UIManager.Instance.PushScreenTip("您的戰力未達到要求!");
                        break;

                }
                break;
        }
    }

    public void OnDestroy()
    {
        // Without this, isFirst stays false, so the next OpenWindow would not re-register or
        // re-arm the rank handler and the panels would never be filled.
        UIBabelManager.Instance.IsDestory(true);
    }
}
