/*
 * Picks a random loading-screen background name or tip text for a player's level and job from
 * loaded rows. LoadData replaces all rows. Each query first collects the rows whose level range
 * and job fit, picks one of them at random, and then picks a random entry inside it, so two calls
 * can draw from different rows.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class SLTipsDataMgr : Singleton<SLTipsDataMgr> {

    private List<SLTipsData> _mData = new List<SLTipsData>();

    public void LoadData(List<string[]> lines) {
        _mData.Clear();
        // Row 0 is skipped as a header, and rows with an empty first cell are ignored. Column
        // order is job, min level, max level, backgrounds, texts, param0, param1.
        for (int i = 1, max = lines.Count; i < max; i++) {
            string[] values = lines[i];
            if (string.IsNullOrEmpty(values[0])) {
                continue;
            }
            int idx = 0;
            SLTipsData data = new SLTipsData();
            data.job = int.Parse(values[idx++]);
            data.minLv = int.Parse(values[idx++]);
            data.maxLv = int.Parse(values[idx++]);
            // Backgrounds and texts are split on '|' into several choices.
            data.bgNames = values[idx++].Split(new[] { '|' });
            data.texts = values[idx++].Split(new[] { '|' });
            data.param0 = values[idx++];
            data.param1 = values[idx++];
            _mData.Add(data);
        }
    }

    public string GetRandomBGName(int lv, int job) {
        SLTipsData data = GetRandomSLTData(lv, job);
        if (data != null) {
            int len = data.bgNames.Length;
            if (len > 0) {
                // Unity's integer Random.Range excludes the upper bound, so the index stays within
                // 0 to len - 1.
                return data.bgNames[Random.Range(0, len)];
            }
        }
        return string.Empty;
    }

    public string GetRandomTips(int lv, int job) {
        SLTipsData data = GetRandomSLTData(lv, job);
        if (data != null) {
            int len = data.texts.Length;
            if (len > 0) {
                string tips = data.texts[Random.Range(0, len)];
                // The chosen text is a format string: {0} and {1} are replaced by param0 and
                // param1.
                return string.Format(tips, data.param0, data.param1);
            }
        }
        return string.Empty;
    }

    private SLTipsData GetRandomSLTData(int lv, int job) {
        List<SLTipsData> tmpLis = new List<SLTipsData>();
        for (int i = 0, max = _mData.Count; i < max; i++) {
            SLTipsData data = _mData[i];
            // A maxLv of -1 means no upper level bound, and a job of -1 matches any job.
            if (data.minLv <= lv
            && (data.maxLv == -1 || data.maxLv >= lv)
            && (data.job == -1 || data.job == job)) {
                tmpLis.Add(data);
            }
        }
        if (tmpLis.Count > 0) {
            return tmpLis[Random.Range(0, tmpLis.Count)];
        }
        return null;
    }
}
