/*
 * Plain data for one shop entry: crystal amount, button label, product id and an enable flag.
 */
using UnityEngine;

public class ShopItemInfo 
{
	public int crystalN = 0;
	public bool isEnable = true;
	public string btnLabel = string.Empty;
	public string productID = string.Empty;
}
