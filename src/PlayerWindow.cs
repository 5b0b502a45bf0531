/*
 * Draws the player's hero panel with Unity's immediate-mode GUI. The panel has a header (portrait,
 * username, coins, experience, level, boost days, change-hero button) and four tabs: stats,
 * inventory with an item-details view, skills and armory. MyOnGUI is the per-frame entry point and
 * draws only after ActiveMenu has set activeMenu. ActiveMenu also starts LoadItemsInventory, which
 * rebuilds the inventory and equipped arrays from ItemsControl that the inventory, details and
 * armory views read. The tab views share one page index, pagination_actual, which DrawPagination
 * steps and a tab click resets. Hero changes and equip changes go through notifyWindow, which is
 * given this object and the name of a public method here (ConfirmChangeHero or WindowEquipItem).
 */
using UnityEngine;
using System.Collections;

public class PlayerWindow : Windows {
    #region Variables

    /// <summary>
    /// Set by ActiveMenu and cleared by CloseMenu; while false MyOnGUI draws nothing, including the
    /// Escape handling.
    /// </summary>
    private bool activeMenu;

    [HideInInspector]
    public Rect rectaCampeonImage, rectaUsername, rectaCoins, rectaExp, rectaLevel;

    [HideInInspector]
    public Rect itemCeldas;

    [HideInInspector]
    public Rect descriptionDetailsRect, titleDetailsRect, amountItemRect, rectaPosicionStatsItem, rectaPosicionEfectoItem, itemDetailsRect, buttonDetailsRect, itemBackgroundRect;

    [HideInInspector]
    public Rect cantidadRect, cantidadRectLeft, cantidadRectRight;

    [HideInInspector]
    public Rect armoryBackgroundRect, imagenHabilidadRect, descriptionHabRect, titleHabRect, costesHabRect, boostsRect, buttonChangeChampion;

    /// <summary>
    /// Pixel gaps between inventory cells: horizontal between the 5 columns, vertical between the 3
    /// rows of each page.
    /// </summary>
    [HideInInspector]
    public float separadorHorizontal = 30, separadorVertial = 30;

    /// <summary>
    /// Indexed by (int)itemType - 1 in VentanaArmory, so element k is the slot for item type k + 1.
    /// </summary>
    [HideInInspector]
    public Rect[] itemsArmoryRects;

    [HideInInspector]
    public NotifyWindow notifyWindow;
    [HideInInspector]
    public RecursosInterfaz recursosInterfaz;
    [HideInInspector]
    public MainInterface mainInterface;

    public Texture mainBackground;

    /// <summary>
    /// Rebuilt by LoadItemsInventory: items_in_inventory holds owned, unequipped, visible items;
    /// items_in_equiped holds every equipped item.
    /// </summary>
    public ItemsControl.Items[] items_in_inventory, items_in_equiped;

    /// <summary>
    /// Shown in place of the grid while loadingItemsInventory is true. When nothing qualifies for
    /// the inventory, the flag stays true and this text becomes the empty message.
    /// </summary>
    public string estadoItemsInventory = "Loading Inventory...";
    /// <summary>
    /// On tab 1, itemInDetails switches from the grid to VentanaDetails; any tab click clears it.
    /// </summary>
    private bool loadingItemsInventory = true, itemInDetails;

    /// <summary>
    /// Set by a click on an inventory cell or armory slot, then read by VentanaDetails and
    /// WindowEquipItem, so it must be non-null before either runs.
    /// </summary>
    private ItemsControl.Items items_in_show_details;

    private EffectsControl effectsControl;
    private CharSpec charSpec;
    private BasicAtack basicAtack;
    /// <summary>
    /// Zero-based page index shared by the tabs: the stats section (0–2) on tab 0, the inventory
    /// page of 15 cells on tab 1, and the skill index on tab 2.
    /// </summary>
    private int pagination_actual;

    #endregion

    #region Funciones Monobehaviour

    // Use this for initialization
    void Start() {
        // Both player components come from the mainPlayer of the CharInvo on this object's
        // grandparent, so the window must sit two levels under that object.
        charSpec = transform.parent.transform.parent.GetComponent<CharInvo>().mainPlayer.GetComponent<CharSpec>();
        basicAtack = transform.parent.transform.parent.GetComponent<CharInvo>().mainPlayer.GetComponent<BasicAtack>();
        notifyWindow = transform.parent.GetComponent<NotifyWindow>();
        recursosInterfaz = transform.parent.FindChild("Recursos").GetComponent<RecursosInterfaz>();
        // Found by object name, so an object named ControlEfectos with an EffectsControl must
        // exist in the scene before Start runs.
        effectsControl = GameObject.Find("ControlEfectos").GetComponent<EffectsControl>();
        mainInterface = transform.parent.GetComponent<MainInterface>();
        OrdenarPestanias();
    }

