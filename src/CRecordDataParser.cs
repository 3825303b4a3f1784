/*
 * Reads and writes the per-account login record string. Accounts are separated by '#'. Each
 * account is "account_psw$servers", with servers separated by '&' and each server written as
 * "name_id_access_role_lv". RecordLocalSvrInfo keeps the account's server list ordered so the most
 * recently used server sits at index 0, which is the entry the caller treats as the last login.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CRecordDataParser
{
	public static Dictionary<string, CPlayerLastLoginInfo> Parse(string str)
	{
		string[] entries = str.Split('#');
		Dictionary<string, CPlayerLastLoginInfo> dictionary = new Dictionary<string, CPlayerLastLoginInfo>();
		for (int i = 0; i < entries.Length; i++)
		{
			string[] entryParts = entries[i].Split(new char[]
			{
				'$'
			});
			// An entry without exactly one '$' is skipped, including the empty tail that
			// FormatRecordInfo's trailing '#' leaves.
			if (entryParts.Length == 2)
			{
				CPlayerLastLoginInfo cPlayerLastLoginInfo = new CPlayerLastLoginInfo();
				string part = entryParts[0];
				string[] fields = part.Split(new char[]
				{
					'_'
				});
				cPlayerLastLoginInfo.mStrAccount = fields[0];
				cPlayerLastLoginInfo.mStrPsw = fields[1];
				part = entryParts[1];
				string[] serverEntries = part.Split(new char[]
				{
					'&'
				});
				for (int j = 0; j < serverEntries.Length; j++)
				{
					part = serverEntries[j];
					fields = part.Split(new char[]
					{
						'_'
					});
					CRecordServerItem cRecordServerItem = new CRecordServerItem();
					cRecordServerItem.mSvrName = fields[0];
					cRecordServerItem.mSvrId = int.Parse(fields[1]);
					cRecordServerItem.mAccessSvr = fields[2];
					cRecordServerItem.mRoleName = fields[3];
					cRecordServerItem.mRoleLv = int.Parse(fields[4]);
					cPlayerLastLoginInfo.mLocalSvrLst.Add(cRecordServerItem);
				}
				// If an account appears twice, the later entry replaces the earlier one.
				dictionary[cPlayerLastLoginInfo.mStrAccount] = cPlayerLastLoginInfo;
			}
		}
		return dictionary;
	}

	public static void RecordLocalSvrInfo(CPlayerLastLoginInfo loginInfo, ServerInfo svrInfo, string account, string psw)
	{
		// Switching to a different account discards the previous account's server history before
		// the new server is recorded.
		if (loginInfo.mStrAccount == null || !loginInfo.mStrAccount.Equals(account))
		{
			loginInfo.mStrAccount = account;
			loginInfo.mStrPsw = psw;
			loginInfo.mLocalSvrLst.Clear();
		}
		CRecordDataParser.RecordLocalSvrInfo(loginInfo, svrInfo);
	}

	private static void RecordLocalSvrInfo(CPlayerLastLoginInfo loginInfo, ServerInfo svrInfo)
	{
		// Servers are matched by id. A new server is inserted at the front. A known server is
		// swapped with the front entry, so for [A,B,C] recording C gives [C,B,A].
		int recordIdx = loginInfo.GetRecordIdx(svrInfo.nSvrId);
		if (recordIdx == -1)
		{
			CRecordServerItem cRecordServerItem = new CRecordServerItem();
			cRecordServerItem.SetData(svrInfo);
			loginInfo.mLocalSvrLst.Insert(0, cRecordServerItem);
		}
		else if (recordIdx != 0)
		{
			CRecordServerItem value = loginInfo.mLocalSvrLst[recordIdx];
			loginInfo.mLocalSvrLst[recordIdx] = loginInfo.mLocalSvrLst[0];
			loginInfo.mLocalSvrLst[0] = value;
		}
	}

	public static string FormatRecordInfo(Dictionary<string, CPlayerLastLoginInfo> loginInfo)
	{
		string result = "";
		// Every account gets a trailing '#'. With two accounts the result is "x#y#", and Parse
		// drops the empty final piece.
		foreach (string account in loginInfo.Keys)
		{
			string entry = string.Format("{0}#", loginInfo[account].FormatString());
			result = string.Format("{0}{1}", result, entry);
		}
		return result;
	}
}
