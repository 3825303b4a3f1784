/*
 * Lets the player choose a divorce type and pay for it. OpenWindow stores the per-type cost list,
 * clicks change the selected type, and Update redraws the costs and the selection mark on the next
 * frame. Slot i corresponds to type value i + 1, both in the mark and in Ok's lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDivorce : UIBase
{
    public UIMainGeneralItem[] divorceItem;
    private CoupleDivorceType mSelType;
    /// <summary>
    /// Defers RefreshUI to the next Update, so several changes within one frame cause only one
    /// redraw.
    /// </summary>
    private bool mRefreshUI;
    private List<UIDivorceData.DivorceData> mLstDivorceData;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        var data = info.mUIData as UIDivorceData;
        if (data == null)
        {
            return;
        }
        mLstDivorceData = data.mLstDivorceData;
        mSelType = CoupleDivorceType.emType_Free;
        mRefreshUI = true;
    }

    public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "OK":
                Ok();
                return;
            case "Cancel":
            case "closeBtn":
                Close();
                return;
            case "FreeDivorce":
                Divorce(CoupleDivorceType.emType_Free);
                return;
            case "ForceDivorce":
                Divorce(CoupleDivorceType.emType_Force);
                return;
        }
    }

    void Update()
    {
        if (mRefreshUI)
        {
            mRefreshUI = false;
            RefreshUI();
        }
    }

    void RefreshUI()
    {
        for (int i = 0; i < divorceItem.Length; ++i)
        {
            // Each slot reads entry i, so the list needs at least divorceItem.Length entries.
            UIDivorceData.DivorceData data = mLstDivorceData[i];
            divorceItem[i].mDes.text = string.Format("{0}{1}",UIHelper.ParseCurrency2LabelName(data.currencyType), data.cost);
            if ((int)mSelType == i + 1)
            {
                divorceItem[i].mIcon.gameObject.SetActive(true);
            }
            else
            {
                divorceItem[i].mIcon.gameObject.SetActive(false);
            }
        }
    }

    private void Divorce(CoupleDivorceType type)
    {
        mSelType = type;
        mRefreshUI = true;
    }


    /// <summary>
    /// Looks up the selected type's cost. If the player holds less, it opens a direct exchange for
    /// the shortfall and sends nothing; for example, a cost of 500 with 320 held asks for 180.
    /// Otherwise it sends ApplyDivorce with the type value.
    /// </summary>
    private void Ok()
    {
        int index = (int)mSelType - 1;
        if (index >= 0 && index < mLstDivorceData.Count)
        {
            UIDivorceData.DivorceData data = mLstDivorceData[index];
            int currencyValue = Player.me.GetMyECNum(data.currencyType);
            if (currencyValue < data.cost )
            {
                UIManager.Instance.ShowDirectExchange((eCurrencyType)data.currencyType, (data.cost - currencyValue));
                return;
            }
        }
        Networking.RemoteProcedureCall.CallServerScript("RelationCoupleCmd", new object[]{"ApplyDivorce",(int)mSelType});
    }
}
