/*
 * Decodes pet messages from the server. The base reads an unsigned 16-bit sub-protocol and a
 * sync-type byte. Subclasses carry summon settings with a battle queue, full pet data, or the id
 * of a deleted pet. The arrays are allocated when the object is created, and each decode loop runs
 * over the array's Length. The array sizes therefore fix how many values are read, and a second
 * decode on the same object overwrites them in place.
 */
namespace Networking
{
	public class PET_PROTOCOL_BASE : VariableLengthKgProtocol
	{
		public ushort bySubProtocol;
		public byte bySynType;
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			bySubProtocol = pd.UnpackUShort();
			bySynType = pd.UnpackByte();
		}
	}

	/*
	* 宠物秘境
	*/
	public class PET_PROTOCOL_BASEDATA : PET_PROTOCOL_BASE
	{
		public byte byAutoSummon;
		public byte byAiMode;
		public int[] arBattleQueue = new int[3];
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			byAutoSummon = pd.UnpackByte();
			byAiMode = pd.UnpackByte();
			// With a length of 3, this reads 12 bytes of queue entries.
			for (int i = 0; i < arBattleQueue.Length; i++)
			{
				arBattleQueue[i] = pd.UnpackInt();
			}
		}
	}

	public class PET_ITEM_LIMIT
	{
		public int nKey;
		public int nValue;
		public void Decode(PacketDecoder pd)
		{
			nKey = pd.UnpackInt();
			nValue = pd.UnpackInt();
		}
	}
	public class PET_PROTOCOL_DATA : PET_PROTOCOL_BASE
	{
		public int nID;
		public uint dwTemplateId;
		public ushort wLevel;
		public int nExperience;
		public int nMaxExp;
		public int nLife;
		public byte bySeries;
		public byte bySummoned;
		public ushort wGrowLimit;
		public ushort wGrowUperLimit;
		public ushort wGrowLowerLimit;
		public int nBattlePoint;
		public int nNormalSkill;
		public int[] wExtraSkillList = new int[8];
		public int nRaceSkill;
		public ushort[] wAptitudes = new ushort[6];
		public ushort[] wAptitudesUL = new ushort[6];
		public ushort[] wPotency = new ushort[4];
		public ushort[] wFinalPotency = new ushort[4];
		public byte byDead;
		public ushort wMaxPotency;
		public int nExchangeForbidTime;
		public int nReviveTime;
		/// <summary>
		/// Twenty entries, filled on decode with new objects that each read a 4-byte key and a
		/// 4-byte value.
		/// </summary>
		public PET_ITEM_LIMIT[] mItemLimit = new PET_ITEM_LIMIT[20];

		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			nID = pd.UnpackInt();
			dwTemplateId = pd.UnpackUInt();
			wLevel = pd.UnpackUShort();
			nExperience = pd.UnpackInt();
			nMaxExp = pd.UnpackInt();
			nLife = pd.UnpackInt();
			bySeries = pd.UnpackByte();
			bySummoned = pd.UnpackByte();
			wGrowLimit = pd.UnpackUShort();
			wGrowUperLimit = pd.UnpackUShort();
			wGrowLowerLimit = pd.UnpackUShort();
			nBattlePoint = pd.UnpackInt();
			nNormalSkill = pd.UnpackInt();
			// The wire order differs from the field order: nRaceSkill, byDead, wMaxPotency and the
			// two times are read before any array.
			nRaceSkill = pd.UnpackInt();
			byDead = pd.UnpackByte();
			wMaxPotency = pd.UnpackUShort();
			nExchangeForbidTime = pd.UnpackInt();
			nReviveTime = pd.UnpackInt();
			// After the scalars come 8 ints (32 bytes), 6+6+4+4 ushorts (40 bytes) and 20
			// key/value pairs (160 bytes), 232 bytes of arrays in all.
			for (int i = 0; i < wExtraSkillList.Length; i++)
			{
				wExtraSkillList[i] = pd.UnpackInt();
			}
			for (int i = 0; i < wAptitudes.Length; i++)
			{
				wAptitudes[i] = pd.UnpackUShort();
			}
			for (int i = 0; i < wAptitudesUL.Length; i++)
			{
				wAptitudesUL[i] = pd.UnpackUShort();
			}
			for (int i = 0; i < wPotency.Length; i++)
			{
				wPotency[i] = pd.UnpackUShort();
			}
			for (int i = 0; i < wFinalPotency.Length; i++)
			{
				wFinalPotency[i] = pd.UnpackUShort();
			}
			for (int i = 0; i < mItemLimit.Length; i++)
			{
				// Each slot gets a new object on every decode, replacing whatever was there
				// before.
				mItemLimit[i] = new PET_ITEM_LIMIT();
				mItemLimit[i].Decode(pd);
			}
		}
	}

	public class PET_PROTOCOL_DEL : PET_PROTOCOL_BASE
	{
		public int nID;
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			nID = pd.UnpackInt();
		}
	}
}
