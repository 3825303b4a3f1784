/*
 * Shows the condition breakdown of one stage's best result by reading the decimal digits of a
 * packed score. After rest greys every label, Init does three things: it colours five condition
 * labels white where their digit is 1, shows a count taken from the leading digits, and formats a
 * time fetched under the stage id plus 100.
 */
using UnityEngine;

public class UILDTips : MonoBehaviour 
{
    public UILabel TimeNum;
    public UILabel FinalNum;
    public UILabel UIIsDie;
    public UILabel UIIsAllJob;
    public UILabel UIIsHaoYou;
    public UILabel UIIsJiaZu;
    public UILabel UIIsFFinal;

    private void rest()
    {
        UIIsFFinal.color = UnityEngine.Color.gray;
        UIIsDie.color = UnityEngine.Color.gray;
        UIIsAllJob.color = UnityEngine.Color.gray;
        UIIsHaoYou.color = UnityEngine.Color.gray;
        UIIsJiaZu.color = UnityEngine.Color.gray;

        FinalNum.color = UnityEngine.Color.gray;
        FinalNum.text = "未通關";
        TimeNum.color = UnityEngine.Color.gray;
        TimeNum.text = "未通關";
    }

    public void Init(int nSectionId,int nId)
    {
        rest();
        int nPoint = WeekDailyMission.Instance.GetFinalPoint(nSectionId, nId);

        string sPoint = nPoint.ToString();

        // Scores under eight digits, including zero, leave every label in the greyed not-cleared
        // state set by rest.
        if (sPoint.Length < 8)
        {
            return;
        }

        if (sPoint[3] == '1')
        {
            UIIsFFinal.color = UnityEngine.Color.white;
        }
        else
        {
            UIIsFFinal.color = UnityEngine.Color.gray;
        }
        if (sPoint[4] == '1')
        {
            UIIsDie.color = UnityEngine.Color.white;
        }
        else
        {
            UIIsDie.color = UnityEngine.Color.gray;
        }
        if (sPoint[5] == '1')
        {
            UIIsAllJob.color = UnityEngine.Color.white;
        }
        else
        {
            UIIsAllJob.color = UnityEngine.Color.gray;
        }
        if (sPoint[6] == '1')
        {
            UIIsHaoYou.color = UnityEngine.Color.white;
        }
        else
        {
            UIIsHaoYou.color = UnityEngine.Color.gray;
        }
        if (sPoint[7] == '1')
        {
            UIIsJiaZu.color = UnityEngine.Color.white;
        }
        else
        {
            UIIsJiaZu.color = UnityEngine.Color.gray;
        }

        // A leading 2 means the count is digits 1–2; otherwise it is digits 0–2. For 21510110 the
        // count is 15, and digits 3–7 (1,0,1,1,0) light UIIsFFinal, UIIsAllJob and UIIsHaoYou
        // while UIIsDie and UIIsJiaZu stay grey.
        int nNum = int.Parse(sPoint.Substring(0, 1));
        if (nNum == 2)
        {
            nNum = int.Parse(sPoint.Substring(1, 2));
        }
        else
        {
            nNum = int.Parse(sPoint.Substring(0, 3));
        }

        if (nNum > 0)
        {
            FinalNum.color = Color.white;
            FinalNum.text = nNum.ToString();
        }
        else
        {
            // A zero count keeps the not-cleared text from rest and only greys it.
            FinalNum.color = Color.gray;
        }

        // The time is read from the same score store under the stage id offset by 100.
        int nTime = WeekDailyMission.Instance.GetFinalPoint(nSectionId, nId + 100);
        TimeNum.text = GameUtils.GetChineseTime(nTime);
        TimeNum.color = Color.white;
    }
}
