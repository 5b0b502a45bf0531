using UnityEngine;
using System.Collections;

/// <summary>
/// Catalogo de la tienda de Hero Coins (SpecialShop): objetos de tienda y boosts.
/// Los datos se ponen en el inspector. El boost con itemBoostID n tiene que estar en items[n],
/// porque SpecialShop usa el itemBoostID como indice al comprar (BuyBoostShop, CalcularCompraBoosts).
/// </summary>
public class HeroItemsControl : MonoBehaviour {
	public static HeroItemsControl instance;

	public Items[] items;

	void Awake() {
		instance = this;
	}

	[System.Serializable]
	public class Items {
		public string name = string.Empty;
		public ItemType itemType;

		//Textos de la tienda
		public string itemTitle = string.Empty;
		public string itemShortTitle = string.Empty;
		public string itemDescription = string.Empty;
		public Texture2D itemImage;

		//Precio en Hero Coins
		public int itemPrice = -1;

		//Objeto de tienda: posicion del item en ItemsControl.items (-1 si no es un objeto)
		public int idItemToBuy = -1;

		//Boost: 0-2 experiencia, 3-5 monedas, 6-8 objetos; dentro de cada grupo 2, 4 y 7 dias (-1 si no es un boost)
		public int itemBoostID = -1;
		//Los boosts de experiencia no se venden a quien ya tiene el nivel maximo
		public bool itemBoostExp;
		public string itemBoostEffect = string.Empty;
		public string itemBoostDuration = string.Empty;

		public enum ItemType {
			shop,
			boost
		}
	}
}
