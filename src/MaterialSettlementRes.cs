/*
 * Shows the statistics of a material run in two label rows, kill count and amount gained, chosen
 * by nMaterialType. Only the experience and money types set text; any other type leaves the prefab
 * labels as they are. Closing the host window sends "ApplyLeave" to "RequestMaterialCmd".
 */
using UnityEngine;

public class MaterialSettlementRes : SettlementBase {
    public UIMainGeneralItem[] infos;
    public override SettlementType GetSettlementType()
    {
        return SettlementType.emType_MaterialRes;
    }

    public override void Init(UIBase uiBase, LuaInterface.LuaTable param)
    {
        base.Init(uiBase, param);
        int materialType = (int)(double)param["nMaterialType"];
        int killNum = (int)(double)param["nKillCount"];
        int rewardNum = (int)(double)param["nScore"];
        if (materialType == (int)emMaterialType.Material_Exp)
        {
            infos[0].mExtLabel.text = "擊殺怪物：";
            infos[0].mDes.text = killNum.ToString();

            infos[1].mExtLabel.text = "獲得經驗：";
            // Amounts above 10000 are shown in units of ten thousand with one decimal: 25000
            // becomes 2.5 followed by the unit character. Exactly 10000 is printed in full. The N1
            // format also adds group separators according to the current culture.
            if (rewardNum > 10000)
            {
                infos[1].mDes.text = string.Format("{0:N1}萬", rewardNum / 10000f);
            }
            else {
                infos[1].mDes.text = rewardNum.ToString();
            }
        }
        else if (materialType == (int)emMaterialType.Material_Silv) {
            infos[0].mExtLabel.text = "擊殺怪物：";
            infos[0].mDes.text = killNum.ToString();

            infos[1].mExtLabel.text = "獲得金錢：";
            // Money uses the same ten-thousand scaling and the same threshold as experience.
            if (rewardNum > 10000)
            {
                infos[1].mDes.text = string.Format("{0:N1}萬", rewardNum / 10000f);
            }
            else {
                infos[1].mDes.text = rewardNum.ToString();
            }
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        string[] strs = obj.name.Split('_');
        // Only the prefix before the first '_' is matched; CloseBtn closes the stored host window.
        switch (strs[0])
        {
            case "CloseBtn":
                mUiBase.Close();
                break;
        }
    }

    public override void OnCancel()
    {
        base.OnCancel();
        Networking.RemoteProcedureCall.CallServerScript("RequestMaterialCmd", new object[] { "ApplyLeave" });
    }
}
