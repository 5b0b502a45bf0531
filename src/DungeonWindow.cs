/*
 * Draws the dungeon menu with Unity's immediate-mode GUI and drives Photon matchmaking for
 * cooperative dungeon rooms. MyOnGUI decides what to show from the selected tab, estadoOnline,
 * procesandoNetwork, esperandoPartida and the loaded scene name. Its buttons call ConnectServer,
 * create or join rooms, or disconnect, and the Photon callbacks near the end move estadoOnline
 * forward or reset it. Each room carries its settings in its name as dash-separated fields:
 * creator, dungeon index, "pve", max players and game type. Listing, joining and random matching
 * all parse those fields. When a room fills, the master client runs LoadLevelTime, which closes
 * and renames the room and loads the dungeon scene; other clients load once they see "Iniciada" in
 * the room name.
 */
using UnityEngine;
using System.Collections;
using TexturePacker_Loader;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// ActiveMenu refuses to open while ConfiguracionGeneral.interfazInGame is set, and CloseMenu
/// clears that flag, so this window shares one global open-menu flag with every other window that
/// uses it.
/// </summary>
public class DungeonWindow : Windows {

    /// <summary>
    /// Dungeon catalogue filled in the inspector. A room's second name field is an index into this
    /// array, so the order of entries decides which dungeon a room name points to.
    /// </summary>
    public Dungeons[] dungeons;

    /// <summary>
    /// Found on the parent in Start. While that notification window is active, MyOnGUI draws
    /// nothing for this window. It also shows the start countdown whose two actions name
    /// StartGameDone and StartGameClose.
    /// </summary>
    [HideInInspector]
    public NotifyWindow notifyWindow;

    /// <summary>
    /// Third field of every room name this window creates. Listing, random matching and
    /// OnJoinedRoom compare against it to tell dungeon rooms apart from other rooms in the same
    /// lobby.
    /// </summary>
    private string identificadorOnline = "pve";
    /// <summary>
    /// Index into dungeons of the current room's dungeon, or -1 when there is none. It is set by
    /// SELECT, by random room creation, by parsing a joined room's name, or from PlayerPrefs inside
    /// a PVE scene. Leaving a room or disconnecting sets it back to -1.
    /// </summary>
    int dungeonseleccionada = -1;
    /// <summary>
    /// Separator between room name fields; Split on it yields the fields by position, so field 0 is
    /// the creator and field 2 the identifier.
    /// </summary>
    char separadorDatosRoom = '-';
    /// <summary>
    /// Set by OnPhotonMaxCccuReached. While it is true, MyOnGUI shows VentanaMaxCCU instead of the
    /// tabs, and VentanaMaxCCU clears it when timeToConnectCCU reaches zero.
    /// </summary>
    public bool servidorLlenoMaxCCU;
    /// <summary>
    /// Seconds left on the server-full screen. OnPhotonMaxCccuReached resets it to 90, and it drops
    /// by Time.deltaTime on each repaint while the screen is up.
    /// </summary>
    float timeToConnectCCU = 90;
    /// <summary>
    /// Players below this level see only the low-level notice. For them neither the tabs nor the
    /// start logic in MyOnGUI run.
    /// </summary>
    int minimumLevelToPlay = 20;

    /// <summary>
    /// Offsets added to each player or room item rect through HerramientasSistema.SumarRectas. They
    /// place the kick cross, the master star and the started badge.
    /// </summary>
    public Rect rectaXPlayesList, rectaStarPlayerList, rectDungeonStarted;

    [HideInInspector]
    public Rect rectaShowDungeons;
    [HideInInspector]
    public float sepXDungeons, sepYDungeons;
    [HideInInspector]
    public Rect rectaTitleDungeons, rectaDescriptionDungeons, rectaMiniDescriptionDungeons;
    [HideInInspector]
    public Rect rectaBitDescriptionOnline, rectaBAOnline, rectaDescOnline, rectaTitleOnline;

    /// <summary>
    /// Current matchmaking step. VentanaOnline branches on it, and the Photon callbacks advance or
    /// reset it.
    /// </summary>
    public EstadosOnline estadoOnline;

    [HideInInspector]
    public Rect playersBackgroundRect, buttonRectDisconnect, rectaButtonSelec;

    [HideInInspector]
    public Rect rectaShowArenasEspecial;

    public Rect rectaPosicionSS;

    /// <summary>
    /// Text for the connecting and queue screens; VentanaOnline rewrites it every pass before
    /// drawing it.
    /// </summary>
    string conectingTitle;
    string conectingDescription;

    void Start()
    {
        // Requires the parent object to carry a NotifyWindow. MyOnGUI dereferences it on every
        // call once this menu is active.
        notifyWindow = transform.parent.GetComponent<NotifyWindow>();
    }

    /// <summary>
    /// One-shot guards. levelBackPVELeido keeps OnLeftRoom and OnDisconnectedFromPhoton from
    /// loading the return scene twice. escenaLeidaPVEInsert keeps the dungeon scene from being
    /// requested again once MyOnGUI or LoadLevelTime has started loading it.
    /// </summary>
    bool levelBackPVELeido, escenaLeidaPVEInsert;

    /// <summary>
    /// Reopens the window when the player is queued in a dungeon room that has just filled while
    /// the window is closed. The start countdown in MyOnGUI runs only while activeMenu is set, so
    /// without this the client would never reach it.
    /// </summary>
    void Update()
    {
        if (esperandoPartida && PhotonNetwork.connectionStateDetailed == PeerState.Joined && PhotonNetwork.connected && PhotonNetwork.room.playerCount >=
        PhotonNetwork.room.maxPlayers  && !activeMenu )
        {
            // Other menus are closed first because ActiveMenu returns without opening while
            // ConfiguracionGeneral.interfazInGame is still set.
            GUIController.instance.CerrarTodosLosMenus();
            ActiveMenu();
        }
    }

    /// <summary>
    /// Page index shared by the dungeon picker, the player list and the room list. Tab clicks and
    /// SELECT reset it to 0. DrawPagination only steps it between 0 and the page count it is given.
    /// </summary>
    int pagination_actual;

