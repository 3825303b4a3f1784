/*
 * Parses a semicolon-separated list of diamond costs and returns the cost for a given purchase
 * count as text.
 */
using System;

public class BuyEnergyInfo
{
	private short[] mBuyEnergyDiamond;

	public BuyEnergyInfo(string col)
	{
		string[] costs = col.Split(new char[]
		{
			';'
		});
		this.mBuyEnergyDiamond = new short[costs.Length];
		for (int i = 0; i < this.mBuyEnergyDiamond.Length; i++)
		{
			this.mBuyEnergyDiamond[i] = short.Parse(costs[i]);
		}
	}

	public string GetDiamondCost(int nBuyCount)
	{
		// The index is zero-based, and a count past the last entry throws.
		return this.mBuyEnergyDiamond[nBuyCount].ToString();
	}
}
