/*
 * Serializable data record for one shop entry: its name, image, cost, stats, equip state and
 * category.
 */
using UnityEngine;

[System.Serializable]
public class ShopItem  {


	public string ItemName;
		public Sprite  ItemImage;
		public int 	  ItemCost;
		public int Bought;
		public float Agility;
		public float Accuracy;
		public float Power;
		public bool IsEquiped;
		public enum Type
		{
			Shoe,
			Racquet,
			Outfit,
			Others,
		}

	public Type currentType;
}
