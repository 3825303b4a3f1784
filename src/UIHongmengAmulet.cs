/*
 * Window that lists amulet maps. On open it hides the row template, listens for HongMengDaJieData
 * and asks the server for the list. When OnInit broadcasts 1, HandleData adds a clickable row for
 * each server line with a positive count. It then adds a greyed row for each configured map that
 * is absent or used up, sorted by next refresh time. Clicking a row's button sends its map and
 * line to the server and closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
    
public class UIHongmengAmulet : UIBase
{    
    public UIScrollView scrollView;
    public UIGrid gride;
    public Transform item;

    private const string hongmeng = "hongmeng";

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        Init();

        // The listener is added before the request so the reply's broadcast is caught; CloseWindow
        // removes it.
        Messenger<int>.AddListener("HongMengDaJieData", HongMengDataListener);
        Networking.RemoteProcedureCall.CallServerScript("HongMengCmd", "ApplyNpcList", null);
    }

    private void HongMengDataListener(int arg1)
    {
        if (arg1 == 0)
        {
            // Code 0 comes from OnInit receiving no table, and a 1 follows right after it.
            Debug.LogError("沒有資料！");
        }
        else if (arg1 == 1)
        { 
            // Net Data
            HandleData();
        }
    }

    private void HandleData()
    {
        List<HongmengAmuletData> list = UIHongMengData.GetListDataNet();
        List<HongmengAmuletLocalData> localList = UIHongMengData.GetHongmengAmuletLocalData();

        for (int i = 0; i < list.Count; i++)
        {
            HongmengAmuletData data = list[i];
            bool isShow = UIHongMengData.CheckIsShowHongmengDataNet(list[i]);
            if (isShow)
            {
                // The map name and picture come from the local config row for the map.
                HongmengAmuletLocalData hongEffectData = UIHongMengData.GetHongmengAmuletLocalData(data.mapId);

                Transform t = UnityEngine.Object.Instantiate(item, gride.transform);
                t.gameObject.SetActive(true);
                UIHongmengAmuletItem uiHong = t.GetComponent<UIHongmengAmuletItem>();

                uiHong.placeName.text = hongEffectData.mapName;
                uiHong.lineNumber.parent.gameObject.SetActive(true);
                uiHong.labelUILabel.text = "剩餘人數：";
                uiHong.numberUILabel.text = data.number.ToString();
                uiHong.lineNumber.text = data.lineId.ToString();
                uiHong.btn.gameObject.SetActive(true);
                // The button name encodes the target as hongmeng_mapId_lineId, e.g. hongmeng_12_3,
                // which OnClickEvent splits on underscores.
                uiHong.btn.name = hongmeng + "_" + data.mapId + "_" + data.lineId;
                
                uiHong.IsSetGray(false);
                uiHong.SetTexture(hongEffectData.pic);
            }
        }

        // 下面是「即將出現」資料
        // 是否還有未出現的  或  所有資料都沒了
        List<HongmengAmuletLocalData> datas = new List<HongmengAmuletLocalData>();
        for (int i = 0; i < localList.Count; i++)
        {
            // A map is listed as upcoming when the server sent nothing for it or all of its lines
            // are at zero.
            if (!UIHongMengData.IsShowRefresh(localList[i].mapId) || UIHongMengData.isDieAll(localList[i].mapId))
            {
                string nextRefresh = NextRefreshTime(localList[i]);
                // Falls back to the first configured time when none remains today, e.g. times
                // 1000,2000 at 21:00 give 1000. The value is stored on the shared local row.
                localList[i].nextTime = int.Parse(string.IsNullOrEmpty(nextRefresh) ? localList[i].time[0] : nextRefresh);
                datas.Add(localList[i]);
            }
        }

        // 排序
        for (int i = 0; i < datas.Count; i++)
        {
            // Exchange sort, ascending by nextTime: after pass i, slot i holds the smallest
            // remaining value, e.g. 2000, 930, 1400 becomes 930, 1400, 2000.
            for (int j = i+1; j < datas.Count; j++)
            {
                if (datas[j].nextTime < datas[i].nextTime)
                {
                    HongmengAmuletLocalData tempData = datas[j];
                    datas[j] = datas[i];
                    datas[i] = tempData;
                }
            }
        }

        for (int i = 0; i < datas.Count; i++)
        {
            Transform t = UnityEngine.Object.Instantiate(item, gride.transform);
            t.gameObject.SetActive(true);
            UIHongmengAmuletItem uiHong = t.GetComponent<UIHongmengAmuletItem>();

            uiHong.lineNumber.parent.gameObject.SetActive(false);
            uiHong.placeName.text = datas[i].mapName;
            uiHong.btn.gameObject.SetActive(false);
            uiHong.btn.name = "";
            uiHong.labelUILabel.text = "下次刷新：";

            string nextTimeStr = datas[i].nextTime.ToString();
            // The int drops leading zeros, e.g. 0930 became 930, which FormotTime pads back to
            // 09:30.
            uiHong.numberUILabel.text = FormotTime(string.IsNullOrEmpty(nextTimeStr) ? datas[i].time[0] : nextTimeStr);

            uiHong.IsSetGray(true);
            uiHong.SetTexture(datas[i].pic);
        }

        gride.Reposition();
    }

    /// <summary>
    /// Left-pads to four digits and splits into HH:MM; a longer string uses only its first four
    /// characters.
    /// </summary>
    private string FormotTime(string time)
    {
        if (time.Length < 4)
        {
            for (int i = time.Length; i < 4; i++)
            {
                time = "0" + time;
            }
        }
        string hourText = time.Substring(0, 2);
        string minuteText = time.Substring(2, 2);
        return string.Format("{0}:{1}", hourText, minuteText);
    }

    /// <summary>
    /// Returns the first time, in list order, that is not earlier than the current hour and minute;
    /// an equal minute counts as upcoming. Returns an empty string when every time has passed.
    /// </summary>
    private string NextRefreshTime(HongmengAmuletLocalData localData)
    {
        if (localData == null)
        {
            return null;
        }

        // The current time comes from the game clock as Unix time, converted to a DateTime.
        DateTime time = GameUtils.UnixTimeToDateTime(GameUtils.GetTime());

        int hour = time.Hour;
        int minute = time.Minute;

        for (int i = 0; i < localData.time.Length; i++)
        {
            string hourText = localData.time[i].Substring(0, 2);
            string minuteText = localData.time[i].Substring(2, 2);

            if (int.Parse(hourText) > hour)
            {
                return localData.time[i];
            }
            else if (int.Parse(hourText) == hour && int.Parse(minuteText) >= minute)
            {
                return localData.time[i];
            }
        }
        return "";
    }

    /// <summary>
    /// Only names with the hongmeng prefix act; greyed rows have an empty name, so clicking them
    /// does nothing.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        string[] nameParts = obj.name.Split('_');
        switch (nameParts[0])
        {
            case hongmeng:
                ShowAutoPath(int.Parse(nameParts[1]), int.Parse(nameParts[2]));
                break;
        }
    }

    private void ShowAutoPath(int mapId, int lineId)
    {
        // Sends a leading 1 with the map and line to the server's transfer script, then closes the
        // window.
        Networking.RemoteProcedureCall.CallServerScript("UseUnlimitedTrans", 1, mapId, lineId);
        Close();
    }

    private void Init()
    {
        // The template stays hidden, and each clone is activated explicitly after it is
        // instantiated.
        item.gameObject.SetActive(false);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger<int>.RemoveListener("HongMengDaJieData", HongMengDataListener);
    }
}
