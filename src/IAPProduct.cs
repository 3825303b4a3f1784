/*
 * Holds one catalogue entry and orders entries by Price alone, so List.Sort puts cheaper products
 * first.
 */
using System;
public class IAPProduct:IComparable
{
	public string ProductName;
	public string ChargePoint;
	public string ProductID;
	public string InernalProductID;
	public int GoldMoney;
	public int Price;
	public int ProductType;

    public IAPProduct(string internalId, string productId,int price,int gems, int proType, string productName,string desc)
    {
        ProductID = productId;
        GoldMoney = gems;
        Price = price;
        ProductType = proType;
		ProductName = productName;
		// The desc argument becomes ChargePoint, which DoPay sends to the pay module.
		ChargePoint = desc;
		InernalProductID = internalId;
    }
	/// <summary>
	/// Compares Price only: 6 against 30 gives -1, and equal prices give 0, so List.Sort may leave
	/// same-priced products in any order.
	/// </summary>
	public int CompareTo(object obj)
	{
		int result;
		try
		{
			IAPProduct tComb = (IAPProduct)obj;
			if (this.Price >tComb.Price)
			{
				result = 1;
			}
			else if (this.Price <tComb.Price)
			{		
				result = -1;
			}
			else
			{
				result = 0;
			}			
		}
		catch (Exception InnerException)
		{
			throw new Exception("比較異常", InnerException.InnerException);
		}
		return result;
	}
}
