using System;

public class BuyEnergyInfo
{
	private short[] mBuyEnergyDiamond;

	public BuyEnergyInfo(string col)
	{
		string[] array = col.Split(new char[]
		{
			';'
		});
		this.mBuyEnergyDiamond = new short[array.Length];
		for (int i = 0; i < this.mBuyEnergyDiamond.Length; i++)
		{
			this.mBuyEnergyDiamond[i] = short.Parse(array[i]);
		}
	}

	public string GetDiamondCost(int nBuyCount)
	{
		return this.mBuyEnergyDiamond[nBuyCount].ToString();
	}
}
