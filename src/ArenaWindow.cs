/*
 * Runs the arena lobby window, an immediate-mode GUI where a player of high enough level browses
 * arenas, sets match options, and finds, creates or randomly joins Photon rooms, and which starts
 * the shared match once a room is full. MyOnGUI draws everything on each GUI pass and hands off to
 * one tab view. The online view is a state machine keyed on procesandoNetwork, estadoOnline,
 * buttonTypePressed and arenaSeleccionada, which the Photon callbacks at the end move forward or
 * reset. Room settings travel inside the room name as dash-separated fields: creator, arena index,
 * mode identifier, max players and game mode. The find list, the random join and OnJoinedRoom
 * split that name back apart. When a room fills, every client shows a countdown notice, and only
 * the master client runs a ticketed coroutine that closes the room and loads the arena scene.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// MyOnGUI is not a Unity message, so it draws only when some OnGUI caller invokes it. Start
/// expects a NotifyWindow on the parent transform. The On... methods near the end are Photon
/// callbacks, which Photon invokes by name on this component.
/// </summary>
public class ArenaWindow : Windows
{
    /// <summary>
    /// Records which online button began the connection. Once the lobby is reached, VentanaOnline
    /// reads it to decide between joining or creating at random (random), showing the arena picker
    /// (create) or listing open rooms (find).
    /// </summary>
    public enum ButtonTypeOnline
    {
        random,
        create,
        find
    }
    
    /// <summary>
    /// One arena as set up in the inspector. Its position in the arenas array is what goes into the
    /// room name and is parsed back by other clients, so every client needs the same array order
    /// for a shared index to mean the same scene.
    /// </summary>
    [Serializable]
    public class Arenas
    {
        public string name;
        public string title;
        public string description;
        public string shortDescription;
        public ArenaImagesAtlas.AtlasNames image;
        /// <summary>
        /// Scene that the master client loads through PhotonNetwork.LoadLevel in LoadLevelTime.
        /// </summary>
        public string sceneName;
        /// <summary>
        /// Capacity given to a room created for this arena, both through the SELECT button and
        /// through the random-create path.
        /// </summary>
        public int maxJugadores;
    }

    /// <summary>
    /// Progress of the online flow. It is nulo when no room work is under way and conectando once
    /// the lobby is reached and a room is being chosen or created. OnCreatedRoom and OnJoinedRoom
    /// set conectado, and StartGameDone sets empezandoPartida after the start notice is confirmed.
    /// </summary>
    public enum EstadosOnline
    {
        nulo,
        conectando,
        conectado,
        servidorLleno,
        errorConexion,
        empezandoPartida
    }

    /// <summary>
    /// Whether the window is open. MyOnGUI draws nothing while it is false, and most Photon
    /// callbacks below also do nothing then.
    /// </summary>
    private bool activeMenu;

    /// <summary>
    /// Indexed by pagination_actual while browsing or picking, and by arenaSeleccionada once a
    /// room's arena is known.
    /// </summary>
    public Arenas[] arenas;

    [HideInInspector]
    public NotifyWindow notifyWindow;

    /// <summary>
    /// Offset added to a player slot's rect to place the kick button, which is shown only to the
    /// master client.
    /// </summary>
    public Rect rectaXPlayesList;

    /// <summary>
    /// Offset added to a player slot's rect for the star marking the room's master client.
    /// </summary>
    public Rect rectaStarPlayerList;

    /// <summary>
    /// Set by OnPhotonMaxCccuReached. While true, MyOnGUI replaces all tab content with
    /// VentanaMaxCCU until the timer runs out and VentanaMaxCCU clears it.
    /// </summary>
    public bool servidorLlenoMaxCCU;

    /// <summary>
    /// Third field of every room name this window creates. The random join, the find list and
    /// OnJoinedRoom compare that field with this value to pick out arena rooms.
    /// </summary>
    private string identificadorOnline = "pvp";

    /// <summary>
    /// Arena of the current room; -1 means none. Values of 0 or more choose which online branch
    /// draws and which scene LoadLevelTime loads. OnLeftRoom and OnDisconnectedFromPhoton put it
    /// back to -1.
    /// </summary>
    private int arenaSeleccionada = -1;

    /// <summary>
    /// True while the create picker is on screen. VentanaPestanias then hides the arenas tab and
    /// shows the options tab, so max players can be set before SELECT.
    /// </summary>
    private bool opcionesArena;

    /// <summary>
    /// One page index shared by every paged view: arena browser, arena picker, room player list and
    /// room list. Tab clicks, SELECT and the state resets set it back to 0.
    /// </summary>
    private int pagination_actual;

    [HideInInspector]
    public Rect rectaShowArenas;

    [HideInInspector]
    public float sepXArenas;

    [HideInInspector]
    public float sepYArenas;

    [HideInInspector]
    public Rect rectaTitleArenas;

    [HideInInspector]
    public Rect rectaDescriptionArenas;

    [HideInInspector]
    public Rect rectaMiniDescriptionArenas;

    [HideInInspector]
    public Rect rectaBitDescriptionOnline;

    [HideInInspector]
    public Rect rectaBAOnline;

    [HideInInspector]
    public Rect rectaDescOnline;

    [HideInInspector]
    public Rect rectaTitleOnline;

    /// <summary>
    /// Current online state; VentanaOnline branches on it together with buttonTypePressed and
    /// arenaSeleccionada.
    /// </summary>
    public EstadosOnline estadoOnline;

    /// <summary>
    /// Splits room names into their fields. Index 0 is the creator, 1 the arena, 2 the mode
    /// identifier, 3 the max players and 4 the game mode.
    /// </summary>
    private char separadorDatosRoom = '-';

    /// <summary>
    /// True from a button press or a PLAY click until the lobby branch hands over, a room is
    /// joined, or a join fails. While it is true, VentanaOnline shows only connection progress.
    /// </summary>
    private bool procesandoNetwork;

    /// <summary>
    /// Makes the full-room start block in MyOnGUI run once per fill. LoadLevelTime clears it for
    /// its own ticket; OnPhotonPlayerDisconnected, OnLeftRoom and OnDisconnectedFromPhoton clear it
    /// too.
    /// </summary>
    private bool partidaEmpezando;

    [HideInInspector]
    public Rect estadoOnlineTitleRect;

    [HideInInspector]
    public Rect estadoOnlineDescriptionRect;

    /// <summary>
    /// Status text for the connecting views, rebuilt on every GUI pass from the Photon state.
    /// </summary>
    private string conectingTitle;

    private string conectingDescription;

    /// <summary>
    /// Set by ConnectServer and kept until the next button press.
    /// </summary>
    private ArenaWindow.ButtonTypeOnline buttonTypePressed;

    [HideInInspector]
    public Rect playersBackgroundRect;

    [HideInInspector]
    public Rect buttonRectDisconnect;

    [HideInInspector]
    public Rect rectaButtonSelec;

    /// <summary>
    /// Seconds left before the server-full screen lets the player try again. OnPhotonMaxCccuReached
    /// resets it to 90.
    /// </summary>
    private float timeToConnectCCU = 90f;

    /// <summary>
    /// Player level needed to see the tabs. Below it MyOnGUI shows only the low-level message.
    /// </summary>
    private int minimumLevelToPlay = 20;

    /// <summary>
    /// Ticket counter for LoadLevelTime. Each run takes the next number, and only the run holding
    /// the latest number may load the scene or clear partidaEmpezando.
    /// </summary>
    private int rutinaEmpezarPartida;

    /// <summary>
    /// True while this client sits in a room waiting for players. Update reads it to reopen the
    /// window when the room fills, VentanaPestanias uses it to choose tabs, CloseMenu keeps the
    /// connection because of it, and OnLeftRoom resets the state only when it is set.
    /// </summary>
    public bool esperandoPartida;

    /// <summary>
    /// Room size. It starts at 2 and the options slider keeps it between 2 and 8. OnJoinedRoom
    /// overwrites it from the room name and the random-create path overwrites it from the arena.
    /// While in a room, the master client copies it into room.maxPlayers on every pass.
    /// </summary>
    private int maxJugadores = 2;

    /// <summary>
    /// Chosen game mode. It is written into the fifth room-name field and parsed back by name in
    /// OnJoinedRoom.
    /// </summary>
    private ArenaWindow.TiposArenaJuegos tipoArenaJuego;

    /// <summary>
    /// Size and top-left corner of the first room slot in the find list. The other slots are offset
    /// from it.
    /// </summary>
    [HideInInspector]
    public Rect itemBackgroundRectSpecial;

    [HideInInspector]
    public Rect iconRectSpecial;

    [HideInInspector]
    public Rect buttonRectSpecial;

    [HideInInspector]
    public Rect textRectSpecial;

    [HideInInspector]
    public Rect rectaShowArenasEspecial;

    public Rect rectaPosicionSS;

    /// <summary>
    /// The number of names in this enum sets the range of the mode slider and of the random mode
    /// pick.
    /// </summary>
    public enum TiposArenaJuegos
    {
        DeathBattle
    }

    private void Start()
    {
        // Must run before MyOnGUI, which reads notifyWindow.activeMenu with no null check.
        this.notifyWindow = base.transform.parent.GetComponent<NotifyWindow>();
    }

    private void Update()
    {
        // Pops the window open when a queued room fills while the window is closed. ActiveMenu
        // refuses while another interface holds ConfiguracionGeneral.interfazInGame, so this check
        // runs again each frame until it succeeds.
        if (esperandoPartida && PhotonNetwork.connectionStateDetailed == PeerState.Joined && PhotonNetwork.connected && PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers && !activeMenu)
        {
            this.ActiveMenu();
        }
    }

    public void MyOnGUI()
    {
        // The server-full wait ticks down only through this method, on the frame's repaint pass.
        if (this.servidorLlenoMaxCCU && Event.current.type == EventType.Repaint)
        {
            // OnGUI runs several times per frame, once for each event type. Without the Repaint
            // filter, each of those runs would subtract a frame's deltaTime.
            this.timeToConnectCCU -= 1f * Time.deltaTime;
        }
        // Nothing is drawn while the window is closed or while the notification window has its own
        // menu up.
        if (this.activeMenu && !this.notifyWindow.activeMenu)
        {
            // This branch covers online play and beta offline play. The other branch covers
            // offline play without the beta flag, which only shows an explanation and the close
            // button.
            if (!ControlBD.instance.offlineMode || (ControlBD.instance.betaOffline))
            {
                GUI.DrawTexture(this.rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_background_0));
                GUI.DrawTexture(this.rectaEffectLine, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_effectLine));
                GUI.DrawTexture(this.rectaTitle, MainGUIAtlas.instance.GetTexture(this.title));
                if (!this.servidorLlenoMaxCCU)
                {
                    // The level gate hides the tabs and all network controls. The close button
                    // further down still works.
                    if (PlayerController.instance.GetPlayerLevel() >= this.minimumLevelToPlay)
                    {
                        // Tabs are drawn first, so a tab click changes pestaniaSeleccionada before
                        // the matching view is chosen on the same pass.
                        this.VentanaPestanias();
                        if (this.pestaniaSeleccionada == 0)
                        {
                            this.VentanaArenas();
                        }
                        else if (this.pestaniaSeleccionada == 1)
                        {
                            this.VentanaOnline();
                        }
                        else if (this.pestaniaSeleccionada == 2)
                        {
                            this.VentanaOpciones();
                        }
                        // Detects a full room on every client, master or not, as long as the
                        // window is drawing.
                        if (PhotonNetwork.connectionStateDetailed == PeerState.Joined && PhotonNetwork.connected)
                        {
                            // The notice counts down timeToWaitPlayer - 5, which is 10 seconds,
                            // while the master's coroutine waits the full 15 before loading.
                            // Players therefore see the count reach zero about five seconds before
                            // the scene changes.
                            float timeToWaitPlayer = 15f;
                            if (PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers)
                            {
                                if (PhotonNetwork.isMasterClient)
                                {
                                    // partidaEmpezando stops this block from running again on
                                    // every GUI pass of the same fill. The flag is set before the
                                    // coroutine starts, so the coroutine's own reset is what
                                    // allows a later fill to start again.
                                    if (!this.partidaEmpezando)
                                    {
                                        this.partidaEmpezando = true;
                                        this.notifyWindow.SetCountDown(timeToWaitPlayer - 5f);
                                        // Field 0 of the room name is the creator's username. The
                                        // notice is passed this gameObject with StartGameDone and
                                        // StartGameClose as the confirm and close handler names.
                                        this.notifyWindow.GenerarNotificacion("The game \"" + PhotonNetwork.room.name.Split(new char[]
                                        {
                                            this.separadorDatosRoom
                                        })[0] + "\" will start in:\n</contador> seconds", base.gameObject, "StartGameDone", "StartGameClose", NotifyWindow.WindowType.confirmAlert, null, null);
                                        SoundManager.PlaySFX(SoundManager.Load("Start Battle"), 1f);
                                        base.StartCoroutine(this.LoadLevelTime(timeToWaitPlayer));
                                    }
                                }
                                else if (!this.partidaEmpezando)
                                {
                                    this.notifyWindow.SetCountDown(timeToWaitPlayer - 5f);
                                    this.notifyWindow.GenerarNotificacion("The game \"" + PhotonNetwork.room.name.Split(new char[]
                                    {
                                        this.separadorDatosRoom
                                    })[0] + "\" will start in:\n</contador> seconds", base.gameObject, "StartGameDone", "StartGameClose", NotifyWindow.WindowType.confirmAlert, null, null);
                                    SoundManager.PlaySFX(SoundManager.Load("Start Battle"), 1f);
                                    this.partidaEmpezando = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The title and description offsets here are the same ones used by the
                        // other full-window messages.
                        GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, 10f, 0f, 0f)), "YOU ARE LOW LEVEL", "onlineConectingTitle");
                        GUI.Label(this.estadoOnlineDescriptionRect.SumarRectas(new Rect(0f, -17f, 0f, 0f)), "To enter the Arena game mode you need\na minimum level of " + this.minimumLevelToPlay, "onlineConectingDescription");
                        GUI.Label(this.rectaDescOnline, "Need more experience to fight in the Arena of Fight Fantasy and against the best players in the world.", "descriptionOnlineMode");
                    }
                }
                else
                {
                    // Shown instead of the tabs while the server-full wait runs.
                    this.VentanaMaxCCU();
                }
                // Closing, by the corner button or Escape, is blocked only after a start notice
                // has been confirmed (empezandoPartida).
                if (this.estadoOnline != EstadosOnline.empezandoPartida && (GUI.Button(new Rect(705f, 100f, 70f, 70f), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) || Input.GetKeyDown(KeyCode.Escape)))
                {
                    this.CloseMenu();
                }
            }
            else
            {
                // Offline without the beta flag: only an explanation and the close button, with no
                // network calls.
                GUI.DrawTexture(this.rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_background_0));
                GUI.DrawTexture(this.rectaEffectLine, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_effectLine));
                GUI.DrawTexture(this.rectaTitle, MainGUIAtlas.instance.GetTexture(this.title));
                if (ControlBD.instance.betaOffline)
                {
                    GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, 10f, 0f, 0f)), "YOU ARE OFFLINE MODE", "onlineConectingTitle");
                    GUI.Label(this.estadoOnlineDescriptionRect.SumarRectas(new Rect(0f, -17f, 0f, 0f)), "When you play offline mode your\ninformation is not stored on the server.", "onlineConectingDescription");
                    GUI.Label(this.rectaDescOnline, "You are Beta User playing Offline Mode", "descriptionOnlineMode");
                }
                else
                {
                    GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, 10f, 0f, 0f)), "YOU ARE TOURNAMENT MODE", "onlineConectingTitle");
                    GUI.Label(this.estadoOnlineDescriptionRect.SumarRectas(new Rect(0f, -17f, 0f, 0f)), "When you play Tournament mode your\ninformation is not stored on the server.", "onlineConectingDescription");
                    GUI.Label(this.rectaDescOnline, "To play Arena Mode you must play at single world to play with your account. Coming soom we will integrate Arenas in tournament mode, but for now we are fine as this.", "descriptionOnlineMode");
                }
                if (this.estadoOnline != EstadosOnline.empezandoPartida && (GUI.Button(new Rect(705f, 100f, 70f, 70f), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) || Input.GetKeyDown(KeyCode.Escape)))
                {
                    this.CloseMenu();
                }
            }
        }
    }

    /// <summary>
    /// Read-only browser with one arena per page. For example, with 4 arenas the pager shows 1/4 to
    /// 4/4 and pagination_actual runs from 0 to 3.
    /// </summary>
    private void VentanaArenas()
    {
        GUI.DrawTexture(this.rectaShowArenas, ArenaImagesAtlas.instance.GetTexture(this.arenas[this.pagination_actual].image));
        GUI.Label(this.rectaShowArenas.SumarRectas(this.rectaTitleArenas), this.arenas[this.pagination_actual].title, "ArenaName");
        GUI.Label(this.rectaShowArenas.SumarRectas(this.rectaMiniDescriptionArenas), this.arenas[this.pagination_actual].shortDescription, "ArenaMiniDescription");
        GUI.Box(this.rectaShowArenas.SumarRectas(this.rectaDescriptionArenas), this.arenas[this.pagination_actual].description);
        this.DrawPagination(this.arenas.Length, 1);
    }

    /// <summary>
    /// Read-only once waiting in a room, because the room name has already fixed the options.
    /// Before that, this tab is reachable only while the create picker has set opcionesArena.
    /// </summary>
    private void VentanaOpciones()
    {
        if (this.esperandoPartida)
        {
            GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, -15f, 0f, 0f)), "Arena Options", "onlineConectingTitle");
            GUI.Label(new Rect(this.rectaWindow.x + 65f, this.rectaWindow.y + 61f, 170f, 50f), "Max Players: " + this.maxJugadores, "tituloOpcion");
            GUI.Label(new Rect(this.rectaWindow.x + 65f, this.rectaWindow.y + 111f, 150f, 50f), "Game Mode: " + this.tipoArenaJuego, "tituloOpcion");
            GUI.Label(this.rectaDescOnline, "Here you can see the options that your leader configured to play in Arena game. If your want to change the options you and your friends should reestart the Arena match.", "descriptionOnlineMode");
        }
        else
        {
            GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, -15f, 0f, 0f)), "Arena Options", "onlineConectingTitle");
            GUI.Label(this.rectaDescOnline, "Here you can configure the Arena options, you can set the maximum players to play with all your friends and you can select your favourite game mode to destroy your enemies.", "descriptionOnlineMode");
            GUI.Label(new Rect(this.rectaWindow.x + 30f, this.rectaWindow.y + 61f, 170f, 50f), "Max Players", "tituloOpcion");
            // HorizontalSlider returns a float, and the cast truncates it, so the stored value is
            // always a whole number from 2 to 8.
            this.maxJugadores = (int)GUI.HorizontalSlider(new Rect(this.rectaWindow.x + 175f, this.rectaWindow.y + 63f, 175f, 49f), this.maxJugadores, 2f, 8f);
            GUI.Label(new Rect(this.rectaWindow.x + 370f, this.rectaWindow.y + 61f, 150f, 50f), this.maxJugadores + " players", "tituloOpcion");
            // The mode slider is drawn disabled. Its range runs from 0 to the mode count minus
            // one, so it cannot leave the current value.
            GUI.enabled = false;
            GUI.Label(new Rect(this.rectaWindow.x + 30f, this.rectaWindow.y + 111f, 150f, 50f), "Game Mode", "tituloOpcion");
            this.tipoArenaJuego = (ArenaWindow.TiposArenaJuegos)((int)GUI.HorizontalSlider(new Rect(this.rectaWindow.x + 175f, this.rectaWindow.y + 113f, 175f, 49f), (int)this.tipoArenaJuego, 0f, Enum.GetNames(typeof(ArenaWindow.TiposArenaJuegos)).Length - 1));
            GUI.Label(new Rect(this.rectaWindow.x + 370f, this.rectaWindow.y + 111f, 150f, 50f), string.Empty + this.tipoArenaJuego, "tituloOpcion");
            GUI.enabled = true;
        }
    }

    private void VentanaMaxCCU()
    {
        GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, 10f, 0f, 0f)), "SERVER IS FULL", "onlineConectingTitle");
        // Shows the remaining wait as minutes and seconds. For example, 75.4 s becomes 75, which
        // shows as 01:15.
        GUI.Label(this.estadoOnlineDescriptionRect.SumarRectas(new Rect(0f, -17f, 0f, 0f)), "To enter the Arena game mode you need\nto wait ulti server is empty. Next attempt to connect: " + ((int)this.timeToConnectCCU / 60).ToString("00") + ":" + ((int)this.timeToConnectCCU % 60).ToString("00"), "onlineConectingDescription");
        GUI.Label(this.rectaDescOnline, "We currently have a medium servers size to connect all games (Dungeons & Arenas), in the future we hope to improve the facilities with bigger servers, we feel discomfort.", "descriptionOnlineMode");
        // Clearing the flag returns MyOnGUI to the normal tabs on the next pass. The timer itself
        // is reset only by the next OnPhotonMaxCccuReached.
        if (this.timeToConnectCCU <= 0f)
        {
            this.servidorLlenoMaxCCU = false;
        }
    }

    /// <summary>
    /// Online tab. It checks, in order: the dungeon queue lock, connection progress, the three
    /// start buttons (when not connected, or connected with no room and no state), and then the
    /// in-lobby or in-room views chosen by estadoOnline, buttonTypePressed and arenaSeleccionada.
    /// </summary>
    private void VentanaOnline()
    {
        // While the dungeon window is queued, this tab only explains the lock, so a player cannot
        // queue for both modes at once.
        if (GUIController.dungeonWindow.esperandoPartida)
        {
            this.conectingTitle = "YOU ARE IN A QUEUE";
            this.conectingDescription = "You are still in a queue of Dungeons,\nif you want to play Arenas please stop dungeon queue";
            GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, 10f, 0f, 0f)), this.conectingTitle, "onlineConectingTitle");
            GUI.Label(this.estadoOnlineDescriptionRect.SumarRectas(new Rect(0f, -17f, 0f, 0f)), this.conectingDescription, "onlineConectingDescription");
            GUI.Label(this.rectaDescOnline, "For now, to avoid excessive users looking games at once (we have only one server), users will be able to queue only one way of online gaming arenas or dungeons.", "descriptionOnlineMode");
        }
        else if (this.procesandoNetwork)
        {
            // Reached after a PLAY click or a join started by RandomRoomConnect; OnJoinedRoom then
            // clears procesandoNetwork.
            if (PhotonNetwork.connectionStateDetailed == PeerState.Joined)
            {
                if (PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers)
                {
                    this.conectingTitle = "All Done";
                    this.conectingDescription = "Staring Game...";
                }
                else
                {
                    this.conectingTitle = "Waiting Players";
                    this.conectingDescription = string.Concat(new object[]
                    {
                        "Players: ",
                        PhotonNetwork.room.playerCount,
                        "/",
                        PhotonNetwork.room.maxPlayers
                    });
                }
            }
            else
            {
                this.conectingTitle = "Connecting";
                this.conectingDescription = "Status: " + PhotonNetwork.connectionStateDetailed;
                // Runs once per connection: the estadoOnline == nulo test fails after the
                // assignment at the end of this block. It waits until the client is inside the
                // lobby so that the room list is available.
                if (PhotonNetwork.connected && PhotonNetwork.insideLobby && this.estadoOnline == EstadosOnline.nulo)
                {
                    if (this.buttonTypePressed == ArenaWindow.ButtonTypeOnline.random)
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
                        // Either joins the first arena room or, when none matches, creates one at
                        // once through OnPhotonRandomJoinFailed.
                        this.RandomRoomConnect();
                    }
                    else if (this.buttonTypePressed == ArenaWindow.ButtonTypeOnline.create)
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
                        // For create and find, clearing procesandoNetwork hands control to the
                        // in-lobby branches below, which show the arena picker or the room list.
                        this.procesandoNetwork = false;
                    }
                    else if (this.buttonTypePressed == ArenaWindow.ButtonTypeOnline.find)
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
                        this.procesandoNetwork = false;
                    }
                    // Set after the random call, so the state reads conectando until OnCreatedRoom
                    // or OnJoinedRoom moves it to conectado.
                    this.estadoOnline = EstadosOnline.conectando;
                }
            }
            GUI.Label(this.estadoOnlineTitleRect, this.conectingTitle, "onlineConectingTitle");
            GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, 35f, 0f, 0f)), this.GetConnectingDots(), "onlineConectingTitle");
            GUI.Label(this.estadoOnlineDescriptionRect, this.conectingDescription, "onlineConectingDescription");
            GUI.Label(this.rectaDescOnline, "If you experience connection problems try to reopen the menu, check your internet connection and check that the server is not full. If the problem persists please contact our technical service.", "descriptionOnlineMode");
        }
        else if (!PhotonNetwork.connected || (!PhotonNetwork.inRoom && this.estadoOnline == EstadosOnline.nulo))
        {
            // Start screen with three buttons. Each one calls ConnectServer with its own
            // ButtonTypeOnline.
            GUI.Label(this.rectaTitleOnline, "Arena Online", "onlineConectingTitle");
            GUI.Label(this.rectaBitDescriptionOnline, "Find worthy opponents to fight for glory and power in Fantasy Fight Arena.", "onlineConectingDescription");
            // The three buttons share rectaBAOnline. RANDOM is shifted left and FIND right by the
            // width plus 50 px, with CREATE in the middle.
            GUI.DrawTexture(this.rectaBAOnline.SumarRectas(new Rect(-(this.rectaBAOnline.width + 50f), 0f, 0f, 0f)), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
            if (GUI.Button(this.rectaBAOnline.SumarRectas(new Rect(-(this.rectaBAOnline.width + 50f), 0f, 0f, 0f)), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
            {
                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
                this.ConnectServer(ArenaWindow.ButtonTypeOnline.random);
            }
            GUI.Label(this.rectaBAOnline.SumarRectas(new Rect(-(this.rectaBAOnline.width + 50f), 0f, 0f, 0f)), "RANDOM", "OnlineBAText");
            GUI.DrawTexture(this.rectaBAOnline, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_1));
            if (GUI.Button(this.rectaBAOnline, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
            {
                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
                this.ConnectServer(ArenaWindow.ButtonTypeOnline.create);
            }
            GUI.Label(this.rectaBAOnline, "CREATE", "OnlineBAText");
            GUI.DrawTexture(this.rectaBAOnline.SumarRectas(new Rect(this.rectaBAOnline.width + 50f, 0f, 0f, 0f)), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_2));
            if (GUI.Button(this.rectaBAOnline.SumarRectas(new Rect(this.rectaBAOnline.width + 50f, 0f, 0f, 0f)), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
            {
                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
                this.ConnectServer(ArenaWindow.ButtonTypeOnline.find);
            }
            GUI.Label(this.rectaBAOnline.SumarRectas(new Rect(this.rectaBAOnline.width + 50f, 0f, 0f, 0f)), "FIND", "OnlineBAText");
            GUI.Label(this.rectaDescOnline, "To start searching opponents can enter the Random mode, this mode aside, will score for global classification. You can also create your own game to play with friends or join an established heading.", "descriptionOnlineMode");
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                // Run on every pass, so the room capacity follows maxJugadores from the slider or
                // the room name rather than keeping the RoomOptions value given at creation.
                PhotonNetwork.room.maxPlayers = this.maxJugadores;
            }
            // Shown after the start notice is confirmed. If a player leaves, the count falls below
            // the maximum and the view goes back to conectado.
            if (this.estadoOnline == EstadosOnline.empezandoPartida)
            {
                GUI.Label(this.estadoOnlineTitleRect, "Starting Arena", "onlineConectingTitle");
                GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, 35f, 0f, 0f)), this.GetConnectingDots(), "onlineConectingTitle");
                GUI.Label(this.estadoOnlineDescriptionRect, "Awaiting confirmation from all players", "onlineConectingDescription");
                GUI.Label(this.rectaDescOnline, "In 10 seconds all players who were in the room automatically entered in the game, unless one of them cancel your access to the game, you will be redirected to the queue again.", "descriptionOnlineMode");
                if (PhotonNetwork.room.playerCount < PhotonNetwork.room.maxPlayers)
                {
                    this.estadoOnline = EstadosOnline.conectado;
                }
            }
            else if (this.estadoOnline == EstadosOnline.conectando && this.buttonTypePressed != ButtonTypeOnline.find && this.arenaSeleccionada >= 0)
            {
                GUI.Label(this.estadoOnlineTitleRect, "Creating Room", "onlineConectingTitle");
                GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, 35f, 0f, 0f)), this.GetConnectingDots(), "onlineConectingTitle");
                GUI.Label(this.estadoOnlineDescriptionRect, string.Empty + PhotonNetwork.connectionStateDetailed, "onlineConectingDescription");
                GUI.DrawTexture(this.buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                GUI.Label(this.buttonRectDisconnect, "DISCONNECT", "ButtonShop");
                if (GUI.Button(this.buttonRectDisconnect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                {
                    SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
                    PhotonNetwork.Disconnect();
                }
            }
            else if (this.estadoOnline == EstadosOnline.conectado && this.buttonTypePressed == ArenaWindow.ButtonTypeOnline.random)
            {
                this.esperandoPartida = true;
                this.conectingTitle = "Random Mode: Waiting Players";
                this.conectingDescription = string.Concat(new object[]
                {
                    "Players: ",
                    PhotonNetwork.room.playerCount,
                    "/",
                    PhotonNetwork.room.maxPlayers
                });
                GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, -17f, 0f, 0f)), this.conectingTitle, "onlineConectingTitle");
                GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, 17f, 0f, 0f)), this.GetConnectingDots(), "onlineConectingTitle");
                GUI.Label(this.estadoOnlineDescriptionRect.SumarRectas(new Rect(0f, -17f, 0f, 0f)), this.conectingDescription, "onlineConectingDescription");
                GUI.Label(this.rectaDescOnline.SumarRectas(new Rect(0f, -42f, 0f, 0f)), "In Random mode users will not be able to see that battle is going to play until all players have joined the game. Once all players are the game will begin automatically. You can close this window and follow the progress under the mini map.", "descriptionOnlineMode");
                if (this.buttonTypePressed == ButtonTypeOnline.random)
                {
                    GUI.DrawTexture(this.buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                    GUI.Label(this.buttonRectDisconnect, "DISCONNECT", "ButtonShop");
                    if (GUI.Button(this.buttonRectDisconnect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
                        PhotonNetwork.Disconnect();
                    }
                }
            }
            else if (this.estadoOnline == EstadosOnline.conectado && this.arenaSeleccionada >= 0)
            {
                if (this.pagination_actual == 0)
                {
                    // Set only while page 0 is shown, which is where a room view opens after
                    // SELECT or a join.
                    this.esperandoPartida = true;
                    GUI.DrawTexture(this.rectaShowArenas, ArenaImagesAtlas.instance.GetTexture(this.arenas[this.arenaSeleccionada].image));
                    GUI.Label(this.rectaShowArenas.SumarRectas(this.rectaTitleArenas), this.arenas[this.arenaSeleccionada].title, "ArenaName");
                    GUI.Label(this.rectaShowArenas.SumarRectas(this.rectaMiniDescriptionArenas), "Waiting Players" + this.GetConnectingDots(), "ArenaMiniDescription");
                    GUI.Box(this.rectaShowArenas.SumarRectas(this.rectaDescriptionArenas), string.Empty + PhotonNetwork.connectionStateDetailed);
                    GUI.DrawTexture(this.buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                    GUI.Label(this.buttonRectDisconnect, "DISCONNECT", "ButtonShop");
                    if (GUI.Button(this.buttonRectDisconnect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
                        PhotonNetwork.Disconnect();
                    }
                }
                else if (this.pagination_actual >= 1)
                {
                    GUI.Label(this.rectaShowArenas, string.Concat(new object[]
                    {
                        "Connected Players ",
                        PhotonNetwork.room.playerCount,
                        "/",
                        PhotonNetwork.room.maxPlayers
                    }), "ArenaName");
                    // Player pages start at page 1, so page p lists players from (p-1)*6 onward.
                    // For example, page 2 begins at player index 6 and shows at most 6 players.
                    int iteracionListUsers = (this.pagination_actual - 1) * 6;
                    int contadorIcon = 0;
                    while (iteracionListUsers < PhotonNetwork.playerList.Length && contadorIcon < 6)
                    {
                        // Slot layout: the column is contadorIcon / 2 and the row is contadorIcon % 2,
                        // with 30 px gaps, giving 2 rows by 3 columns. Example: contadorIcon = 3 →
                        // column 1, row 1.
                        Rect itemRect = new Rect(this.playersBackgroundRect.x + (this.playersBackgroundRect.width * (contadorIcon / 2) + 30f * (contadorIcon / 2)), this.playersBackgroundRect.y + (this.playersBackgroundRect.height * (contadorIcon % 2) + 30f * (contadorIcon % 2)), this.playersBackgroundRect.width, this.playersBackgroundRect.height);
                        GUI.DrawTexture(itemRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.backgroundUser));
                        if (PhotonNetwork.playerList[iteracionListUsers].isMasterClient)
                        {
                            GUI.DrawTexture(itemRect.SumarRectas(this.rectaStarPlayerList), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.starTick));
                        }
                        // Only the master client sees the kick buttons.
                        // PhotonNetwork.CloseConnection removes the chosen player from the room.
                        if (PhotonNetwork.isMasterClient)
                        {
                            GUI.DrawTexture(itemRect.SumarRectas(this.rectaXPlayesList), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.errorTick));
                            if (GUI.Button(itemRect.SumarRectas(this.rectaXPlayesList), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                            {
                                PhotonNetwork.CloseConnection(PhotonNetwork.playerList[iteracionListUsers]);
                            }
                        }
                        GUI.Label(itemRect.SumarRectas(new Rect(-45.1f, -5.6f, -39.8f, 3f)), PhotonNetwork.playerList[iteracionListUsers].name, "NameShop");
                        iteracionListUsers++;
                        contadorIcon++;
                    }
                    GUI.DrawTexture(this.buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                    GUI.Label(this.buttonRectDisconnect, "DISCONNECT", "ButtonShop");
                    if (GUI.Button(this.buttonRectDisconnect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
                        PhotonNetwork.Disconnect();
                    }
                }
                // Page count is 2 + players/6 with one item per page: page 0 for the arena and the
                // rest for players. For example, 3 players give 2 pages and 7 players give 3.
                this.DrawPagination(2 + PhotonNetwork.playerList.Length / 6, 1);
            }
            else if (this.estadoOnline == EstadosOnline.conectando && this.buttonTypePressed == ButtonTypeOnline.create)
            {
                this.opcionesArena = true;
                GUI.DrawTexture(this.rectaShowArenas, ArenaImagesAtlas.instance.GetTexture(this.arenas[this.pagination_actual].image));
                GUI.Label(this.rectaShowArenas.SumarRectas(this.rectaTitleArenas), this.arenas[this.pagination_actual].title, "ArenaName");
                GUI.Label(this.rectaShowArenas.SumarRectas(this.rectaMiniDescriptionArenas), string.Concat(new object[]
                {
                    this.maxJugadores,
                    " Max Players - ",
                    this.tipoArenaJuego,
                    "\nModify at options tab."
                }), "ArenaMiniDescription");
                this.DrawPagination(this.arenas.Length, 1);
                GUI.DrawTexture(this.rectaButtonSelec, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_1));
                GUI.Label(this.rectaButtonSelec, "SELECT", "OnlineBAText");
                if (GUI.Button(this.rectaButtonSelec, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                {
                    this.opcionesArena = false;
                    SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
                    // The page index becomes the arena, and the page goes back to 0 so the room
                    // view opens on the arena page.
                    this.arenaSeleccionada = this.pagination_actual;
                    this.pagination_actual = 0;
                    // Example name: user USER, arena 3, 4 players and DeathBattle give
                    // "USER-3-pvp-4-DeathBattle". The capacity passed in RoomOptions is the
                    // arena's maxJugadores, which is later replaced by the line that copies
                    // maxJugadores into room.maxPlayers.
                    PhotonNetwork.CreateRoom(string.Concat(new object[]
                    {
                        ObscuredPrefs.GetString("username"),
                        this.separadorDatosRoom,
                        this.arenaSeleccionada,
                        this.separadorDatosRoom,
                        this.identificadorOnline,
                        this.separadorDatosRoom,
                        this.maxJugadores,
                        this.separadorDatosRoom,
                        this.tipoArenaJuego
                    }), new RoomOptions
                    {
                        maxPlayers = (byte)this.arenas[this.arenaSeleccionada].maxJugadores
                    }, null);
                }
                GUI.DrawTexture(this.buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                GUI.Label(this.buttonRectDisconnect, "DISCONNECT", "ButtonShop");
                if (GUI.Button(this.buttonRectDisconnect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                {
                    SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
                    PhotonNetwork.Disconnect();
                }
            }
            else if (this.estadoOnline == EstadosOnline.conectando && this.buttonTypePressed == ButtonTypeOnline.find)
            {
                // Checks whether any listed room carries the arena identifier, to choose between
                // the list and the "No matchs found" message.
                bool isRooms = false;
                for (int i = 0; i < PhotonNetwork.GetRoomList().Length; i++)
                {
                    if (PhotonNetwork.GetRoomList()[i].name.Split(new char[]
                    {
                        this.separadorDatosRoom
                    })[2] == this.identificadorOnline)
                    {
                        isRooms = true;
                        break;
                    }
                }
                if (isRooms)
                {
                    GUI.Label(this.rectaShowArenasEspecial, "List of Rooms", "ArenaName");
                    // Two slots per page, counted over the full room list. A room whose identifier
                    // does not match uses up its slot but draws nothing.
                    int iteracionListRooms = this.pagination_actual * 2;
                    int contadorIconRoom = 0;
                    while (iteracionListRooms < PhotonNetwork.GetRoomList().Length && contadorIconRoom < 2)
                    {
                        if (PhotonNetwork.GetRoomList()[iteracionListRooms].name.Split(new char[]
                        {
                            this.separadorDatosRoom
                        })[2] == this.identificadorOnline)
                        {
                            // Column contadorIconRoom % 2 with a 5 px gap, row contadorIconRoom / 2 with a
                            // 10 px gap. With at most 2 entries per page, both sit in one row.
                            Rect itemRect = new Rect(this.itemBackgroundRectSpecial.x + (this.itemBackgroundRectSpecial.width * (contadorIconRoom % 2) + 5f * (contadorIconRoom % 2)), this.itemBackgroundRectSpecial.y + (this.itemBackgroundRectSpecial.height * (contadorIconRoom / 2) + 10f * (contadorIconRoom / 2)), this.itemBackgroundRectSpecial.width, this.itemBackgroundRectSpecial.height);
                            GUI.DrawTexture(itemRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.backgroundItem));
                            try
                            {
                                // Field 1 of the name is the arena index. If it fails to parse or
                                // to index arenas, the placeholder label is drawn instead of the
                                // image.
                                GUI.DrawTexture(itemRect.SumarRectas(this.iconRectSpecial), ArenaImagesAtlas.instance.GetTexture(this.arenas[int.Parse(PhotonNetwork.GetRoomList()[iteracionListRooms].name.Split(new char[]
                                {
                                    this.separadorDatosRoom
                                })[1])].image));
                            }
                            catch
                            {
                                GUI.Label(itemRect.SumarRectas(this.iconRectSpecial), "LoadingImage", "LoadingImageSpecial");
                            }
                            GUI.DrawTexture(itemRect.SumarRectas(this.buttonRectSpecial), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                            GUI.Label(itemRect.SumarRectas(this.buttonRectSpecial), "PLAY", "ButtonShopSpecial");
                            if (GUI.Button(itemRect.SumarRectas(this.buttonRectSpecial), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                            {
                                SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
                                // Switches the tab to connection progress until OnJoinedRoom or
                                // OnPhotonJoinRoomFailed clears the flag.
                                this.procesandoNetwork = true;
                                PhotonNetwork.JoinRoom(PhotonNetwork.GetRoomList()[iteracionListRooms].name);
                            }
                            try
                            {
                                // Shows the creator name, then the arena name with players/max. A
                                // name that fails to parse shows "Loading Offer..." instead.
                                GUI.Label(itemRect.SumarRectas(this.textRectSpecial), PhotonNetwork.GetRoomList()[iteracionListRooms].name.Split(new char[]
                                {
                                    this.separadorDatosRoom
                                })[0], "NameShopSpecial");
                                GUI.Label(itemRect.SumarRectas(this.textRectSpecial), string.Concat(new object[]
                                {
                                    this.arenas[int.Parse(PhotonNetwork.GetRoomList()[iteracionListRooms].name.Split(new char[]
                                    {
                                        this.separadorDatosRoom
                                    })[1])].name,
                                    " ",
                                    PhotonNetwork.GetRoomList()[iteracionListRooms].playerCount,
                                    "/",
                                    PhotonNetwork.GetRoomList()[iteracionListRooms].maxPlayers
                                }), "NameShopSpecialMini");
                            }
                            catch
                            {
                                GUI.Label(itemRect.SumarRectas(this.textRectSpecial), "Loading Offer...", "NameShopSpecial");
                            }
                        }
                        iteracionListRooms++;
                        contadorIconRoom++;
                    }
                    // Example: for rooms [pvp, other, pvp], the last match is at index 2, so
                    // numeroRooms is 3 and DrawPagination shows (3-1)/2+1 = 2 pages.
                    int numeroRooms = 0;
                    for (int j = 0; j < PhotonNetwork.GetRoomList().Length; j++)
                    {
                        if (PhotonNetwork.GetRoomList()[j].name.Split(new char[]
                        {
                            this.separadorDatosRoom
                        })[2] == this.identificadorOnline)
                        {
                            numeroRooms = j + 1;
                        }
                    }
                    // The pages run to the last matching room, two list slots a page.
                    this.DrawPagination(numeroRooms, 2);
                    GUI.DrawTexture(this.buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                    GUI.Label(this.buttonRectDisconnect, "DISCONNECT", "ButtonShop");
                    if (GUI.Button(this.buttonRectDisconnect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
                        PhotonNetwork.Disconnect();
                    }
                }
                else
                {
                    GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, -17f, 0f, 0f)), "No matchs found", "onlineConectingTitle");
                    GUI.Label(this.estadoOnlineTitleRect.SumarRectas(new Rect(0f, 17f, 0f, 0f)), this.GetConnectingDots(), "onlineConectingTitle");
                    GUI.Label(this.estadoOnlineDescriptionRect.SumarRectas(new Rect(0f, -17f, 0f, 0f)), "Currently there is no room created\nwhen a panel shall list is automatically updated.", "onlineConectingDescription");
                    GUI.Label(this.rectaDescOnline.SumarRectas(new Rect(0f, -22f, 0f, 0f)), "The rooms created by users will be displayed in list form, may select one and enter the departure of another user. If take long to show results is that no other user is playing now.", "descriptionOnlineMode");
                    GUI.DrawTexture(this.buttonRectDisconnect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
                    GUI.Label(this.buttonRectDisconnect, "DISCONNECT", "ButtonShop");
                    if (GUI.Button(this.buttonRectDisconnect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                    {
                        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
                        PhotonNetwork.Disconnect();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans the lobby room list and joins the first room whose third name field matches
    /// identificadorOnline, returning true. With an empty list or no match, it creates a new room
    /// through OnPhotonRandomJoinFailed and returns false.
    /// </summary>
    private bool RandomRoomConnect()
    {
        if (PhotonNetwork.GetRoomList().Length > 0)
        {
            for (int i = 0; i < PhotonNetwork.GetRoomList().Length; i++)
            {
                if (PhotonNetwork.GetRoomList()[i].name.Split(new char[]
                {
                    this.separadorDatosRoom
                })[2] == this.identificadorOnline)
                {
                    // JoinRoom is asynchronous. The result arrives later in OnJoinedRoom or
                    // OnPhotonJoinRoomFailed.
                    PhotonNetwork.JoinRoom(PhotonNetwork.GetRoomList()[i].name);
                    return true;
                }
            }
        }
        else
        {
            this.OnPhotonRandomJoinFailed();
            return false;
        }
        this.OnPhotonRandomJoinFailed();
        return false;
    }

    /// <summary>
    /// Master-only start timer. After waiting, it loads the arena only if this client is still in a
    /// full room and no newer call has taken a ticket since. For example, if a player leaves and
    /// the room fills again, the first run finds its ticket out of date and does nothing.
    /// </summary>
    private IEnumerator LoadLevelTime(float time)
    {
        this.rutinaEmpezarPartida++;
        int rutinaNumber = this.rutinaEmpezarPartida;
        yield return base.StartCoroutine(HerramientasSistema.instance.WaitForRealSeconds(time));
        if (PhotonNetwork.inRoom && PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers && rutinaNumber == this.rutinaEmpezarPartida)
        {
            // Hiding and closing the room first stops new players from finding or joining it once
            // the match begins.
            PhotonNetwork.room.visible = false;
            PhotonNetwork.room.open = false;
            // Because ConnectServer set automaticallySyncScene, the other clients in the room load
            // the same scene after the master does.
            PhotonNetwork.LoadLevel(this.arenas[arenaSeleccionada].sceneName);
        }
        // The latest ticket resets it, so the next time the room fills in MyOnGUI a new countdown
        // can start; a stale one leaves the newer countdown running.
        if (rutinaNumber == this.rutinaEmpezarPartida) this.partidaEmpezando = false;
        yield break;
    }

    /// <summary>
    /// Confirm handler named in the start notice. It acts only while a start is still pending,
    /// since a player leaving clears partidaEmpezando.
    /// </summary>
    public void StartGameDone()
    {
        if (this.partidaEmpezando)
        {
            this.estadoOnline = EstadosOnline.empezandoPartida;
            // Reopens the window so it shows the "Starting Arena" view. While estadoOnline is
            // empezandoPartida, the close button and Escape are ignored.
            this.ActiveMenu();
        }
    }

    /// <summary>
    /// Declining the start notice drops the whole connection. OnDisconnectedFromPhoton then resets
    /// this window, and the others in the room see a player disconnect, which cancels their pending
    /// start.
    /// </summary>
    public void StartGameClose()
    {
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Stores the button choice, switches the tab to connection progress and turns on scene sync.
    /// VentanaOnline takes over once PhotonNetwork reports being in the lobby.
    /// </summary>
    private void ConnectServer(ArenaWindow.ButtonTypeOnline buttonType)
    {
        this.buttonTypePressed = buttonType;
        this.procesandoNetwork = true;
        PhotonNetwork.automaticallySyncScene = true;
        // A connection is started only from the peer's PeerCreated state. In any other state the
        // existing connection state is used as it is.
        if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
        {
            PhotonNetwork.ConnectUsingSettings("0.9");
        }
        // Uses the stored username as the Photon player name when none is set yet. That name is
        // shown in the room's player list.
        if (string.IsNullOrEmpty(PhotonNetwork.playerName))
        {
            PhotonNetwork.playerName = ObscuredPrefs.GetString("username");
        }
    }

    /// <summary>
    /// Draws the page counter with a back button on the left quarter and a forward button on the
    /// right quarter. longitud is the item count and itemsPorPagination the number of items per
    /// page.
    /// </summary>
    private void DrawPagination(int longitud, int itemsPorPagination)
    {
        GUI.DrawTexture(this.rectaPagination, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pagination));
        // Total pages are (longitud-1)/itemsPorPagination+1 in integer division. For example, 5
        // items at 2 per page give 4/2+1 = 3 pages; 0 items at 1 per page give -1/1+1 = 0.
        GUI.Label(this.rectaPagination, string.Concat(new object[]
        {
            this.pagination_actual + 1,
            "/",
            (longitud - 1) / itemsPorPagination + 1
        }), "PaginationText");
        // GUI.Button is evaluated before the bounds check, so a click on the first page is used up
        // without any change or sound.
        if (GUI.Button(new Rect(this.rectaPagination.x, this.rectaPagination.y, this.rectaPagination.width / 4f, this.rectaPagination.height), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) && this.pagination_actual > 0)
        {
            SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"), 1f);
            this.pagination_actual--;
        }
        // Moves forward only when another page exists. For example, on the last of 3 pages, 2+1 <
        // 3 fails.
        if (GUI.Button(new Rect(this.rectaPagination.x + this.rectaPagination.width / 4f * 3f, this.rectaPagination.y, this.rectaPagination.width / 4f, this.rectaPagination.height), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) && this.pagination_actual + 1 < (longitud - 1) / itemsPorPagination + 1)
        {
            SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"), 1f);
            this.pagination_actual++;
        }
    }

    /// <summary>
    /// Tab bar. Only the visible tabs are laid out, 81 px apart, so a hidden tab leaves no gap.
    /// </summary>
    private void VentanaPestanias()
    {
        int contadorPestanias = 0;
        for (int i = 0; i < this.pestanias.Length; i++)
        {
            // Tab 0 (arenas) shows only when not picking and not waiting. Tab 1 shows in every
            // state. Tab 2 (options) shows while picking or waiting. An index of 3 or above shows
            // only when not waiting.
            if ((i == 0 && !this.opcionesArena && !this.esperandoPartida) || (i == 1 && this.esperandoPartida) || (!this.esperandoPartida && !(i == 2) && !(i == 0)) || (i == 2 && (this.opcionesArena || this.esperandoPartida)))
            {
                Rect individualPestania = new Rect(this.rectaPestanias.x + 81 * contadorPestanias, this.rectaPestanias.y + 15f, this.rectaPestanias.width, this.rectaPestanias.height);
                if (this.pestaniaSeleccionada == this.pestanias[i].idPestania)
                {
                    GUI.DrawTexture(individualPestania, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaSel));
                    GUI.Label(individualPestania, this.pestanias[i].name, "PestaniaName");
                }
                else
                {
                    GUI.DrawTexture(individualPestania, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaNoSel));
                    GUI.Label(individualPestania, this.pestanias[i].name, "PestaniaNameBlack");
                }
                if (GUI.Button(individualPestania, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco))
                {
                    SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
                    // Resetting the page keeps an index from one paged view from carrying over
                    // into the next view.
                    this.pagination_actual = 0;
                    this.pestaniaSeleccionada = this.pestanias[i].idPestania;
                }
                contadorPestanias++;
            }
        }
    }

    /// <summary>
    /// Opens the window only when no other interface holds ConfiguracionGeneral.interfazInGame, and
    /// takes that flag. Returns whether it opened, so the caller can try again later.
    /// </summary>
    public bool ActiveMenu()
    {
        if (!ConfiguracionGeneral.interfazInGame)
        {
            this.activeMenu = true;
            ConfiguracionGeneral.interfazInGame = true;
            SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
            // Set only while outside a room, so the setting applies to rooms entered afterwards.
            if (!PhotonNetwork.inRoom)
            {
                PhotonNetwork.autoCleanUpPlayerObjects = true;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Always releases the interface flag. It disconnects from Photon only outside gameplay scenes
    /// (names containing PVE, PVP or ONLINE) and only when neither this window nor the dungeon
    /// window is waiting in a queue, so closing the window keeps a queued match.
    /// </summary>
    public void CloseMenu()
    {
        this.activeMenu = false;
        if (!Application.loadedLevelName.Contains("PVE") && !Application.loadedLevelName.Contains("PVP") && !Application.loadedLevelName.Contains("ONLINE") && PhotonNetwork.connected && !this.esperandoPartida && !GUIController.dungeonWindow.esperandoPartida)
        {
            PhotonNetwork.Disconnect();
        }
        SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
        ConfiguracionGeneral.interfazInGame = false;
    }

    /// <summary>
    /// Animated dots: floor(timeSinceLevelLoad*3 mod 4) gives 0 to 3 dots, changing every third of
    /// a second. For example, at t = 2 s, 6 mod 4 = 2 gives " . .".
    /// </summary>
    private string GetConnectingDots()
    {
        string dots = string.Empty;
        for (int dotCount = Mathf.FloorToInt(Time.timeSinceLevelLoad * 3f % 4f), i = 0; i < dotCount; i++)
        {
            dots += " .";
        }
        return dots;
    }

    public void OnJoinedRoom()
    {
        // Ignored while the window is closed or during gameplay scenes, so joining a match room
        // after the scene loads does not reset this state.
        if (this.activeMenu && !Application.loadedLevelName.Contains("ONLINE") && !Application.loadedLevelName.Contains("PVP") && !Application.loadedLevelName.Contains("PVE"))
        {
            try
            {
                // Reads the arena index, max players and game mode from fields 1, 3 and 4 of the
                // room name. Each parse failure only logs a warning and leaves the previous value
                // in place.
                this.arenaSeleccionada = int.Parse(PhotonNetwork.room.name.Split(new char[]
                {
                    this.separadorDatosRoom
                })[1]);
            }
            catch
            {
                Debug.LogWarning("Error en la Arena con dato " + PhotonNetwork.room.name.Split(new char[]
                {
                    this.separadorDatosRoom
                })[1]);
            }
            try
            {
                this.maxJugadores = int.Parse(PhotonNetwork.room.name.Split(new char[]
                {
                    this.separadorDatosRoom
                })[3]);
            }
            catch
            {
                Debug.LogWarning("Error en la Arena con dato " + PhotonNetwork.room.name.Split(new char[]
                {
                    this.separadorDatosRoom
                })[3]);
            }
            try
            {
                this.tipoArenaJuego = (ArenaWindow.TiposArenaJuegos)Enum.Parse(typeof(ArenaWindow.TiposArenaJuegos), PhotonNetwork.room.name.Split(new char[]
                {
                    this.separadorDatosRoom
                })[4]);
            }
            catch
            {
                Debug.LogWarning("Error en la Arena con dato " + PhotonNetwork.room.name.Split(new char[]
                {
                    this.separadorDatosRoom
                })[4]);
            }
            string identificador = PhotonNetwork.room.name.Split(new char[]
            {
                this.separadorDatosRoom
            })[2];
            this.procesandoNetwork = false;
            // Moving to conectado with procesandoNetwork cleared switches VentanaOnline to the
            // in-room views.
            this.estadoOnline = EstadosOnline.conectado;
            NotifyControl.instance.GenerarNotificacion(0, "Joined Room: " + PhotonNetwork.room.name.Split(new char[]
            {
                this.separadorDatosRoom
            })[0], 3f, TTN.Corner.BottomRight);
            Debug.Log("OnJoinedRoom");
            // A room with a different identifier stays joined; the mismatch is only logged.
            if (identificador != this.identificadorOnline)
            {
                Debug.LogWarning("Se ha intentado conectar una Arena de identificador pve con un identificador " + identificador);
            }
        }
    }

    /// <summary>
    /// A notification is shown on any disconnect. With the window open, a pending start is also
    /// cancelled, so the view goes back to waiting and the next fill shows a new countdown.
    /// </summary>
    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        NotifyControl.instance.GenerarNotificacion(0, "An User disconnected from Room", 3f, TTN.Corner.BottomRight);
        if (this.activeMenu)
        {
            this.partidaEmpezando = false;
            if (this.estadoOnline == EstadosOnline.empezandoPartida)
            {
                this.estadoOnline = EstadosOnline.conectado;
            }
        }
    }

    public void OnPhotonCreateRoomFailed()
    {
        if (this.activeMenu)
        {
            Debug.Log("OnPhotonCreateRoomFailed got called. This can happen if the room exists (even if not visible). Try another room name.");
        }
    }

    /// <summary>
    /// Clears the progress flag and state so the tab returns to the three start buttons.
    /// </summary>
    public void OnPhotonJoinRoomFailed()
    {
        if (this.activeMenu)
        {
            // Back to the online buttons.
            this.procesandoNetwork = false;
            this.estadoOnline = EstadosOnline.nulo;
            Debug.Log("OnPhotonJoinRoomFailed got called. This can happen if the room is not existing or full or closed.");
        }
    }

    /// <summary>
    /// Photon calls this when a random join fails, and RandomRoomConnect calls it directly when no
    /// arena room is listed. It picks a random arena and mode, then creates a room named in the
    /// usual dash-separated format.
    /// </summary>
    public void OnPhotonRandomJoinFailed()
    {
        if (this.activeMenu)
        {
            this.procesandoNetwork = false;
            // CRandom.Range's float result is truncated to an int to index arenas.
            this.arenaSeleccionada = (int)CRandom.Range(0f, this.arenas.Length);
            this.tipoArenaJuego = (ArenaWindow.TiposArenaJuegos)((int)CRandom.Range(0f, Enum.GetNames(typeof(ArenaWindow.TiposArenaJuegos)).Length));
            // The max players in the room name and in RoomOptions both come from the arena's value
            // here, not from the options slider.
            this.maxJugadores = this.arenas[this.arenaSeleccionada].maxJugadores;
            NotifyControl.instance.GenerarNotificacion(0, "Room Created: Waiting Players", 3f, TTN.Corner.BottomRight);
            PhotonNetwork.CreateRoom(string.Concat(new object[]
            {
                ObscuredPrefs.GetString("username"),
                this.separadorDatosRoom,
                this.arenaSeleccionada,
                this.separadorDatosRoom,
                this.identificadorOnline,
                this.separadorDatosRoom,
                this.arenas[this.arenaSeleccionada].maxJugadores,
                this.separadorDatosRoom,
                this.tipoArenaJuego
            }), new RoomOptions
            {
                maxPlayers = (byte)this.maxJugadores
            }, null);
            Debug.Log("OnPhotonRandomJoinFailed got called. Happens if no room is available (or all full or invisible or closed). JoinrRandom filter-options can limit available rooms.");
        }
    }

    /// <summary>
    /// OnCreatedRoom moves the flow to conectado. For a SELECT-created room, arenaSeleccionada is
    /// already set, so the owner's room view appears next.
    /// </summary>
    public void OnCreatedRoom()
    {
        if (this.activeMenu)
        {
            this.estadoOnline = EstadosOnline.conectado;
            Debug.Log("OnCreatedRoom");
        }
    }

    /// <summary>
    /// Acts only while waiting for a match: it resets all lobby state to its starting values and
    /// disconnects from Photon.
    /// </summary>
    public void OnLeftRoom()
    {
        if (this.esperandoPartida)
        {
            this.esperandoPartida = false;
            this.opcionesArena = false;
            this.partidaEmpezando = false;
            this.estadoOnline = EstadosOnline.nulo;
            this.arenaSeleccionada = -1;
            this.procesandoNetwork = false;
            this.pagination_actual = 0;
            PhotonNetwork.Disconnect();
        }
    }

    /// <summary>
    /// Resets the same lobby state as OnLeftRoom, whether or not the window is open, so the next
    /// opening starts on the three buttons. The notification appears only while the window is open.
    /// </summary>
    public void OnDisconnectedFromPhoton()
    {
        this.esperandoPartida = false;
        this.opcionesArena = false;
        this.partidaEmpezando = false;
        this.estadoOnline = EstadosOnline.nulo;
        this.arenaSeleccionada = -1;
        this.procesandoNetwork = false;
        this.pagination_actual = 0;
        if (this.activeMenu)
        {
            NotifyControl.instance.GenerarNotificacion(0, "Disconnected from Zalreren", 3f, TTN.Corner.BottomRight);
            Debug.Log("Disconnected from Photon.");
        }
    }

    /// <summary>
    /// Starts the 90-second server-full wait that MyOnGUI counts down and VentanaMaxCCU displays.
    /// </summary>
    public void OnPhotonMaxCccuReached()
    {
        if (this.activeMenu)
        {
            this.servidorLlenoMaxCCU = true;
            this.timeToConnectCCU = 90f;
            Debug.Log("Se ha alcanzado el maximo de jugadores en el servidor");
        }
    }

    /// <summary>
    /// Only logs the status and server address. The state is left as it was.
    /// </summary>
    public void OnFailedToConnectToPhoton(object parameters)
    {
        if (this.activeMenu)
        {
            Debug.Log(string.Concat(new object[]
            {
                "OnFailedToConnectToPhoton. StatusCode: ",
                parameters,
                " ServerAddress: ",
                PhotonNetwork.networkingPeer.ServerAddress
            }));
        }
    }
}
