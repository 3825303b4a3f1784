/*
 * Builds a reward entry of a type plus two integer parameters, either directly or from 9 bytes of
 * a buffer (a type byte and two 4-byte integers), advancing the shared offset. A read type above
 * 13 is remapped: bytes giving 20, 100, 5 become type 6 with parameters 20 and 100.
 */
using System;

/// <summary>
/// 奖励数据
/// </summary>
public class sCommonRewardData
{
    public byte iRewardType;
    public int iRewardParam1;
    public int iRewardParam2;
    public sCommonRewardData(byte[] data, ref int offset)
    {
        iRewardType = data[offset];
        offset++;

        iRewardParam1 = BitConverter.ToInt32(data, offset);
        offset += 4;

        iRewardParam2 = BitConverter.ToInt32(data, offset);
        offset += 4;

        if (iRewardType > 13)
        {
            iRewardParam2 = iRewardParam1;
            iRewardParam1 = iRewardType;
            iRewardType = 6;
        }
    }

    public sCommonRewardData(byte tp, int p1, int p2)
    {
        iRewardType = tp;
        iRewardParam1 = p1;
        iRewardParam2 = p2;
    }

	public sCommonRewardData()
	{
		iRewardParam1 = -1;
		iRewardParam2 = -1;
	}
}
