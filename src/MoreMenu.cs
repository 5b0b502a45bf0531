/*
 * Draws a small options menu whose four stacked buttons open the arena window, open the dungeon
 * window, quit after turning off automatic login, or simply quit. MyOnGUI draws only while
 * activeMenu is true, and the open and close methods take and release the shared
 * ConfiguracionGeneral.interfazInGame flag.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MoreMenu : MonoBehaviour {

   /// <summary>
   /// Private, so the menu can only be shown through ActiveMenu.
   /// </summary>
   bool activeMenu = false;
   [HideInInspector]
   public Rect rectaBakcground;


   public void MyOnGUI() {
      if (activeMenu == true) {
         GUI.DrawTexture(rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.moreWindowBackground));
         //botones de opciones...
         if (GUI.Button(new Rect(rectaBakcground.x + 150, rectaBakcground.y + 92, rectaBakcground.width - 300, rectaBakcground.height / 6), string.Empty,
         ConfiguracionGeneral.instance.estiloEnBlanco)) {
            // Closing first releases interfazInGame, which the arena window's ActiveMenu needs
            // before it will open.
            CloseMenu();
            GUIController.arenaWindow.ActiveMenu();
         }
         if (GUI.Button(new Rect(rectaBakcground.x + 150, rectaBakcground.y + rectaBakcground.height / 6 + 92, rectaBakcground.width - 300, rectaBakcground.height / 6), string.Empty,
         ConfiguracionGeneral.instance.estiloEnBlanco)) {
            CloseMenu();
            GUIController.dungeonWindow.ActiveMenu();
         }
         if (GUI.Button(new Rect(rectaBakcground.x + 150, rectaBakcground.y + rectaBakcground.height / 6 * 2 + 92, rectaBakcground.width - 300, rectaBakcground.height / 6), string.Empty,
         ConfiguracionGeneral.instance.estiloEnBlanco)) {
            // Stored through ObscuredPrefs, so the automatic-login setting is off when the game
            // quits.
            ObscuredPrefs.SetBool("checklogin_automaticlogin", false);
            Application.Quit();
         }
         if (GUI.Button(new Rect(rectaBakcground.x + 150, rectaBakcground.y + rectaBakcground.height / 6 * 3 + 92, rectaBakcground.width - 300, rectaBakcground.height / 6), string.Empty,
         ConfiguracionGeneral.instance.estiloEnBlanco)) {
            Application.Quit();
         }


         //cerrar el menu...
         if (GUI.Button(new Rect(585, 86, 70, 70), string.Empty,
         ConfiguracionGeneral.instance.estiloEnBlanco)) {
            CloseMenu();
         }
      }
   }


   //metodo llamado por el botón que activa la ventana...
   public bool ActiveMenu() {
      // Returns false without changing anything while another window holds the shared flag.
      if (ConfiguracionGeneral.interfazInGame == false) {
         activeMenu = true;
         ConfiguracionGeneral.interfazInGame = true;
         return true;
      }
      return false;
   }

   //métodos para activar y cerrar la ventana...
   public void CloseMenu() {
      activeMenu = false;
      SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 0.75f);
      ConfiguracionGeneral.interfazInGame = false;
   }
}
