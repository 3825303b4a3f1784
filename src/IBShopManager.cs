/*
 * Decodes shop packets from the server. The header is parsed at startIndex to read nCmd, then the
 * full message is parsed again from the same offset as the type for that command. Ware lists and
 * purchase successes are broadcast through GameMessage<T>.Call, and failures show a localized tip.
 */
using Networking;

public class IBShopManager
{
	public static readonly IBShopManager instance = new IBShopManager();
	
	public void ProcessProtocol(byte[] packet, int startIndex)
	{
		IBSHOP_PROTO_CS_HEADER header = Protocol.Parse<IBSHOP_PROTO_CS_HEADER>(packet, startIndex);
		
		// Commands not listed here are ignored.
		switch((IBSHOP_S2C_PROTOCOL)header.nCmd)
		{
			case IBSHOP_S2C_PROTOCOL.emKIBSHOP_S2C_PROTO_SYNWARELIST:
			{
				IBSHOP_S2C_SYNWARELIST retVal = Protocol.Parse<IBSHOP_S2C_SYNWARELIST>(packet, startIndex);
				GameMessage<IBSHOP_S2C_SYNWARELIST>.Call(retVal);
				break;
			}
			case IBSHOP_S2C_PROTOCOL.emKIBSHOP_S2C_PROTO_BUYSUCCESS:
			{
				IBSHOP_S2C_BUYSUCCESS retVal = Protocol.Parse<IBSHOP_S2C_BUYSUCCESS>(packet, startIndex);
				GameMessage<IBSHOP_S2C_BUYSUCCESS>.Call(retVal);
				break;
			}
			case IBSHOP_S2C_PROTOCOL.emKIBSHOP_S2C_PROTO_BUYFAILURE:
			{	
				IBSHOP_S2C_BUYFAILURE retVal = Protocol.Parse<IBSHOP_S2C_BUYFAILURE>(packet, startIndex);
				if (retVal.byError > 0)
				{
					// The string key is built from the error code, so byError 3 reads
					// "IBShop_Error_Msg3"; a code of 0 shows nothing.
					UIManager.Instance.PushScreenTip(StringsMgr.GetString(string.Format("IBShop_Error_Msg{0}", retVal.byError)));
				}
				break;
			}
			case IBSHOP_S2C_PROTOCOL.emKIBSHOP_S2C_PROTO_SYNWARECOUNT:
			
			break;
		}
	}
}
