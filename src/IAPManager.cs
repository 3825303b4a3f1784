/*
 * Runs in-app purchases: it fetches the product catalogue from the web API and registers its ids
 * with the native pay module. For each purchase it asks the server for an order, then passes a
 * JSON payment description to that module. GetProductList must have run and its coroutine finished
 * before buying. DoPay and the type lookup in DoIapBuy read dicProductList, and DoIapBuy maps
 * internal ids through _internalProducts, which the same load fills. A separate tab table, loaded
 * through StartLoad, maps product ids to recharge return rows.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Networking;

public class IAPManager : MonoBehaviour
{
	private const int PRODUCT_TYPE_DIAMOND = 1;
	private const int PRODUCT_TYPE_MONTHLY = 10;

	private static IAPManager m_self = null;
	/// <summary>
	/// Created lazily on first access as a new GameObject parented under GameClient's transform, so
	/// GameClient.Instance must already exist at that point.
	/// </summary>
	public static IAPManager Instance
	{
		get
		{
			if (m_self == null)
			{
				GameObject go = new GameObject("IapManager");
				go.transform.parent = GameClient.Instance.transform;
				if (go)
				{
					m_self = go.AddComponent<IAPManager>();
				}
			}
			return m_self;
		}
	}		

	/// <summary>
	/// Catalogue keyed by the store ProductID; LoadList fills it and DoPay refuses any id that is
	/// not in it.
	/// </summary>
	Dictionary<string, IAPProduct> dicProductList = new Dictionary<string, IAPProduct>();
	
	/// <summary>
	/// Maps InternalProductId to store ProductId, so callers may buy with either id.
	/// </summary>
	Dictionary<string, string> _internalProducts = new Dictionary<string, string>();
	
	string _curProductId = string.Empty;
	
    /// <summary>
    /// Types 1 and 10 buy the given id directly. Any other type ignores productId and buys the
    /// first catalogue product with that ProductType, in dictionary enumeration order. For example,
    /// DoIapBuy("x", 5) buys the first product whose ProductType is 5, and nothing happens if there
    /// is none.
    /// </summary>
    public void DoIapBuy(string productId,int productType = 1)
	{     
		if(_internalProducts.ContainsKey(productId))
		{
			productId = _internalProducts[productId];
		}
		switch(productType)
		{
		case PRODUCT_TYPE_DIAMOND:
			GetOrderAndPay(productId);
			break;
		case PRODUCT_TYPE_MONTHLY:
			GetOrderAndPay(productId);
			break;
		default:
			foreach(var pair in dicProductList)
			{
				if(pair.Value.ProductType==productType)
				{
					GetOrderAndPay(pair.Value.ProductID);
					return;
				}
			}
		break;
		}
	}
    private void GetOrderAndPay(string productId)
	{
		if(string.IsNullOrEmpty(productId))
		{
			return;
		}
		_curProductId = productId;
		string userId = "mqhsuserId";
		// The first '|' segment of the token becomes userId only when the token has at least two
		// segments; otherwise the preset value is kept.
		string[] idenPairs = KgNetAgent.Instance.Token.Split('|');
		if(idenPairs.Length > 1)
		{
			userId = idenPairs[0];
		}
		string roleUuid = Player.me.GetGuidString();
		// The selected pay type name with its "PT_" prefix removed and lower-cased; a value named
		// PT_X becomes "x".
		string payType = GameInit.instance.mSelectPayType.ToString().Replace("PT_","").ToLower();

		string url = string.Format("http://{0}/strengthen/orders/{1}/{2}/?userId={3}&cid={4}&roleUuid={5}&productId={6}&payType={7}",Global.WebApiUrl,Global.GameId,KgNetAgent.Instance.Channel,userId,payType,roleUuid,productId,GameInit.instance.mSelectPayType.ToString());
        // The request runs as a coroutine, so this returns at once and LoadOrder continues the
        // purchase when the response arrives.
        StartCoroutine(LoadOrder(url));

	}
	
    /// <summary>
    /// A transport error is only logged. A non-zero "err" shows a tip with errMsg and stops.
    /// Otherwise OrderSerial and ProductID are read from "data", and DoPay gets the product id the
    /// server returned rather than the one requested.
    /// </summary>
    IEnumerator LoadOrder(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("LoadOrder:" + www.error);
        }
        else 
		{
            string data = Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length);
            Debug.Log("Order:" + data);
            JSONObject jsonObj = new JSONObject(data);
            string errmsg = jsonObj["errMsg"].ToString();
            var err = 0;
            jsonObj.GetField(ref err, "err", null);            
            if (err != 0)
            {
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("IAPManager_0") + errmsg);
                // Disposed here because yield break skips the Dispose call at the end of the
                // method.
                www.Dispose();
                yield break;
            }
            jsonObj = jsonObj["data"];
            string orderSerial = "";
            string productId = "";
            jsonObj.GetField(ref orderSerial, "OrderSerial", null);
            jsonObj.GetField(ref productId, "ProductID", null);
            DoPay(productId, orderSerial);
        }
        www.Dispose();
    }

	/// <summary>
	/// The product must be in the catalogue, otherwise a tip is shown. The method builds the
	/// payment JSON from the catalogue entry, the player and the current server, and sets
	/// GameClient's openIap flag only when buyProduct returns true.
	/// </summary>
	private void DoPay(string productId,string order)
	{
		if(!dicProductList.ContainsKey(productId))
		{
			UIManager.Instance.PushScreenTip(StringsMgr.GetString("IAPManager_1"));
			return;
		}
		IAPProduct product = dicProductList[productId];		
		string url = string.Format("http://{0}/strengthen/payed/{1}/",Global.WebApiUrl,Global.GameId);
		JSONObject obj = new  JSONObject();	
		obj.AddField("PayType", GameInit.instance.mSelectPayType.ToString()); 
		obj.AddField("Mount", product.Price); 
		obj.AddField("Count", getChargeItemCount(product));
		obj.AddField("ItemName", product.ProductName);
		obj.AddField("ChargePoint", product.ChargePoint);
		obj.AddField("Url", url);
		obj.AddField("ProductId", productId);
		obj.AddField("Order", order);
		
		// UserID is the first '|' segment of identifyCode.
		obj.AddField("UserID", GameData.Instance.identifyCode.Split('|')[0]);
		// The role guid string with braces and hyphens removed.
		obj.AddField("RoleId", Player.me.GetGuidString().Replace("{","").Replace("}","").Replace("-",""));
		obj.AddField("RoleLevel", Player.me.GetLevel());
		obj.AddField("RoleName", Player.me.GetPlayerName());
		obj.AddField("serverId", ServerLstMgr.Instance.mCurServerInfo.nSvrId.ToString());
		obj.AddField("serverName", ServerLstMgr.Instance.mCurServerInfo.sName);
		obj.AddField("VipLevel", Player.me.vipLevel.ToString());
		bool ret = GameData.Instance.ntModule.buyProduct(obj.ToString());

		// Stored before the result is checked, so it holds the last attempted payment even when
		// buyProduct fails.
		curPayedInfo = obj;
		if (!ret)
		{
			UIManager.Instance.PushScreenTip(StringsMgr.GetString("IAPManager_2"));
			return;
		}
		GameClient.Instance.openIap = true;
	}
	/// <summary>
	/// Diamond products count as their GoldMoney and every other type counts as 1; a diamond
	/// product with GoldMoney 60 sends Count 60.
	/// </summary>
	int getChargeItemCount(IAPProduct iap)
	{
		int type = iap.ProductType;
		switch(type)
		{
		case PRODUCT_TYPE_DIAMOND:
			return iap.GoldMoney;
		default : return 1;
		}
	}
	JSONObject curPayedInfo = null;
	public void OnRechargeSuccess()
	{
	}
	
	public void GetProductList()
	{
		string payType = GameInit.instance.mSelectPayType.ToString().Replace("PT_","").ToLower();
		string url = string.Format("http://{0}/strengthen/commodities/{1}/{2}/{3}/",Global.WebApiUrl,Global.GameId, KgNetAgent.Instance.Channel, payType);
		// The internal id map is cleared at once, but dicProductList is cleared only once a
		// response succeeds, so a failed request keeps the old catalogue with an empty internal
		// map.
		_internalProducts.Clear();
        StartCoroutine(LoadList(url));
	}
    IEnumerator LoadList(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("GetProductListError:" + www.error);
        }
        else {
            dicProductList.Clear();
            string data = Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length);
            Debug.Log("ProductList:" + data);

            JSONObject jsonObj = new JSONObject(data);

            jsonObj = jsonObj["data"];
            List<string> dataObj = new List<string>();
            for (int i = 0; i < jsonObj.Count; i++)
            {
                JSONObject list = jsonObj[i];
                string ProductId = "";
                string InternalProductId = "";
                // Defaults for missing fields: price 0, gems 1, type 0.
                string PriceStr = "0";
                string GemsStr = "1";
                string productTypeStr = "0";
                string productName = "";
                string productDesc = "";
                list.GetField(ref ProductId, "ProductId", null);
                list.GetField(ref PriceStr, "Price", null);
                list.GetField(ref GemsStr, "Gems", null);
                list.GetField(ref productName, "ProductName", null);
                list.GetField(ref productDesc, "ProductDesc", null);
                list.GetField(ref productTypeStr, "ProductType", null);
                list.GetField(ref InternalProductId, "InternalProductId", null);

                // Every ProductId goes into the id list, including duplicates that are not stored
                // below.
                dataObj.Add(ProductId);
                if(!string.IsNullOrEmpty(InternalProductId))
				{
					_internalProducts.Add(InternalProductId,ProductId);
				}
                IAPProduct product = new IAPProduct(InternalProductId,ProductId, Int32.Parse(PriceStr), Int32.Parse(GemsStr), Int32.Parse(productTypeStr), productName, productDesc);
                // For a duplicate ProductID the first entry wins.
                if (!dicProductList.ContainsKey(product.ProductID))
                {
                    dicProductList.Add(product.ProductID, product);
                }
            }

            // Joins the ids with '|': ids A, B and C give "A|B|C".
            string reqStr = "";
			for(int i=0;i<dataObj.Count;i++)
			{
				if(!string.IsNullOrEmpty(reqStr))
				{
                    reqStr = string.Format("{0}|{1}",reqStr,dataObj[i]);
				}
				else
				{
					reqStr = dataObj[i];
				}
			}	
			// With the iOS union pay flag set, the extra "IOS" argument is passed to the pay
			// module.
			if( GameInit.instance.bIOSUnionPay){
		        GameData.Instance.ntModule.InitProductList(reqStr,"IOS");
			}
			else
			{
		        GameData.Instance.ntModule.InitProductList(reqStr);
			}
        }
        www.Dispose();
    }

	public Dictionary<string, IAPProduct> ProducList
	{
		get {return dicProductList;}
	}
	

	//显示常规充值列表
	public List<IAPProduct> CommonProductList()
	{
		if(dicProductList.Count>0)
		{
			List<IAPProduct> proList = new List<IAPProduct>();
			foreach(var product in dicProductList)
			{
				if(product.Value.ProductType==PRODUCT_TYPE_DIAMOND)
				{
					proList.Add(product.Value);
				}
			}
			proList.Sort();
			return proList;
		}
		else
		{
			GetProductList();
			return null;
		}
	}
	
	Dictionary<string, RechargeReturn> dicRechargeReturn = new Dictionary<string, RechargeReturn>();
	public void StartLoad(Dictionary<string, TextAsset> dicData) 
	{
		TextAsset file = null;
		// The table loads only when the "rechargereturn" asset is present.
		if (dicData.TryGetValue("rechargereturn", out file))
			LoadTable(file.bytes);
	}	
	void LoadTable(byte[] data)
	{
		// Rows are keyed by szProductId, and every load replaces the whole table.
		TabFileEx tab = new TabFileEx(data);
		int nCount = tab.GetHeight();
		dicRechargeReturn.Clear();
		//第二行开始
		for (int i = 2; i <= nCount; ++i)
		{
			RechargeReturn node = new RechargeReturn();
			node.mInternerProductId = tab.GetString(i, "szProductId");
			node.nId = tab.GetInteger(i, "nCustomId");
			node.nReturn = tab.GetInteger(i, "nReturn");
			
			dicRechargeReturn.Add(node.mInternerProductId, node);
		}
	}
	/// <summary>
	/// Returns null when no row has this product id.
	/// </summary>
	public RechargeReturn GetRmbReturnInfo(string productId)
	{
		if(dicRechargeReturn.ContainsKey(productId))
		{
			return dicRechargeReturn[productId];
		}
		return null;
	}
	
	public class RechargeReturn
	{
		public string mInternerProductId;
		public int nId;
		public int nReturn;
	}
}
