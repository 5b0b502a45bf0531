/*
 * Draws an immediate-mode GUI shop window with three tabs: the shop grid (0), the details of one
 * shop item (1) and a grid of the player's sellable inventory (2). AsignarItemsShop opens it for
 * an NPC, saves that NPC's item ids and runs LoadItems and LoadItemsInventory, which fill
 * items_in_shop and items_in_inventory from ItemsControl.instance.items. MyOnGUI must be called on
 * every GUI pass and picks what to draw from pestaniaSeleccionada. Buying and selling hand
 * notifyWindow this gameObject, the name BuyItemShop or SellItemShop and an item index for
 * confirmation, and both methods then rebuild the lists. The page number pagination_actual is
 * shared by both grids and is reset by tab clicks and by CloseMenu.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Info tienda
/// </summary>
public class Shop : Windows
{
	/// <summary>
	/// Set by ActiveMenu and cleared by CloseMenu; while it is false MyOnGUI draws nothing.
	/// </summary>
	private bool activeMenu;	
	[HideInInspector]
	public NotifyWindow notifyWindow;
	[HideInInspector]
	public RecursosInterfaz recursosInterfaz;
	private EffectsControl effectsControl;	
	/// <summary>
	/// Kept so that BuyItemShop can rebuild the shop list from the same ids after a purchase.
	/// </summary>
	private int[] items_in_npc_saved;
	/// <summary>
	/// Filled by LoadItems in catalog order, not in the order of the NPC's ids; itemInDetails and
	/// BuyItemShop index into this array.
	/// </summary>
	private ItemsControl.Items[] items_in_shop;
	/// <summary>
	/// The catalog items with cantidad above 0, sePuedeVender set and equipado false; the SELL
	/// buttons pass indexes into this array.
	/// </summary>
	private ItemsControl.Items[] items_in_inventory;

	/// <summary>
	/// Shown in place of the shop grid while loadingItems is true; LoadItems swaps it for a message
	/// when the NPC has no ids.
	/// </summary>
	public string estadoItems = "Loading items...";
	public string estadoItemsInventory = "Loading Inventory...";
	
	//Paginator
	private int pagination_actual;

	//Items backgroud
	[HideInInspector]
	public Rect itemBackgroundRect;
	[HideInInspector]
	public Rect buttonRect;
	[HideInInspector]
	public Rect iconRect;
	
	//Details
	[HideInInspector]
	public Rect titleDetailsRect;
	[HideInInspector]
	public Rect descriptionDetailsRect;
	[HideInInspector]
	public Rect prizesRect;
	[HideInInspector]
	public Rect upButtonRect;
	
	//Amount
	[HideInInspector]
	public Rect cantidadRect;
	[HideInInspector]
	public Rect cantidadRectLeft;
	[HideInInspector]
	public Rect cantidadRectRight;
	[HideInInspector]
	public Rect moneyRect;
	[HideInInspector]
	public Rect itemDetailsRect;
	[HideInInspector]
	public Rect rectaPosicionStatsItem;
	[HideInInspector]
	public Rect rectaPosicionEfectoItem;
	[HideInInspector]
	public float separadorHorizontal = 30;
	[HideInInspector]
	public float separadorVertial = 30;
	/// <summary>
	/// Horizontal shift per prize index in PrizeShow.
	/// </summary>
	[HideInInspector]
	public float separacionPrizes = 30;
	/// <summary>
	/// Absolute index into items_in_shop, set by an INFO button and read by VentanaDetails and the
	/// buy confirmation.
	/// </summary>
	private int itemInDetails;
	/// <summary>
	/// The NPC that opened the shop; CloseMenu sends it ControllerCloseMenu.
	/// </summary>
	private GameObject npcInMenu;

	/// <summary>
	/// Both flags start true, so each grid shows its status text until its load coroutine finishes.
	/// </summary>
	private bool loadingItems = true;
	private bool loadingItemsInventory = true;

	// Use this for initialization
	void Start ()
	{
		// The NotifyWindow and the Recursos child are looked up on the parent, so this object must
		// sit under that window object.
		notifyWindow = transform.parent.GetComponent<NotifyWindow>();
		recursosInterfaz = transform.parent.FindChild("Recursos").GetComponent<RecursosInterfaz>();
		effectsControl = GameObject.Find("ControlEfectos").GetComponent<EffectsControl>();

		OrdenarPestanias();
	}	
	
	public void MyOnGUI()
	{		
		// The whole shop is hidden while the notification window is active, so a buy or sell
		// confirmation takes over the screen.
		if(activeMenu && !notifyWindow.activeMenu)
		{	
			GUI.DrawTexture(rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_background_0));
			GUI.DrawTexture(rectaEffectLine, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_effectLine));	
			GUI.DrawTexture(rectaTitle,MainGUIAtlas.instance.GetTexture(title));
			
			VentanaPestanias();
			
			// While the shop list is still loading, tab 1 falls through to the shop grid and its
			// loading text, so VentanaDetails never runs before items_in_shop exists.
			if(pestaniaSeleccionada == 2)
			{
				VentanaItems(items_in_inventory,1);
			}else if(pestaniaSeleccionada == 0 || loadingItems)
			{
				VentanaItems(items_in_shop,0);
			}else if(pestaniaSeleccionada == 1)
			{
				VentanaDetails();
			}
			
			GUI.DrawTexture(moneyRect,MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.moneyBox));
			// Coins and hero coins are drawn in the same rect; their GUI styles decide where each
			// label sits.
			GUI.Label (moneyRect,""+PlayerController.instance.GetPlayerCoins() , "PlayerCoinsOwnShop");
			GUI.Label (moneyRect,""+PlayerController.instance.GetPlayerHeroCoins() , "PlayerHeroCoinsOwnShop");
			
			// The fixed 70x70 button and the Escape key both close the shop.
			if(GUI.Button(new Rect(705,100,70,70),"",ConfiguracionGeneral.instance.estiloEnBlanco) || Input.GetKeyDown(KeyCode.Escape))
			{
				CloseMenu();
			}
		}
	}
	
	/// <summary>
	/// tipoVentana 0 draws the shop grid with INFO buttons and greys out full items; tipoVentana 1
	/// draws the inventory with amounts and SELL buttons.
	/// </summary>
	public void VentanaItems(ItemsControl.Items[] items_in_show, int tipoVentana)
	{
		if(loadingItems && tipoVentana == 0)
		{						
			GUI.Label ( rectaBakcground, estadoItems, "EstadoLoading");
		}else if(loadingItemsInventory && tipoVentana == 1)
		{			
			GUI.Label ( rectaBakcground, estadoItemsInventory, "EstadoLoading");
		}else
		{
			// i walks the absolute indexes of the current page and k the cell from 0 to 5.
			// Example: with 14 items, page 1 gives i 6 to 11, and page 2 gives i 12 and 13 in
			// cells 0 and 1.
			for(int i = pagination_actual * 6, k = 0; i < items_in_show.Length && k < 6; i ++, k ++)
			{
				// Items already at maxCantidad are drawn at half alpha with input disabled; the
				// identical test further down restores both, so the two conditions must stay the
				// same or GUI state leaks into later cells.
				if(tipoVentana == 0 && items_in_show[i].cantidad >= items_in_show[i].maxCantidad)
				{
					GUI.enabled = false;
					GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,0.5f);
				}
				
				// k % 2 picks the column and k / 2 the row. Example: k = 3 gives column 1, row 1,
				// so x = base x + width + separadorHorizontal and y = base y + height +
				// separadorVertial.
				Rect rectaSummed = new Rect (itemBackgroundRect.x + (itemBackgroundRect.width * (k % 2) + separadorHorizontal * (k % 2)),
                itemBackgroundRect.y + (itemBackgroundRect.height * (k / 2) + separadorVertial * (k / 2)),    
				itemBackgroundRect.width,
				itemBackgroundRect.height);
				
				GUI.DrawTexture (rectaSummed,MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.backgroundItem));
				GUI.DrawTexture (HerramientasSistema.SumarRectas(rectaSummed,iconRect),items_in_show[i].itemImage);
				
				// numerosInterfaces entries 0 to 9 are digit images and entry 10 stands for 100 or
				// more. Example: 47 draws entry 4 on the left and 7 on the right.
				if(tipoVentana == 1 && items_in_show[i].cantidad > 0) // Amount for inventory 
				{
					if(items_in_show[i].cantidad >= 100)
					{												
						GUI.DrawTexture (HerramientasSistema.SumarRectas(rectaSummed,cantidadRect),recursosInterfaz.numerosInterfaces[10]);
					}else if(items_in_show[i].cantidad >= 10)
					{						
						GUI.DrawTexture (HerramientasSistema.SumarRectas(rectaSummed,cantidadRectLeft),recursosInterfaz.numerosInterfaces[items_in_show[i].cantidad/10]);
						GUI.DrawTexture (HerramientasSistema.SumarRectas(rectaSummed,cantidadRectRight),recursosInterfaz.numerosInterfaces[items_in_show[i].cantidad%10]);
					}else
					{						
						GUI.DrawTexture (HerramientasSistema.SumarRectas(rectaSummed,cantidadRect),recursosInterfaz.numerosInterfaces[items_in_show[i].cantidad]);
					}
				}

				if(tipoVentana == 0) // Buttons for shop
				{	
					GUI.DrawTexture (HerramientasSistema.SumarRectas(rectaSummed,buttonRect),MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
					GUI.Label (HerramientasSistema.SumarRectas(rectaSummed,buttonRect), "INFO","ButtonShop");
					// Stores the absolute index i, not the cell k, then switches to the details
					// tab.
					if(GUI.Button (HerramientasSistema.SumarRectas(rectaSummed,buttonRect),"", ConfiguracionGeneral.instance.estiloEnBlanco))	//Detalles						
					{
						SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"),1f);
						itemInDetails = i;
						pestaniaSeleccionada = 1;
					}
				}else // Buttons for inventory
				{	
					GUI.DrawTexture (HerramientasSistema.SumarRectas(rectaSummed,buttonRect),MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_1));
					GUI.Label (HerramientasSistema.SumarRectas(rectaSummed,buttonRect), "SELL","ButtonShop");
					if(GUI.Button (HerramientasSistema.SumarRectas(rectaSummed,buttonRect),"", ConfiguracionGeneral.instance.estiloEnBlanco))	//Vender
                    {
						SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"),1f);
						float renueve_sell_item_here = ItemsControl.renueve_sell_item;
						// Only consumable items use ItemsControl.renueve_sell_item. All others
						// sell for 0.01 of the price. For example, price 500 gives 5 coins, and
						// the int cast truncates, so a price under 100 gives 0.
						if(items_in_show[i].itemType != ItemsControl.Items.ItemType.consumible)renueve_sell_item_here = 0.01f;
						// The shown amount uses the same rate and int cast as the lines above; i
						// is passed as the index that SellItemShop will use.
						notifyWindow.GenerarNotificacion("Are you sure you want to SELL the item \""+items_in_show[i].itemTitle+"\" x1?\nYou will receive "+(int)(items_in_show[i].itemPrice*renueve_sell_item_here*1f)+" coins.", gameObject, "SellItemShop", null, NotifyWindow.WindowType.confirmAlert, i,null);							
					}
				}
					
				GUI.Label (HerramientasSistema.SumarRectas(rectaSummed,iconRect), items_in_show[i].itemShortTitle,"NameShop");
				
				if(tipoVentana == 0 && items_in_show[i].cantidad >= items_in_show[i].maxCantidad)
				{
					GUI.enabled = true;
					GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,1f);
				}					
			}
			
			// Pagina
			DrawPagination (items_in_show.Length,6);
		}
	}

	/// <summary>
	/// Page count is (longitud - 1) / itemsPorPagination + 1 in integer division. Example: 14 items
	/// gives 13 / 6 + 1 = 3 pages; 0 items gives -1 / 6 + 1 = 1, since C# truncates toward zero.
	/// </summary>
	void DrawPagination(int longitud, int itemsPorPagination)
	{
		GUI.DrawTexture(rectaPagination,MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pagination));
		GUI.Label(rectaPagination,""+(pagination_actual+1)+"/"+(((longitud-1)/itemsPorPagination)+1),"PaginationText");
		// The left quarter of the bar goes back one page and the right quarter forward one; the
		// middle half takes no clicks.
		if(GUI.Button(new Rect(rectaPagination.x,rectaPagination.y,rectaPagination.width/4,rectaPagination.height),"", ConfiguracionGeneral.instance.estiloEnBlanco) && pagination_actual > 0)
		{
			SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"),1f);
			pagination_actual --;
		}
		if(GUI.Button(new Rect(rectaPagination.x+((rectaPagination.width/4)*3),rectaPagination.y,rectaPagination.width/4,rectaPagination.height),"", ConfiguracionGeneral.instance.estiloEnBlanco) && pagination_actual+1 <  ((((longitud-1)/itemsPorPagination)+1)))
		{
			SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"),1f);
			pagination_actual ++;
		}
	}
				
	/// <summary>
	/// StartCoroutine runs LoadItemsInventory up to its only yield at the end, so
	/// items_in_inventory is already rebuilt when the page is clamped. Example: selling the only
	/// item on page 1 of 7 items leaves 6, so (6 - 1) / 6 = 0 and the page becomes 0.
	/// </summary>
	public void SellItemShop(int itemInSellSend)
	{
		items_in_inventory[itemInSellSend].VenderItem(1);
		StartCoroutine(LoadItemsInventory());
		// A shorter list may end before the page shown.
		pagination_actual = Mathf.Min(pagination_actual, (items_in_inventory.Length - 1) / 6);
		pestaniaSeleccionada = 2;
	}

	/// <summary>
	/// A purchase changes quantities in both lists, so both are rebuilt before returning to the
	/// shop tab.
	/// </summary>
	public void BuyItemShop(int itemInSellSend)
	{
		items_in_shop[itemInSellSend].ComprarItem(1);
		StartCoroutine(LoadItems(items_in_npc_saved));
		StartCoroutine(LoadItemsInventory());
        pestaniaSeleccionada = 0;
	}
	
	public void VentanaDetails()
	{
		// A copy of the description rect that is resized as optional sections are left out.
		Rect rectaSummed = new Rect (descriptionDetailsRect.x,descriptionDetailsRect.y,descriptionDetailsRect.width,descriptionDetailsRect.height);
		
		// The buy button appears only once the player level reaches nivelItem; coins are checked
		// on click, with a confirm alert when there are enough and a read-only alert otherwise.
		if(items_in_shop[itemInDetails].nivelItem <= PlayerController.instance.GetPlayerLevel())
		{		
			GUI.DrawTexture (upButtonRect,MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
			GUI.Label (upButtonRect, "BUY ITEM","ButtonShop");
			if(GUI.Button (upButtonRect,"", ConfiguracionGeneral.instance.estiloEnBlanco))
			{
				SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"),1f);
				if(PlayerController.instance.GetPlayerCoins() >= items_in_shop[itemInDetails].itemPrice)
				{
					notifyWindow.GenerarNotificacion("Are you sure you want to BUY the item \""+items_in_shop[itemInDetails].itemTitle+"\" x1 for "+items_in_shop[itemInDetails].itemPrice+" coins?", gameObject, "BuyItemShop", null, NotifyWindow.WindowType.confirmAlert, itemInDetails,null);
				}else
				{
					notifyWindow.GenerarNotificacion("You do not have enough coins to buy \""+items_in_shop[itemInDetails].itemTitle+"\"", null, null, null, NotifyWindow.WindowType.readAlert, null,null);
				}			
			}
		}else
		{
			GUI.Label(upButtonRect,"YOU NEED LVL "+items_in_shop[itemInDetails].nivelItem, "ButtonShop");
		}
		GUI.Label (HerramientasSistema.SumarRectas(titleDetailsRect,buttonRect), "Your Amount: "+items_in_shop[itemInDetails].cantidad+"/"+items_in_shop[itemInDetails].maxCantidad,"RightTextMissions");

		// Titulo arriba
		GUI.Label (itemBackgroundRect,items_in_shop[itemInDetails].itemTitle,"BigNameItemShop");		
		
		// imagen
		GUI.DrawTexture (HerramientasSistema.SumarRectas(rectaSummed,itemDetailsRect),items_in_shop[itemInDetails].itemImage);
		
		// Efecto label
		if(items_in_shop[itemInDetails].objetoConEfecto || items_in_shop[itemInDetails].itemType == ItemsControl.Items.ItemType.consumible)
		{							
			GUI.Label (HerramientasSistema.SumarRectas(rectaSummed,rectaPosicionEfectoItem),"USE: "+effectsControl.effects[items_in_shop[itemInDetails].effectNumber].description, "effectCampeonWindow");
		}else
		{							
			rectaSummed = HerramientasSistema.SumarRectas(rectaSummed,new Rect(0,0,0,28));
		}		
		
		// stats label				
		string statsText = string.Empty;
		if(items_in_shop[itemInDetails].vida > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].vida+" Health\n";
		}
		if(items_in_shop[itemInDetails].armadura > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].armadura+" Armor\n";
		}
		if(items_in_shop[itemInDetails].defensaMagica > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].defensaMagica+" Magic Armor\n";
		}				
		if(items_in_shop[itemInDetails].ataque > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].ataque+" Attack\n";
		}
		if(items_in_shop[itemInDetails].poderHechizos > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].poderHechizos+" Magic Power\n";
		}
		if(items_in_shop[itemInDetails].golpeCritico > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].golpeCritico+" Critic %\n";
		}				
		if(items_in_shop[itemInDetails].mana > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].mana+" Mana\n";
		}
		if(items_in_shop[itemInDetails].energia > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].energia+" Energy\n";
		}
		if(items_in_shop[itemInDetails].furia > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].furia+" Fury\n";
		}				
		if(items_in_shop[itemInDetails].regVida > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].regVida+" Reg Health\n";
		}				
		if(items_in_shop[itemInDetails].regMana > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].regMana+" Reg Mana\n";
		}
		if(items_in_shop[itemInDetails].regEnergia > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].regEnergia+" Reg Energy\n";
		}				
		if(items_in_shop[itemInDetails].lifesteal > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].lifesteal+" Lifesteal\n";
		}				
		if(items_in_shop[itemInDetails].velocidadAtaque > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].velocidadAtaque+" Attack Speed\n";
		}				
		if(items_in_shop[itemInDetails].esquivar > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].esquivar+" Dodge A/S\n";
		}
		if(items_in_shop[itemInDetails].velocidadMovimiento > 0)
		{
			statsText += "+ "+items_in_shop[itemInDetails].velocidadMovimiento+" Movement Speed\n";
		}
		
		if(statsText == string.Empty)
		{
			// With no stats, rectaSummed is changed by a 136 width term in place of the stats
			// block.
			rectaSummed = HerramientasSistema.SumarRectas(rectaSummed,new Rect(0,0,136,0));
		}else
		{
			GUI.Label (HerramientasSistema.SumarRectas(rectaSummed,rectaPosicionStatsItem), statsText,"spellCampeonWindow");
		}		
		
		// descripción	
		GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,0.1f);
		GUI.DrawTexture (HerramientasSistema.SumarRectas(rectaSummed, new Rect(100,0,-200,0)),items_in_shop[itemInDetails].itemImage);
		GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,1f);
		GUI.Box (rectaSummed,items_in_shop[itemInDetails].itemDescription);

		// prize
		PrizeShow(MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.yellowButton),
		MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.coinIcon),
		""+items_in_shop[itemInDetails].itemPrice, 0 );
	}
	
	/// <summary>
	/// prize shifts the box right by separacionPrizes per index; the icon is drawn at the box's
	/// left edge, 10 px narrower than the box is tall.
	/// </summary>
	private void PrizeShow(Texture2D boxIcon, Texture2D icon, string valueToShow, int prize)
	{		
		Rect rectaSummed = HerramientasSistema.SumarRectas(prizesRect,new Rect(prizesRect.width+((separacionPrizes)*prize),0,0,0));
		GUI.DrawTexture (rectaSummed,boxIcon);
		GUI.DrawTexture (new Rect(rectaSummed.x,rectaSummed.y,rectaSummed.height-10,rectaSummed.height),icon);
		GUI.Label (HerramientasSistema.SumarRectas(prizesRect,new Rect(prizesRect.width+((separacionPrizes)*prize),0,0,0)), valueToShow, "PrizeText");
	}
		
	/// <summary>
	/// Opens only when no other in-game interface has set interfazInGame, and then sets that flag;
	/// otherwise it returns false and leaves activeMenu as it was. AsignarItemsShop ignores the
	/// result.
	/// </summary>
	public bool ActiveMenu()
	{
		if(!ConfiguracionGeneral.interfazInGame)
		{
			SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"),1f);
			activeMenu = true;
			ConfiguracionGeneral.interfazInGame = true;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Resets the page and clears the global interface flag; the try/catch swallows any exception
	/// from SendMessage, such as when npcInMenu was never set.
	/// </summary>
	public void CloseMenu()
	{		
		SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"),1f);
		activeMenu = false;
		pagination_actual = 0;
		try{
			npcInMenu.SendMessage("ControllerCloseMenu");
		}catch{}
		ConfiguracionGeneral.interfazInGame = false;
	}
	
	/// <summary>
	/// Entry point for an NPC: it saves the NPC and its ids, opens the menu, loads both lists and
	/// selects the shop tab.
	/// </summary>
	public void AsignarItemsShop(int[] items_in_npc, GameObject npcInMenuHere)
	{
		npcInMenu = npcInMenuHere;
		items_in_npc_saved = items_in_npc;
		ActiveMenu();
		StartCoroutine(LoadItems(items_in_npc));
		StartCoroutine(LoadItemsInventory());
		pestaniaSeleccionada = 0;
	}
	
	/// <summary>
	/// For each catalog item, every NPC id is checked, so results follow catalog order. Example:
	/// ids {7, 3} with item 3 earlier in the catalog give [item 3, item 7]. With no ids,
	/// items_in_shop is left as it was and loadingItems stays true, so the status text is shown.
	/// </summary>
	public IEnumerator LoadItems(int[] items_in_npc)
	{		
		loadingItems = true;
		estadoItems = "Loading items...";
		if(items_in_npc.Length > 0)
		{
			items_in_shop = new ItemsControl.Items[items_in_npc.Length];
			
			int contador = 0;
			for(int i = 0; i < ItemsControl.instance.items.Length;i++)
			{
				for(int h = 0; h < items_in_npc.Length;h++)//Recorrerlo lo necesariamente
				{
					if(ItemsControl.instance.items[i].idUnico == items_in_npc[h])
					{
						items_in_shop[contador] = ItemsControl.instance.items[i];
						contador++;
					}
				}
			}			
			loadingItems = false;
		}else
		{
			estadoItems = "Currently do not have any assigned item.";
		}
		// All the work happens before this single yield, inside the StartCoroutine call.
		yield return null;		
	}
	/// <summary>
	/// The first pass counts matches to size the array and the second fills it; both passes must
	/// use the same three conditions or the fill overruns or leaves gaps.
	/// </summary>
	public IEnumerator LoadItemsInventory()
	{
		loadingItemsInventory = true;
		estadoItemsInventory = "Loading Inventory...";
		
		int contadorItemsInInventory = 0;
		
		for(int i = 0; i < ItemsControl.instance.items.Length;i++)
		{
			if(ItemsControl.instance.items[i].cantidad > 0 && //Condicion que deba ser mayor a 0 la cantidad de items, ej:(200)
				ItemsControl.instance.items[i].sePuedeVender && //Condición que se pueda vender el item
				ItemsControl.instance.items[i].equipado == false) // Condición que no este equipado
			{
				contadorItemsInInventory ++;
			}
		}
		
		// With nothing to sell, the old array is kept and loadingItemsInventory stays true, so the
		// empty-inventory message is shown in place of the grid.
		if(contadorItemsInInventory > 0)
		{
			items_in_inventory = new ItemsControl.Items[contadorItemsInInventory];
			
			int contador = 0;
			for(int i = 0; i < ItemsControl.instance.items.Length;i++)
			{
				if(ItemsControl.instance.items[i].cantidad > 0 && //Condición que debe ser mayor a 0 la cantidad de items, ej:(2)
				    ItemsControl.instance.items[i].sePuedeVender && //Condición que se pueda vender el item
					ItemsControl.instance.items[i].equipado == false) // Condición que no este equipado
				{
					items_in_inventory[contador] = ItemsControl.instance.items[i];
					contador++;
				}
			}
			loadingItemsInventory = false;
		}else
		{
			estadoItemsInventory = "Your Inventory is Empty or\nyou dont have items to sell";
		}
		yield return null;		
	}
	
	/// <summary>
	/// The details tab (id 1) is drawn only while it is selected. contador counts only drawn tabs,
	/// so tabs sit 81 px apart with no gap for a hidden one. A tab click also resets the page to 0.
	/// </summary>
	private void VentanaPestanias()
	{
		int contador = 0;
		for(int i = 0; i < pestanias.Length; i ++)
		{
			if(pestanias[i].idPestania != 1 || pestaniaSeleccionada == 1)
			{
				Rect rectaSummed = new Rect (rectaPestanias.x + 81 * contador, rectaPestanias.y + 15,rectaPestanias.width,rectaPestanias.height);
				if(pestaniaSeleccionada == pestanias[i].idPestania)
				{
					GUI.DrawTexture (rectaSummed,MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaSel));
					GUI.Label (rectaSummed, pestanias[i].name,"PestaniaName");
				}else
				{
					GUI.DrawTexture (rectaSummed,MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaNoSel));
					GUI.Label (rectaSummed, pestanias[i].name,"PestaniaNameBlack");
				}
				if(GUI.Button(rectaSummed,"", ConfiguracionGeneral.instance.estiloEnBlanco))
				{
					SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"),1f);
					pagination_actual = 0;
					pestaniaSeleccionada = pestanias[i].idPestania;
				}
				contador ++;
			}
		}
	}
}
