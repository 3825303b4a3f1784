/*
 * Shows the family donation panel and sends donations. Enabling requests donation info and listens
 * for the reply; Show stores the reply in _mData, writes it to the labels and reveals _mRoot.
 * Disabling hides the root and removes both listeners. A donation first checks the currency
 * balance and may offer a direct exchange whose callback reruns the donation check. A successful
 * donation requests the info again and broadcasts a family-data change.
 */
namespace FendeDex
{
    using Engine;
    using static Debugger;
    using UnityEngine;

    public class UIFamilyContribution : MonoBehaviour
    {
        [SerializeField]
        GameObject _mRoot;

        [SerializeField]
        UILabel _mContriHitory;

        [SerializeField]
        UILabel _mTongMoney;

        [SerializeField]
        UILabel _mPersonalContri;

        [SerializeField]
        UILabel _mGetMoney;

        [SerializeField]
        UILabel _mGetContri;

        [SerializeField]
        UILabel _mCostGold;

        [SerializeField]
        UILabel _mLeftCnt;

        [SerializeField]
        UIButton _mDonateBtn;

        /// <summary>
        /// Last donation data received. OnDonate and CheckDonateCondition read it, so they depend
        /// on Show having run.
        /// </summary>
        FamilyDonateData _mData;

        void OnEnable()
        {
            // Fresh donation data is requested each time the panel opens; the answer arrives as
            // FamilyMsg_ShowDonateInfo and is handled by Show.
            FamilyManager.Instance.ShowDonateInfo();
            Messenger<FamilyDonateData>.AddListener("FamilyMsg_ShowDonateInfo", Show);
            Messenger.AddListener("FamilyMsg_Donate", OnDonateSucc);
        }

        void OnDisable()
        {
            // The root stays hidden until the next Show, so the panel content appears only once
            // new data has been written.
            _mRoot.SetActive(false);
            Messenger<FamilyDonateData>.RemoveListener("FamilyMsg_ShowDonateInfo", Show);
            Messenger.RemoveListener("FamilyMsg_Donate", OnDonateSucc);
        }

        void Show(FamilyDonateData data)
        {
            _mData = data;
            Family family = FamilyManager.Instance.SelfFamily;
            if (family != null)
            {
                _mContriHitory.text = data.history;
                _mTongMoney.text = data.currentMoney.ToString();
                _mPersonalContri.text = data.currentContr.ToString();
                _mGetMoney.text = data.getMoney.ToString();
                _mGetContri.text = data.getContri.ToString();
                _mCostGold.text = data.moneyCost.ToString();
                // Remaining uses render as left/max: maxCnt 5 and currentCnt 2 give 3/5.
                _mLeftCnt.text = string.Format("{0}/{1}", data.maxCnt - data.currentCnt, data.maxCnt);
                _mRoot.SetActive(true);
            }
            else
            {
                Debug.LogError("Data error!");
                Close();
            }

            _mDonateBtn.isEnabled = _mData.currentCnt < data.maxCnt || _mData.moneyCost > Player.me.GetMyECNum(eCurrencyType.EC_TYPE_LINGYU);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        public void OnDonate()
        {
            if (UIHelper.CheckMoney((int)eCurrencyType.EC_TYPE_LINGYU, _mData.moneyCost) == false)
            {
                // The amount offered for exchange is cost minus balance, so a cost of 100 with 30
                // owned asks for 70. CheckDonateCondition is passed as the callback.
                UIManager.Instance.ShowDirectExchange(eCurrencyType.EC_TYPE_LINGYU, _mData.moneyCost - Player.me.GetMyECNum(eCurrencyType.EC_TYPE_LINGYU), CheckDonateCondition);
                return;
            }

            CheckDonateCondition();
        }

        void CheckDonateCondition(params object[] rObject)
        {
            // Donates while uses remain; otherwise a tip says whether currency or the use count is
            // what blocks it.
            if (_mData.currentCnt < _mData.maxCnt)
            {
                FamilyManager.Instance.Donate();
            }
            else if (_mData.moneyCost > Player.me.GetMyECNum(eCurrencyType.EC_TYPE_LINGYU))
            {
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("UITONG_CONTRI_MONEYERROR"));
            }
            else
            {
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("UITONG_CONTRI_CNTERROR"));
            }
        }

        void OnDonateSucc()
        {
            FamilyManager.Instance.ShowDonateInfo();
            // Tells other listeners that the family data changed, after the donation info has been
            // requested again.
            Messenger.Broadcast("FamilyMsg_FamilyDataChange");
        }
    }
}
