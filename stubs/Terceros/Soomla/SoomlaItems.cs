// Stand-in for the Soomla store (in-app billing): the catalogue's item types, the catalogue interface
// and the "item not found" error. Only what the game's shop and its catalogue use.
using System;

namespace Soomla.Store {
	/// <summary>An item of the store catalogue, known by its id.</summary>
	public class VirtualItem {
		public string Name;
		public string ItemId;

		public VirtualItem(string name, string itemId) {
			Name = name;
			ItemId = itemId;
		}

		public override string ToString() {
			return Name + " (" + ItemId + ")";
		}
	}

	/// <summary>A currency of the game; its balance is kept by StoreInventory.</summary>
	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string itemId) : base(name, itemId) { }
	}

	/// <summary>An item bought with real money through the app store (e.g. a pack of currency).</summary>
	public class PurchasableVirtualItem : VirtualItem {
		public PurchasableVirtualItem(string name, string itemId) : base(name, itemId) { }
	}

	/// <summary>The game's catalogue, handed to SoomlaStore.Initialize.</summary>
	public interface IStoreAssets {
		VirtualCurrency[] GetCurrencies();
		PurchasableVirtualItem[] GetCurrencyPacks();
	}

	/// <summary>Thrown when an id is not in the catalogue.</summary>
	public class VirtualItemNotFoundException : Exception {
		public VirtualItemNotFoundException(string itemId)
			: base("No virtual item with id '" + itemId + "' in the store catalogue") { }
	}
}
