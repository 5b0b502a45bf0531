using UnityEngine;
using System.Collections;

namespace Soomla.Store.Example{
	/// <summary>
	/// Catalogo de la tienda de Soomla: la moneda Hero Coins y los seis paquetes que se compran en el market.
	/// Los id de los paquetes son los que reconoce SpecialShop.MarketPurchase y los idSoomla de SpecialShop.itemsHP.
	/// </summary>
	public class MuffinRushAssets : IStoreAssets{

		//Moneda virtual
		public static VirtualCurrency heroCoins = new VirtualCurrency("Hero Coins", "currency_herocoins");

		//Paquetes de Hero Coins, de menor a mayor (MarketPurchase entrega la cantidad de cada uno)
		public static PurchasableVirtualItem[] paquetesHeroCoins = {
			new PurchasableVirtualItem("400 Hero Coins", "fightfantasy.firstbundle"),
			new PurchasableVirtualItem("880 Hero Coins", "fightfantasy.secondbundle"),
			new PurchasableVirtualItem("1960 Hero Coins", "fightfantasy.thirdbundle"),
			new PurchasableVirtualItem("4040 Hero Coins", "fightfantasy.fourbundle"),
			new PurchasableVirtualItem("7300 Hero Coins", "fightfantasy.fivebundle"),
			new PurchasableVirtualItem("10600 Hero Coins", "fightfantasy.sixbundle")
		};

		public VirtualCurrency[] GetCurrencies(){
			return new VirtualCurrency[]{heroCoins};
		}

		public PurchasableVirtualItem[] GetCurrencyPacks(){
			return paquetesHeroCoins;
		}
	}
}
