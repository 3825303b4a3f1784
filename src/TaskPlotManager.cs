/*
 * Turns dialog script lines into TaskPlotData entries and holds them in a queue for the talk UI.
 * It also keeps a lookup of task dialog audio clips loaded from a tab table. StartDialog clears
 * the queue and parses each non-empty, trimmed line through ParsePlot, then opens the UITalk
 * window if it is not already open. RemoveOneElement drops the front entry. ParsePlotNative
 * rewrites an alternate tag spelling before handing the text to ParsePlot. The single instance is
 * created lazily on first access to Instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// One row of the plot audio table, stored under mId in the lookup filled by LoadPlotAudio.
/// </summary>
public class TaskPlotAudio
{
    public int mId;
    public string mAssetBundle;
    public string mClipName;
    public string mDesc;
}

/// <summary>
/// npcTemplateId holds the negated faction id for the player's own lines and the template id for
/// &lt;pic=N&gt; lines; audioId stays 0 when a line has no audio tag.
/// </summary>
public class TaskPlotData
{
    public string sTalkerName;
    public string sTalkContent;
    public string sTalkerIcon;
    public float fTime;
    public int npcTemplateId;
    public int audioId;
}

public class TaskPlotManager
{
    static TaskPlotManager mInstance;
    public List<TaskPlotData> mCurPlotdatas = new List<TaskPlotData>();
    Dictionary<int, TaskPlotAudio> dicPlotAudio = new Dictionary<int, TaskPlotAudio>();

    public static TaskPlotManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new TaskPlotManager();
            }
            return mInstance;
        }
    }
    
    Regex rPlayer = new Regex(@"<player>", RegexOptions.IgnoreCase);
    Regex rPic = new Regex(@"<pic=\d+>", RegexOptions.IgnoreCase);
    Regex rAudio = new Regex(@"<audio=\d+>", RegexOptions.IgnoreCase);
    Regex rInteger = new Regex(@"\d+");
    /// <summary>
    /// Fills plotdata from one line. A &lt;player&gt; tag makes the local player the speaker;
    /// otherwise the first &lt;pic=N&gt; tag makes NPC template N the speaker. Separately, an
    /// &lt;audio=N&gt; tag sets audioId. Matched tags are removed and the remaining text becomes
    /// sTalkContent. Example: "&lt;pic=12&gt;&lt;audio=5&gt;Hello" gives npcTemplateId 12, audioId
    /// 5 and content "Hello". When &lt;player&gt; is present, any &lt;pic&gt; tag stays in the
    /// text.
    /// </summary>
    public void ParsePlot( string plot , TaskPlotData plotdata)
    {
        Match m = rPlayer.Match( plot );
        Match m2 = rPic.Match( plot );
        Match m3 = rAudio.Match( plot );
        string spicturename = plot;
        if( m.Success )
        {
            plotdata.sTalkerName = Player.me.GetNpc().name;
            plotdata.npcTemplateId = Player.me.GetNpc().factionId * -1;
            spicturename =spicturename.Replace( m.Value , "" ) ;
        }
        else if( m2.Success )
        {
            // rInteger takes the first digit run of the tag, so "<pic=12>" yields 12; a digit run
            // too large for int makes Convert.ToInt32 throw.
            Match m3s = rInteger.Match(m2.Value);
            int npctemplateid = Convert.ToInt32(m3s.Value);
            NpcTemplate npc = NpcSet.instance.GetNpcTemplate(npctemplateid, SERIES_TYPE.series_none, 0);
            if (npc != null)
            {
                plotdata.sTalkerName = npc.szName;
            }
            plotdata.npcTemplateId = npctemplateid;
            spicturename = spicturename.Replace(m2.Value, "");
        }
        if (m3.Success)
        {
            Match m3s = rInteger.Match(m3.Value);
            plotdata.audioId = Convert.ToInt32(m3s.Value);
            spicturename = spicturename.Replace(m3.Value, "");
        }
        plotdata.sTalkContent = spicturename;
    }

    void ParsePlotsDatas(string[] plotdatas)
    {
        foreach (string plot in plotdatas)
        {
            if (!string.IsNullOrEmpty(plot))
            {
                string line = plot.Trim(new char[] { '\r', '\n', ' ' });
                TaskPlotData data = new TaskPlotData();
                ParsePlot(line, data);
                mCurPlotdatas.Add(data);
            }
        }        
    }

    public void StartDialog( string[] plotdatas )
    {
        // The list is filled before UITalk is opened, so it already holds the new lines at that
        // point.
        mCurPlotdatas.Clear();
        ParsePlotsDatas(plotdatas);

        UIInfo info = UIManager.Instance.GetUIInfo("UITalk");
        if (info != null)
        {
            if (info.mUI == null)
            {
                UIManager.Instance.OpenUI("UITalk");
            }
        }
        else
        {
            UIManager.Instance.OpenUI("UITalk");
        }
    }

    public void EndDialog()
    {
        BlackSky.EndDark(); 
    }

    public void RemoveOneElement()
    {
        if (mCurPlotdatas.Count > 0)
            mCurPlotdatas.RemoveAt(0);
    }
    #region 配置表

    /// <summary>
    /// Rows from 2 on are read, and rows with Id 0 or below are skipped; a repeated Id makes
    /// Dictionary.Add throw.
    /// </summary>
    public void LoadPlotAudio(byte[] data)
    {
        TabFileEx tab = new TabFileEx( data );
        int rows = tab.GetHeight();
        for (int row = 2; row <= rows; ++row)
        {
            int id          = tab.GetInteger(row, "Id", 0);
            string couldFileName = tab.GetString(row, "AssetBundle", "");
            string clipName = tab.GetString(row, "ClipName", "");
            string desc     = tab.GetString(row, "Desc", "");


            if (id > 0)
            {
                TaskPlotAudio plot = new TaskPlotAudio();
                plot.mId = id;
                plot.mAssetBundle = couldFileName;
                plot.mClipName = clipName;
                plot.mDesc = desc;
                dicPlotAudio.Add(id, plot);
            }
        }
    }

    public TaskPlotAudio GetPlotAudio(int id)
    {
        TaskPlotAudio plot = null;
        dicPlotAudio.TryGetValue( id ,out plot);
        return plot;
    }

    #endregion

    public void ParsePlotNative(string plot, TaskPlotData plotdata)
    {
        StringBuilder sb = new StringBuilder(plot);
        sb = sb.Replace(">,<", "><");
        sb = sb.Replace("<end>", "");
        sb = sb.Replace("：", "");
        sb = sb.Replace("<playername>", "<player>");
        sb = sb.Replace("npc", "pic");

        ParsePlot(sb.ToString(), plotdata);
    }
}