    /// <summary>
    /// Must be called from an OnGUI pass. Unity runs it for every GUI event, so button clicks,
    /// Escape and the server-full countdown are all handled here. It draws nothing unless
    /// activeMenu is set and the notification window is closed.
    /// </summary>
    public void MyOnGUI()
    {

        //utilities
        if(servidorLlenoMaxCCU && Event.current.type == EventType.Repaint){
            // The wait counts down only while the server-full screen is in effect, once a frame.
            timeToConnectCCU -= 1.0f * Time.deltaTime;
        }

        if (activeMenu && !notifyWindow.activeMenu)
        {
            // Online players and beta offline users get the full window. Every other offline mode
            // falls through to the notice in the else branch.
            if( !ControlBD.instance.offlineMode || ControlBD.instance.betaOffline)
            {

                //FONDO Y DECORACION VENTANA
                GUI.DrawTexture(rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_background_0));
                GUI.DrawTexture(rectaEffectLine, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_effectLine));

                GUI.DrawTexture(rectaTitle, MainGUIAtlas.instance.GetTexture(title));
                if (!servidorLlenoMaxCCU)
                {
                    if (PlayerController.instance.GetPlayerLevel() >= minimumLevelToPlay)
                    {
                        // Tabs are drawn and clicked first, so a tab change takes effect on the
                        // content drawn in this same pass.
                        VentanaPestanias();

                        // Tab ids 0, 1 and 2 choose the dungeon catalogue, the online matchmaking
                        // view and the options. Any other id draws only the tab strip.
                        if (pestaniaSeleccionada == 0)
                        {
                            VentanaDungeons();
                        }

                        else if (pestaniaSeleccionada == 1)
                        {
                            VentanaOnline();
                        }

                        else if (pestaniaSeleccionada == 2)
                        {
                            VentanaOpciones();
                        }

                        // Start check runs under every tab once the client has joined a room, as
                        // long as the dungeon scene has not been requested yet.
                        if (PhotonNetwork.connectionStateDetailed == PeerState.Joined && PhotonNetwork.connected && !escenaLeidaPVEInsert)
                        {
                            // Wait before the master loads the scene. The dialog counts down five
                            // seconds less, so with 15 here it shows 10 and reaches zero before
                            // the load begins.
                            float timeToWaitPlayer = 15f;



                            // Inside a PVE scene the match is already running, so nothing here
                            // loads it again.
                            if (!Application.loadedLevelName.Contains("PVE"))
                            {
                                // LoadLevelTime appends "-PartidaIniciada" to the room name when
                                // the master starts the match. A client that sees it loads the
                                // dungeon scene itself.
                                if (PhotonNetwork.room.name.Contains("Iniciada"))
                                {
                                    escenaLeidaPVEInsert = true;
                                    // Uses dungeonseleccionada, so it must hold the index parsed
                                    // in OnJoinedRoom or the one chosen when the room was created.
                                    LoadingScreen.LoadLevel(dungeons[dungeonseleccionada].sceneName);
                                }
                                else if (PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers)
                                {
                                    // Only the master starts LoadLevelTime. Other clients show the
                                    // same countdown and then wait for the renamed room or a
                                    // synced scene load.
                                    if (PhotonNetwork.isMasterClient)
                                    {
                                        // partidaEmpezando keeps this from firing on every pass.
                                        // LoadLevelTime clears it when it finishes, and so does a
                                        // player leaving, so a room that refills starts a new
                                        // countdown.
                                        if (!partidaEmpezando)
                                        {
                                            partidaEmpezando = true;
                                            notifyWindow.SetCountDown(timeToWaitPlayer - 5.0f);
                                            // The first room name field, the creator's username,
                                            // is shown as the game name. The two method names
                                            // given here are this object's StartGameDone and
                                            // StartGameClose, for the dialog's two actions.
                                            notifyWindow.GenerarNotificacion("The game \"" +
                                                PhotonNetwork.room.name.Split(separadorDatosRoom)[0] + "\" will start in:\n</contador> seconds", gameObject, "StartGameDone", "StartGameClose", NotifyWindow.WindowType.confirmAlert);

                                            SoundManager.PlaySFX(SoundManager.Load("Start Battle"));
                                            // After the wait, the coroutine checks again that the
                                            // room is still full, so a player leaving during the
                                            // countdown stops the load.
                                            StartCoroutine(LoadLevelTime(timeToWaitPlayer));
                                        }
                                    }
                                    else
                                    {
                                        if (!partidaEmpezando)
                                        {
                                            notifyWindow.SetCountDown(timeToWaitPlayer - 5.0f);
                                            notifyWindow.GenerarNotificacion("The game \"" +
                                                PhotonNetwork.room.name.Split(separadorDatosRoom)[0] + "\" will start in:\n</contador> seconds", gameObject, "StartGameDone", "StartGameClose", NotifyWindow.WindowType.confirmAlert);
                                            SoundManager.PlaySFX(SoundManager.Load("Start Battle"));
                                            partidaEmpezando = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    else
                    {
                        // Shown instead of the tabs to players under minimumLevelToPlay; the
                        // required level in the text comes from that field.
                        GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
                   new Rect(0, 10, 0, 0)), "YOU ARE LOW LEVEL",
                   "onlineConectingTitle");

                        GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineDescriptionRect,
                            new Rect(0, -17, 0, 0)), "To enter the Dungeon game mode you need\na minimum level of " + minimumLevelToPlay,
                            "onlineConectingDescription");

                        GUI.Label(rectaDescOnline, "Need more experience to fight in the Dungeon of Fight Fantasy and against the best players in the world.", "descriptionOnlineMode");
                    }
                }

                else
                {
                    // While the server is full only the countdown screen shows. The tabs return
                    // once VentanaMaxCCU clears servidorLlenoMaxCCU.
                    VentanaMaxCCU();
                }

                // The close button and Escape are withheld while estadoOnline is empezandoPartida,
                // so the window stays open while players confirm the start.
                if (estadoOnline != EstadosOnline.empezandoPartida)
                {
                    // Invisible button over the close graphic at a fixed position; Escape closes
                    // the window the same way.
                    if (GUI.Button(new Rect(705, 100, 70, 70), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)
                        || Input.GetKeyDown(KeyCode.Escape))
                    {
                        // CloseMenu also disconnects from Photon when the player is in a menu
                        // scene and queued in neither window.
                        CloseMenu();
                    }
                }

            }
            else
            {
                //FONDO Y DECORACION VENTANA
                GUI.DrawTexture(rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_background_0));
                // Offline without beta access gets the same frame and close button with a notice;
                // no Photon call is made on this path.
                GUI.DrawTexture(rectaEffectLine, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_effectLine));

                if (ControlBD.instance.betaOffline)
                {
                    GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
                    new Rect(0, 10, 0, 0)), "YOU ARE OFFLINE MODE",
                    "onlineConectingTitle");

