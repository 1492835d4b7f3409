/*
 * Serializable shop item records with name, purchase count and equipped flag, wrapped in one array
 * holder.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopItemsData
{
	public string ItemName = string.Empty;
	public int Bought = 0;
	public bool IsEquiped = false;
}

[Serializable]
public class ShopItemsFile
{
	public ShopItemsData[] items;
}
