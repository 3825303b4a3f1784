using System.Collections.Generic;

/// <summary>
/// An account's last log-ins, kept in the local record file: the account and password, and the
/// servers entered, the latest first. FormatString writes it in the form CRecordDataParser.Parse
/// reads: "account_psw$server&server", each server "name_id_accessSvr_roleName_roleLv".
/// </summary>
public class CPlayerLastLoginInfo
{
    public string mStrAccount = null;
    public string mStrPsw = null;
    public List<CRecordServerItem> mLocalSvrLst = new List<CRecordServerItem>();

    /// <summary>
    /// Index of the server in mLocalSvrLst, or -1.
    /// </summary>
    public int GetRecordIdx(int svrId)
    {
        for (int i = 0; i < mLocalSvrLst.Count; i++)
        {
            if (mLocalSvrLst[i].mSvrId == svrId)
                return i;
        }
        return -1;
    }

    public string FormatString()
    {
        List<string> servers = new List<string>();
        for (int i = 0; i < mLocalSvrLst.Count; i++)
        {
            CRecordServerItem item = mLocalSvrLst[i];
            servers.Add(string.Format("{0}_{1}_{2}_{3}_{4}", item.mSvrName, item.mSvrId, item.mAccessSvr, item.mRoleName, item.mRoleLv));
        }
        return string.Format("{0}_{1}${2}", mStrAccount, mStrPsw, string.Join("&", servers.ToArray()));
    }
}
