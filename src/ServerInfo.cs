using System;

/// <summary>
/// One game server of the server list. A row of the list ("serverlst", tab separated, first row
/// the header) holds, in this order: id, group index, name, ip, port, access server, state
/// (eServerState), id of the server it was merged into (0: itself), recommended (1/0), lowest
/// client version that may see it.
/// </summary>
public class ServerInfo
{
    public int nSvrId;
    public int nSvrIdx;
    public string sName;
    public string sServerIp;
    public int nServerPort;
    public string sAccServer;
    public eServerState eState;
    public int nNewSvrId;
    public bool bRecommend;
    public string verInfo = "";

    public ServerInfo()
    {
    }

    public ServerInfo(string[] row)
    {
        nSvrId = Convert.ToInt32(row[0]);
        nSvrIdx = Convert.ToInt32(row[1]);
        sName = row[2];
        sServerIp = row[3];
        nServerPort = Convert.ToInt32(row[4]);
        sAccServer = row[5];
        eState = (eServerState)Convert.ToInt32(row[6]);
        nNewSvrId = Convert.ToInt32(row[7]);
        if (nNewSvrId == 0)
        {
            nNewSvrId = nSvrId;
        }
        bRecommend = row[8] == "1";
        verInfo = row[9];
    }
}
