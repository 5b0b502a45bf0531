/*
 * Draws a mission window with three tabs: a paged grid of the player's assigned missions, a
 * details view for one of them, and an offer view for a mission handed out by an NPC. MyOnGUI is
 * called on each GUI pass and picks the view from pestaniaSeleccionada. The list and details views
 * read the local missions array, which LoadMissions rebuilds on every open, accept, complete or
 * remove. The offer view reads MissionsControl.instance.missions directly through missionInAssign.
 * ActiveMenu and CloseMenu take and release the shared ConfiguracionGeneral.interfazInGame flag,
 * which MoreMenu tests the same way.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;


public class Missions : Windows {
   //========= CONTROLES
   [HideInInspector]
   public bool activeMenu;
   /// <summary>
   /// Start overwrites any inspector value with the component on the parent; while its activeMenu
   /// is true this window draws nothing, so a confirmation dialog replaces it.
   /// </summary>
   public NotifyWindow notifyWindow;     //ventana de la notificacion...

   //========= MISIONES
   public MissionsControl.Missions[] missions;
   /// <summary>
   /// Zero-based page, six missions per page; page 1 starts at missions[6].
   /// </summary>
   int pagination_actual;                //pagina actual de la paginacion...
                                        //presentacion de los items
   [HideInInspector]
   public Rect itemBackgroundRect, buttonRect, iconRect, titleDetailsRect, descriptionDetailsRect,
   prizesRect, upButtonRect;
   public string estadoMisiones = "Loading missions...";
   /// <summary>
   /// Index into the local missions array, not into MissionsControl, so it is only meaningful until
   /// the next LoadMissions.
   /// </summary>
   int misionInDetails;                  //mision actual que se  esta mostrando en details...
   [HideInInspector]
   public float separadorHorizontal = 30f, separadorVertial = 30f, separacionPrizes = 30f;

   /// <summary>
   /// Starts true so the list tab shows estadoMisiones until LoadMissions finds at least one
   /// assigned mission.
   /// </summary>
   bool loadingMissions = true;

   /// <summary>
   /// Index into MissionsControl.instance.missions, set by AssignMissionFrame and used only by the
   /// offer view.
   /// </summary>
   int missionInAssign;
   /// <summary>
   /// NPC that opened the window through AssignMissionFrame; null when the window was opened some
   /// other way.
   /// </summary>
   GameObject npcInMenu;
   /// <summary>
   /// Indexed by mission_type cast to int, so that value must stay within 0..5.
   /// </summary>
   Texture2D[] iconType = new Texture2D[6];

   //==================================================================================================
   //METODOS
   //==================================================================================================
   //INICIO...
   void Start() {
      // The component is taken from the parent transform, so this window must sit under the object
      // carrying NotifyWindow.
      notifyWindow = transform.parent.GetComponent<NotifyWindow>();

      OrdenarPestanias();                 //incialización de pestañas...
      // Sorts the inspector-assigned array only; LoadMissions later replaces it and does not sort
      // again.
      OrdenarObjetos();                   //ordenar misiones por su idUnico

      //llenar los arrays de iconos...
      iconType[0] = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.iconMission_Enemy);
      iconType[1] = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.iconMission_Normal);
      iconType[2] = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.iconMission_FindPlace);
      iconType[3] = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.iconMission_TalkWithNPC);
      iconType[4] = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.titleArena);
      iconType[5] = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.iconMission_Dungeon);
   }


   //creacion del panel de la ventana de misiones...
   public void MyOnGUI() {
      // Nothing draws while the notification window is up, which also stops this window's buttons
      // from taking the click.
      if (activeMenu == true && notifyWindow.activeMenu == false) {
         GUI.DrawTexture(rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_background_0));
         GUI.DrawTexture(rectaEffectLine, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_effectLine));
         GUI.DrawTexture(rectaTitle, MainGUIAtlas.instance.GetTexture(title));
         VentanaPestanias();
         // While loading, tab 1 falls through to the list, so the details view never indexes an
         // array that has not been built yet.
         if (pestaniaSeleccionada == 2)
            VentanaNewMission();
         else if (pestaniaSeleccionada == 0 || loadingMissions == true)
            VentanaMissions();
         else if (pestaniaSeleccionada == 1)
            VentanaDetails();

         //botón de cerrar menu, regresa al modo "InGame"...
         if (GUI.Button(new Rect(705, 100, 70, 70), string.Empty,
         ConfiguracionGeneral.instance.estiloEnBlanco) || Input.GetKeyDown(KeyCode.Escape))
            CloseMenu();
      }
   }


   //MOSTRAR EL MENU DE MISSIONS
   public void VentanaMissions() {
      if (loadingMissions == true) {
         GUI.Label(rectaBakcground, estadoMisiones, "EstadoLoading");
      } else {
         //for para seleccionar los 6 items dependiendo de la página actual...
         for (int i = pagination_actual * 6, e = 0; i < missions.Length && e < 6; i++, e++) {
            // Two columns and three rows: e % 2 picks the column and e / 2 the row; for e = 3 the
            // cell is one width plus separadorHorizontal right and one height plus
            // separadorVertial down.
            Rect vectorAuxiliarRect = new Rect(itemBackgroundRect.x + ((itemBackgroundRect.width * (e % 2)) + separadorHorizontal * (e % 2)),
                                              itemBackgroundRect.y + ((itemBackgroundRect.height * (e / 2)) + separadorVertial * (e / 2)),
                                              itemBackgroundRect.width, itemBackgroundRect.height);
            GUI.DrawTexture(vectorAuxiliarRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.backgroundItem));

            // iconRect and buttonRect are offsets combined with the cell rect, so they are laid
            // out relative to each item.
            GUI.DrawTexture(HerramientasSistema.SumarRectas(vectorAuxiliarRect, iconRect), iconType[(int)missions[i].mission_type]);
            // A mission counts as done once numActual reaches numToComplete, even before it is
            // turned in.
            if (missions[i].numActual >= missions[i].numToComplete) {
               GUI.DrawTexture(HerramientasSistema.SumarRectas(vectorAuxiliarRect, buttonRect), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));

               GUI.Label(HerramientasSistema.SumarRectas(vectorAuxiliarRect, buttonRect), "DONE", "ButtonShop");
            } else {

               GUI.DrawTexture(HerramientasSistema.SumarRectas(vectorAuxiliarRect, buttonRect), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_1));

               GUI.Label(HerramientasSistema.SumarRectas(vectorAuxiliarRect, buttonRect), "MORE", "ButtonShop");
            }


            // The transparent button is drawn after the texture and label so the whole button area
            // is clickable.
            if (GUI.Button(HerramientasSistema.SumarRectas(vectorAuxiliarRect, buttonRect), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {
               SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1);
               // i is the absolute index into missions, not the cell number e, so details work on
               // any page.
               misionInDetails = i;
               pestaniaSeleccionada = 1;  //nos vamos a details para ver mas sobre la mision...
            }

            GUI.Label(HerramientasSistema.SumarRectas(vectorAuxiliarRect, iconRect), missions[i].shortMissionTitle, "NameShop");
         }


         //paginacion...
         DrawPagination(missions.Length, 6);
      }
   }

   /// <summary>
   /// Page count is (longitud - 1) / itemsPorPagination + 1; with 13 missions and 6 per page that
   /// is 12 / 6 + 1 = 3.
   /// </summary>
   void DrawPagination(int longitud, int itemsPorPagination) {
      GUI.DrawTexture(rectaPagination, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pagination));

      // Called only once missions is loaded, so longitud is at least 1 and the page count at least
      // 1.
      GUI.Label(rectaPagination, ((pagination_actual + 1) + "/" + (((longitud - 1) / itemsPorPagination) + 1)), "PaginationText");

      // The left quarter of the strip goes back a page; GUI.Button is evaluated first, so on page
      // 0 the click is still consumed but nothing changes.
      if (GUI.Button(new Rect(rectaPagination.x, rectaPagination.y, rectaPagination.width / 4f, rectaPagination.height),
      string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) && pagination_actual > 0) {
         SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"), 1);
         pagination_actual--;

      }

      // The right quarter moves forward only while another page exists; with 13 missions
      // pagination_actual stops at 2.
      if (GUI.Button(new Rect(rectaPagination.x + rectaPagination.width / 4f * 3f, rectaPagination.y, rectaPagination.width / 4f, rectaPagination.height),
      string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) && pagination_actual + 1 < ((longitud - 1) / (itemsPorPagination) + 1)) {
         SoundManager.PlaySFX(SoundManager.Load("UI Click Aftertap (mono)"), 1);
         pagination_actual++;

      }
   }

   public void VentanaDetails() {
      GUI.DrawTexture(upButtonRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));

      GUI.Label(upButtonRect, "REMOVE", "ButtonShop");

      // Removal is not done here; only a confirmation is raised.
      if (GUI.Button(upButtonRect, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {
         SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1);
         // Passes this GameObject, the method name RemoveMission and the index as the last
         // argument, matching RemoveMission's int parameter.
         notifyWindow.GenerarNotificacion("Are you sure you want to delete the quest \"" + missions[misionInDetails].shortMissionTitle + "\"?",
                                          gameObject, "RemoveMission", null,
                                          NotifyWindow.WindowType.confirmAlert,
                                          misionInDetails);
      }

      // Progress label in the same slot the offer view uses for its action button.
      GUI.Label(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), "Objetive: " + missions[misionInDetails].numActual + "/" + missions[misionInDetails].numToComplete, "RightTextMissions");

      //titulo detalle missions...
      GUI.Label(itemBackgroundRect, missions[misionInDetails].missionTitle, "BigNameMission");

      //descripcion de la mision details...
      GUI.Box(descriptionDetailsRect, missions[misionInDetails].missionDescription);


      //PRIZES DE LA MISION SELECCIONADA...
      int moverPosicionBoton = 0;

      // Prize slots are packed left to right, and rewards of zero take no slot; with no coins,
      // experience takes slot 0.
      if (missions[misionInDetails].coins > 0) {
         PrizeShow(MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.yellowButton), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.coinIcon), ("" + missions[misionInDetails].coins), moverPosicionBoton);
         moverPosicionBoton++;
      }

      if (missions[misionInDetails].experiencia > 0) {
         PrizeShow(MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.blueButton), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.expIcon), ("" + missions[misionInDetails].experiencia), moverPosicionBoton);
         moverPosicionBoton++;
      }

      //ITEMS QUE OTORGA LA MISION...
      for (int i = 0; i < missions[misionInDetails].idItemsWin.Length; i++) {
         // Each id in idItemsWin indexes ItemsControl.instance.items, so every id must be a valid
         // index there.
         PrizeShow(MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.redButton), ItemsControl.instance.items[missions[misionInDetails].idItemsWin[i]].itemImage, "ITEM", moverPosicionBoton);
         moverPosicionBoton++;
      }
   }

   public void VentanaNewMission() {
      // Completed missions get no button or status line; only the title and final comment are
      // shown below.
      if (MissionsControl.instance.missions[missionInAssign].completada == false) {
         // Turning in needs both the target count and the assigned flag; a finished but unassigned
         // mission falls to the checks below.
         if (MissionsControl.instance.missions[missionInAssign].numActual >= MissionsControl.instance.missions[missionInAssign].numToComplete
         && MissionsControl.instance.missions[missionInAssign].asignada == true) {
            GUI.DrawTexture(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_1));

            GUI.Label(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), "COMPLETE", "ButtonShop");

            if (GUI.Button(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), string.Empty,
            ConfiguracionGeneral.instance.estiloEnBlanco)) {
               MissionsControl.instance.missions[missionInAssign].Terminar();
               StartCoroutine(LoadMissions());
            }
         } else if (MissionsControl.misionesAsignadas < MissionsControl.maximoMisionesAsignadas)  //limite para asignar misiones...
         {
            // The assignment limit is tested before the level and assigned flag, so at the limit
            // even an assigned mission shows Maximum of missions instead of its progress.
            if (MissionsControl.instance.missions[missionInAssign].nivelMision <= PlayerController.instance.GetPlayerLevel()) {
               if (MissionsControl.instance.missions[missionInAssign].asignada == false) {
                  GUI.DrawTexture(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_1));

                  GUI.Label(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), "ACCEPT", "ButtonShop");

                  if (GUI.Button(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), string.Empty,
                  ConfiguracionGeneral.instance.estiloEnBlanco)) {
                     // Accepting reloads the assigned list, then closes the window and notifies
                     // the NPC through CloseMenu.
                     MissionsControl.instance.missions[missionInAssign].IniciarMision();
                     StartCoroutine(LoadMissions());
                     CloseMenu();
                  }
               } else {
                  GUI.Label(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), "Objetive: " + MissionsControl.instance.missions[missionInAssign].numActual + "/" + MissionsControl.instance.missions[missionInAssign].numToComplete, "RightTextMissions");
               }
            } else {
               GUI.Label(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), "Insuficient Level", "RightTextMissions");
            }
         } else {
            GUI.Label(HerramientasSistema.SumarRectas(titleDetailsRect, buttonRect), "Maximum of missions", "RightTextMissions");
         }
      }
      //descripcion de la mision details...
      GUI.Label(itemBackgroundRect, MissionsControl.instance.missions[missionInAssign].missionTitle, "BigNameMission");
      // The level check is repeated here so an under-level player sees the refusal text in place
      // of the description.
      if (MissionsControl.instance.missions[missionInAssign].nivelMision <= PlayerController.instance.GetPlayerLevel()) {
         if (MissionsControl.instance.missions[missionInAssign].completada == false) {
            GUI.Box(descriptionDetailsRect, MissionsControl.instance.missions[missionInAssign].missionDescription);
         } else {
            GUI.Box(descriptionDetailsRect, MissionsControl.instance.missions[missionInAssign].missionFinalComment);
         }
      } else {
         // Builds the refusal from the stored username; the mission description stays hidden until
         // the level is reached.
         GUI.Box(descriptionDetailsRect, "Sorry " + ObscuredPrefs.GetString("username") + ", this mission will still exceeds level, you should come back when you have reached greater power");
      }
      //PRIZES DE LA MISION SELECCIONADA...
      if (MissionsControl.instance.missions[missionInAssign].completada == false) {
         int moverPosicionBoton = 0;

         if (MissionsControl.instance.missions[missionInAssign].coins > 0) {
            PrizeShow(MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.yellowButton), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.coinIcon), ("" + MissionsControl.instance.missions[missionInAssign].coins), moverPosicionBoton);
            moverPosicionBoton++;
         }

         if (MissionsControl.instance.missions[missionInAssign].experiencia > 0) {
            PrizeShow(MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.blueButton), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.expIcon), ("" + MissionsControl.instance.missions[missionInAssign].experiencia), moverPosicionBoton);
            moverPosicionBoton++;
         }

         //ITEMS QUE OTORGA LA MISION...
         for (int i = 0; i < MissionsControl.instance.missions[missionInAssign].idItemsWin.Length; i++) {
            PrizeShow(MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.redButton), ItemsControl.instance.items[MissionsControl.instance.missions[missionInAssign].idItemsWin[i]].itemImage, "ITEM", moverPosicionBoton);
            moverPosicionBoton++;
         }
      }
   }

   /// <summary>
   /// Entry point for an NPC offering mission idMission; it stores the NPC so CloseMenu can notify
   /// it.
   /// </summary>
   public void AssignMissionFrame(int idMission, GameObject npcInMenuHere) {
      npcInMenu = npcInMenuHere;
      ActiveMenu();
      missionInAssign = idMission;
      // Selecting tab 2 makes VentanaPestanias show only the offer tab and MyOnGUI route to
      // VentanaNewMission.
      pestaniaSeleccionada = 2;
   }

   /// <summary>
   /// Acts on misionInDetails, the mission open in the details view when REMOVE was pressed.
   /// </summary>
   public void RemoveMission(int missionInDetailsSend) {
      missions[misionInDetails].Eliminar();
      StartCoroutine(LoadMissions());
      // Page and tab reset because the rebuilt array is shorter, so the old page or index may no
      // longer exist.
      pagination_actual = 0;
      pestaniaSeleccionada = 0;
   }

   /// <summary>
   /// prize is the slot number; each slot is shifted right by one prizesRect width plus
   /// separacionPrizes per slot, e.g. slot 2 adds width + 2 * separacionPrizes.
   /// </summary>
   void PrizeShow(Texture2D boxIcon, Texture2D icon, string valueToShow, int prize) {
      Rect vectorPremio = HerramientasSistema.SumarRectas(prizesRect, new Rect(prizesRect.width + (separacionPrizes) * prize, 0, 0, 0));
      GUI.DrawTexture(vectorPremio, boxIcon);
      // Icon sits at the left of the box, as tall as the box and 10 units narrower than that
      // height.
      GUI.DrawTexture(new Rect(vectorPremio.x, vectorPremio.y, vectorPremio.height - 10f, vectorPremio.height), icon);
      GUI.Label(HerramientasSistema.SumarRectas(prizesRect, new Rect(prizesRect.width + (separacionPrizes) * prize, 0, 0, 0)), valueToShow, "PrizeText");
   }

   /// <summary>
   /// All work runs synchronously up to the final yield, so callers see the new state on the same
   /// frame they start it.
   /// </summary>
   public IEnumerator LoadMissions() {
      loadingMissions = true;
      estadoMisiones = "Loading missions...";

      // First pass counts assigned missions so the array can be sized exactly before the second
      // pass fills it.
      int missionsAsignedCount = 0;
      for (int e = 0; e < MissionsControl.instance.missions.Length; e++) {
         if (MissionsControl.instance.missions[e].asignada == true) {
            missionsAsignedCount++;
         }
      }

      if (missionsAsignedCount > 0) {
         // Array is only replaced when at least one mission is assigned.
         missions = new MissionsControl.Missions[missionsAsignedCount];

         int i = 0;
         int contador = 0;
         while (i < MissionsControl.instance.missions.Length) {
            if (MissionsControl.instance.missions[i].asignada == true) {
               missions[contador] = MissionsControl.instance.missions[i];
               contador++;
            }
            i++;
         }
         // Cleared only on success; with nothing assigned loadingMissions stays true and the list
         // shows the message below instead of an empty grid.
         loadingMissions = false;
      } else {
         estadoMisiones = "Currently do not have any assigned mission,\nfind a NPC with mission and ask him.";
      }
      // The single yield just lets this run as a coroutine; it ends one frame later with nothing
      // left to do.
      yield return null;
   }


   //ordenar objetos!
   public void OrdenarObjetos() {
      MissionsControl.Missions auxiliar;

      // Bubble sort by ascending idUnico: length - 1 full passes, each swapping adjacent pairs
      // that are out of order; an empty or one-item array is left as is.
      for (int i = 1; i < missions.Length; i++) {
         for (int e = 0; e < missions.Length - 1; e++) {
            if (missions[e].idUnico > missions[e + 1].idUnico) {
               //intercambio de posiciones!
               auxiliar = missions[e];
               missions[e] = missions[e + 1];
               missions[e + 1] = auxiliar;
            }
         }
      }
   }

   //===========================================================
   //ACTIVACIÓN Y DESACTIVACIÓN DE LA VENTANA DE MISIONES...
   //===========================================================
   //metodo llamado por el botón que activa la ventana...
   public bool ActiveMenu() {
      // Refuses and returns false while any window holds the shared flag, so a second window
      // cannot open over this one.
      if (ConfiguracionGeneral.interfazInGame == false) {
         SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1);
         activeMenu = true;
         StartCoroutine(LoadMissions());
         // Set after LoadMissions so the flag marks this window as the owner.
         ConfiguracionGeneral.interfazInGame = true;
         return true;
      }
      return false;
   }

   //metodo llamado para cerrar el menu...
   public void CloseMenu() {
      SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1);
      pestaniaSeleccionada = 0;
      activeMenu = false;
      // The empty catch lets closing finish when npcInMenu is null because the window was not
      // opened by an NPC.
      try {
         npcInMenu.SendMessage("ControllerCloseMenu");
      }
      catch {
      }
      npcInMenu = null;
      ConfiguracionGeneral.interfazInGame = false;
   }

   //pestañas de la ventana de misiones...
   void VentanaPestanias() {
      int contadorPocicionesPestanas = 0;
      for (int i = 0; i < pestanias.Length; i++) {
         // Array index 2 is the offer tab: it appears alone while tab 2 is selected, and otherwise
         // only the other tabs are drawn.
         if ((pestaniaSeleccionada != 2 && i != 2) || (pestaniaSeleccionada == 2 && i == 2)) {
            // Only visible tabs advance the counter, so tabs sit 81 units apart with no gap where
            // a hidden tab was skipped.
            Rect vectorBaseBoton = new Rect(rectaPestanias.x + (81 * contadorPocicionesPestanas), rectaPestanias.y + 15, rectaPestanias.width, rectaPestanias.height);
            // Highlighting compares idPestania with the selection, while visibility above uses the
            // array index.
            if (pestaniaSeleccionada == pestanias[i].idPestania) {
               GUI.DrawTexture(vectorBaseBoton, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaSel));
               GUI.Label(vectorBaseBoton, pestanias[i].name, "PestaniaName");
            } else {
               GUI.DrawTexture(vectorBaseBoton, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaNoSel));
               GUI.Label(vectorBaseBoton, pestanias[i].name, "PestaniaNameBlack");
            }
            if (GUI.Button(vectorBaseBoton, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)) {
               SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1);
               pestaniaSeleccionada = pestanias[i].idPestania;
            }
            contadorPocicionesPestanas++;
         }
      }
   }
}
