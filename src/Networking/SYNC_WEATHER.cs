/*
 * Decodes a single weather id byte after the base protocol fields.
 */
namespace Networking
{
	//同步场景天气
	public class SYNC_WEATHER : KgProtocol
	{
		public byte byWeatherID;
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			byWeatherID = pd.UnpackByte();
		}
	}
}