    #endregion

    #region Ventana General
    public void MyOnGUI() {
        // The panel hides itself while the notify window has its own menu open, so the
        // confirmation dialogs it raises replace it on screen.
        if (activeMenu && !notifyWindow.activeMenu) {
            GUI.DrawTexture(rectaBakcground, mainBackground);
            GUI.DrawTexture(rectaCampeonImage, AdvancedGUIAtlas.instance.GetTexture(Heroes.instance.heroes[Heroes.instance.heroeSeleccionado].heroesModelos[Heroes.instance.heroeModeloSeleccionado].bigImage));

            GUI.Label(rectaUsername, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("username"), "usernameCampeon");
            GUI.DrawTexture(rectaCoins, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.coinIcon));
            GUI.DrawTexture(rectaExp, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.expIcon));
            GUI.Label(rectaCoins, "" + PlayerController.instance.GetPlayerCoins(), "coinsCampeonWindow");
            // Below the level cap the experience reads as current/required, e.g. "350/1000"; at
            // the cap the fixed text replaces it.
            if (PlayerController.instance.GetPlayerLevel() < PlayerController.maxPlayerLevel) {
                GUI.Label(rectaExp, "" + PlayerController.instance.GetPlayerExp() + "/" + PlayerController.instance.GetRequiredExpToUpLevel(), "expCampeonWindow");
            }
            else {
                GUI.Label(rectaExp, "MAX LEVEL", "expCampeonWindow");
            }
            GUI.Label(rectaLevel, "" + PlayerController.instance.GetPlayerLevel(), "levelCampeonWindow");
            // The change-hero button appears only out of combat and in scenes whose name contains
            // neither PVP nor PVE. In those scenes nothing is drawn there when out of combat.
            if(!basicAtack.enCombate) {
                if(!Application.loadedLevelName.Contains("PVP") && !Application.loadedLevelName.Contains("PVE")) {
                    GUI.DrawTexture(buttonChangeChampion, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                    GUI.Label(buttonChangeChampion, "Change Hero", "ButtonShop");
                    // Invisible-style button laid over the texture and label above, so the drawn
                    // art is only what those two calls show; the other buttons here follow the
                    // same pattern.
                    if(GUI.Button(buttonChangeChampion, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {
                        notifyWindow.GenerarNotificacion("Are you sure you want to change your hero?", gameObject, "ConfirmChangeHero", null, NotifyWindow.WindowType.confirmAlert, null,null);
                    }
                }
                
            }
            else {
                GUI.Label(buttonChangeChampion, "You are in Combat", "ButtonShop");
            }
            

            // Tabs are drawn before the content, so a tab click changes pestaniaSeleccionada and
            // the new tab shows in the same frame.
            VentanaPestanias();
            // Tab ids: 0 stats, 1 inventory or item details, 2 skills, 3 armory.
            if (pestaniaSeleccionada == 0) {
                VentanaStats();
            }
            else if (pestaniaSeleccionada == 1) {
                if (itemInDetails) {
                    VentanaDetails();
                }
                else {
                    VentanaInventory();
                }
            }
            else if (pestaniaSeleccionada == 2) {
                VentanaHabilidades();
            }
            else if (pestaniaSeleccionada == 3) {
                VentanaArmory();
            }
            GUI.DrawTexture(boostsRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.boostBox));
            // Three boost counters in days, placed 0, 50 and 100 pixels right of boostsRect for
            // experience, coins and items.
            GUI.Label(boostsRect, "" + PlayerController.boostExpDaysLeft + "d", "PlayerBoostText");

            GUI.Label(HerramientasSistema.SumarRectas(boostsRect, new Rect(50, 0, 0, 0)), "" + PlayerController.boostCoinsDaysLeft + "d", "PlayerBoostText");
            GUI.Label(HerramientasSistema.SumarRectas(boostsRect, new Rect(100, 0, 0, 0)), "" + PlayerController.boostItemsDaysLeft + "d", "PlayerBoostText");
            // Fixed 70x70 close area at (720, 115), or the Escape key.
            if (GUI.Button(new Rect(720, 115, 70, 70), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) || Input.GetKeyDown(KeyCode.Escape)) {
                CloseMenu();
            }
        }
    }

