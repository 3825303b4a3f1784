/// <summary>
/// The toolbar a map type shows (MapManager.LoadMapToolbar): up to three options, each opening a
/// window or calling a method, optionally only within a time of day.
/// </summary>
public class MapToolbar
{
    public struct Option
    {
        public string name;
        public string sprite;
        public string uiName;
        public string method;
        public string param;
        public bool isCheckShowTime;
        public int showTimeHourBegin;
        public int showTimeMinuteBegin;
        public int showTimeHourEnd;
        public int showTimeMinuteEnd;

        /// <summary>
        /// Whether the option shows now: always, unless it has a time of day (server time), then from
        /// its begin up to (not including) its end.
        /// </summary>
        public bool IsShowTime()
        {
            if (!isCheckShowTime) return true;
            // server time shifted to the local day, as the card shop does
            int minute = (int)((ServerTime.GetCurTime() + Utils.TimeZone * 3600) % (24 * 3600)) / 60;
            return minute >= showTimeHourBegin * 60 + showTimeMinuteBegin && minute < showTimeHourEnd * 60 + showTimeMinuteEnd;
        }

        /// <summary>
        /// Opens the option's window, or asks the question named by param in a message box whose
        /// answer goes to the listener named method (as "Key_MapToolbarExit" leaves the map).
        /// </summary>
        public void OnClick()
        {
            if (!string.IsNullOrEmpty(uiName))
                UIManager.Instance.OpenUI(uiName);
            else if (!string.IsNullOrEmpty(method))
                UIManager.Instance.ShowMessageBox(StringsMgr.GetString(param), method);
        }
    }

    public string szMapType;
    public Option[] options;
}
