/// <summary>
/// 选择服务器列表中每一项数据信息
/// </summary>
public  class CRecordServerItem
{
    public int mSvrId = 0;                  //服务器区号
    public string mSvrName = null;        //服务器名称 如：弯豁，地豁，钞敢
    public string mSvrIp  = null;         //服务器ip
    public int mSvrPort = 0;                  //服务器端口
    public string mAccessSvr = null;      //服务器为访问服务器 的 ip列表
    public int mRoleLv = 0;                    //该服务器上服务器上最高角色等级
    public string mRoleName = null;             //该服务器上 服务器上最高角色名称
    /// <summary>
    /// Starts as an empty string, not null as the other text fields do.
    /// </summary>
    public string mVerInfo = "";


    /// <summary>
    /// Copies area number, name, IP, port, access-server text and version text from a ServerInfo;
    /// mRoleLv and mRoleName are not set here and keep their earlier values.
    /// </summary>
    public void SetData(ServerInfo info)
    {
        mSvrName = info.sName;
        mSvrIp = info.sServerIp;
        mSvrPort = info.nServerPort;
        mAccessSvr = info.sAccServer;
        mSvrId = info.nSvrId;
        mVerInfo = info.verInfo;
    }
}