                    GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineDescriptionRect,
                            new Rect(0, -17, 0, 0)), "When you play offline mode your\ninformation is not stored on the server.",
                            "onlineConectingDescription");

                    GUI.Label(rectaDescOnline, "You are Beta User playing Offline Mode", "descriptionOnlineMode");
                }
                else
                {
                    GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
                    new Rect(0, 10, 0, 0)), "YOU ARE TOURNAMENT MODE",
                    "onlineConectingTitle");

                    GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineDescriptionRect,
                            new Rect(0, -17, 0, 0)), "When you play Tournament mode your\ninformation is not stored on the server.",
                            "onlineConectingDescription");

                    GUI.Label(rectaDescOnline, "To play Dungeon Mode you must play at single world to play with your account. Coming soom we will integrate Dungeons in tournament mode, but for now we are fine as this.", "descriptionOnlineMode");
                }

                // Same close handling as the online branch.
                if (estadoOnline != EstadosOnline.empezandoPartida)
                {
                    if (GUI.Button(new Rect(705, 100, 70, 70), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)
                    || Input.GetKeyDown(KeyCode.Escape))
                    {
                        CloseMenu();
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Catalogue view for tab 0, one dungeon per page chosen by pagination_actual. DrawPagination
    /// gets dungeons.Length with one item a page, so 4 dungeons give pages 1/4 to 4/4.
    /// </summary>
    void VentanaDungeons()
    {
        // Here pagination_actual is an index into dungeons, so it must stay below dungeons.Length.
        GUI.DrawTexture(rectaShowDungeons, ArenaImagesAtlas.instance.GetTexture(dungeons[pagination_actual].image ));
        GUI.Label(HerramientasSistema.SumarRectas(rectaShowDungeons, rectaTitleDungeons), dungeons[pagination_actual].title, "ArenaName");
        GUI.Label(HerramientasSistema.SumarRectas(rectaShowDungeons, rectaMiniDescriptionDungeons), dungeons[pagination_actual].shortDescription, "ArenaMiniDescription");
        
        GUI.Box(HerramientasSistema.SumarRectas(rectaShowDungeons, rectaDescriptionDungeons), dungeons[pagination_actual].description);
        

        DrawPagination(dungeons.Length, 1);
    }

    /// <summary>
    /// Countdown screen shown while the server is full. It clears servidorLlenoMaxCCU itself once
    /// the time runs out, so the tabs come back on the next pass.
    /// </summary>
    void VentanaMaxCCU()
    {
        GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
           new Rect(0, 10, 0, 0)), "SERVER IS FULL",
           "onlineConectingTitle");

        // The int cast applies to timeToConnectCCU before the division, giving whole minutes and
        // seconds; 75.4 seconds shows as 01:15.
        GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineDescriptionRect,
            new Rect(0, -17, 0, 0)), "To enter the Arena game mode you need\nto wait ulti server is empty. Next attempt to connect: " + ((int)timeToConnectCCU / 60).ToString("00")
            + ":" + ((int)timeToConnectCCU % 60).ToString("00"),
            "onlineConectingDescription");

        GUI.Label(rectaDescOnline, "We currently have a medium servers size to connect all games (Dungeons & Arenas), in the future we hope to improve the facilities with bigger servers, we feel discomfort.", "descriptionOnlineMode");

        // This check is the only place that ends the server-full screen.
        if (timeToConnectCCU <= 0)
        {
            servidorLlenoMaxCCU = false;
        }
    }

    /// <summary>
    /// Player cap set on the options tab, 2 by default. The master writes it into room.maxPlayers
    /// on every pass. OnJoinedRoom overwrites it from the room name, and random room creation
    /// overwrites it from the dungeon entry.
    /// </summary>
    int maxJugadores = 2;

    /// <summary>
    /// Options tab. It is read-only while the player is queued in a room and shows an editable
    /// slider otherwise.
    /// </summary>
    void VentanaOpciones()
    {
        if (esperandoPartida)
        {
            GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
           new Rect(0, -15, 0, 0)), "Dungeon Options",
           "onlineConectingTitle");

            // Shows the value parsed from the room name in OnJoinedRoom, or the one set before the
            // room was created.
            GUI.Label(new Rect(rectaWindow.x + 65, rectaWindow.y + 61, 170, 50), "Max Players: " + maxJugadores, "tituloOpcion");

            GUI.Label(rectaDescOnline, "Here you can see the options that your leader configured to play in Dungeon game. If your want to change the options you and your friends should reestart the Dungeon match.", "descriptionOnlineMode");
        }
        else
        {
            GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
           new Rect(0, -15, 0, 0)), "Dungeon Options",
           "onlineConectingTitle");

            GUI.Label(rectaDescOnline, "Here you can configure the Dungeon options, you can set the maximum players to play with all your friends and you can select your favourite game mode to destroy your enemies.", "descriptionOnlineMode");
            GUI.Label(new Rect(rectaWindow.x + 30, rectaWindow.y + 61, 170, 50), "Max Players", "tituloOpcion");
            // The slider returns a float from 1 to 12 and the cast truncates it, so 5.9 becomes 5
            // and 12 needs the thumb at the far end.
            maxJugadores = (int)GUI.HorizontalSlider(new Rect(rectaWindow.x + 175, rectaWindow.y + 63, 175, 49), maxJugadores, 1, 12);
            GUI.Label(new Rect(rectaWindow.x + 370, rectaWindow.y + 61, 150, 50), maxJugadores + " players", "tituloOpcion");
        }
    }

    /// <summary>
    /// Gate for all drawing here and for most Photon callbacks; ActiveMenu sets it and CloseMenu
    /// clears it.
    /// </summary>
    bool activeMenu;
    /// <summary>
    /// True while the create-room picker is on screen. VentanaPestanias then hides tab 0 and shows
    /// the options tab. SELECT or any reset clears it.
    /// </summary>
    bool opcionesDungeon;
    /// <summary>
    /// True once the player sits in a dungeon room waiting for it to fill. It locks the options,
    /// changes the visible tabs and makes Update reopen the window when the room fills. It also
    /// stops CloseMenu from disconnecting.
    /// </summary>
    public bool esperandoPartida;

    [HideInInspector]
    public Rect itemBackgroundRectSpecial, iconRectSpecial, buttonRectSpecial, textRectSpecial;

    /// <summary>
    /// Game type written as the fifth room name field and parsed back in OnJoinedRoom.
    /// </summary>
    TiposDungeonJuegos tipoDungeonJuego;

    //ONLINE
    void VentanaOnline()
    {
        // Online tab, with branches checked in order. An arena queue blocks dungeons,
        // procesandoNetwork shows connection progress, and an idle client gets the three mode
        // buttons. A connected client in a room, or heading for one, gets the view for its
        // estadoOnline and button. While the arena window's queue is active, this tab offers no
        // dungeon actions.
        if (GUIController.arenaWindow.esperandoPartida)
        {
            conectingTitle = "YOU ARE IN A QUEUE";
            conectingDescription = "You are still in a queue of Arenas,\nif you want to play Dungeons please stop arena queue";

            GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
            new Rect(0, 10, 0, 0)), conectingTitle,
            "onlineConectingTitle");

            GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineDescriptionRect,
                new Rect(0, -17, 0, 0)), conectingDescription,
                "onlineConectingDescription");

            GUI.Label(rectaDescOnline, "For now, to avoid excessive users looking games at once (we have only one server), users will be able to queue only one way of online gaming dungeons or dungeons.", "descriptionOnlineMode");
        }
        else if (procesandoNetwork)
        {
            // Joined a room but still marked as processing; only the player count and whether the
            // room is full are shown.
            if (PhotonNetwork.connectionStateDetailed == PeerState.Joined)
            {

                if (PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers)
                {
                    conectingTitle = "All Done";
                    conectingDescription = "Staring Game...";
                }
                else
                {
                    conectingTitle = "Waiting Players";
                    conectingDescription = "Players: " + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers;
                }
            }
            else
            {
                conectingTitle = "Connecting";
                conectingDescription = "Status: " + PhotonNetwork.connectionStateDetailed;

                //Random Connect Again
                if (PhotonNetwork.connected && PhotonNetwork.insideLobby && estadoOnline == EstadosOnline.nulo)
                {
                    // This block runs once, when the fresh connection reaches the lobby:
                    // estadoOnline moves from nulo to conectando at its end, so later passes skip
                    // it. Random starts matching at once. Create and find clear procesandoNetwork,
                    // so the next pass falls into the connected branch and shows the picker or the
                    // room list.
                    if (buttonTypePressed == ButtonTypeOnline.random)
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));

                        RandomRoomConnect();
                    }
                    else if (buttonTypePressed == ButtonTypeOnline.create)
                    {

                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));
                        procesandoNetwork = false;
                    }

                    else if (buttonTypePressed == ButtonTypeOnline.find)
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));

                        procesandoNetwork = false;
                    }

                    estadoOnline = EstadosOnline.conectando;
                }

            }

            // Title and description were chosen above for whichever case applied.
            GUI.Label(estadoOnlineTitleRect, conectingTitle, "onlineConectingTitle");

            GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
                new Rect(0, 35, 0, 0)), GetConnectingDots(), "onlineConectingTitle");

            GUI.Label(estadoOnlineDescriptionRect, conectingDescription, "onlineConectingDescription");

            GUI.Label(rectaDescOnline, "If you experience connection problems try to reopen the menu, check your internet connection and check that the server is not full. If the problem persists please contact our technical service.", "descriptionOnlineMode");
        }
        else if (!PhotonNetwork.connected ||
            (!PhotonNetwork.inRoom && estadoOnline == EstadosOnline.nulo))
        {
            // Idle view, shown when the client is not connected, or is connected outside a room
            // with estadoOnline back at nulo, as after a failed join.
            GUI.Label(rectaTitleOnline, "Dungeon Online", "onlineConectingTitle");

            GUI.Label(rectaBitDescriptionOnline, "Find worthy opponents to fight for glory and power in Fantasy Fight Dungeon.", "onlineConectingDescription");

            // The three buttons sit side by side, each offset by its width plus 50 from
            // rectaBAOnline: random on the left, create in the middle and find on the right.
            GUI.DrawTexture(HerramientasSistema.SumarRectas(rectaBAOnline,
                new Rect(-(rectaBAOnline.width + 50), 0, 0, 0)),
                MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
            if (GUI.Button(HerramientasSistema.SumarRectas(rectaBAOnline,
                new Rect(-(rectaBAOnline.width + 50), 0, 0, 0)),
                string.Empty,ConfiguracionGeneral.instance.estiloEnBlanco))
            {
                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));
                // ConnectServer only records the mode and starts connecting. The lobby block above
                // acts on the mode once the connection is ready.
                ConnectServer(ButtonTypeOnline.random);
            }
            GUI.Label(HerramientasSistema.SumarRectas(rectaBAOnline,
                new Rect(-(rectaBAOnline.width + 50), 0, 0, 0)), "RANDOM", "OnlineBAText");

            GUI.DrawTexture(rectaBAOnline,
                MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_1));
            if (GUI.Button(rectaBAOnline , string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
            {
                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));
                ConnectServer(ButtonTypeOnline.create);
            }
            GUI.Label(rectaBAOnline, "CREATE", "OnlineBAText");

            GUI.DrawTexture(HerramientasSistema.SumarRectas(rectaBAOnline,
                new Rect(rectaBAOnline.width + 50, 0, 0, 0)),
                MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_2));
            if (GUI.Button(HerramientasSistema.SumarRectas(rectaBAOnline,
                new Rect(rectaBAOnline.width + 50, 0, 0, 0)),
                string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
            {
                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));
                ConnectServer(ButtonTypeOnline.find);
            }
            GUI.Label(HerramientasSistema.SumarRectas(rectaBAOnline,
                new Rect(rectaBAOnline.width + 50, 0, 0, 0)), "FIND", "OnlineBAText");

            GUI.Label(rectaDescOnline, "To start searching opponents can enter the Random mode, this mode aside, will score for global classification. You can also create your own game to play with friends or join an established heading.", "descriptionOnlineMode");
        }
        //conectado Server
        else
        {
            // The master pushes the options value to the room on every pass. After creation, the
            // room capacity therefore follows maxJugadores rather than the dungeon's maxJugadores
            // passed to CreateRoom.
            if (PhotonNetwork.isMasterClient)
            {

                PhotonNetwork.room.maxPlayers = maxJugadores;
            }

            // Set by StartGameDone after the player confirms the countdown.
            if (estadoOnline == EstadosOnline.empezandoPartida)
            {
                GUI.Label(estadoOnlineTitleRect, "Starting Dungeon", "onlineConectingTitle");

                GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
                    new Rect(0, 35, 0, 0)), GetConnectingDots(), "onlineConectingTitle");

                GUI.Label(estadoOnlineDescriptionRect,
                    "Awaiting confirmation from all players", "onlineConectingDescription");

                GUI.Label(rectaDescOnline, "In 10 seconds all players who were in the room automatically entered in the game, unless one of them cancel your access to the game, you will be redirected to the queue again.", "descriptionOnlineMode");

                //Para que las demas RPC no funcionen
                if (PhotonNetwork.room.playerCount < PhotonNetwork.room.maxPlayers)
                {
                    // A player leaving during confirmation returns the room to the waiting state,
                    // so the countdown can run again when it refills.
                    estadoOnline = EstadosOnline.conectado;
                }

            }
            else
            {
                //Create Room
                if (estadoOnline == EstadosOnline.conectando &&
                    buttonTypePressed != ButtonTypeOnline.find
                    && dungeonseleccionada >= 0)
                {
                    // Shown while a random or create request is still in flight after a dungeon
                    // was chosen. OnCreatedRoom or OnJoinedRoom then moves estadoOnline to
                    // conectado.
                    GUI.Label(estadoOnlineTitleRect, "Creating Room", "onlineConectingTitle");

                    GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
                        new Rect(0, 35, 0, 0)), GetConnectingDots(), "onlineConectingTitle");

                    // Photon's detailed connection state serves as the progress text.
                    GUI.Label(estadoOnlineDescriptionRect, string.Empty + PhotonNetwork.connectionStateDetailed, "onlineConectingDescription");

                    GUI.DrawTexture(buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                    GUI.Label(buttonRectDisconnect, "DISCONNECT", "ButtonShop");

                    if (GUI.Button(buttonRectDisconnect,
                            string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"));
                        PhotonNetwork.Disconnect();
                    }
                }

                //Connect Random Mode
                else if (estadoOnline == EstadosOnline.conectado && buttonTypePressed == ButtonTypeOnline.random)
                {
                    // Random mode marks the player as queued on the first pass this view draws.
                    // That locks the options and lets Update reopen the window when the room
                    // fills.
                    esperandoPartida = true;

                    conectingTitle = "Random Mode: Waiting Players";
                    conectingDescription = "Players: " + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers;

                    GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
                        new Rect(0, -17, 0, 0)), conectingTitle, "onlineConectingTitle");

                    GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
                        new Rect(0, 17, 0, 0)), GetConnectingDots(), "onlineConectingTitle");

                    GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineDescriptionRect,
                        new Rect(0, -17, 0, 0)), conectingDescription, "onlineConectingDescription");

                    GUI.Label(HerramientasSistema.SumarRectas(rectaDescOnline,
                        new Rect(0, -42, 0, 0)),
                        "In Random mode users will not be able to see that battle is going to play until all players have joined the game. Once all players are the game will begin automatically. You can close this window and follow the progress under the mini map.", "descriptionOnlineMode");

                    if (buttonTypePressed == ButtonTypeOnline.random)
                    {
                        GUI.DrawTexture(buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                        GUI.Label(buttonRectDisconnect, "DISCONNECT", "ButtonShop");

                        if (GUI.Button(buttonRectDisconnect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                        {
                            SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"));
                            PhotonNetwork.Disconnect();
                        }
                    }

                    
                }

                //Create Room
                else if (estadoOnline == EstadosOnline.conectado && dungeonseleccionada >= 0 || Application.loadedLevelName.Contains("PVE"))
                {
                    // The branch above is entered when estadoOnline is conectado with a dungeon
                    // chosen, or in any state inside a PVE scene, because && binds tighter than
                    // ||. Inside a PVE scene the dungeon index is read back from PlayerPrefs;
                    // elsewhere it is saved there, so the match scene can show the same room view.
                    if (Application.loadedLevelName.Contains("PVE"))
                    {
                        dungeonseleccionada = PlayerPrefs.GetInt("DungeonSeleccionada");
                    }
                    else
                    {
                        PlayerPrefs.SetInt("DungeonSeleccionada", dungeonseleccionada);
                    }

                    // Page 0 shows the chosen dungeon, and later pages list the room's players six
                    // per page. The page count passed below is 2 plus players / 6 at one item a
                    // page, so 4 players give pages 1/2 and 2/2.
                    if (pagination_actual == 0)
                    {
                        if (!Application.loadedLevelName.Contains("PVE"))
                        {
                            // Outside a PVE scene, reaching this view marks the player as queued.
                            esperandoPartida = true;
                        }

                        // Indexes dungeons with dungeonseleccionada, which must be valid here.
                        // PlayerPrefs.GetInt returns 0 when the key was never saved.
                        GUI.DrawTexture(rectaShowDungeons,
                        ArenaImagesAtlas.instance.GetTexture( dungeons[dungeonseleccionada].image ));

                        GUI.Label(HerramientasSistema.SumarRectas(rectaShowDungeons,
                            rectaTitleDungeons),
                            dungeons[dungeonseleccionada].title, "ArenaName");

                        GUI.Label(HerramientasSistema.SumarRectas(rectaShowDungeons, rectaMiniDescriptionDungeons), "Waiting Players" + GetConnectingDots(), "ArenaMiniDescription");

                        GUI.Box(HerramientasSistema.SumarRectas(rectaShowDungeons,
                            rectaDescriptionDungeons),
                            string.Empty + PhotonNetwork.connectionStateDetailed);

                        if (!Application.loadedLevelName.Contains("PVE"))
                        {
                            GUI.DrawTexture(buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                            GUI.Label(buttonRectDisconnect, "DISCONNECT", "ButtonShop");

                            if (GUI.Button(buttonRectDisconnect,
                            string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                            {
                                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"));
                                PhotonNetwork.Disconnect();
                            }
                        }
                    }
                    //lista usuarios
                    else if (pagination_actual >= 1)
                    {
                        GUI.Label(rectaShowDungeons,
                            "Connected Players " + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers,
                            "ArenaName");

                        // Page 1 starts at player 0, page 2 at player 6, and so on.
                        int iteracionListUsers = (pagination_actual - 1) * 6;
                        int contadorIcon = 0;

                        //ListaPlayers
                        while (iteracionListUsers < PhotonNetwork.playerList.Length && contadorIcon < 6)
                        {
                            // Slots fill columns of two: contadorIcon / 2 picks the column and % 2
                            // picks the row, each step adding the item size plus 30. Slot 3 lands
                            // in column 1, row 1, at x + width + 30 and y + height + 30.
                            Rect itemRect = new Rect(playersBackgroundRect.x + (playersBackgroundRect.width *
                                (contadorIcon / 2) + 30 * (contadorIcon / 2)),
                                       playersBackgroundRect.y + (playersBackgroundRect.height * (contadorIcon % 2)
                                       + 30 * (contadorIcon % 2))
                                       , playersBackgroundRect.width, playersBackgroundRect.height);

                            GUI.DrawTexture(itemRect,
                                MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.backgroundUser));

                            // The star marks whichever player is the room's master client.
                            if (PhotonNetwork.playerList[iteracionListUsers].isMasterClient)
                            {
                                GUI.DrawTexture(HerramientasSistema.SumarRectas(itemRect, rectaStarPlayerList),
                                    MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.starTick));
                            }

                            // Only the master sees the cross. Pressing it asks Photon to close
                            // that player's connection to the room.
                            if (PhotonNetwork.isMasterClient)
                            {
                                GUI.DrawTexture(HerramientasSistema.SumarRectas(itemRect, rectaXPlayesList),
                                 MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.errorTick));

                                if (GUI.Button(HerramientasSistema.SumarRectas(itemRect,
                                  rectaXPlayesList), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                                {
                                    PhotonNetwork.CloseConnection(PhotonNetwork.playerList[iteracionListUsers]);
                                }
                            }

                            GUI.Label(HerramientasSistema.SumarRectas(itemRect, new Rect(-45.1f, -5.6f, -39.8f, 3)), PhotonNetwork.playerList[iteracionListUsers].name, "NameShop");

                            // Inside a PVE scene the disconnect rect becomes a toggle for whether
                            // the room is listed and joinable. CLOSE hides and locks the room, and
                            // OPEN reverses both.
                            if (Application.loadedLevelName.Contains("PVE"))
                            {
                                if (PhotonNetwork.room.visible)
                                {
                                    //desactivar Visualizacion
                                    GUI.DrawTexture(buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                                    GUI.Label(buttonRectDisconnect, "CLOSE", "ButtonShop");

                                    if (GUI.Button(buttonRectDisconnect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                                    {
                                        PhotonNetwork.room.visible = false;
                                        PhotonNetwork.room.open = false;
                                    }
                                }
                                else
                                {
                                    //activar Visualizacion
                                    GUI.DrawTexture(buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_1));
                                    GUI.Label(buttonRectDisconnect, "OPEN", "ButtonShop");

                                    if (GUI.Button(buttonRectDisconnect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                                    {
                                        PhotonNetwork.room.visible = true;
                                        PhotonNetwork.room.open = true;
                                    }
                                }
                            }

                            contadorIcon++;
                            iteracionListUsers++;
                        }

                        if (!Application.loadedLevelName.Contains("PVE"))
                        {
                            GUI.DrawTexture(buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                            GUI.Label(buttonRectDisconnect, "DISCONNECT", "ButtonShop");

                            if (GUI.Button(buttonRectDisconnect,
                            string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                            {
                                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"));
                                PhotonNetwork.Disconnect();
                            }
                        }
                    }
                    //paginacion
                    DrawPagination(2 + PhotonNetwork.playerList.Length / 6, 1);
                }

                else if (estadoOnline == EstadosOnline.conectando && buttonTypePressed == ButtonTypeOnline.create)
                {
                    // Marks the picker as open, so the tab strip offers the options tab where
                    // maxJugadores is set before SELECT.
                    opcionesDungeon = true;
                    //Create Room
                    GUI.DrawTexture(rectaShowDungeons, 
                        ArenaImagesAtlas.instance.GetTexture( dungeons[pagination_actual].image ));
                    
                    GUI.Label(HerramientasSistema.SumarRectas(
                        rectaShowDungeons, rectaTitleDungeons), dungeons[pagination_actual].title, "ArenaName");

                    GUI.Label(HerramientasSistema.SumarRectas(rectaShowDungeons,
                        rectaMiniDescriptionDungeons), maxJugadores + " Max Players - " + tipoDungeonJuego + "\nModify at options tab.", "ArenaMiniDescription");

                    // Same one-dungeon-per-page paging as the catalogue tab; the page on screen is
                    // the dungeon SELECT will use.
                    DrawPagination(dungeons.Length, 1);

                    GUI.DrawTexture(rectaButtonSelec, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_1));
                    GUI.Label(rectaButtonSelec, "SELECT", "OnlineBAText");
                    if (GUI.Button(rectaButtonSelec, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                    {
                        opcionesDungeon = false;
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));
                        // The chosen page becomes the room's dungeon, and the page resets so the
                        // room view opens on its dungeon page.
                        dungeonseleccionada = pagination_actual;
                        pagination_actual = 0;

                        // Room name fields in order are username, dungeon index, "pve",
                        // maxJugadores and game type; for example "host-2-pve-4-DeathBattle". The
                        // capacity given here is the dungeon's maxJugadores cast to byte. Once the
                        // room exists, the master overwrites it with maxJugadores on every pass.
                        PhotonNetwork.CreateRoom(
                           ObscuredPrefs.GetString("username") + separadorDatosRoom +
                           dungeonseleccionada + separadorDatosRoom + identificadorOnline +
                           separadorDatosRoom + maxJugadores + separadorDatosRoom + tipoDungeonJuego
                           , new RoomOptions { maxPlayers = (byte)dungeons[dungeonseleccionada].maxJugadores }, null);
                    }

                    GUI.DrawTexture(buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                    GUI.Label(buttonRectDisconnect, "DISCONNECT", "ButtonShop");

                    if (GUI.Button(buttonRectDisconnect,
                        string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"));
                        PhotonNetwork.Disconnect();
                    }

                }

                //Find Room
                else if (estadoOnline == EstadosOnline.conectando && buttonTypePressed == ButtonTypeOnline.find)
                {
                    // This first pass only decides whether any listed room carries the "pve"
                    // field, which chooses between the room list and the no-rooms screen.
                    bool isRooms = false;

                    for (int i = 0; i < PhotonNetwork.GetRoomList().Length; i++)
                    {
                        if (PhotonNetwork.GetRoomList()[i].name.Split(separadorDatosRoom)[2] == identificadorOnline)
                        {
                            isRooms = true;
                            break;
                        }
                    }

                    if (isRooms)
                    {

                        GUI.Label(rectaShowArenasEspecial,
                        "List of Rooms",
                            "ArenaName");

                        // Two list positions per page, counted over the whole lobby list. A
                        // non-dungeon room uses up a position but draws nothing, so a page can
                        // show fewer than two rooms.
                        int iteracionListRooms = pagination_actual * 2;
                        int contadorIconRoom = 0;

                        //ListaRooms
                        while (iteracionListRooms < PhotonNetwork.GetRoomList().Length && contadorIconRoom < 2)
                        {
                            if (PhotonNetwork.GetRoomList()[iteracionListRooms].name.Split(separadorDatosRoom)[2] == identificadorOnline)
                            {
                                // Slot 0 sits at itemBackgroundRectSpecial and slot 1 beside it at
                                // width + 5. The row term stays 0 because at most two slots are
                                // drawn.
                                Rect itemRect = new Rect(itemBackgroundRectSpecial.x + (itemBackgroundRectSpecial.width *
                                     (contadorIconRoom % 2) + (5) * (contadorIconRoom % 2)),
                                               itemBackgroundRectSpecial.y + (itemBackgroundRectSpecial.height * (contadorIconRoom / 2)
                                               + (10) * (contadorIconRoom / 2))
                                               , itemBackgroundRectSpecial.width, itemBackgroundRectSpecial.height);

                                GUI.DrawTexture(itemRect,
                                    MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.backgroundItem));

                                // The icon comes from the dungeon index in field 1. If the field
                                // does not parse or the index is out of range, the exception lands
                                // in the catch, which draws a placeholder label instead.
                                try
                                {
                                    //icon
                                    GUI.DrawTexture(HerramientasSistema.SumarRectas(itemRect, iconRectSpecial),
                                        ArenaImagesAtlas.instance.GetTexture( dungeons[int.Parse(PhotonNetwork.GetRoomList()[iteracionListRooms].name.Split(separadorDatosRoom)[1])].image ));
                                }
                                catch
                                {
                                    GUI.Label(HerramientasSistema.SumarRectas(itemRect, iconRectSpecial),
                                        "LoadingImage", "LoadingImageSpecial");
                                }

                                //button
                                GUI.DrawTexture(HerramientasSistema.SumarRectas(itemRect, buttonRectSpecial),
                                    MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                                GUI.Label(HerramientasSistema.SumarRectas(itemRect, buttonRectSpecial), "PLAY", "ButtonShopSpecial");

                                if (GUI.Button(HerramientasSistema.SumarRectas(itemRect,
                                    buttonRectSpecial), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                                {
                                    SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));
                                    // Joining re-enters the processing view until OnJoinedRoom or
                                    // OnPhotonJoinRoomFailed clears procesandoNetwork.
                                    procesandoNetwork = true;
                                    PhotonNetwork.JoinRoom(PhotonNetwork.GetRoomList()[iteracionListRooms].name);
                                }

                                // Rooms that have already started carry "Iniciada" in their name
                                // from LoadLevelTime, and they get the started badge.
                                if (PhotonNetwork.GetRoomList()[iteracionListRooms].name.Contains("Iniciada"))
                                {
                                    GUI.DrawTexture(HerramientasSistema.SumarRectas(itemRect, rectDungeonStarted),
                                    MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.dungeonStarted));
                                }
                                    //text
                                    try
                                {
                                    // Both labels share textRectSpecial and differ only by style.
                                    // A bad dungeon field lands in the catch, which replaces them
                                    // with a placeholder.
                                    GUI.Label(HerramientasSistema.SumarRectas(itemRect, textRectSpecial),
                                        PhotonNetwork.GetRoomList()[iteracionListRooms].name.Split(separadorDatosRoom)[0]
                                        , "NameShopSpecial");

                                    GUI.Label(HerramientasSistema.SumarRectas(itemRect, textRectSpecial),
                                        dungeons[int.Parse(PhotonNetwork.GetRoomList()[iteracionListRooms].name.Split(separadorDatosRoom)[1])].name
                                        + " " + PhotonNetwork.GetRoomList()[iteracionListRooms].playerCount + "/" + PhotonNetwork.GetRoomList()[iteracionListRooms].maxPlayers
                                        , "NameShopSpecialMini");
                                }
                                catch
                                {
                                    GUI.Label(HerramientasSistema.SumarRectas(itemRect, textRectSpecial),
                                        "Loading Offer...", "NameShopSpecial");
                                }
                               
                            }

                            contadorIconRoom++;
                            iteracionListRooms++;
                        }


                        // numeroRooms is one past the position of the last dungeon room in the
                        // lobby list, not a count of dungeon rooms. With dungeon rooms at
                        // positions 0 and 3 it is 4, which gives 2 pages.
                        int numeroRooms = 0;
                        for (int i = 0; i < PhotonNetwork.GetRoomList().Length; i++)
                        {
                            if (PhotonNetwork.GetRoomList()[i].name.Split(separadorDatosRoom)[2] == identificadorOnline)
                            {
                                numeroRooms = i + 1;
                            }
                        }

                        // The pages run to the last room with the "pve" identifier, two list slots
                        // a page, as the list above walks them.
                        DrawPagination(numeroRooms, 2);

                        GUI.DrawTexture(buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                        GUI.Label(buttonRectDisconnect, "DISCONNECT", "ButtonShop");

                        if (GUI.Button(buttonRectDisconnect,
                            string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                        {
                            SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"));
                            PhotonNetwork.Disconnect();
                        }


                       
                    }

                    else
                    {
                        // Shown when the lobby list holds no dungeon room. GetRoomList is read
                        // again on every pass, so the view switches as soon as one appears.
                        GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
                            new Rect(0, -17, 0, 0)), "No matchs found", "onlineConectingTitle");

                        GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineTitleRect,
                            new Rect(0, 17, 0, 0)), GetConnectingDots(),
                            "onlineConectingTitle");

                        GUI.Label(HerramientasSistema.SumarRectas(estadoOnlineDescriptionRect,
                            new Rect(0, -17, 0, 0)), "Currently there is no room created\nwhen a panel shall list is automatically updated.", "onlineConectingDescription");

                        GUI.Label(HerramientasSistema.SumarRectas(rectaDescOnline,
                            new Rect(0, -22, 0, 0)), "The rooms created by users will be displayed in list form, may select one and enter the departure of another user. If take long to show results is that no other user is playing now.", "descriptionOnlineMode");

                        GUI.DrawTexture(buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                        GUI.Label(buttonRectDisconnect, "DISCONNECT", "ButtonShop");

                        if (GUI.Button(buttonRectDisconnect,
                            string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                        {
                            SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"));
                            PhotonNetwork.Disconnect();
                        }
                    }

                }
            }
        }
    }


    /// <summary>
    /// Joins the first lobby room whose third field is "pve". If none is found it falls back to
    /// OnPhotonRandomJoinFailed, which creates a new room. Returns true only when a join was
    /// requested.
    /// </summary>
    bool RandomRoomConnect()
    {
        // An empty list and a list without any dungeon room both end in the same fallback below.
        if (PhotonNetwork.GetRoomList().Length > 0)
        {
            for (int i = 0; i < PhotonNetwork.GetRoomList().Length; i++)
            {
                if (PhotonNetwork.GetRoomList()[i].name.Split(separadorDatosRoom)[2] == identificadorOnline)
                {
                    PhotonNetwork.JoinRoom(PhotonNetwork.GetRoomList()[i].name);
                    return true;
                }
            }
        }
        else
        {
            OnPhotonRandomJoinFailed();
            return false;
        }

        OnPhotonRandomJoinFailed();
        return false;
    }

    /// <summary>
    /// Counts LoadLevelTime runs. Each run keeps its own number and acts only if no newer run has
    /// started, so an older countdown cannot load the scene or clear partidaEmpezando after a
    /// restart.
    /// </summary>
    int rutinaEmpezarPartida;

    /// <summary>
    /// Started only by the master, from MyOnGUI.
    /// </summary>
    IEnumerator LoadLevelTime(float time)
    {
        rutinaEmpezarPartida += 1;

        int rutinaNumber = rutinaEmpezarPartida;

        if (maxJugadores > 1)
        {
            yield return StartCoroutine(HerramientasSistema.instance.WaitForRealSeconds(time));
        }

        //Con un solo jugador no se espera
        if (PhotonNetwork.inRoom && PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers && rutinaNumber == rutinaEmpezarPartida
            && !escenaLeidaPVEInsert)
        {
            // Marks the scene as requested, then hides and closes the room so no one else joins.
            // It also appends "-PartidaIniciada" so that clients in MyOnGUI load the scene too.
            escenaLeidaPVEInsert = true;
            PhotonNetwork.room.visible = false;
            PhotonNetwork.room.open = false;

            PhotonNetwork.room.name +=  separadorDatosRoom + "PartidaIniciada";

            // ConnectServer set automaticallySyncScene, so a PhotonNetwork.LoadLevel call from the
            // master takes the clients in the room to the same scene.
            PhotonNetwork.LoadLevel(dungeons[dungeonseleccionada].sceneName);
        }

        // Only the newest run clears the flag.
        if (rutinaNumber == rutinaEmpezarPartida) partidaEmpezando = false;
    }

    /// <summary>
    /// Set when the start countdown is shown, and it blocks a second countdown. LoadLevelTime, a
    /// player leaving and the reset paths clear it.
    /// </summary>
    bool partidaEmpezando;


    /// <summary>
    /// Confirm action of the start countdown. It acts only while a countdown is running, switching
    /// to the confirming view and reopening the window. ActiveMenu has no effect if interfazInGame
    /// is already set.
    /// </summary>
    public void StartGameDone()
    {
        if (partidaEmpezando)
        {
            estadoOnline = EstadosOnline.empezandoPartida;
            ActiveMenu();
        }
    }

    /// <summary>
    /// Close action of the countdown. Leaving means disconnecting, and Photon then calls
    /// OnDisconnectedFromPhoton, which resets the matchmaking state.
    /// </summary>
    public void StartGameClose()
    {
        PhotonNetwork.Disconnect();
    }

    [HideInInspector]
    public Rect estadoOnlineTitleRect, estadoOnlineDescriptionRect;

    /// <summary>
    /// True from a mode button or PLAY press until Photon reports a room or a failure. While it is
    /// set, VentanaOnline shows progress instead of the mode buttons.
    /// </summary>
    bool procesandoNetwork;

    /// <summary>
    /// Matchmaking steps as VentanaOnline reads them: nulo is idle, conectando is in the lobby with
    /// a mode chosen, conectado is inside a room, and empezandoPartida follows confirming the
    /// start.
    /// </summary>
    public enum EstadosOnline
    {
        nulo = 0,
        conectando = 1,
        conectado = 2,
        servidorLleno = 3,
        errorConexion = 4,
        empezandoPartida = 5
    }

    /// <summary>
    /// Mode chosen by the last online button. It is kept after connecting so the lobby block and
    /// the connected branches know which view to show.
    /// </summary>
    ButtonTypeOnline buttonTypePressed;

    public enum ButtonTypeOnline
    {
        random = 0,
        create = 1,
        find = 2
    }

    /// <summary>
    /// Members go into the room name by their text and come back through Enum.Parse, so the name
    /// field holds the member's name rather than its number.
    /// </summary>
    public enum TiposDungeonJuegos{
        DeathBattle 
    }

    /// <summary>
    /// Starts a connection for the given mode; the lobby block in VentanaOnline carries the mode on
    /// from there.
    /// </summary>
    void ConnectServer(ButtonTypeOnline buttonType)
    {
        buttonTypePressed = buttonType;
        procesandoNetwork = true;

        // Scene sync lets the master's PhotonNetwork.LoadLevel in LoadLevelTime move the whole
        // room.
        PhotonNetwork.automaticallySyncScene = true;

        // Connects only when the peer is in its PeerCreated state. The string is Photon's game
        // version, and clients with different versions are kept apart.
        if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
        {
            PhotonNetwork.ConnectUsingSettings("0.9");
        }

        // The Photon player name, shown in the room's player list, defaults to the saved username.
        if (string.IsNullOrEmpty(PhotonNetwork.playerName))
        {
            PhotonNetwork.playerName = ObscuredPrefs.GetString("username");
        }
    }

    /// <summary>
    /// Draws the pager and moves pagination_actual. The page count is (longitud - 1) /
    /// itemsPorPagination + 1. Five items at two per page give 4 / 2 + 1 = 3 pages. Zero items at
    /// one per page give -1 + 1 = 0.
    /// </summary>
    void DrawPagination(int longitud, int itemsPorPagination)
    {
        GUI.DrawTexture(rectaPagination,
            MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pagination));

        GUI.Label(rectaPagination, (pagination_actual + 1) + "/" + ((longitud - 1) / itemsPorPagination + 1),
            "PaginationText");

        // The left quarter of the pager steps back, never below page 0.
        if (GUI.Button(new Rect(rectaPagination.x, rectaPagination.y,
           rectaPagination.width / 4, rectaPagination.height), string.Empty,
           ConfiguracionGeneral.instance.estiloEnBlanco))
        {
            if (pagination_actual > 0)
            {
                SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"));
                pagination_actual--;
            }
        }

        // The right quarter steps forward only while a later page exists.
        if (GUI.Button(new Rect(rectaPagination.x + (rectaPagination.width / 4) * 3, rectaPagination.y,
           rectaPagination.width / 4, rectaPagination.height), string.Empty,
           ConfiguracionGeneral.instance.estiloEnBlanco))
        {
            if (pagination_actual + 1 < (((longitud - 1) / itemsPorPagination + 1)))
            {
                SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"));
                pagination_actual++;
            }
        }
    }

    /// <summary>
    /// Draws only the tabs allowed in the current state, packed left to right 81 pixels apart. When
    /// idle, tabs 0 and 1 show; while picking a dungeon to create, 1 and 2; while waiting in a
    /// room, 1 and 2. Indices above 2 show only while the player is not waiting.
    /// </summary>
    void VentanaPestanias()
    {
        int contadorPestanias = 0;

        for (int i = 0; i < pestanias.Length; i++)
        {  
            bool no_permitirPestanias = true;

            if (i == 0 && !opcionesDungeon && !esperandoPartida)
            {
                no_permitirPestanias = false;
            }else if(i == 1 && esperandoPartida){
                no_permitirPestanias = false;
            }else if(!esperandoPartida && i != 2 && i != 0){
                no_permitirPestanias = false;
            }else if(i == 2 && (opcionesDungeon || esperandoPartida)){
                no_permitirPestanias = false;
            }

            if(!no_permitirPestanias)
            {
                Rect individualPestania = new Rect(rectaPestanias.x + 81 * contadorPestanias, rectaPestanias.y + 15, rectaPestanias.width, rectaPestanias.height);

                // Selection compares idPestania, not the array index, so the content switch in
                // MyOnGUI follows the ids.
                if (pestaniaSeleccionada == pestanias[i].idPestania)
                {
                    GUI.DrawTexture(individualPestania, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaSel));

                    GUI.Label(individualPestania, pestanias[i].name, "PestaniaName");
                }
                else
                {
                    GUI.DrawTexture(individualPestania, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaNoSel));

                    GUI.Label(individualPestania, pestanias[i].name, "PestaniaNameBlack");
                }

                if (GUI.Button(individualPestania, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                {
                    SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));
                    // Resets the shared page so a page number from one view does not carry over
                    // into another.
                    pagination_actual = 0;
                    pestaniaSeleccionada = pestanias[i].idPestania;
                }

                contadorPestanias++;
            }
        }

    }


    /// <summary>
    /// Opens the window only when no interface holds ConfiguracionGeneral.interfazInGame, then
    /// claims that flag. Returns whether the window opened.
    /// </summary>
    public bool ActiveMenu()
    {
        if (!ConfiguracionGeneral.interfazInGame)
        {
            activeMenu = true;
            ConfiguracionGeneral.interfazInGame = true;

            SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));

            // autoCleanUpPlayerObjects is changed only while outside a room, before the next join
            // or create.
            if (!PhotonNetwork.inRoom)
            {
                PhotonNetwork.autoCleanUpPlayerObjects = false;
            }

            return true;
        }


        return false;
    }

    /// <summary>
    /// Hides the window and frees the global interface flag.
    /// </summary>
    public void CloseMenu()
    {
        activeMenu = false;

        // Disconnects only from menu scenes, and only when the player is queued in neither the
        // dungeon nor the arena window, so closing the window keeps a queued room alive.
        if (!Application.loadedLevelName.Contains("PVE") &&
            !Application.loadedLevelName.Contains("PVP") && !Application.loadedLevelName.Contains("ONLINE") &&
            PhotonNetwork.connected && !esperandoPartida && !GUIController.arenaWindow.esperandoPartida)
        {
            PhotonNetwork.Disconnect();
        }

        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"));
        ConfiguracionGeneral.interfazInGame = false;
    }

    /// <summary>
    /// Returns zero to three " ." groups, cycling three steps a second. At 1.7 seconds floor(5.1) %
    /// 4 = 1 gives " .", and at 2.4 seconds floor(7.2) % 4 = 3 gives three groups.
    /// </summary>
    string GetConnectingDots()
    {
        string dots = string.Empty;
        int dotCount = Mathf.FloorToInt(Time.timeSinceLevelLoad * 3) % 4;
        for (int i = 0; i < dotCount; i++)
        {
            dots += " .";
        }

        return dots;
    }

    #region PhotonCallbackMessages

    // We have two options here: we either joined(by title, list or random) or created a room.
    public void OnJoinedRoom()
    {
        // Handled only while the window is open and the player is in a menu scene; a join inside a
        // match scene keeps the values already set.
        if (activeMenu && !Application.loadedLevelName.Contains("ONLINE") &&
            !Application.loadedLevelName.Contains("PVP") && !Application.loadedLevelName.Contains("PVE"))
        {
            // Fields are parsed one at a time, each in its own try. A room name with a bad field
            // keeps the earlier value of that setting and only logs a warning.
            try
            {
                dungeonseleccionada = int.Parse(PhotonNetwork.room.name.Split(separadorDatosRoom)[1]);
            }
            catch
            {
                Debug.LogWarning("Error en la Dungeon con dato " + PhotonNetwork.room.name.Split(separadorDatosRoom)[1]);
            }

            try
            {
                maxJugadores = int.Parse(PhotonNetwork.room.name.Split(separadorDatosRoom)[3]);
            }
            catch
            {
                Debug.LogWarning("Error en la Dungeon con dato " + PhotonNetwork.room.name.Split(separadorDatosRoom)[3]);
            }

            try
            {
                tipoDungeonJuego = (TiposDungeonJuegos)(System.Enum.Parse(typeof(TiposDungeonJuegos), PhotonNetwork.room.name.Split(separadorDatosRoom)[4]));
            }
            catch
            {
                Debug.LogWarning("Error en la Dungeon con dato " + PhotonNetwork.room.name.Split(separadorDatosRoom)[4]);
            }

            string identificador;

            // An unexpected identifier is only logged below; the join still stands.
            identificador = PhotonNetwork.room.name.Split(separadorDatosRoom)[2];

            // Clearing procesandoNetwork and setting conectado sends VentanaOnline to the random
            // waiting view or the room view.
            procesandoNetwork = false;
            estadoOnline = EstadosOnline.conectado;

            NotifyControl.instance.GenerarNotificacion(0, "Joined Room: " + PhotonNetwork.room.name.Split(separadorDatosRoom)[0], 3f,
                TTN.Corner.BottomRight);

            Debug.Log("OnJoinedRoom");

            if (identificador != identificadorOnline)
            {
                Debug.LogWarning("Se ha intentado conectar una Dungeon de identificador pve con un identificador " + identificador);
            }
        }
    }


    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        // Any player leaving while the window is open cancels the current start. partidaEmpezando
        // is cleared so MyOnGUI can issue a new countdown, and a confirming client drops back to
        // conectado.
        if (activeMenu)
        {
            NotifyControl.instance.GenerarNotificacion(0, "An User disconnected from Room", 3f,
                TTN.Corner.BottomRight);

            partidaEmpezando = false;

            if (estadoOnline == EstadosOnline.empezandoPartida)
            {
                estadoOnline = EstadosOnline.conectado;
            }
        }
    }

    public void OnPhotonCreateRoomFailed()
    {
        // Only logs. estadoOnline stays conectando and procesandoNetwork is unchanged, so the
        // Creating Room view stays on screen.
        if (activeMenu)
        {
            Debug.Log("OnPhotonCreateRoomFailed got called. This can happen if the room exists (even if not visible). Try another room name.");
        }
    }
    // Called when the user couldn't join a room because the room is closed or full or started.
    // The window goes back to its online buttons.
    public void OnPhotonJoinRoomFailed()
    {
        if (activeMenu)
        {
            procesandoNetwork = false;
            estadoOnline = EstadosOnline.nulo;
            Debug.Log("OnPhotonJoinRoomFailed got called. This can happen if the room is not existing or full or closed.");
        }
    }

    public void OnPhotonRandomJoinFailed()
    {
        // Reached from RandomRoomConnect when no dungeon room is listed. It makes this player the
        // creator of a new room with a random dungeon and game type.
        if (activeMenu)
        {
            procesandoNetwork = false;
            dungeonseleccionada = (int) CRandom.Range(0, dungeons.Length);
            tipoDungeonJuego = (TiposDungeonJuegos)(int) (CRandom.Range(0, System.Enum.GetNames(typeof(TiposDungeonJuegos)).Length));
            // The cap comes from the dungeon entry, and the same number goes into the fourth name
            // field, so players who join parse back the value used here.
            maxJugadores = dungeons[dungeonseleccionada].maxJugadores;

            NotifyControl.instance.GenerarNotificacion(0, "Room Created: Waiting Players", 3f,
                TTN.Corner.BottomRight);
            PhotonNetwork.CreateRoom(
                ObscuredPrefs.GetString("username") + separadorDatosRoom +
                dungeonseleccionada + separadorDatosRoom + identificadorOnline +
                separadorDatosRoom + dungeons[dungeonseleccionada].maxJugadores + separadorDatosRoom + tipoDungeonJuego
                , new RoomOptions { maxPlayers = (byte) maxJugadores }, null);

            Debug.Log(
                "OnPhotonRandomJoinFailed got called. Happens if no room is available (or all full or invisible or closed). JoinrRandom filter-options can limit available rooms.");
        }
    }

    public void OnCreatedRoom()
    {
        // Reached by the room's creator; OnJoinedRoom fills in the settings parsed from the name.
        if (activeMenu)
        {
            estadoOnline = EstadosOnline.conectado;
            Debug.Log("OnCreatedRoom");
        }
    }

    public void OnLeftRoom()
    {
        // Leaving a room while queued resets the matchmaking fields as a disconnect does, then
        // disconnects and closes the window.
        if (esperandoPartida)
        {
            esperandoPartida = false;
            opcionesDungeon = false;
            partidaEmpezando = false;
            estadoOnline = EstadosOnline.nulo;
            dungeonseleccionada = -1;

            procesandoNetwork = false;
            pagination_actual = 0;

            PhotonNetwork.Disconnect();
            if (activeMenu) CloseMenu();

        }

        // A player who leaves from inside a PVE scene is sent back, once, to the scene
        // PlayerController.GetPlayerScenePosition returns.
        if (Application.loadedLevelName.Contains("PVE") && !levelBackPVELeido)
        {
            LoadingScreen.LoadLevel(PlayerController.instance.GetPlayerScenePosition());
            levelBackPVELeido = true;
        }
    }


    // Called when we got disconnected or we disconnected from the server.
    public void OnDisconnectedFromPhoton()
    {
        // Resets every matchmaking field whether or not the window is open, so the next visit
        // starts from the mode buttons.
        esperandoPartida = false;
        opcionesDungeon = false;
        partidaEmpezando = false;
        estadoOnline = EstadosOnline.nulo;
        dungeonseleccionada = -1;

        procesandoNetwork = false;
        pagination_actual = 0;

        if (activeMenu)
        {
            NotifyControl.instance.GenerarNotificacion(0, "Disconnected from Zalreren", 3f,
                TTN.Corner.BottomRight);
            Debug.Log("Disconnected from Photon.");
        }




        // Same one-time return from a PVE scene as in OnLeftRoom; levelBackPVELeido stops the two
        // callbacks from loading it twice.
        if (Application.loadedLevelName.Contains("PVE") && !levelBackPVELeido)
        {
            LoadingScreen.LoadLevel(PlayerController.instance.GetPlayerScenePosition());
            levelBackPVELeido = true;
        }
    }

    //SI LLEGA AL MÁXIMO DE JUGADORES CONECTADOS MIENTRAS INAUGURA PARTIDA
    public void OnPhotonMaxCccuReached()
    {
        // Only while the window is open, this starts the server-full screen with a fresh 90-second
        // wait.
        if (activeMenu)
        {
            servidorLlenoMaxCCU = true;
            timeToConnectCCU = 90;
            Debug.Log("Se ha alcanzado el maximo de jugadores en el servidor");
        }
    }

    public void OnFailedToConnectToPhoton(object parameters)
    {
        // Only logs the status and the server address.
        if (activeMenu)
        {
            Debug.Log("OnFailedToConnectToPhoton. StatusCode: " + parameters + " ServerAddress: " +
                      PhotonNetwork.networkingPeer.ServerAddress);
        }
    }

    #endregion


    /// <summary>
    /// One dungeon entry as set in the inspector.
    /// </summary>
    [System.Serializable]
    public class Dungeons
    {
        public string name;
        public string title;
        public string description;
        public string shortDescription;
        /// <summary>
        /// Key into ArenaImagesAtlas used by every dungeon view and by the room list icons.
        /// </summary>
        public ArenaImagesAtlas.AtlasNames image;
        /// <summary>
        /// Scene loaded by LoadingScreen or PhotonNetwork.LoadLevel when the match starts.
        /// </summary>
        public string sceneName;
        /// <summary>
        /// Room capacity used when a room is created, cast to byte for RoomOptions.
        /// </summary>
        public int maxJugadores;
    }

}
