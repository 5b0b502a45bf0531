// The hero shop of the world scene: the inspector values of SpecialShop on "MenuSpecialShop"
// (rects, tabs, the hero-coin packs) and its catalogue, a HeroItemsControl on the same object:
// the nine boosts at indices 0-8 (SpecialShop buys a boost by its itemBoostID as index), then the
// shop items, each pointing at an item of the catalogue (Objetos()).
using UnityEngine;
using Soomla.Store.Example;

public static partial class Escenas {

	static partial void VentanaTiendaHeroes(GameObject gui) {
		var ventana = gui.transform.FindChild("MenuSpecialShop").gameObject;
		var tienda = ventana.GetComponent<SpecialShop>();
		tienda.title = MainGUIAtlas.AtlasNames.titleHeroShop;
		tienda.pestanias = Pestanias("Items", "Skins", "Boosts", "Coins", "Details", "Offers");

		// The shelves and the details page are laid out as the shop's.
		var tiendaMonedas = gui.transform.FindChild("MenuShop").GetComponent<Shop>();
		tienda.itemBackgroundRect = tiendaMonedas.itemBackgroundRect;
		tienda.iconRect = tiendaMonedas.iconRect;
		tienda.iconRectSkins = tiendaMonedas.iconRect;
		tienda.buttonRect = tiendaMonedas.buttonRect;
		tienda.separadorHorizontal = tiendaMonedas.separadorHorizontal;
		tienda.separadorVertial = tiendaMonedas.separadorVertial;
		tienda.titleDetailsRect = tiendaMonedas.titleDetailsRect;
		tienda.upButtonRect = tiendaMonedas.upButtonRect;
		tienda.descriptionDetailsRect = tiendaMonedas.descriptionDetailsRect;
		tienda.rectaPosicionEfectoItem = tiendaMonedas.rectaPosicionEfectoItem;
		tienda.rectaPosicionStatsItem = tiendaMonedas.rectaPosicionStatsItem;
		tienda.itemDetailsRect = tiendaMonedas.itemDetailsRect;
		tienda.prizesRect = tiendaMonedas.prizesRect;
		tienda.separacionPrizes = tiendaMonedas.separacionPrizes;
		// Up to five tabs and the offers icon fill the tab row, so the hero coins show above the window.
		tienda.moneyRect = new Rect(505f, 30f, 200f, 50f);
		tienda.offersButtonRect = new Rect(735f, 178f, 45f, 45f);
		// A skin's picture over its description.
		tienda.descriptionSkinsRect = new Rect(330f, 345f, 440f, 140f);
		tienda.itemSkinsDetailsRect = new Rect(150f, 10f, -300f, -20f);

		// Offers: two a page, side by side.
		tienda.itemBackgroundRectSpecial = new Rect(330f, 235f, 217f, 320f);
		tienda.iconRectSpecial = new Rect(10f, 10f, -20f, -80f);
		tienda.buttonRectSpecial = new Rect(60f, 260f, -120f, -270f);

		// The hero-coin packs of the store catalogue (MuffinRushAssets), in the order of securityNames.
		tienda.itemsHP = new[] {
			Paquete(MainGUIAtlas.AtlasNames.heroCoins400, "400", "$4.99", 0),
			Paquete(MainGUIAtlas.AtlasNames.heroCoins880, "880", "$9.99", 1),
			Paquete(MainGUIAtlas.AtlasNames.heroCoins1960, "1960", "$19.99", 2),
			Paquete(MainGUIAtlas.AtlasNames.heroCoins4040, "4040", "$39.99", 3),
			Paquete(MainGUIAtlas.AtlasNames.heroCoins7300, "7300", "$69.99", 4),
			Paquete(MainGUIAtlas.AtlasNames.heroCoins10600, "10600", "$99.99", 5),
		};

		ventana.AddComponent<HeroItemsControl>().items = new[] {
			Boost(0, "Experience Boost 2 days", "Exp x2", 30, true), Boost(1, "Experience Boost 4 days", "Exp x2", 50, true), Boost(2, "Experience Boost 7 days", "Exp x2", 80, true),
			Boost(3, "Coins Boost 2 days", "Coins x2", 25, false), Boost(4, "Coins Boost 4 days", "Coins x2", 45, false), Boost(5, "Coins Boost 7 days", "Coins x2", 70, false),
			Boost(6, "Items Boost 2 days", "Loot x2", 25, false), Boost(7, "Items Boost 4 days", "Loot x2", 45, false), Boost(8, "Items Boost 7 days", "Loot x2", 70, false),
			ObjetoTienda(0, 20), ObjetoTienda(1, 20), ObjetoTienda(2, 90), ObjetoTienda(3, 60),
		};
	}

	static SpecialShop.ItemsCompraHP Paquete(MainGUIAtlas.AtlasNames imagen, string nombre, string precio, int paquete) {
		string id = MuffinRushAssets.paquetesHeroCoins[paquete].ItemId;
		return new SpecialShop.ItemsCompraHP { image = imagen, name = nombre, precio = precio, idAndroid = id, idSoomla = id };
	}

	static readonly string[] duracionesBoost = { "2 days", "4 days", "7 days" };

	static HeroItemsControl.Items Boost(int id, string titulo, string corto, int precio, bool experiencia) {
		return new HeroItemsControl.Items {
			name = titulo, itemType = HeroItemsControl.Items.ItemType.boost, itemTitle = titulo, itemShortTitle = corto,
			itemDescription = titulo + ": more rewards from every enemy while it lasts.", itemImage = new Texture2D("boost" + id),
			itemPrice = precio, itemBoostID = id, itemBoostExp = experiencia,
			itemBoostEffect = "EFFECT: " + corto, itemBoostDuration = "Duration: " + duracionesBoost[id % 3],
		};
	}

	// A shop item sells one unit of the catalogue item idItem, with the catalogue's texts.
	static HeroItemsControl.Items ObjetoTienda(int idItem, int precio) {
		var item = Objetos()[idItem];
		return new HeroItemsControl.Items {
			name = item.name, itemType = HeroItemsControl.Items.ItemType.shop, itemTitle = item.itemTitle, itemShortTitle = item.itemShortTitle,
			itemDescription = item.itemDescription, itemImage = new Texture2D(item.itemImageName), itemPrice = precio, idItemToBuy = idItem,
		};
	}
}
