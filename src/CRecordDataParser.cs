using System;
using System.Collections.Generic;
using UnityEngine;

public class CRecordDataParser
{
	public static Dictionary<string, CPlayerLastLoginInfo> Parse(string str)
	{
		string[] array = str.Split('#');
		Dictionary<string, CPlayerLastLoginInfo> dictionary = new Dictionary<string, CPlayerLastLoginInfo>();
		for (int i = 0; i < array.Length; i++)
		{
			string[] array2 = array[i].Split(new char[]
			{
				'$'
			});
			if (array2.Length == 2)
			{
				CPlayerLastLoginInfo cPlayerLastLoginInfo = new CPlayerLastLoginInfo();
				string text = array2[0];
				string[] array3 = text.Split(new char[]
				{
					'_'
				});
				cPlayerLastLoginInfo.mStrAccount = array3[0];
				cPlayerLastLoginInfo.mStrPsw = array3[1];
				text = array2[1];
				string[] array4 = text.Split(new char[]
				{
					'&'
				});
				for (int j = 0; j < array4.Length; j++)
				{
					text = array4[j];
					array3 = text.Split(new char[]
					{
						'_'
					});
					CRecordServerItem cRecordServerItem = new CRecordServerItem();
					cRecordServerItem.mSvrName = array3[0];
					cRecordServerItem.mSvrId = int.Parse(array3[1]);
					cRecordServerItem.mAccessSvr = array3[2];
					cRecordServerItem.mRoleName = array3[3];
					cRecordServerItem.mRoleLv = int.Parse(array3[4]);
					cPlayerLastLoginInfo.mLocalSvrLst.Add(cRecordServerItem);
				}
				dictionary[cPlayerLastLoginInfo.mStrAccount] = cPlayerLastLoginInfo;
			}
		}
		return dictionary;
	}

	public static void RecordLocalSvrInfo(CPlayerLastLoginInfo loginInfo, ServerInfo svrInfo, string account, string psw)
	{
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
		string text = "";
		foreach (string current in loginInfo.Keys)
		{
			string text2 = string.Format("{0}#", loginInfo[current].FormatString());
			text = string.Format("{0}{1}", text, text2);
		}
		return text;
	}
}