    /// <summary>
    /// Marks hero selection as mandatory, then takes one of two routes. The offline route clears
    /// both offline flags, disconnects Photon and stores the offline pref flag; the other route
    /// stores the online flag. Both then load the LoginAccount scene through LoadingScreen.
    /// </summary>
    public void ConfirmChangeHero() {
        Heroes.instance.seleccionHeroeObligatoria = true;
        if (ControlBD.instance.offlineMode) { // viene del modo offline , el jugador cuando trata de entar al mundo en offline porque no tiene login ni campeones elegido
            ControlBD.instance.betaOffline = false;
            ControlBD.instance.offlineMode = false;
            PhotonNetwork.Disconnect();
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("noLoginChangeHeroOffline", true);
        }
        else {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("noLoginChangeHero", true);
        }
        LoadingScreen.LoadLevel("LoginAccount");
    }

    #endregion

    #region Pestaña Details del items
    /// <summary>
    /// Lays out the selected item's details. size_rect_tmp is the description box; the image,
    /// effect and stats rects are placed from it with SumarRectas, and it is adjusted when the
    /// effect or stats block is absent.
    /// </summary>
    public void VentanaDetails() {
        Rect size_rect_tmp = new Rect(descriptionDetailsRect.x, descriptionDetailsRect.y, descriptionDetailsRect.width, descriptionDetailsRect.height);
        GUI.Label(amountItemRect, "Your Amount: " + items_in_show_details.cantidad + "/" + items_in_show_details.maxCantidad, "RightTextMissions");
        GUI.Label(titleDetailsRect, items_in_show_details.itemShortTitle, "BigNameMission");
        if (!basicAtack.enCombate) {
            // Equip buttons need item level not above player level. An item that is not equipable
            // but meets the level shows no button at all.
            if (items_in_show_details.nivelItem <= PlayerController.instance.GetPlayerLevel()) {
                if (items_in_show_details.itemEquipable) {
                    if (items_in_show_details.equipado) {
                        GUI.DrawTexture(buttonDetailsRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                        GUI.Label(buttonDetailsRect, "UNEQUIP", "ButtonShop");
                        if (GUI.Button(buttonDetailsRect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {

                            SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1);

                            // The name WindowEquipItem is passed with false, which matches its
                            // bool parameter for unequipping; the EQUIP branch below passes true.
                            notifyWindow.GenerarNotificacion("Are you sure to UNEQUIP this item: " + items_in_show_details.itemShortTitle + "?", gameObject, "WindowEquipItem", null, NotifyWindow.WindowType.confirmAlert, false, null);
                        }
                    }
                    else if (!items_in_show_details.equipado) {
                        GUI.DrawTexture(buttonDetailsRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_1));
                        GUI.Label(buttonDetailsRect, "EQUIP", "ButtonShop");
                        if (GUI.Button(buttonDetailsRect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {

                            SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1);

                            notifyWindow.GenerarNotificacion("Are you sure to EQUIP this item: " + items_in_show_details.itemShortTitle + "?", gameObject, "WindowEquipItem", null, NotifyWindow.WindowType.confirmAlert, true, null);
                        }
                    }
                }
            }
            else {
                GUI.Label(buttonDetailsRect, "You need Level " + items_in_show_details.nivelItem, "ButtonShop");
            }
        }
        else {
            GUI.Label(buttonDetailsRect, "You are in Combat", "ButtonShop");
        }

        GUI.DrawTexture(HerramientasSistema.SumarRectas(size_rect_tmp, itemDetailsRect), items_in_show_details.itemImage);
        // The USE line appears for items flagged with an effect and for all consumables, reading
        // effectsControl.effects at the item's effectNumber.
        if (items_in_show_details.objetoConEfecto || items_in_show_details.itemType == ItemsControl.Items.ItemType.consumible) {
            GUI.Label(HerramientasSistema.SumarRectas(size_rect_tmp, rectaPosicionEfectoItem), "USE: " + effectsControl.effects[items_in_show_details.effectNumber].description, "effectCampeonWindow");
        }
        else {
            // Without an effect line, the description box gets an extra height of 20 in its place.
            size_rect_tmp = HerramientasSistema.SumarRectas(size_rect_tmp, new Rect(0, 0, 0, 20));
        }
        // Only positive stats are listed, one per line. For example, vida 50 and ataque 10 give "+
        // 50 Health\n+ 10 Attack\n".
        string stats_concat = string.Empty;
        if (items_in_show_details.vida > 0) {
            stats_concat += "+ " + items_in_show_details.vida + " Health\n";
        }
        if (items_in_show_details.armadura > 0) {
            stats_concat += "+ " + items_in_show_details.armadura + " Armor\n";
        }
        if (items_in_show_details.defensaMagica > 0) {
            stats_concat += "+ " + items_in_show_details.defensaMagica + " Magic Armor\n";
        }
        if (items_in_show_details.ataque > 0) {
            stats_concat += "+ " + items_in_show_details.ataque + " Attack\n";
        }
        if (items_in_show_details.poderHechizos > 0) {
            stats_concat += "+ " + items_in_show_details.poderHechizos + " Magic Power\n";
        }
        if (items_in_show_details.golpeCritico > 0) {
            stats_concat += "+ " + items_in_show_details.golpeCritico + " Critic %\n";
        }
        if (items_in_show_details.mana > 0) {
            stats_concat += "+ " + items_in_show_details.mana + " Mana\n";
        }
        if (items_in_show_details.energia > 0) {
            stats_concat += "+ " + items_in_show_details.energia + " Energy\n";
        }
        if (items_in_show_details.furia > 0) {
            stats_concat += "+ " + items_in_show_details.furia + " Fury\n";
        }
        if (items_in_show_details.regVida > 0) {
            stats_concat += "+ " + items_in_show_details.regVida + " Reg Health\n";
        }
        if (items_in_show_details.regMana > 0) {
            stats_concat += "+ " + items_in_show_details.regMana + " Reg Mana\n";
        }
        if (items_in_show_details.regEnergia > 0) {
            stats_concat += "+ " + items_in_show_details.regEnergia + " Reg Energy\n";
        }
        if (items_in_show_details.lifesteal > 0) {
            stats_concat += "+ " + items_in_show_details.lifesteal + " Lifesteal\n";
        }
        if (items_in_show_details.velocidadAtaque > 0) {
            stats_concat += "+ " + items_in_show_details.velocidadAtaque + " Attack Speed\n";
        }
        if (items_in_show_details.esquivar > 0) {
            stats_concat += "+ " + items_in_show_details.esquivar + " Dodge A/S\n";
        }
        if (items_in_show_details.velocidadMovimiento > 0) {
            stats_concat += "+ " + items_in_show_details.velocidadMovimiento + " Movement Speed\n";
        }

        // With no stats to show, the description box is widened by 102 instead of drawing the
        // stats label.
        if (stats_concat == string.Empty) {
            size_rect_tmp = HerramientasSistema.SumarRectas(size_rect_tmp, new Rect(0, 0, 102, 0));
        }
        else {
            GUI.Label(HerramientasSistema.SumarRectas(size_rect_tmp, rectaPosicionStatsItem), stats_concat, "spellCampeonWindow");
        }

        // Draws the item image at 10% alpha behind the description box. Alpha is then set back to
        // 1, not to its earlier value, before the box is drawn.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.1f);
        GUI.DrawTexture(size_rect_tmp, items_in_show_details.itemImage);
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
        GUI.Box(size_rect_tmp, items_in_show_details.itemDescription);
    }
    #endregion

    #region Functions Items

    /// <summary>
    /// Applies the equip change, then rebuilds both item arrays and switches to the armory tab.
    /// StartCoroutine runs LoadItemsInventory up to its single final yield at once, so the arrays
    /// are already rebuilt when this returns.
    /// </summary>
    public void WindowEquipItem(bool equipItem) {
        items_in_show_details.EquiparItem(equipItem);
        StartCoroutine(LoadItemsInventory());
        pestaniaSeleccionada = 3;
    }

    #endregion

    #region Ventana Habilidades
    /// <summary>
    /// One skill per page: pagination_actual indexes charSpec.habilidades. Pages 2 and 3 stay
    /// locked below bloqueoNivelHabilidadNormal and bloqueoNivelHabilidadUltima. The skill image is
    /// inset 5 pixels on each side; a 100x100 slot gives a 90x90 image at +5,+5, drawn between the
    /// background and the frame.
    /// </summary>
    public void VentanaHabilidades() {
        Rect mi_rectaImage = new Rect(imagenHabilidadRect.x + 5, imagenHabilidadRect.y + 5, imagenHabilidadRect.width - 10, imagenHabilidadRect.height - 10);
        if ((pagination_actual == 2 && PlayerController.instance.GetPlayerLevel() < PlayerController.instance.bloqueoNivelHabilidadNormal) || (pagination_actual == 3 && PlayerController.instance.GetPlayerLevel() < PlayerController.instance.bloqueoNivelHabilidadUltima)) {
            GUI.DrawTexture(imagenHabilidadRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.cuadroBloqueadoNivel));
            GUI.Label(titleHabRect, "You need more Level", "BigNameMission");
            GUI.Box(descriptionHabRect, "To unlock this skill you need to level up and get more experience.");
        }
        else {
            GUI.DrawTexture(imagenHabilidadRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_FondoHabilidades));
            GUI.DrawTexture(mi_rectaImage, AdvancedGUIAtlas.instance.GetTexture(charSpec.habilidades[pagination_actual].image));
            GUI.DrawTexture(imagenHabilidadRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_MarcoHabilidades));
            GUI.Label(titleHabRect, charSpec.habilidades[pagination_actual].name, "BigNameMission");
            GUI.Box(descriptionHabRect, charSpec.habilidades[pagination_actual].description);

            // The cost label sits 220 pixels left and 10 up from the cooldown label's rect.
            GUI.Label(HerramientasSistema.SumarRectas(costesHabRect, new Rect(-220, -10, 0, 0)), "Cost: " + charSpec.habilidades[pagination_actual].costeHabilidad, "spellCampeonWindowNoBox");
            GUI.Label(costesHabRect, "Cooldown: " + charSpec.habilidades[pagination_actual].tiempoReespawn, "RightTextMissions");
        }
        // One entry per page, so the page count equals the number of skills.
        DrawPagination(charSpec.habilidades.Length, 1);
    }
    #endregion

    #region Ventana Información básica del campeón
    /// <summary>
    /// Three stat sections chosen by pagination_actual: 0 basic, 1 combat, 2 special. Values are
    /// cast to int, so fractions are truncated.
    /// </summary>
    private void VentanaStats() {
        GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 11, 150, 50), "" + Heroes.instance.heroes[Heroes.instance.heroeSeleccionado].name + Heroes.instance.heroes[Heroes.instance.heroeSeleccionado].heroesModelos[Heroes.instance.heroeModeloSeleccionado].subName, "tituloCampeonWindow");
        GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 61, 150, 50), "" + Heroes.instance.heroes[Heroes.instance.heroeSeleccionado].description, "descripcionCampeonWindow");
        // A 330x2 light-grey separator under the hero name and description.
        GUI.DrawTexture(new Rect(rectaWindow.x + 75, rectaWindow.y + 105, 330, 2), CTColorPixel(new Color32(200, 200, 200, 255)));

        if (pagination_actual == 0) {
            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 115, 150, 50), "Basic Stats", "spellTitleCampeonWindow");
            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 140, 150, 50), "Health: " + (int)charSpec.vidaActual + "/" + (int)charSpec.vidaTotal + " (" + (int)charSpec.regVida + " reg/s)", "spellCampeonWindowNoBox");
            // Only one resource line is shown, with mana first, then energy, then fury; if all
            // three are 0 or less, no line is shown.
            if (charSpec.mana > 0) {
                GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 165, 150, 50), "Mana: " + (int)charSpec.manaActual + "/" + (int)charSpec.mana + " (" + (int)charSpec.regMana + " reg/s)", "spellCampeonWindowNoBox");
            }
            else if (charSpec.energia > 0) {
                GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 165, 150, 50), "Energy: " + (int)charSpec.energiaActual + "/" + (int)charSpec.energia + " (" + (int)charSpec.regEnergia + " reg/s)", "spellCampeonWindowNoBox");
            }
            else if (charSpec.furia > 0) {
                GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 165, 150, 50), "Fury: " + (int)charSpec.furiaActual + "/" + (int)charSpec.furia, "spellCampeonWindowNoBox");
            }
            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 190, 150, 50), "Shield: " + charSpec.escudoActual, "spellCampeonWindowNoBox");
        }
        if (pagination_actual == 1) {
            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 115, 150, 50), "Combat Stats", "spellTitleCampeonWindow");
            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 140, 150, 50), "Atack: " + (int)charSpec.ataque, "spellCampeonWindowNoBox");
            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 165, 150, 50), "Magic P: " + (int)charSpec.poderHechizos, "spellCampeonWindowNoBox");
            GUI.Label(new Rect(rectaWindow.x + 275, rectaWindow.y + 140, 150, 50), "Armor: " + (int)charSpec.armadura, "spellCampeonWindowNoBox");
            GUI.Label(new Rect(rectaWindow.x + 275, rectaWindow.y + 165, 150, 50), "M Armor: " + (int)charSpec.defensaMagica, "spellCampeonWindowNoBox");
            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 190, 150, 50), "Critic %: " + (int)charSpec.golpeCritico, "spellCampeonWindowNoBox");

        }
        if (pagination_actual == 2) {

            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 115, 150, 50), "Special Stats", "spellTitleCampeonWindow");
            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 140, 150, 50), "Lifesteal: " + (int)charSpec.lifesteal, "spellCampeonWindowNoBox");
            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 165, 150, 50), "Dodge A/S: " + (int)charSpec.esquivar, "spellCampeonWindowNoBox");
            GUI.Label(new Rect(rectaWindow.x + 275, rectaWindow.y + 140, 150, 50), "Atack Speed: " + (int)charSpec.velocidadAtaque, "spellCampeonWindowNoBox");
            GUI.Label(new Rect(rectaWindow.x + 275, rectaWindow.y + 165, 150, 50), "Mov. Speed: " + (int)charSpec.velocidadMovimiento, "spellCampeonWindowNoBox");
            GUI.Label(new Rect(rectaWindow.x + 75, rectaWindow.y + 190, 150, 50), "Agro %: " + (int)charSpec.agroEnemigo, "spellCampeonWindowNoBox");
        }
        DrawPagination(3, 1);
    }

    #endregion

    #region Ventana Inventario
    /// <summary>
    /// Shows 15 cells per page in 5 columns and 3 rows. i starts at page * 15 and c counts cells on
    /// the page. Column is c % 5 and row is c / 5, each step being size plus separator. For
    /// example, c = 7 is column 2, row 1, so with width 60 and gap 30 the x offset is 180.
    /// </summary>
    private void VentanaInventory() {
        if (loadingItemsInventory) {
            GUI.Label(new Rect(rectaBakcground.x + 125, rectaBakcground.y, rectaBakcground.width, rectaBakcground.height), estadoItemsInventory, "EstadoLoading");
        }
        else {
            GUI.DrawTexture(itemCeldas, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.itemCeldas));
            for (int i = pagination_actual * 15, c = 0; i < items_in_inventory.Length && c < 15; i++, c++) {
                Rect mi_rect = new Rect(itemBackgroundRect.x + (itemBackgroundRect.width * (c % 5) + separadorHorizontal * (c % 5)), itemBackgroundRect.y + (itemBackgroundRect.height * (c / 5) + separadorVertial * (c / 5)), itemBackgroundRect.width, itemBackgroundRect.height);
                GUI.DrawTexture(mi_rect, items_in_inventory[i].itemImage);
                // Count glyphs: 100 or more uses glyph 10 alone. From 10 to 99 the tens and ones
                // use two glyphs, so 47 draws glyph 4 left and glyph 7 right. Below 10 one glyph
                // is chosen by the count itself.
                if (items_in_inventory[i].cantidad >= 100) {
                    GUI.DrawTexture(HerramientasSistema.SumarRectas(mi_rect, cantidadRect), recursosInterfaz.numerosInterfaces[10]);
                }
                else if (items_in_inventory[i].cantidad >= 10) {
                    GUI.DrawTexture(HerramientasSistema.SumarRectas(mi_rect, cantidadRectLeft), recursosInterfaz.numerosInterfaces[(items_in_inventory[i].cantidad / 10)]);
                    GUI.DrawTexture(HerramientasSistema.SumarRectas(mi_rect, cantidadRectRight), recursosInterfaz.numerosInterfaces[(items_in_inventory[i].cantidad % 10)]);
                }
                else {
                    GUI.DrawTexture(HerramientasSistema.SumarRectas(mi_rect, cantidadRect), recursosInterfaz.numerosInterfaces[items_in_inventory[i].cantidad]);
                }
                // Clicking a cell opens the details view for that item on the next draw.
                if (GUI.Button(mi_rect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {

                    SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1);

                    itemInDetails = true;
                    items_in_show_details = items_in_inventory[i];
                }
            }
            // 15 items per page; for example, 31 items give 3 pages.
            DrawPagination(items_in_inventory.Length, 15);

        }
    }

    #endregion

    #region Ventana Armory
    /// <summary>
    /// Each equipped item is drawn in the slot matching its type, itemsArmoryRects[itemType - 1].
    /// The try logs the loop index when that draw throws. Clicking a slot jumps to tab 1 in the
    /// details view for that item.
    /// </summary>
    public void VentanaArmory() {
        GUI.DrawTexture(armoryBackgroundRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.armoryBackground));
        for (int i = 0; i < items_in_equiped.Length; i++) {
            try {
                GUI.DrawTexture(itemsArmoryRects[(int)items_in_equiped[i].itemType - 1], items_in_equiped[i].itemImage);
            }
            catch {
                Debug.Log("Error en la armeria, item con el id " + i);
            }
            if (GUI.Button(itemsArmoryRects[(int)items_in_equiped[i].itemType - 1], string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {

                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1);

                pestaniaSeleccionada = 1;
                itemInDetails = true;
                items_in_show_details = items_in_equiped[i];
            }
        }
    }
    #endregion

    #region Paginaciones
    /// <summary>
    /// Page count is ((longitud - 1) / itemsPorPagination) + 1 with integer division. 31 items at
    /// 15 per page give 30 / 15 + 1 = 3; 0 items give -1 / 15 = 0 in C#, so 1 page. The left
    /// quarter of rectaPagination steps back and the right quarter steps forward, keeping the index
    /// from 0 to count - 1.
    /// </summary>
    private void DrawPagination(int longitud, int itemsPorPagination) {
        GUI.DrawTexture(rectaPagination, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pagination));
        GUI.Label(rectaPagination, "" + (pagination_actual + 1) + "/" + (((longitud-1) / itemsPorPagination) + 1), "PaginationText");
        // pagina anterior
        if (GUI.Button(new Rect(rectaPagination.x, rectaPagination.y, rectaPagination.width / 4, rectaPagination.height), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {
            if (pagination_actual > 0) {

                SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"), 1);

                pagination_actual--;
            }
        }
        if (GUI.Button(new Rect(rectaPagination.x + ((rectaPagination.width / 4) * 3), rectaPagination.y, rectaPagination.width / 4, rectaPagination.height), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {
            if (pagination_actual + 1 < (((longitud - 1) / itemsPorPagination) + 1)) {

                SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"), 1);

                pagination_actual++;
            }
        }
    }
    #endregion

    #region Functions Principales

    /// <summary>
    /// Opens only when no other in-game interface holds the shared interfazInGame flag. On opening
    /// it claims the flag, starts the item load and returns true; otherwise it changes nothing and
    /// returns false.
    /// </summary>
    public bool ActiveMenu() {
        if (!ConfiguracionGeneral.interfazInGame) {

            SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1);

            activeMenu = true;
            StartCoroutine(LoadItemsInventory());
            ConfiguracionGeneral.interfazInGame = true;
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Releases the shared interface flag; the selected tab, page and details state are kept for
    /// the next opening.
    /// </summary>
    public void CloseMenu() {

        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1);

        activeMenu = false;
        ConfiguracionGeneral.interfazInGame = false;
    }

    /// <summary>
    /// Makes two passes over ItemsControl.instance.items with the same test: the first counts, the
    /// second fills, so each array is sized exactly. An item with no assigned missions always
    /// qualifies. An item with missions qualifies only if at least one of them is a getItem mission
    /// marked asignada; for example, missions [4, 9] with mission 9 an assigned getItem qualify.
    /// Qualifying items with cantidad above 0 that are not equipped go to the inventory. Equipped
    /// items go to the equipped array whatever their missions.
    /// </summary>
    public IEnumerator LoadItemsInventory() { // añadir los items de inventario en el tipo correspondiente

        loadingItemsInventory = true;
        estadoItemsInventory = "Loading Inventory...";

        int contadorItemsInInventory = 0, contadorItemsInEquiped = 0;
        for (int i = 0; i < ItemsControl.instance.items.Length; i++) { // for para contar items y agregarles su correspondiente espacio de memoria (segun cuantos tengan), marcar misiones activas y marcar items equipados

            bool objetoMisionNoAsignada = true;

            if (ItemsControl.instance.items[i].asignedMissions.Length > 0) { // esto es solo para las misiones
                for (int c2 = 0; c2 < ItemsControl.instance.items[i].asignedMissions.Length; c2++) {

                    if (MissionsControl.instance.missions[ItemsControl.instance.items[i].asignedMissions[c2]].mission_type == MissionsControl.Missions.missionType.getItem && MissionsControl.instance.missions[ItemsControl.instance.items[i].asignedMissions[c2]].asignada) {
                        objetoMisionNoAsignada = false;
                    }
                }
            }
            else {
                objetoMisionNoAsignada = false;
            }

            if (!objetoMisionNoAsignada && (ItemsControl.instance.items[i].cantidad > 0 && !ItemsControl.instance.items[i].equipado)) {
                contadorItemsInInventory++; // este contador cuenta la cantidad de items que poseemos en el inventario
            }
            if (ItemsControl.instance.items[i].equipado) { // aki se cuentan los items en true
                contadorItemsInEquiped++;
            }
        }

        // The arrays are rebuilt and the loading flag cleared only when at least one inventory
        // item exists. Otherwise only the equipped array is rebuilt, if any are equipped, and the
        // view shows the empty message. With nothing equipped either, items_in_equiped keeps
        // whatever array it held before.
        if (contadorItemsInInventory > 0) {
            // Logs when more than 5 items are equipped but still builds the arrays.
            if (contadorItemsInEquiped > 5) {
                Debug.LogError("Se han equipado mas de 5 objetos, y solo hay 5 ranuras");
            }
            items_in_inventory = new ItemsControl.Items[contadorItemsInInventory];
            items_in_equiped = new ItemsControl.Items[contadorItemsInEquiped];
            // contador and contador2 end equal to the two counts because both passes apply the
            // same conditions to the same items.
            int contador = 0, contador2 = 0;
            for (int i = 0; i < ItemsControl.instance.items.Length; i++) { // se añaden los desbloqueados a los tipos de objetos

                bool objetoMisionNoAsignada = true;

                if (ItemsControl.instance.items[i].asignedMissions.Length > 0) { // esto es solo para las misiones
                    for (int c2 = 0; c2 < ItemsControl.instance.items[i].asignedMissions.Length; c2++) {

                        if (MissionsControl.instance.missions[ItemsControl.instance.items[i].asignedMissions[c2]].mission_type == MissionsControl.Missions.missionType.getItem && MissionsControl.instance.missions[ItemsControl.instance.items[i].asignedMissions[c2]].asignada) {
                            objetoMisionNoAsignada = false;
                        }
                    }
                }
                else {
                    objetoMisionNoAsignada = false;
                }

                if (!objetoMisionNoAsignada && (ItemsControl.instance.items[i].cantidad > 0 && !ItemsControl.instance.items[i].equipado)) {
                    items_in_inventory[contador] = ItemsControl.instance.items[i];
                    contador++;
                }
                if (ItemsControl.instance.items[i].equipado) {
                    items_in_equiped[contador2] = ItemsControl.instance.items[i];
                    contador2++;
                }
            }
            loadingItemsInventory = false;
        }
        else {
            if(contadorItemsInEquiped > 0) {
                items_in_equiped = new ItemsControl.Items[contadorItemsInEquiped];
                int contador2 = 0;
                for (int i = 0; i < ItemsControl.instance.items.Length; i++) { // se añaden los desbloqueados a los tipos de objetos
                    if (ItemsControl.instance.items[i].equipado) {
                        items_in_equiped[contador2] = ItemsControl.instance.items[i];
                        contador2++;
                    }
                }
            }
            estadoItemsInventory = "Your Inventory is Empty!";
        }

        // All work happens before this single yield, so the load finishes within the
        // StartCoroutine call.
        yield return null;
    }

    #endregion

    #region Función que organiza las pestañas

    /// <summary>
    /// Lays tabs side by side, each rectaPestanias.width wide, 15 pixels below rectaPestanias.y.
    /// The selected tab gets the selected texture and label style. A click closes the details view
    /// and resets the page to 0 before the new tab is drawn.
    /// </summary>
    private void VentanaPestanias() {
        int c = 0;
        for (; c < pestanias.Length; c++) {
            Rect botonPestania = new Rect(rectaPestanias.x + rectaPestanias.width * c, rectaPestanias.y + 15, rectaPestanias.width, rectaPestanias.height);
            if (pestaniaSeleccionada == pestanias[c].idPestania) {
                GUI.DrawTexture(botonPestania, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaSel));
                GUI.Label(botonPestania, pestanias[c].name, "PestaniaName");
            }
            else {
                GUI.DrawTexture(botonPestania, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaNoSel));
                GUI.Label(botonPestania, pestanias[c].name, "PestaniaNameBlack");
            }
            if (GUI.Button(botonPestania, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {

                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1);

                itemInDetails = false;
                pagination_actual = 0;
                pestaniaSeleccionada = pestanias[c].idPestania; // poner la pestaña seleccionada, para mostras la ventana seleccionada en update
            }
        }
    }

    #endregion

}
