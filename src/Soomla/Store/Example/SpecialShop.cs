/*
 * Runs an in-game shop window drawn with Unity's immediate-mode GUI. Players spend hero coins on
 * shop items, boosts, hero skins and server-provided offer bundles, and spend real money on hero
 * coin packs through the Soomla store or a PayPal flow. Start wires store events, initializes
 * Soomla and fills the shop list. MyOnGUI must be called from a GUI pass; it draws the tabs and
 * dispatches to one panel per value of pestaniaSeleccionada, and tab 4 shows whichever details
 * selector is set. Hero coin purchases go through a NotifyWindow confirm dialog that calls
 * BuyItemShop, BuyBoostShop, BuyItemSkins or BuyItemBundle by name. Real-money buys write a
 * per-pack key into a randomly chosen secure-pref slot, and MarketPurchase checks that key before
 * granting coins.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Soomla;
using Soomla.Highway;
using Soomla.Store;
using Soomla.Store.Example;

namespace Soomla.Store.Example{
	/// <summary>
	/// The tab index pestaniaSeleccionada, the tab list pestanias and the shared rects such as
	/// rectaBakcground and rectaPagination are used unqualified and are not declared in this class.
	/// Their values decide which panel MyOnGUI draws and where it is placed.
	/// </summary>
	public class SpecialShop : Windows{

		/// <summary>
		/// True only between a successful ActiveMenu and the next CloseMenu. MyOnGUI draws nothing
		/// and handles no input while it is false.
		/// </summary>
		private bool activeMenu;
		[HideInInspector] public NotifyWindow notifyWindow;
		[HideInInspector] public RecursosInterfaz recursosInterfaz;
		private EffectsControl effectsControl;

		//Se guardan cuantos items se han subido desde la base de datos
		int[] items_in_npc_saved;
		/// <summary>
		/// Compact filtered copy of HeroItemsControl items for the current tab. Only the first
		/// itemsInShopCount slots are filled; the remaining slots of the full-length array stay
		/// null.
		/// </summary>
		HeroItemsControl.Items[] items_in_shop;
		/// <summary>
		/// Zero-based page index shared by every paged panel. It is reset to 0 on a tab click, on
		/// the offers button and in CloseMenu, so a page chosen in one list is never applied to a
		/// shorter one.
		/// </summary>
		int pagination_actual = 0;
		
		//Coordinates------------------------------------------------
		//Tienda
		[HideInInspector] public Rect itemBackgroundRect;
		[HideInInspector] public Rect buttonRect;
		[HideInInspector] public Rect iconRect;
		[HideInInspector] public Rect titleDetailsRect;
		[HideInInspector] public Rect descriptionDetailsRect;
		[HideInInspector] public Rect prizesRect;
		[HideInInspector] public Rect upButtonRect;
		[HideInInspector] public Rect cantidadRect;
		[HideInInspector] public Rect cantidadRectLeft;
		[HideInInspector] public Rect cantidadRectRight;
		[HideInInspector] public Rect moneyRect;

		//Skins
		[HideInInspector] public Rect iconRectSkins;
		[HideInInspector] public Rect itemDetailsRect;
		[HideInInspector] public Rect itemSkinsDetailsRect;
		[HideInInspector] public Rect rectaPosicionStatsItem;
		[HideInInspector] public Rect rectaPosicionEfectoItem;
		[HideInInspector] public Rect descriptionSkinsRect;

		/// <summary>
		/// Holds the Time.time of the last accepted real-money buy click. VentanaCompraHP ignores
		/// clicks within 0.3 seconds of it, so one tap cannot launch two store purchases.
		/// </summary>
		private float lastBuyTime  = 0f;
		/// <summary>
		/// Set just before a store or PayPal purchase is handed on. MarketPurchase does nothing
		/// while it is false, and only a purchase that passes the key check clears it again.
		/// </summary>
		private bool compraGenerada = false;

		
		[HideInInspector] public Rect offersButtonRect;
		public Rect itemBackgroundRectSpecial;
		public Rect buttonRectSpecial;
		public Rect iconRectSpecial;

		//Estado del pago
		[HideInInspector] public Rect estadoPagoTitleRect;
		[HideInInspector] public Rect estadoPagoDescriptionRect;
		[HideInInspector] public Rect estadoPagoDescRect;
		[HideInInspector] public Rect estadoPagoButtonRect;
		

		/// <summary>
		/// Text shown by VentanaItems while loadingItems is true. LoadItems overwrites it with the
		/// reason whenever it finds nothing to list.
		/// </summary>
		public string estadoItems = "Loading items...";
		public string estadoItemsInventory = "Loading Inventory...";

		//Coordenadas de categorias
		public ItemsCompraHP[] itemsHP;
		//item separator
		[HideInInspector] public float separadorHorizontal = 30f;
		[HideInInspector] public float separadorVertial = 30f;
		[HideInInspector] public float separacionPrizes = 30f;

		/// <summary>
		/// Stays -1 until LoadItems finds at least one item. VentanaItems draws only indices below
		/// it, so with -1 its loop never runs.
		/// </summary>
		int itemsInShopCount = -1;
		/// <summary>
		/// Details selectors, where -1 means none. ReiniciarDetails clears all four before one is
		/// set, so tab 4 shows one kind of details; MyOnGUI tests item, then skin, then offer.
		/// </summary>
		int itemInDetails = -1;
		int skinInDetailsHero = -1;
		int skinInDetailsModel = -1;
		int offerInDetails = -1;
		
		//Control de seguridad
		private float securePaypalControlTime;

		/// <summary>
		/// Starts true, so the first frames show the loading text. MyOnGUI treats it as forcing the
		/// items panel whatever tab is selected.
		/// </summary>
		private bool loadingItems = true;

		/// <summary>
		/// One real-money hero coin pack configured in the inspector. idSoomla goes to
		/// StoreInventory.BuyItem, name is matched against the PayPal reply, and precio is only
		/// label text. Its index in itemsHP also picks the matching securityNames entry, and
		/// MarketPurchase pairs product ids with those entries in the same order, so the lists must
		/// stay aligned.
		/// </summary>
		[System.Serializable]
		public class ItemsCompraHP{
			public MainGUIAtlas.AtlasNames image;
			public string name = string.Empty;
			public string precio = string.Empty;
			public string idAndroid = string.Empty;
			public string idSoomla = string.Empty;
		}
		/// <summary>
		/// Index into securityNames, drawn once in Start. That entry names the secure-pref slot in
		/// which GenerarClaveSegura stores the key of the pack being bought. It is -1 until Start
		/// runs, so the static GenerarClaveSegura needs Start to have run first.
		/// </summary>
		public static int numberToDo = -1;
		/// <summary>
		/// Each entry serves both as a possible slot name and as a key value. Entry i is the key
		/// expected for the i-th pack of itemsHP and for the i-th product id checked in
		/// MarketPurchase.
		/// </summary>
		public static string[] securityNames = {
			"SECURITY_NAME_PLACEHOLDER_1",
			"SECURITY_NAME_PLACEHOLDER_2",
			"SECURITY_NAME_PLACEHOLDER_3",
			"SECURITY_NAME_PLACEHOLDER_4",
			"SECURITY_NAME_PLACEHOLDER_5",
			"SECURITY_NAME_PLACEHOLDER_6"
		};
		
		void Start () {
			// Needs a NotifyWindow on the parent, a child of the parent named Recursos, and a
			// scene object named ControlEfectos. If any of them is absent these lookups throw, and
			// Start stops before the store is set up.
			notifyWindow = transform.parent.GetComponent<NotifyWindow>();
			recursosInterfaz = transform.parent.FindChild("Recursos").GetComponent<RecursosInterfaz>();
			effectsControl = GameObject.Find("ControlEfectos").GetComponent<EffectsControl>();

			//Estas variables son las encargadas de suscribirse a los eventos de la web, más concretamente, han de estar en el global menu cargado
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
			StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
			StoreEvents.OnMarketPurchase += onMarketPurchase;

			SoomlaHighway.Initialize();
			SoomlaStore.Initialize(new MuffinRushAssets());
			
			OrdenarPestanias ();
			// StartCoroutine runs LoadItems up to its single yield at once. The shop list is
			// therefore already filled, or the reason text set, when this call returns.
			StartCoroutine (LoadItems(HeroItemsControl.Items.ItemType.shop));

			// A new slot is drawn every launch and emptied at once. Because MarketPurchase reads
			// only securityNames[numberToDo], a key left in another slot by an earlier session can
			// never satisfy it. The cast truncates the CRandom.Range result to a valid index.
			numberToDo = (int)CRandom.Range(0, securityNames.Length);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(securityNames[numberToDo], string.Empty);

			Debug.LogError("Atencion! Esta notificacion es muy IMPORTANTE: Cuando actualizamos el Bundle ID de la aplicacion tenemos que actualziar la aplicacion en Google Play o los paquetes" +
			               "que teniamos dentro de In App Billing ¡Dejaran de funcionar! Tiene que estar el MISMO Bundle ID subido a la web de Google");
		}

		//GUI------------------------------
		public void MyOnGUI(){
			// Nothing is drawn while the notification window is active. Shop buttons therefore
			// cannot be pressed behind a confirm dialog raised by one of the buy buttons.
			if(activeMenu && !notifyWindow.activeMenu){
				//Fondo
				GUI.DrawTexture(rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_background_0));
				GUI.DrawTexture(rectaEffectLine, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_effectLine));

				//Cabecera
				GUI.DrawTexture(rectaTitle, MainGUIAtlas.instance.GetTexture(title));

				//Pestañas
				VentanaPestanias ();

				//Ventanas internas
				if(pestaniaSeleccionada == 0 || loadingItems){ //Items tienda
					VentanaItems (items_in_shop, 0);
				}else if(pestaniaSeleccionada == 1){ //Skins
					VentanaItemsSkins ();
				}else if(pestaniaSeleccionada == 2){ //Boosts
					// Boosts reuse the items panel. items_in_shop holds boosts here because the
					// tab click reloaded it with ItemType.boost.
					VentanaItems (items_in_shop, 2);
				}else if(pestaniaSeleccionada == 3){ //Compra de Hero coins
					VentanaCompraHP();
				}else if(pestaniaSeleccionada == 4){ //detalles
					if(itemInDetails >= 0){
						VentanaDetails ();
					}else if(skinInDetailsHero != -1){
						VentanaDetailsSkins();
					}else if(offerInDetails >= 0){
						VentanaDetailsOffers();
					}
				}else if(pestaniaSeleccionada == 5){
					VentanaComprarOfertas();
				}

				//Cuenta de hero coins
				GUI.DrawTexture(moneyRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.moneyBox));
				GUI.Label(moneyRect, string.Empty + PlayerController.instance.GetPlayerCoins(), "PlayerCoinsOwnShop");
				GUI.Label(moneyRect, string.Empty + PlayerController.instance.GetPlayerHeroCoins(), "PlayerHeroCoinsOwnShop");

				//Botones de icono
				GUI.DrawTexture (offersButtonRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.offersIcon));
				// This icon is the only way into tab 5. VentanaPestanias lists tab 5 only while it
				// is already selected.
				if(GUI.Button(offersButtonRect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
					pagination_actual = 0;
					loadingItems = false;
					SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
					pestaniaSeleccionada = 5;
				}

				// The close button sits at a fixed rect, and Escape does the same. CloseMenu also
				// clears the global interface flag, so another menu can open afterwards.
				if(GUI.Button(new Rect(705f, 100f, 70f, 70f), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) || Input.GetKeyDown(KeyCode.Escape)){
					CloseMenu();
				}
			}
		}

		/// <summary>
		/// Draws up to six entries of items_in_show for the current page in a grid of two columns
		/// and three rows. Cell k goes to column k%2 and row k/2. For example, cell 3 sits one
		/// width plus separadorHorizontal to the right of itemBackgroundRect and one height plus
		/// separadorVertial below it. The INFO button opens tab 4 with the entry's index in
		/// items_in_shop.
		/// </summary>
		public void VentanaItems(HeroItemsControl.Items[] items_in_show, int tipoVentana){
			if(loadingItems){
				GUI.Label(rectaBakcground, estadoItems, "EstadoLoading");
			}else{
				//Creacion de items en estanteria
				for (int i=pagination_actual*6, contadorPosition=0; i < itemsInShopCount && contadorPosition < 6; i++, contadorPosition++) {

					Rect recta = new Rect(itemBackgroundRect.x + ((itemBackgroundRect.width*(contadorPosition%2))+(separadorHorizontal*(contadorPosition%2))),
					                      itemBackgroundRect.y + ((itemBackgroundRect.height*(contadorPosition/2))+(separadorVertial*(contadorPosition/2))),
					                      itemBackgroundRect.width,
					                      itemBackgroundRect.height);

					GUI.DrawTexture(recta, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.backgroundItem));
					GUI.DrawTexture(HerramientasSistema.SumarRectas(recta, iconRect), items_in_show[i].itemImage);
					
					GUI.DrawTexture(HerramientasSistema.SumarRectas(recta, buttonRect), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
					GUI.Label(HerramientasSistema.SumarRectas(recta, buttonRect), "INFO", "ButtonShop");
					if(GUI.Button(HerramientasSistema.SumarRectas(recta, buttonRect), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
						SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
						ReiniciarDetails();				
						itemInDetails = i;
						pestaniaSeleccionada = 4;
					}
					GUI.Label(HerramientasSistema.SumarRectas(recta, iconRect), items_in_show[i].itemShortTitle, "NameShop");
					
				}
				
				DrawPagination(itemsInShopCount, 6);
			}
		}

		/// <summary>
		/// Lists the server offers two per page. contadorPosition only takes the values 0 and 1, so
		/// the row term is always zero and both cells share one row.
		/// </summary>
		public void VentanaComprarOfertas(){
			if(OfferServerInfo.instance.ofertasDelServidor.Length > 0){
				//Creacion de items en estanteria
				for (int i=pagination_actual*2, contadorPosition=0; i < OfferServerInfo.instance.ofertasDelServidor.Length && contadorPosition < 2; i++, contadorPosition++) {
					
					Rect recta = new Rect(itemBackgroundRectSpecial.x + ((itemBackgroundRectSpecial.width*(contadorPosition%2))+(5*(contadorPosition%2))),
					                      itemBackgroundRectSpecial.y + ((itemBackgroundRectSpecial.height*(contadorPosition/2))+(10*(contadorPosition/2))),
					                      itemBackgroundRectSpecial.width,
					                      itemBackgroundRectSpecial.height);

					GUI.DrawTexture(recta, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.backgroundItem));
					// If drawing an offer's image throws, the catch draws a placeholder label
					// instead, so the rest of the frame still draws.
					try{
						GUI.DrawTexture(HerramientasSistema.SumarRectas(recta, iconRectSpecial), OfferServerInfo.instance.ofertasDelServidor[i].image);
					}catch{
						GUI.Label(HerramientasSistema.SumarRectas(recta, iconRectSpecial), "LoadingImage", "LoadingImageSpecial");
					}
					GUI.DrawTexture(HerramientasSistema.SumarRectas(recta, buttonRectSpecial), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
					GUI.Label(HerramientasSistema.SumarRectas(recta, buttonRectSpecial), "INFO", "ButtonShopSpecial");
					
					if(GUI.Button(HerramientasSistema.SumarRectas(recta, buttonRectSpecial), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
						SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
						ReiniciarDetails();				
						// offerInDetails stores the index into ofertasDelServidor, which
						// VentanaDetailsOffers and BuyItemBundle read again.
						offerInDetails = i;
						pestaniaSeleccionada = 4;
					}

					// The same fallback applies to the offer's texts: if reading or drawing them
					// throws, a loading label takes their place.
					try{
						GUI.Label(HerramientasSistema.SumarRectas(recta, iconRectSpecial), OfferServerInfo.instance.ofertasDelServidor[i].name, "NameShopSpecial");
						GUI.Label(HerramientasSistema.SumarRectas(recta, iconRectSpecial), OfferServerInfo.instance.ofertasDelServidor[i].offerText, "NameShopSpecialMini");
					}catch{
							GUI.Label(HerramientasSistema.SumarRectas(recta, iconRectSpecial), "Loading Offer...", "NameShopSpecial");
					}
					
				}
				
				DrawPagination(OfferServerInfo.instance.ofertasDelServidor.Length, 2);
			}else{
				GUI.Label(rectaBakcground, "There are no offers currently available", "EstadoLoading");
			}
		}
		
		/// <summary>
		/// Walks every hero's models and lists each model not yet bought, six per page. j starts at
		/// 1, so model 0 of a hero is never offered here. skinVisibleCount counts every unbought
		/// skin, drawn or not, and serves as the total for DrawPagination. skinVisibleCountPosition
		/// counts only the cells drawn on this page.
		/// </summary>
		public void VentanaItemsSkins(){
			int skinVisibleCount = 0, skinVisibleCountPosition = 0;
			int primeraSkinPagina = pagination_actual*6;
			
			for (int i=0; i < Heroes.instance.heroes.Length; i++) {
				for(int j=1; j < Heroes.instance.heroes[i].heroesModelos.Length; j++){
					if(!Heroes.instance.heroes[i].heroesModelos[j].modeloComprado && j != 0){

						// On page 1, the first six unbought skins are counted but skipped, and the
						// seventh onward fill cells 0 to 5 until six are drawn.
						if(skinVisibleCount >= primeraSkinPagina || pagination_actual == 0){
							if(skinVisibleCountPosition < 6){
								//Creacion de items en estanteria
								Rect recta = new Rect(itemBackgroundRect.x + ((itemBackgroundRect.width*(skinVisibleCountPosition%2))+(separadorHorizontal*(skinVisibleCountPosition%2))),
								                      itemBackgroundRect.y + ((itemBackgroundRect.height*(skinVisibleCountPosition/2))+(separadorVertial*(skinVisibleCountPosition/2))),
								                      itemBackgroundRect.width,
								                      itemBackgroundRect.height);

								GUI.DrawTexture(recta, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.backgroundItem));
								GUI.DrawTexture(HerramientasSistema.SumarRectas(recta, iconRectSkins), AdvancedGUIAtlas.instance.GetTexture(Heroes.instance.heroes[i].heroesModelos[j].bigImage));
								GUI.DrawTexture(HerramientasSistema.SumarRectas(recta, buttonRect), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
								GUI.Label(HerramientasSistema.SumarRectas(recta, buttonRect), "INFO", "ButtonShop");
								if(GUI.Button(HerramientasSistema.SumarRectas(recta, buttonRect), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
									SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
									ReiniciarDetails();			
									skinInDetailsHero = i;
									skinInDetailsModel = j;
									pestaniaSeleccionada = 4;
								}
								GUI.Label(HerramientasSistema.SumarRectas(recta, iconRect), Heroes.instance.heroes[i].name, "NameSpecialShop");	
								GUI.Label(HerramientasSistema.SumarRectas(recta, iconRect), Heroes.instance.heroes[i].heroesModelos[j].subName, "SubNameSpecialShop");	

								skinVisibleCountPosition++;
							}
						}
						skinVisibleCount = skinVisibleCount + 1;
					}
				}
				
			}

			// With every model bought, the panel shows a message in place of the grid and the
			// pagination.
			if(skinVisibleCount == 0){
				GUI.Label(rectaBakcground, "You bought all available skins\nCongratulations!", "EstadoLoading");
			}else{
				DrawPagination(skinVisibleCount, 6);
			}
		}

		/// <summary>
		/// While the secure PayPal flag is set, this frame only clears it and draws no packs; the
		/// list appears from the next frame. Otherwise the configured packs are drawn in the same
		/// two-column grid, with the price as the button label.
		/// </summary>
		public void VentanaCompraHP(){
			if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("SecurePaymentPaypalOnLine")){
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("SecurePaymentPaypalOnLine", false);
			}else{
					for (int i=pagination_actual*6, contadorPosition=0; i < itemsHP.Length && contadorPosition < 6; i++, contadorPosition++) {
						
						Rect recta = new Rect(itemBackgroundRect.x + ((itemBackgroundRect.width*(contadorPosition%2))+(separadorHorizontal*(contadorPosition%2))),
						                      itemBackgroundRect.y + ((itemBackgroundRect.height*(contadorPosition/2))+(separadorVertial*(contadorPosition/2))),
						                      itemBackgroundRect.width,
						                      itemBackgroundRect.height);
						
						GUI.DrawTexture(recta, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.backgroundItem));
						GUI.DrawTexture(HerramientasSistema.SumarRectas(recta, iconRect), MainGUIAtlas.instance.GetTexture(itemsHP[i].image));
						
						GUI.DrawTexture(HerramientasSistema.SumarRectas(recta, buttonRect), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
						GUI.Label(HerramientasSistema.SumarRectas(recta, buttonRect), itemsHP[i].precio, "ButtonShop");
						// A click counts only if 0.3 seconds have passed since the last accepted
						// one. Before BuyItem, the pack's key goes into the secure slot and
						// compraGenerada is set, because MarketPurchase checks both when the store
						// reports the purchase.
						if(GUI.Button(HerramientasSistema.SumarRectas(recta, buttonRect), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) && lastBuyTime + 0.3f < Time.time){
							//Guardamos con que clave estamos comprando en este paquete
							GenerarClaveSegura(securityNames[i]);
							//Ponemos que una compra esta ugenerandose
							compraGenerada = true;
							lastBuyTime = Time.time;
							Debug.Log("Compra del Item con id "+i+", id de virtual currency: "+itemsHP[i].idSoomla);
							StoreInventory.BuyItem (itemsHP[i].idSoomla);
						}
						GUI.Label(HerramientasSistema.SumarRectas(recta, iconRect), "Hero Coins", "NameSpecialShop");	
						GUI.Label(HerramientasSistema.SumarRectas(recta, iconRect), itemsHP[i].name, "SubNameSpecialShop");	
						
					}
				
					// A fixed total of 6 with six per page always reports a single page, shown as
					// 1/1.
					DrawPagination(6, 6);
			}
		}

		/// <summary>
		/// Handles a PayPal verification reply and does nothing unless the reply contains TRUE. The
		/// text after the first '&gt;' must contain the name of the itemsHP pack stored under
		/// SecurePaymentIdHeroCoins; a reply of "TRUE&gt;Pack" matches a pack named "Pack". On a
		/// mismatch it logs, clears the secure flag, warns the user and grants nothing. On a match,
		/// MarketPurchase still applies its own slot-key check.
		/// </summary>
		public void PaypalPaymentSearch(string textoFinal){

			if(textoFinal.Contains("TRUE")){
				
				//La respuesta llega como texto plano, el nombre del paquete va despues del '>'
				string[] partesRespuesta = textoFinal.Split(new char[]{'>'});
				// With no '>' in the reply the package name is empty. An empty name contains only
				// an empty string, so it matches only a pack whose name is empty.
				string packageName = partesRespuesta.Length > 1 ? partesRespuesta[1] : string.Empty;
				//Comprobar que el paquete que ha llegado como compra es el que ha elegido
				if(!packageName.Contains(itemsHP[CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SecurePaymentIdHeroCoins")].name)){
					//Dar informacion a la empresa
					
					ControlBD.instance.NewRegistryField(string.Empty + DateTime.Today, "Pago Corrupto: Paypal Payment", 
			                                         "Parece haber un pago corrupto, el usuario ha lanzado una compra del item " + itemsHP[CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SecurePaymentIdHeroCoins")].name + 
					                                    "y al llegar la informacion de la base de datos se ha devuelto el nombre de paquete " + packageName,
			                                         CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("idUnico"),
			                                         CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("email"),
			                                         "El usuario dispone de " + PlayerController.instance.GetPlayerHeroCoins() + " hero coins antes de la compra.");

					//El paquete no coincide, no se entregan los items
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("SecurePaymentPaypalOnLine", false);
					notifyWindow.GenerarNotificacion("There has been a problem with the purchase, we will contact you as soon as possible.", null, null, null, NotifyWindow.WindowType.readAlert);
					return;
				}
				//Dar los items comprados, el id puede ser, id del item de la array o el id del VirtualCurrency, voy a comentar todo lo mejor que se me ocurra
				compraGenerada = true;

				MarketPurchase(itemsHP[CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SecurePaymentIdHeroCoins")].idSoomla, 
				               "Compra generada desde Paypal Payment a fecha de " + DateTime.Today);

				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("SecurePaymentPaypalOnLine", false);

				notifyWindow.GenerarNotificacion("Paypal payment received correctly. Thank you for purchase.",null,null,null,NotifyWindow.WindowType.readAlert);
			}
		}

		public void PaypalPayment(int payment){
			ControlBD.instance.RequestPaymentPaypal(payment);
		}
		/// <summary>
		/// Builds a report id from ControlBD.idUnico and fechaActual; CalcularTime runs first so
		/// the time is current. Sends two mails, the first with the final argument false and the
		/// second with it true. Logs the attempted package and the start info kept in secure prefs,
		/// then closes the secure PayPal flag.
		/// </summary>
		public void PaypalReportError(){
			HerramientasSistema.instance.CalcularTime();
			string idUnico = ControlBD.instance.idUnico + "-" +HerramientasSistema.fechaActual;

			EmailNotify.instance.SendEmail("Fight Fantasy PayPal method: Report Payment",
			                               "We are aware of the problems he has had with the unique ID " + idUnico + " payment.<br><br>" +
			                               "In short our service personnel will contact you in the language of \"English\" to help you solve the problem.<br><br>" +
			                               "Do not worry about anything else, our game keeps records of all his movements, we can repeat all of his movements and analyze the problem. " +
			                               "Within a maximum period of 72 hours the problem will be solved and will have a response in your inbox.",
			                               "MORE ON WEB",
			                               "http://game.example/",false);
			
			EmailNotify.instance.SendEmail("Fight Fantasy PayPal method: Pago Reportado",
			                               "Un usuario <b>ha tenido un problema</b> cuando ha realizado un pago de Paypal y ha decidido darle al boton de Reportar Error.<br><br>"+
			                               "El id unico del pago es el siguiente: " + idUnico + "<br><br>"+
			                               "El paquete que se ha intentado comprar es el siguiente: " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("SecurePaymentPaymentPackage")+ "<br><br>"+
			                               "Informacion del dia que se inicio el pago: " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("SecurePaymentPaypalInformation"),
			                               "MORE ON WEB",
			                               "http://game.example/",true);
			
			ControlBD.instance.NewRegistryField(string.Empty + DateTime.Today, "Pago Reportado: Paypal Payment", "El id unico del pago es el siguiente: " + idUnico + "<br><br>"+
			                                    "El paquete que se ha intentado comprar es el siguiente: " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("SecurePaymentPaymentPackage")+ "<br><br>"+
			                                    "Informacion del dia que se inicio el pago: " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("SecurePaymentPaypalInformation"), 
			                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("idUnico"), 
			                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("email"));
			
			//Ponemos la seguridad como cerrada
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("SecurePaymentPaypalOnLine", false);
		}
		/// <summary>
		/// Mails the cancellation, logs the attempted package and start info from secure prefs, and
		/// clears the secure PayPal flag so VentanaCompraHP lists packs again.
		/// </summary>
		public void PaypalCancelPayment(){
			EmailNotify.instance.SendEmail("Fight Fantasy PayPal method: Canceled",
			                               "Recently you have canceled a PayPal payment Fantasy Fight within the application.<br><br>" +
			                               "For your safety, we always separate PayPal payments from the game, so if you have got any problems with payments you can contact us and we will help you with process the payment.",
			                               "CONTACT US",
			                               "http://game.example/#section8",false);
			
			ControlBD.instance.NewRegistryField(string.Empty + DateTime.Today, "Pago Cancelado: Paypal Payment", 
			                                         "El paquete que se ha intentado comprar es el siguiente: " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("SecurePaymentPaymentPackage")+ "<br><br>"+
			                                    "Informacion del dia que se inicio el pago: " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("SecurePaymentPaypalInformation"),
			                                         CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("idUnico"),
			                                         CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("email"));
			
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("SecurePaymentPaypalOnLine", false);
		}

		/// <summary>
		/// The page count (longitud-1)/itemsPorPagination+1 is a ceiling: 13 items at six per page
		/// give 12/6+1 = 3, shown as 1/3 on the first page. With 0 items, integer division gives
		/// -1/6 = 0, so one page is still shown. The left quarter of rectaPagination steps back and
		/// the right quarter steps forward.
		/// </summary>
		private void DrawPagination(int longitud, int itemsPorPagination){
			GUI.DrawTexture(rectaPagination, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pagination));
			GUI.Label(rectaPagination, (pagination_actual+1) + "/" + ((longitud-1)/itemsPorPagination+1), "PaginationText");
			if(GUI.Button(new Rect(rectaPagination.x, rectaPagination.y, rectaPagination.width/4, rectaPagination.height), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
				if(pagination_actual > 0){
					SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"), 1f);
					pagination_actual--;
				}
			}
			if(GUI.Button(new Rect(rectaPagination.x + (rectaPagination.width/4)*3, rectaPagination.y, rectaPagination.width/4, rectaPagination.height), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
				// A forward step is allowed only while the next index stays below the page count.
				// Together with the check on the back button, this keeps pagination_actual between
				// 0 and the last page.
				if(pagination_actual + 1 < (longitud-1)/itemsPorPagination + 1){
					SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"), 1f);
					pagination_actual++;
				}
			}
		}

		public void VentanaDetailsSkins(){
			
			// The hero name and the model subName are joined with no separator between them.
			string skinName = Heroes.instance.heroes[skinInDetailsHero].name + string.Empty + Heroes.instance.heroes[skinInDetailsHero].heroesModelos[skinInDetailsModel].subName;
			int skinCoinPrice = Heroes.instance.heroes[skinInDetailsHero].heroesModelos[skinInDetailsModel].costeHeroeCoins;
			
			//upButtonRect
			GUI.DrawTexture (upButtonRect, MainGUIAtlas.instance.GetTexture (MainGUIAtlas.AtlasNames.buttonAction_0));
			GUI.Label(upButtonRect, "BUY SKIN", "ButtonShop");
			// The price is checked here only to pick the dialog. The confirm passes "hero-model"
			// as a string parameter, and BuyItemSkins parses it and checks the balance again when
			// the user confirms.
			if (GUI.Button (upButtonRect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {
				SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
				if(PlayerController.instance.GetPlayerHeroCoins() >= Heroes.instance.heroes[skinInDetailsHero].heroesModelos[skinInDetailsModel].costeHeroeCoins){
					notifyWindow.GenerarNotificacion("Are you sure you want to BUY the Skin \"" + skinName + "\" for " + skinCoinPrice + " Hero coins?", gameObject, "BuyItemSkins", null, NotifyWindow.WindowType.confirmAlert, skinInDetailsHero + "-" + skinInDetailsModel);
				}else{
					notifyWindow.GenerarNotificacion("You do not have enough coins to buy \"" + skinName + "\"",null,null,null,NotifyWindow.WindowType.readAlert);
				}
			}
			
			//Nombre
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.4f);
			GUI.DrawTexture (descriptionSkinsRect, AdvancedGUIAtlas.instance.GetTexture(Heroes.instance.heroes[skinInDetailsHero].heroesModelos[skinInDetailsModel].bigImage));
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
			
			GUI.Label(itemBackgroundRect, skinName, "BigNameItemShop");
			GUI.DrawTexture (HerramientasSistema.SumarRectas (descriptionSkinsRect, itemSkinsDetailsRect), AdvancedGUIAtlas.instance.GetTexture(Heroes.instance.heroes[skinInDetailsHero].heroesModelos[skinInDetailsModel].bigImage));
			
			//Descripcion ( box )
			GUI.Box (descriptionSkinsRect, Heroes.instance.heroes[skinInDetailsHero].heroesModelos[skinInDetailsModel].longDescription);
			
			//PRECIO
			PrizeShow (MainGUIAtlas.instance.GetTexture (MainGUIAtlas.AtlasNames.blueButton2), MainGUIAtlas.instance.GetTexture (MainGUIAtlas.AtlasNames.heroIcon), string.Empty + skinCoinPrice, 0);
		}

		/// <summary>
		/// Shows the selected items_in_shop entry. Shop items always get a buy button, and boosts
		/// get one only when ComprobarEstadoBoosts reports that the boost's family has no days
		/// left. Boosts confirm into BuyBoostShop with itemBoostID as the argument; shop items
		/// confirm into BuyItemShop with their items_in_shop index. Entries with an idItemToBuy
		/// show the ItemsControl item's level, effect and stats; others show boost effect and
		/// duration.
		/// </summary>
		public void VentanaDetails(){
			
			Rect itemPos = new Rect(descriptionDetailsRect.x, descriptionDetailsRect.y, descriptionDetailsRect.width, descriptionDetailsRect.height);
			
			// ComprobarEstadoBoosts is consulted only for entries that are not shop items, because
			// the || stops at the first true condition.
			if(items_in_shop[itemInDetails].itemType == HeroItemsControl.Items.ItemType.shop || ComprobarEstadoBoosts(itemInDetails)){
				GUI.DrawTexture (upButtonRect, MainGUIAtlas.instance.GetTexture (MainGUIAtlas.AtlasNames.buttonAction_0));
				GUI.Label(upButtonRect, "BUY ITEM", "ButtonShop");
				if (GUI.Button (upButtonRect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {
					SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
					if(PlayerController.instance.GetPlayerHeroCoins() >= items_in_shop[itemInDetails].itemPrice){
						if(items_in_shop[itemInDetails].itemBoostID != -1){
							notifyWindow.GenerarNotificacion("Are you sure you want to BUY the Boost \"" + items_in_shop[itemInDetails].itemTitle + "\" x1 for " + items_in_shop[itemInDetails].itemPrice + " Hero coins?", gameObject, "BuyBoostShop", null, NotifyWindow.WindowType.confirmAlert, items_in_shop[itemInDetails].itemBoostID); //Cambio de estado
						}else{
							notifyWindow.GenerarNotificacion("Are you sure you want to BUY the Item \"" + items_in_shop[itemInDetails].itemTitle + "\" x1 for " + items_in_shop[itemInDetails].itemPrice + " Hero coins?", gameObject, "BuyItemShop", null, NotifyWindow.WindowType.confirmAlert, itemInDetails); //Cambio de estado
						}
					}else{
						notifyWindow.GenerarNotificacion("You do not have enough coins to buy \"" + items_in_shop[itemInDetails].itemTitle + "\"",null,null,null,NotifyWindow.WindowType.readAlert);
					}
				}
			}else{
				// Boost ids 0–2 belong to the exp family, 3–5 to coins and 6–8 to items. The label
				// shows the days left for that family, and any other id draws nothing here.
				switch(items_in_shop[itemInDetails].itemBoostID){
					case 0:
					case 1:
					case 2:
						GUI.Label(upButtonRect, "Boost already activated: " + PlayerController.boostExpDaysLeft + " days left", "DaysLeftSpecialShop");
					break;
					case 3:
					case 4:
					case 5:
						GUI.Label(upButtonRect, "Boost already activated: " + PlayerController.boostCoinsDaysLeft + " days left", "DaysLeftSpecialShop");
					break;
					case 6:
					case 7:
					case 8:
						GUI.Label(upButtonRect, "Boost already activated: " + PlayerController.boostItemsDaysLeft + " days left", "DaysLeftSpecialShop");
					break;
				}
			}

			//Nombre
			GUI.Label(itemBackgroundRect, items_in_shop[itemInDetails].itemTitle, "BigNameItemShop");
			GUI.DrawTexture(HerramientasSistema.SumarRectas(itemPos, itemDetailsRect), items_in_shop[itemInDetails].itemImage);

			//Nombre y efecto
			if(items_in_shop[itemInDetails].idItemToBuy != -1){
				GUI.Label(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), "Item Level: " + ItemsControl.instance.items[items_in_shop[itemInDetails].idItemToBuy].nivelItem, "RightTextMissions");

				//Efecto
				if(ItemsControl.instance.items[items_in_shop[itemInDetails].idItemToBuy].objetoConEfecto || ItemsControl.instance.items[items_in_shop[itemInDetails].idItemToBuy].itemType == ItemsControl.Items.ItemType.consumible)
					GUI.Label(HerramientasSistema.SumarRectas(itemPos, rectaPosicionEfectoItem), "USE: " + effectsControl.effects[ItemsControl.instance.items[items_in_shop[itemInDetails].idItemToBuy].effectNumber].description, "effectCampeonWindow");
				else
					itemPos = HerramientasSistema.SumarRectas(itemPos, new Rect (0f, 0f, 0f, 28f));
				
				//String con información extra
				string informacionAdicional = string.Empty;
				// Each stat above zero adds one "+ value Name" line, and stats at zero or below
				// are left out. An item whose only stat is 10 armor yields "+ 10 Armor\n"; an item
				// with no positive stat draws no stats label at all.
				ItemsControl.Items itemBuscado = ItemsControl.instance.items[items_in_shop[itemInDetails].idItemToBuy];
				
				//Comprobamos si no tiene nada y si es asi le damos el mensaje paar que sepa lo que es
				if(itemBuscado.vida > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.vida + " Health\n";
				if(itemBuscado.armadura > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.armadura + " Armor\n";
				if(itemBuscado.defensaMagica > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.defensaMagica + " Magic Armor\n";
				if(itemBuscado.ataque > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.ataque + " Attack\n";
				if(itemBuscado.poderHechizos > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.poderHechizos + " Magic Power\n";
				if(itemBuscado.golpeCritico > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.golpeCritico + " Critic %\n";
				
				if(itemBuscado.mana > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.mana + " Mana\n";
				if(itemBuscado.energia > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.energia + " Energy\n";
				if(itemBuscado.furia > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.furia + " Fury\n";
				if(itemBuscado.regVida > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.regVida + " Reg Health\n";
				if(itemBuscado.regMana > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.regMana + " Reg Mana\n";
				if(itemBuscado.regEnergia > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.regEnergia + " Reg Energy\n";
				if(itemBuscado.lifesteal > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.lifesteal + " Lifesteal\n";
				
				if(itemBuscado.velocidadAtaque > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.velocidadAtaque + " Attack Speed\n";
				if(itemBuscado.esquivar > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.esquivar + " Dodge A/S\n";
				if(itemBuscado.velocidadMovimiento > 0)
					informacionAdicional = informacionAdicional + "+ " + itemBuscado.velocidadMovimiento + " Movement Speed\n";
				
				if(informacionAdicional != string.Empty)
					GUI.Label(HerramientasSistema.SumarRectas(itemPos, rectaPosicionStatsItem), informacionAdicional, "spellCampeonWindow");
			}else{
				GUI.Label(HerramientasSistema.SumarRectas(itemPos, rectaPosicionEfectoItem), items_in_shop[itemInDetails].itemBoostEffect, "spellCampeonWindow");
				itemPos = HerramientasSistema.SumarRectas(itemPos, new Rect (0f, 0f, 136f, 0f));
				GUI.Label(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), items_in_shop[itemInDetails].itemBoostDuration, "RightTextMissions");
				GUI.Box(itemPos, items_in_shop[itemInDetails].itemDescription);
			}

			//Dibujamos La imagen del item que vamos a comprar
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.1f);
			GUI.DrawTexture(HerramientasSistema.SumarRectas(itemPos, new Rect(100, 0f, -200f, 0f)), items_in_shop[itemInDetails].itemImage);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
			
			//Descripcion ( box )
			GUI.Box (itemPos, items_in_shop[itemInDetails].itemDescription);
			
			//PRECIO
			PrizeShow (MainGUIAtlas.instance.GetTexture (MainGUIAtlas.AtlasNames.blueButton2), MainGUIAtlas.instance.GetTexture (MainGUIAtlas.AtlasNames.heroIcon), string.Empty + items_in_shop[itemInDetails].itemPrice, 0);
			
		}

		/// <summary>
		/// Shows the offer at offerInDetails. The buy button checks precioHeroCoins against the
		/// balance, then confirms into BuyItemBundle with the offer index, or shows a
		/// not-enough-coins alert.
		/// </summary>
		public void VentanaDetailsOffers(){
			
			Rect itemPos = new Rect(descriptionDetailsRect.x, descriptionDetailsRect.y, descriptionDetailsRect.width, descriptionDetailsRect.height);
			
			GUI.DrawTexture (upButtonRect, MainGUIAtlas.instance.GetTexture (MainGUIAtlas.AtlasNames.buttonAction_0));
			GUI.Label(upButtonRect, "BUY BUNDLE", "ButtonShop");
			if (GUI.Button (upButtonRect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {
				SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
				if(PlayerController.instance.GetPlayerHeroCoins() >= OfferServerInfo.instance.ofertasDelServidor[offerInDetails].precioHeroCoins){
					notifyWindow.GenerarNotificacion("Are you sure you want to BUY the Skin \"" + OfferServerInfo.instance.ofertasDelServidor[offerInDetails].name + "\" for " + OfferServerInfo.instance.ofertasDelServidor[offerInDetails].precioHeroCoins + " Hero coins?", gameObject, "BuyItemBundle", null, NotifyWindow.WindowType.confirmAlert, offerInDetails); //Cambio de estado
				}else{
					notifyWindow.GenerarNotificacion("You do not have enough hero coins to buy \"" + OfferServerInfo.instance.ofertasDelServidor[offerInDetails].name + "\"",null,null,null,NotifyWindow.WindowType.readAlert);
				}
			}
			GUI.DrawTexture(HerramientasSistema.SumarRectas(itemPos, itemDetailsRect), OfferServerInfo.instance.ofertasDelServidor[offerInDetails].image);
			
			//Nombre y efecto
			GUI.Label(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), OfferServerInfo.instance.ofertasDelServidor[offerInDetails].offerText, "RightTextMissions");
			
			//Efecto
			GUI.Label(HerramientasSistema.SumarRectas(itemPos, rectaPosicionEfectoItem), "Deadline: Buy this bundle before " + OfferServerInfo.instance.ofertasDelServidor[offerInDetails].fechaLimite, "effectCampeonWindow");
			
			//String con información extra
			
			GUI.Label(HerramientasSistema.SumarRectas(itemPos, rectaPosicionStatsItem), OfferServerInfo.instance.ofertasDelServidor[offerInDetails].specDetailsGet, "spellCampeonWindow");
			
			//Dibujamos La imagen del item que vamos a comprar
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.1f);
			GUI.DrawTexture(descriptionSkinsRect, OfferServerInfo.instance.ofertasDelServidor[offerInDetails].image);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
			
			GUI.Box(itemPos, OfferServerInfo.instance.ofertasDelServidor[offerInDetails].descripcion);
			
			//Nombre del item
			GUI.Label(itemBackgroundRect, OfferServerInfo.instance.ofertasDelServidor[offerInDetails].name, "BigNameItemShop");
			
			//PRECIO
			PrizeShow (MainGUIAtlas.instance.GetTexture (MainGUIAtlas.AtlasNames.blueButton2), MainGUIAtlas.instance.GetTexture (MainGUIAtlas.AtlasNames.heroIcon), string.Empty + OfferServerInfo.instance.ofertasDelServidor[offerInDetails].precioHeroCoins, 0);
			
		}

		/// <summary>
		/// Called back by NotifyWindow with the "hero-model" string from VentanaDetailsSkins; "2-3"
		/// means hero 2 and model 3, and int.Parse throws on anything else. Checks the balance
		/// again, deducts the price and marks the model bought. It then calls ActualizarServidor
		/// before ConfigurarEstadoHeroes and logs the new balance. Without funds it only plays a
		/// failure sound. Either way it returns to the skins tab.
		/// </summary>
		public void BuyItemSkins(string heroeYModelo){

			//Cogemos el id de heroe y modelo que hay que comprar
			int heroeId = int.Parse(heroeYModelo.Split(new char[]{'-'})[0]);
			int modeloId = int.Parse(heroeYModelo.Split(new char[]{'-'})[1]);
			
			int skinCoinPrice = Heroes.instance.heroes [heroeId].heroesModelos [modeloId].costeHeroeCoins;
			
			//Comprobar que tenemos dinero suficiente
			bool sePuedePagar = false;
			if(PlayerController.instance.GetPlayerHeroCoins() >= skinCoinPrice){
				PlayerController.instance.UpdatePlayerHeroCoins(-skinCoinPrice);
				sePuedePagar = true;
			}
			
			//Sistema de pagos
			if (sePuedePagar) {
				//El heroe ha sido desbloqueado
				Heroes.instance.heroes [heroeId].heroesModelos [modeloId].ComprarModelo ();
				//Cambio de estado del personaje
				Heroes.instance.heroes [heroeId].ActualizarServidor ();
				
				//ACTUALIZAR HEROE
				Heroes.instance.ConfigurarEstadoHeroes ();
				
				//Guardar la compra de la skin del personaje
				ControlBD.instance.NewRegistryField(string.Empty + DateTime.Today, "Completado: Compra de Skin por Hero Shop",
				                                    "Se ha comprado la siguiente skin: " + Heroes.instance.heroes [heroeId].name + string.Empty + Heroes.instance.heroes [heroeId].heroesModelos [modeloId].subName, 
				                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("idUnico"),
				                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("email"),
				                                    "El usuario dispone de " + PlayerController.instance.GetPlayerHeroCoins() + " hero coins.");
			} else {
				SoundManager.PlaySFX (SoundManager.Load ("MS short_high Potion Pot"), 1f);
			}
			pestaniaSeleccionada = 1;
		}

		/// <summary>
		/// Pays an offer's precioHeroCoins, then delivers each entry by its type. Shop items get
		/// one unit and the shop list is reloaded. Boosts have their expiry set through
		/// CalcularCompraBoosts. Heroes and skins are unlocked and announced. Whatever tabs the
		/// loop selects, the method always ends on tab 0.
		/// </summary>
		public void BuyItemBundle(int idBundle){
			int precioHeroCoins = OfferServerInfo.instance.ofertasDelServidor [idBundle].precioHeroCoins;
			
			//Comprobar que tenemos dinero suficiente
			bool sePuedePagar = false;
			if(PlayerController.instance.GetPlayerHeroCoins() >= precioHeroCoins){
				PlayerController.instance.UpdatePlayerHeroCoins(-precioHeroCoins);
				sePuedePagar = true;
			}
			
			//Sistema de pagos
			if (sePuedePagar) {
				string registronumber = string.Empty;
				//Entregamos cada elemento de la oferta
				for(int i = 0; i < OfferServerInfo.instance.ofertasDelServidor[idBundle].itemsDeLaOferta.Length; i++){
					switch(OfferServerInfo.instance.ofertasDelServidor[idBundle].itemsDeLaOferta[i].tipoItemOffer){
						case OfferServerInfo.OfertasDelServidor.TipoItemOffer.shopItem:
							ItemsControl.instance.items[OfferServerInfo.instance.ofertasDelServidor[idBundle].itemsDeLaOferta[i].idItemOffer].CogerItem(1);
							pestaniaSeleccionada = 0;
							StartCoroutine (LoadItems(HeroItemsControl.Items.ItemType.shop));
						break;
						case OfferServerInfo.OfertasDelServidor.TipoItemOffer.boost:
							CalcularCompraBoosts(OfferServerInfo.instance.ofertasDelServidor[idBundle].itemsDeLaOferta[i].idItemOffer);
							pestaniaSeleccionada = 2;
						break;
						case OfferServerInfo.OfertasDelServidor.TipoItemOffer.heroOrSkin:
							int tmpHeroId = OfferServerInfo.instance.ofertasDelServidor[idBundle].itemsDeLaOferta[i].idHeroToGet;
							int tmpSkinId = OfferServerInfo.instance.ofertasDelServidor[idBundle].itemsDeLaOferta[i].idHeroSkinToGet;
							//Dependiendo de si es basico o un modelo hacemos algo o otro
							if(tmpSkinId == 0){
								Heroes.instance.heroes[tmpHeroId].ComprarHeroe(false);
								NotifyControl.instance.GenerarNotificacion(3, "You win " + Heroes.instance.heroes[tmpHeroId].name, 5f);
							}else{
								Heroes.instance.heroes[tmpHeroId].heroesModelos[tmpSkinId].ComprarModelo();
								NotifyControl.instance.GenerarNotificacion(3, "You win " + Heroes.instance.heroes[tmpHeroId].heroesModelos[tmpSkinId].subName, 5f);
							}

							//Para actualizar mas adelante si fuera necesario
							if(!registronumber.Contains("#" + tmpHeroId + "#")){
								registronumber = registronumber + "#" + tmpHeroId + "#|";
							}

							pestaniaSeleccionada = 1;
						break;
					}
				}

				//Hacemos refresh
				if(registronumber != string.Empty){
					// The trailing '|' leaves an empty last element after the split, so the loop
					// stops at Length-1. Substring(1,1) reads the single character after '#'.
					string[] heroesEnRegistro = registronumber.Split(new char[]{'|'});
					for(int i = 0; i < heroesEnRegistro.Length - 1; i++){
						//ACtualizamos el heroe a su actual estado
						Heroes.instance.heroes[int.Parse(heroesEnRegistro[i].Substring(1, 1))].ActualizarServidor();
						Heroes.instance.ConfigurarEstadoHeroes();
					}
				}

				ControlBD.instance.NewRegistryField(string.Empty + DateTime.Today, "Completado: Compra de Oferta",
				                                    "Se ha comprado el siguiente Bundle en Oferta: " + OfferServerInfo.instance.ofertasDelServidor[idBundle].name, 
				                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("idUnico"),
				                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("email"),
				                                    "El usuario dispone de " + PlayerController.instance.GetPlayerHeroCoins() + " hero coins.");
			} else {
				SoundManager.PlaySFX (SoundManager.Load ("MS short_high Potion Pot"), 1f);
			}
			pestaniaSeleccionada = 0;
		}

		/// <summary>
		/// idBoost is used as an index into HeroItemsControl.instance.items, both for the price and
		/// for CalcularCompraBoosts. The balance is checked and deducted before the boost is
		/// applied, the purchase is logged, and the method returns to the boosts tab.
		/// </summary>
		public void BuyBoostShop(int idBoost){
			int itemPrecioHeroCoins = HeroItemsControl.instance.items[idBoost].itemPrice;
			
			//Comprobar que tenemos dinero suficiente
			bool sePuedePagar = false;
			if(PlayerController.instance.GetPlayerHeroCoins() >= itemPrecioHeroCoins){
				PlayerController.instance.UpdatePlayerHeroCoins(-itemPrecioHeroCoins);
				sePuedePagar = true;
			}
			
			//Sistema de pagos
			if (sePuedePagar) {
				CalcularCompraBoosts(idBoost);

				//Guardar la compra de boost 
				ControlBD.instance.NewRegistryField(string.Empty + DateTime.Today, "Completado: Compra de Boost por Hero Shop", "Se ha comprado el siguiente boost: " + HeroItemsControl.instance.items[idBoost].name, 
				                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("idUnico"),
				                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("email"),
				                                    "El usuario dispone de " + PlayerController.instance.GetPlayerHeroCoins() + " hero coins.");
			} else {
				SoundManager.PlaySFX (SoundManager.Load ("MS short_high Potion Pot"), 1f);
			}
			pestaniaSeleccionada = 2;
		}

		/// <summary>
		/// idItem is an index into items_in_shop. The purchase needs the player to hold fewer units
		/// than maxCantidad and enough hero coins; otherwise only a failure sound plays.
		/// </summary>
		public void BuyItemShop(int idItem){
			int itemPrecioHeroCoins = items_in_shop [idItem].itemPrice;
			
			//Comprobar que tenemos dinero suficiente
			bool sePuedePagar = false;
			ItemsControl.Items objetoAdquirible = ItemsControl.instance.items[items_in_shop [idItem].idItemToBuy];
			if (objetoAdquirible.cantidad < objetoAdquirible.maxCantidad && PlayerController.instance.GetPlayerHeroCoins() >= itemPrecioHeroCoins) {
				PlayerController.instance.UpdatePlayerHeroCoins(-itemPrecioHeroCoins);
				sePuedePagar = true;
			}
			
			//Sistema de pagos
			if (sePuedePagar) {
				ItemsControl.instance.items [items_in_shop [idItem].idItemToBuy].CogerItem (1);
				// The shop list is reloaded after the purchase, because LoadItems drops any item
				// that has now reached its maximum quantity.
				StartCoroutine (LoadItems(HeroItemsControl.Items.ItemType.shop));

				//Guardar la compra del item
				ControlBD.instance.NewRegistryField(string.Empty + DateTime.Today, "Completado: Compra de Item por Hero Shop", "Se ha comprado el siguiente item: " + objetoAdquirible.name, 
				                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("idUnico"),
				                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("email"),
				                                    "El usuario dispone de " + PlayerController.instance.GetPlayerHeroCoins() + " hero coins.");
			} else {
				SoundManager.PlaySFX (SoundManager.Load ("MS short_high Potion Pot"), 1f);
			}
			pestaniaSeleccionada = 0;
		}

		/// <summary>
		/// Draws one price box by passing prizesRect and the offset (prizesRect.width +
		/// separacionPrizes·prize, 0, 0, 0) through SumarRectas. With width 100, separacionPrizes
		/// 30 and prize 1, the offset is 130. The icon is drawn at the box's left edge, height-10
		/// wide and full height.
		/// </summary>
		private void PrizeShow(Texture2D boxIcon, Texture2D icon, string valueToShow, int prize){
			//boxIcon
			Rect newRect = HerramientasSistema.SumarRectas(prizesRect, new Rect(prizesRect.width + (separacionPrizes  * prize), 0f, 0f, 0f));
			GUI.DrawTexture(newRect, boxIcon);
			GUI.DrawTexture(new Rect(newRect.x, newRect.y, newRect.height - 10, newRect.height), icon);
			GUI.Label(HerramientasSistema.SumarRectas(prizesRect, new Rect(prizesRect.width + (separacionPrizes  * prize), 0f, 0f, 0f)), valueToShow, "PrizeText");
		}

		/// <summary>
		/// Opens only when no other interface holds the global interfazInGame flag, and returns
		/// false otherwise. On success it takes the flag and starts the store's billing service in
		/// the background.
		/// </summary>
		public bool ActiveMenu(){
			if (!ConfiguracionGeneral.interfazInGame) {
				SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
				activeMenu = true;
				SoomlaStore.StartIabServiceInBg();
				ConfiguracionGeneral.interfazInGame = true;
				return true;
			} else {
				return false;
			}
		}
		/// <summary>
		/// Clears activeMenu and the global flag so any menu can open again, and resets the page so
		/// the next opening starts at page 1.
		/// </summary>
		public void CloseMenu(){
			SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
			activeMenu = false;
			pagination_actual = 0;
			ConfiguracionGeneral.interfazInGame = false;
		}

		/// <summary>
		/// Rebuilds items_in_shop with the items of the requested type. Shop items are kept only
		/// while the player holds fewer than their maximum; boosts are always kept, except exp
		/// boosts once the player is at the maximum level. Kept items are packed from index 0, and
		/// their number becomes itemsInShopCount.
		/// </summary>
		public IEnumerator LoadItems(HeroItemsControl.Items.ItemType itemTypeFind){
			loadingItems = true;
			estadoItems = "Loading items...";

			if (HeroItemsControl.instance.items.Length > 0) {
				items_in_shop = new HeroItemsControl.Items[HeroItemsControl.instance.items.Length];
				
				int contador = 0;
				for(int i = 0; i < HeroItemsControl.instance.items.Length; i++){
					//Comprobaar que el nivel actual del jugador no ha sobrepasado el Maximo nivel actual
					//tener en cuenta si es un boost de expericencia y compronar si tiene el nivel maximo actual para eliminarlo
					if(itemTypeFind == HeroItemsControl.Items.ItemType.boost && HeroItemsControl.instance.items[i].itemBoostExp)
						if(PlayerController.instance.GetPlayerLevel() >= PlayerController.maxPlayerLevel)
							continue;
					
					if(HeroItemsControl.instance.items[i].itemType == itemTypeFind){
						bool procesarObjeto = false;
						if(HeroItemsControl.instance.items[i].itemType == HeroItemsControl.Items.ItemType.shop){
							if(ItemsControl.instance.items[HeroItemsControl.instance.items[i].idItemToBuy].cantidad < ItemsControl.instance.items[HeroItemsControl.instance.items[i].idItemToBuy].maxCantidad){
								procesarObjeto = true;
							}
						}else if(HeroItemsControl.instance.items[i].itemType == HeroItemsControl.Items.ItemType.boost){
							procesarObjeto = true;
						}
						
						if(procesarObjeto){
							items_in_shop[contador] = HeroItemsControl.instance.items[i];
							contador++;
						}
					}
				}
				// When nothing qualifies, itemsInShopCount and loadingItems are left unchanged.
				// loadingItems stays true, so VentanaItems shows this message instead of stale
				// entries.
				if(contador == 0){
					estadoItems = "Soon there will be more items available.";
				}else{
					itemsInShopCount = contador;
					loadingItems = false;
				}
			} else {
				estadoItems = "Currently do not have any assigned item.";
			}

			yield return null;
		}

		/// <summary>
		/// Tab 4 (details) and tab 5 (offers) are listed only while they are selected. j counts
		/// only the tabs actually drawn, so visible tabs pack left in steps of 81 px. Array
		/// positions 3 and 5 use the special label styles.
		/// </summary>
		private void VentanaPestanias(){
			int j = 0;
			for(int i = 0; i < pestanias.Length; i++){
				if(pestanias[i].idPestania != 4 || pestaniaSeleccionada == 4){
					if(pestanias[i].idPestania != 5 || pestaniaSeleccionada == 5){
						Rect botonPestania = new Rect(rectaPestanias.x + (81*j), rectaPestanias.y + 15, rectaPestanias.width, rectaPestanias.height);
						if(pestaniaSeleccionada == pestanias[i].idPestania){
							GUI.DrawTexture(botonPestania, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaSel));
							if(i == 3 || i == 5){
								GUI.Label(botonPestania, pestanias[i].name, "PestaniaNameSpecial");
							}else{
								GUI.Label(botonPestania, pestanias[i].name, "PestaniaName");
							}
						}else{
							GUI.DrawTexture(botonPestania, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaNoSel));
							if(i == 3 || i == 5){
								GUI.Label(botonPestania, pestanias[i].name, "PestaniaNameBlackSpecial");
							}else{
								GUI.Label(botonPestania, pestanias[i].name, "PestaniaNameBlack");
							}
						}
						
						//Con click
						if(GUI.Button(botonPestania, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
							SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);

							//Cambiamos de estado
							loadingItems = false;

							pagination_actual = 0; 
							pestaniaSeleccionada = pestanias[i].idPestania;

							if(pestaniaSeleccionada == 0){
								StartCoroutine (LoadItems(HeroItemsControl.Items.ItemType.shop));
							}else if(pestaniaSeleccionada == 2){
								StartCoroutine (LoadItems(HeroItemsControl.Items.ItemType.boost));
							}
						}
						
						j = j + 1;
					}
				}
			}
		}

		/// <summary>
		/// Refreshes fechaActual with CalcularTime, then sets the boost family's value to
		/// fechaActual plus a fixed offset. Ids 0–2 update exp, 3–5 coins and 6–8 items, using
		/// offsets 172800, 345600 and 604800 in turn within each family. Any other id changes
		/// nothing.
		/// </summary>
		private void CalcularCompraBoosts(int idBoost){
			HerramientasSistema.instance.CalcularTime();
			int ahora = HerramientasSistema.fechaActual;
			
			//Guardar estado del Boost
			switch (HeroItemsControl.instance.items [idBoost].itemBoostID) {
			case 0:
				PlayerController.instance.UpdateBoostExpDays (ahora + 172800);
				break;
			case 1:
				PlayerController.instance.UpdateBoostExpDays (ahora + 345600);
				break;
			case 2:
				PlayerController.instance.UpdateBoostExpDays (ahora + 604800);
				break;
			case 3:
				PlayerController.instance.UpdateBoostCoinsDays (ahora + 172800);
				break;
			case 4:
				PlayerController.instance.UpdateBoostCoinsDays (ahora + 345600);
				break;
			case 5:
				PlayerController.instance.UpdateBoostCoinsDays (ahora + 604800);
				break;
			case 6:
				PlayerController.instance.UpdateBoostItemsDays (ahora + 172800);
				break;
			case 7:
				PlayerController.instance.UpdateBoostItemsDays (ahora + 345600);
				break;
			case 8:
				PlayerController.instance.UpdateBoostItemsDays (ahora + 604800);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Returns true when the entry's boost family has no days left (zero or below), so it can
		/// be bought again. Returns false while the family is active, and for ids outside 0–8,
		/// including -1.
		/// </summary>
		private bool ComprobarEstadoBoosts(int idItem){
			//Comprobar estado del Boost
			switch (items_in_shop[idItem].itemBoostID) {
				case 0:
				case 1:
				case 2:
					if (PlayerController.boostExpDaysLeft > 0) {
						return false;
					} else {
						return true;
					}
				case 3:
				case 4:
				case 5:
					if (PlayerController.boostCoinsDaysLeft > 0) {
						return false;
					} else {
						return true;
					}
				case 6:
				case 7:
				case 8:
					if (PlayerController.boostItemsDaysLeft > 0) {
						return false;
					} else {
						return true;
					}
				default:
					return false;
			}
		}

		/// <summary>
		/// Writes the pack key into the slot chosen in Start. numberToDo must already be set; at -1
		/// the array index throws.
		/// </summary>
		public static void GenerarClaveSegura(string clavePorCompra){
			//Generamos la clave porque sabemos que se ha comprado algo
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(securityNames[numberToDo], clavePorCompra);
		}

		/// <summary>
		/// Runs once the store has initialized, which is the earliest point at which store methods
		/// may be called. Logs the balance of the first currency, and logs the error message if
		/// that item is not found.
		/// </summary>
		public void onSoomlaStoreInitialized() {
			if (StoreInfo.Currencies.Count > 0) {
				/* NOTE: You CANNOT call any store methods before the store has been initialized.
				   You can know the store was initialized when this event was fired. */
				try{ 
					SoomlaUtils.LogDebug("SOOMLA ExampleEventHandler", 
					                     "Currency balance:" + StoreInventory.GetItemBalance(StoreInfo.Currencies[0].ItemId));
				}catch(VirtualItemNotFoundException ex) { 
					SoomlaUtils.LogError("SOOMLA ExampleWindow", ex.Message); 
				}
			}

			Debug.Log ("La tienda virtual ha sido iniciada");
		}

		public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
			Debug.Log ("Se ha realizado un cambio en el virtual currency");
		}
		
		public void onUnexpectedStoreError(int errorCode) {
			Debug.Log ("ExampleEventHandlererror with code: " + errorCode);
		}
		
		/// <summary>
		/// Resets all details selectors to -1; callers then set exactly one of them.
		/// </summary>
		private void ReiniciarDetails(){
			//Detalles
			itemInDetails = -1;
			skinInDetailsHero = -1;
			skinInDetailsModel = -1;
			offerInDetails = -1;
		}
		
		/// <summary>
		/// numDots = floor(time×3 mod 4) cycles from 0 to 3. At 1.5 s, 4.5 mod 4 = 0.5 gives no
		/// dots; at 2 s, 6 mod 4 = 2 gives " . .".
		/// </summary>
		private string GetConnectingDots(){
			string txt = "";
			int numDots = Mathf.FloorToInt((Time.timeSinceLevelLoad*3)%4);
			for(int i=0;i<numDots;i++){
				txt += " .";
			}
			return txt;
		}
		
		/// <summary>
		/// Forwards the purchased item's id to MarketPurchase, with a text summary of the item,
		/// payload and extras as the log info.
		/// </summary>
		public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, 
		                             Dictionary<string, string> extra) {
			//Aqui metemos todas las respuestas del usuario
			Debug.Log ("Compra realizada: pvi:" + pvi + " - payload:" + payload + " - extra:" + extra);
			MarketPurchase(pvi.ItemId, "Compra realizada: pvi:" + pvi + " - payload:" + payload + " - extra:" + extra);
		}

		/// <summary>
		/// Acts only while compraGenerada is set. It compares the key stored in the chosen secure
		/// slot with the entry expected for the product id, then either grants the fixed coin
		/// amount, mails the user and logs the purchase, or mails the user and the second
		/// recipient, logs the error and shows an alert. compraGenerada is cleared only on success,
		/// so after a failure it stays set.
		/// </summary>
		public void MarketPurchase(string itemID, string extraInfo){
			if(compraGenerada){
				//Antes de todo tenemos que aplicar el sistema de seguridad
				//generar un registro y guardarlo en algun sitio del dispositivo
				//cuando lance el pago y al comprar recibe el mensaje repetimos la comparacion y si todo es correcto le damos el dinero al usuario
				string precioTotal = string.Empty;
				// passedSecurity starts true, so a product id outside the six is never rejected.
				// Such an id reaches the success branch, adds no coins, and still mails and logs
				// with an empty precioTotal.
				bool passedSecurity = true;
				// The first product id expects securityNames[0], the second securityNames[1], and
				// so on to the sixth. This matches the index VentanaCompraHP used when it stored
				// the key.
				if (itemID == "fightfantasy.firstbundle") {
					if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(securityNames[numberToDo]) != securityNames[0]){
						passedSecurity = false;
					}
				} else if (itemID == "fightfantasy.secondbundle") {
					if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(securityNames[numberToDo]) != securityNames[1]){
						passedSecurity = false;
					}
				} else if (itemID == "fightfantasy.thirdbundle") {
					if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(securityNames[numberToDo]) != securityNames[2]){
						passedSecurity = false;
					}
				} else if (itemID == "fightfantasy.fourbundle") {
					if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(securityNames[numberToDo]) != securityNames[3]){
						passedSecurity = false;
					}
				} else if (itemID == "fightfantasy.fivebundle") {
					if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(securityNames[numberToDo]) != securityNames[4]){
						passedSecurity = false;
					}
				} else if (itemID == "fightfantasy.sixbundle") {
					if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(securityNames[numberToDo]) != securityNames[5]){
						passedSecurity = false;
					}
				}

				//SISTEMA DE PAGOS
				//Comprobar que el dinero enviado por el servidor es el mismo que el del servidor
				if (passedSecurity) {
					// Each product id adds a fixed amount of hero coins, and the same amount goes
					// into the confirmation mail as precioTotal.
					if (itemID == "fightfantasy.firstbundle") {
						precioTotal = "400 hero Coins";
						PlayerController.instance.UpdatePlayerHeroCoins(400);
					} else if (itemID == "fightfantasy.secondbundle") {
						precioTotal = "880 hero Coins";
						PlayerController.instance.UpdatePlayerHeroCoins(880);
					} else if (itemID == "fightfantasy.thirdbundle") {
						precioTotal = "1960 hero Coins";
						PlayerController.instance.UpdatePlayerHeroCoins(1960);
					} else if (itemID == "fightfantasy.fourbundle") {
						precioTotal = "4040 hero Coins";
						PlayerController.instance.UpdatePlayerHeroCoins(4040);
					} else if (itemID == "fightfantasy.fivebundle") {
						precioTotal = "7300 hero Coins";
						PlayerController.instance.UpdatePlayerHeroCoins(7300);
					} else if (itemID == "fightfantasy.sixbundle") {
						precioTotal = "10600 hero Coins";
						PlayerController.instance.UpdatePlayerHeroCoins(10600);
					}

					//Le informamos via eMail
					EmailNotify.instance.SendEmail("Hero Coins Purchase",
					                               "You bought " + precioTotal + ".<br><br>" +
					                               "<b>We thank you for your purchase</b>, and remember that every day we improvements at your disposal.<br><br>" +
					                               "Thank you for trusting us and we hope that this liking the game, you know, if you have any questions or problems you can contact us from the website.",
					                               "MORE ON WEB",
					                               "http://game.example/",false);

					//Guardamos la compra en la base de datos
					ControlBD.instance.NewRegistryField(string.Empty + DateTime.Today, "Completado: Compra Hero Coins", "Se ha comprado el paquete " + itemID, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("idUnico"), CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("email"), extraInfo);
					compraGenerada = false;
				} else if (!passedSecurity) {
					//Le informamos via eMail
					EmailNotify.instance.SendEmail("Hero Coins Purchase",
					                               "Sorry, your purchase has not been completed successfully.<br><br>" +
					                               "Due to problems with the server it seems that <b>someone is intervening in purchases</b>, for security we have blocked it.<br><br>" +
					                               "We will contact you <b>within a maximum period of two days</b> to resolve you the problem and <b>reward you for your trouble.</b><br><br>" +
					                               "If you have questions you can write us at support@game.example<br><br>" +
					                               "We feel the problems that have been caused to you and we will reward you.",
					                               "INFO ON WEB",
					                               "http://game.example/",false);

					//Informamos al administrador
					EmailNotify.instance.SendEmail("Fallo en compra de Hero Coins",
					                               "Ha habido un problema con una compra de Hero Coins, el usuario con el id " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("idUnico") + " acaba de comprar el paquete con id " + itemID + " y ha saltado la compra no valida." + 
					                               "<br><br>" + extraInfo + "<br><br>Compra fallida de " + precioTotal,
					                               "MORE ON WEB",
					                               "http://game.example/",true);

					//Guardamos en los registros
					ControlBD.instance.NewRegistryField(string.Empty + DateTime.Today, "Error: Compra Hero Coins", 
					                                    "Se ha producido un error en la compra de hero coins, se ha intentado comprar " + itemID, 
					                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("idUnico"), 
					                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("email"), 
					                                    extraInfo);

					//Informamos al chavalito!
					notifyWindow.GenerarNotificacion("There has been a problem with the purchase, we will contact you as soon as possible.", null, null, null, NotifyWindow.WindowType.readAlert);
				}
			}
		}
	}
}
