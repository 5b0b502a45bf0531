// Stand-in for the Soomla store (in-app billing): initialising from the catalogue, the store events,
// the catalogue lists and the inventory. There is no app store here: a purchase never completes
// (it stays unpaid). Only a test's own call may raise OnMarketPurchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {
	public static class SoomlaStore {
		/// <summary>
		/// Loads the catalogue (currencies and packs), keeps the balances of ids already known
		/// and raises OnSoomlaStoreInitialized.
		/// </summary>
		public static bool Initialize(IStoreAssets storeAssets) {
			StoreInfo.Currencies = new List<VirtualCurrency>(storeAssets.GetCurrencies());
			StoreInfo.articulos.Clear();
			foreach (VirtualCurrency moneda in StoreInfo.Currencies) {
				StoreInfo.articulos[moneda.ItemId] = moneda;
			}
			foreach (PurchasableVirtualItem paquete in storeAssets.GetCurrencyPacks()) {
				StoreInfo.articulos[paquete.ItemId] = paquete;
			}
			StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		/// <summary>No billing service exists here, so there is nothing to start.</summary>
		public static void StartIabServiceInBg() {
		}
	}

	public static class StoreEvents {
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
	}

	public static class StoreInfo {
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();

		// Every catalogue item by id.
		internal static Dictionary<string, VirtualItem> articulos = new Dictionary<string, VirtualItem>();

		internal static VirtualItem Buscar(string itemId) {
			VirtualItem articulo;
			if (itemId == null || !articulos.TryGetValue(itemId, out articulo)) {
				throw new VirtualItemNotFoundException(itemId);
			}
			return articulo;
		}
	}

	public static class StoreInventory {
		// Balance of each item id; none is ever credited, as nothing is ever paid.
		static Dictionary<string, int> saldos = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId) {
			StoreInfo.Buscar(itemId);
			int saldo;
			saldos.TryGetValue(itemId, out saldo);
			return saldo;
		}

		/// <summary>
		/// Asks the app store for the item. There is no app store here: the purchase is not paid,
		/// so it never completes and OnMarketPurchase is not raised.
		/// </summary>
		public static void BuyItem(string itemId) {
			VirtualItem articulo = StoreInfo.Buscar(itemId);
			Debug.Log("Store: purchase of " + articulo + " not completed (unpaid)");
		}
	}
}
