namespace FendeDex
{
    /// <summary>
    /// A family activity as the familyactivity table lists it: name, text, when it runs (date and
    /// time kinds with their parameters, as ActivityMgr reads them), its button and the main-screen
    /// tip that marks it.
    /// </summary>
    public class FamilyActivityData
    {
        public int id;
        public string actName;
        public string actDesc;
        public eActDateType dateType;
        public string dayParam1;
        public string dayParam2;
        public eActTimeType timeType;
        public string timeParam1;
        public string timeParam2;
        public string signBtnName;
        public eFamilySignType signType;
        public string signParam;
        public string tipsType;     // a UIMainTips.MainTipType name, or empty
    }
}
