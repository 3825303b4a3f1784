/*
 * Shows the player's transaction record text.
 */
using UnityEngine;

public class UIExchangeTransactionRecord : UIExchangeSubBase {
	
	public UIScrollView mRecordScrollView;
	public UILabel mRecordLabel;
	
	public override void Open (params object[] data)
	{
		base.Open (data);
		// The cached text shows at once, and then a fresh query is sent. Its reply event runs
		// Refresh again while the panel is enabled.
		Refresh();
		Singleton<ExchangeMgr>.Instance.C2SQuerySelfTransactions();
	}
	
	void Refresh()
	{
		mRecordLabel.text = Singleton<ExchangeMgr>.Instance.CurSelfTransactions;
	}
	
	void OnEnable()
	{
		Messenger.AddListener("Key_ExchangeQuerySelfTransactions", Refresh);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("Key_ExchangeQuerySelfTransactions", Refresh);
	}
}
