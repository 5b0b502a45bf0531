/*
 * Keeps the game's item catalogue and its saved state: it loads each item's count and equipped
 * flag from the database through ControlBD coroutines, writes changes back, and adds or removes
 * equipped items' stat bonuses on a CharSpec. ControlBD calls back into the private handlers whose
 * names are passed as strings, and those handlers parse the response into the items array. The
 * nested Items class holds one item's data and its buy, sell, destroy, pick-up, use and equip
 * actions. Each action changes the local count first, then rebuilds the effect list and saves
 * through the singleton instance, so instance must be set before any item action runs.
 */
using UnityEngine;
using System.Collections;

public class ItemsControl : MonoBehaviour {
    /// <summary>
    /// Singleton reached by every Items object, since those are plain serializable objects and
    /// cannot start coroutines themselves.
    /// </summary>
    public static ItemsControl instance;

	/// <summary>
	/// Set true when a save response fails verification in ItemDataUpdate.
	/// </summary>
	public bool errorUpdatingData;
	public Items[] items;
	/// <summary>
	/// Rebuilt by ActualizarConsumibles; holds the subset of items whose effect is currently
	/// usable.
	/// </summary>
	[HideInInspector]public Items[] itemsConsumibles;

	public static bool inToStart = false;
	public static bool errorToStart = false; 
	public static string globalStatus = string.Empty;

	/// <summary>
	/// Fraction of the price refunded per consumable sold; VenderItem uses 0.01 instead for every
	/// other item type.
	/// </summary>
	public static float renueve_sell_item = 0.45f;

    /// <summary>
    /// The first instance becomes the singleton; any later copy destroys its whole GameObject, not
    /// just this component.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this.gameObject.GetComponent<ItemsControl>();
        } else {
            Destroy(this.gameObject);
        }
    }

	private void Start(){
		inToStart = true;
		StartCoroutine (ControlItemsImage ());
    }

	/// <summary>
	/// Resolves every item's texture in a single frame, then yields once so callers can wait on it
	/// as a coroutine.
	/// </summary>
	public IEnumerator ControlItemsImage() {
		UpdaterBD.instance.microEstadoActual = "Loading image resources...";
		for (int i = 0; i < items.Length; i++) {
			items[i].IniciarItems();
		}
		yield return null;
	}

    public IEnumerator UpdateItem(int idItem, int newCantidad, bool newEquipado) {
		yield return StartCoroutine(UpdateValue(idItem, newCantidad, newEquipado));
    }

    /// <summary>
    /// Runs the save on the singleton, so Items objects can start it without a MonoBehaviour; it
    /// does not wait for the result.
    /// </summary>
    public void UpdateItemIni(int idItem, int newCantidad, bool newEquipado) {
        StartCoroutine(instance.UpdateItem(idItem, newCantidad, newEquipado));
    }

    /// <summary>
    /// Saves items one at a time; each request finishes before the next starts.
    /// </summary>
    public IEnumerator UpdateAllItems() {
        for (int i = 0; i < items.Length; i++) {
            yield return StartCoroutine(UpdateValue(items[i].idUnico, items[i].cantidad, items[i].equipado));
        }
    }

    public IEnumerator LoadItem(int idItem) {
		// ItemsDataLoad is named as the handler for the returned text.
		yield return StartCoroutine(ControlBD.instance.ModifyBDTableData(this.gameObject, "ItemsDataLoad", "items", idItem.ToString(), "-1"));
    }

    public IEnumerator LoadAllItems() {
        yield return StartCoroutine(ControlBD.instance.ModifyBDTableData(this.gameObject, "AllItemDataLoad", "items", "-1", "-2"));
    }

    /// <summary>
    /// Drops the first two characters of a verified response before parsing one record; a shorter
    /// string would make Substring throw.
    /// </summary>
    private void ItemsDataLoad(string textoWeb) {
        if (UpdaterBD.instance.VerificarDatosBD(textoWeb)) {
            textoWeb = textoWeb.Substring(2, textoWeb.Length - 2);
            ProcesarItemBD(textoWeb);
        }
    }

    /// <summary>
    /// After stripping the two leading characters, the text is split on sepV into records, and each
    /// record is parsed separately.
    /// </summary>
    private void AllItemDataLoad(string textoWeb) {		
		if (UpdaterBD.instance.VerificarDatosBD(textoWeb)) {
			textoWeb = textoWeb.Substring(2, textoWeb.Length - 2);
			string[] arregloIndividualData = textoWeb.Split(ControlBD.instance.sepV);
			for (int i = 0; i < arregloIndividualData.Length; i++) {
				ProcesarItemBD(arregloIndividualData[i]);
			}
		}
    }

    /// <summary>
    /// A record is "id", separadorNormal, "count", sepD, "flag". For example, a payload of 3, sepD,
    /// 1 sets cantidad 3 and equipado true. A payload of "-1" means no saved data yet, so the item
    /// keeps its current values.
    /// </summary>
    private void ProcesarItemBD(string individualIdText) {
        if (individualIdText != string.Empty) {
			if (individualIdText.Split(ControlBD.instance.separadorNormal) [1] != "-1") {
				UpdaterBD.instance.microEstadoActual = "Getting " + individualIdText.Split (ControlBD.instance.separadorNormal) [0] + " of Items data";
				// The cleaned id is used directly as an array index, so items[k] must be the item
				// whose id cleans to k; an id past the end throws.
				int idItem = UpdaterBD.instance.LimpiarIDUnico (individualIdText.Split (ControlBD.instance.separadorNormal) [0]);
				string[] datos = individualIdText.Split (ControlBD.instance.separadorNormal) [1].Split (ControlBD.instance.sepD);
				items [idItem].cantidad = int.Parse (datos [0]);
				items [idItem].equipado = (datos [1] == "1") ? true : false;
			} else {
				UpdaterBD.instance.DebugInterno ("El item aun no ha sido utilizado y aparece como -1 en la base de datos");
			}

        } else {
            ControlBD.instance.Consola("ProcesarItemBD ha saltado fallo con el texto \"" + individualIdText + "\"");
        }
    }

	/// <summary>
	/// Save callback; only failure is recorded, success changes nothing.
	/// </summary>
	private void ItemDataUpdate(string textoWeb) {
		if (!UpdaterBD.instance.VerificarDatosBD (textoWeb)) {
			errorUpdatingData = true;
		}
    }

    /// <summary>
    /// Sends count and flag joined by sepD, with the flag as "1" or "0", which is the format
    /// ProcesarItemBD reads back. For example, 5 equipped becomes 5, sepD, 1.
    /// </summary>
    public IEnumerator UpdateValue(int idUnico, int cantidad, bool equipado) {
		UpdaterBD.instance.DebugInterno ("ItemsControl.cs------ NEW UPLOAD ---------------------------------");

		string sepD = ControlBD.instance.sepD.ToString();
		string equipadoS = (equipado)?"1":"0";
		yield return StartCoroutine(ControlBD.instance.ModifyBDTableData(this.gameObject, "ItemDataUpdate", "items", "" + idUnico, cantidad+sepD+equipadoS ));

		UpdaterBD.instance.DebugInterno ("----------------------------------------------------------------------");
    }

	private void OrdenarItems(){
		Items temp;
		for (int i = 1; i < items.Length; i++) {
			for (int j = 0; j < items.Length-1; j++) {
				if (items [j].idUnico > items [j + 1].idUnico) {
					temp = items [j];
					items [j] = items [j + 1];
					items [j + 1] = temp;	
				}
			}
		}
	}

    /// <summary>
    /// Two passes with the same condition: the first sizes the array and the second fills it. An
    /// item qualifies if it has an effect and is either a consumable with stock or equipped.
    /// </summary>
    public void ActualizarConsumibles(){
        int numTotal = 0;
        for (int i = 0; i < items.Length; i++) {
            if ((items[i].itemType == Items.ItemType.consumible && items[i].cantidad > 0 && items[i].objetoConEfecto) || (items[i].objetoConEfecto && items[i].equipado)) {
                numTotal++;
            }
        }
        itemsConsumibles = new Items[numTotal];
        int j = 0;
        for (int i = 0; i < items.Length; i++) {
            if ((items[i].itemType == Items.ItemType.consumible && items[i].cantidad > 0 && items[i].objetoConEfecto) || (items[i].objetoConEfecto && items[i].equipado)) {
				try{
	                itemsConsumibles[j] = items[i];
	                j++;
				}catch{
					Debug.LogWarning("Array Index out of Range");
				}
            }
        }
    }

    /// <summary>
    /// Equips idItem and unequips any other equipped item of the same type, subtracting its bonuses
    /// and saving it. The newly equipped item is not saved here; EquiparItem saves it afterwards.
    /// </summary>
    public void GestionarItemEquipado(int idItem, Items.ItemType itemType) {
        CharSpec charSpec = GameObject.Find("MainPlayer").GetComponent<CharInvo>().mainPlayer.GetComponent<CharSpec>();
        for (int i = 0; i < items.Length; i++) {
            if (items[i].idUnico == idItem) {
                items[i].equipado = true;
                AplicarCharSpecs(charSpec, items[i], 1);
                Debug.Log("Se ha equipado el siguiente item: " + items[i].name + " con id " + items[i].idUnico);
            } else if (items[i].equipado && items[i].itemType == itemType) {
                items[i].equipado = false;
                items[i].ActualizarServidor();
                AplicarCharSpecs(charSpec, items[i], -1);
                Debug.Log("Se ha des-equipado el siguiente item: " + items[i].name + " con id " + items[i].idUnico);
            }
        }
    }

    /// <summary>
    /// Re-applies bonuses for items already flagged as equipped, such as after loading, onto a
    /// fresh CharSpec.
    /// </summary>
    public void IniciarItemsEquipados(CharSpec charSpec) {
        for (int i = 0; i < items.Length; i++) {
            if (items[i].equipado) {
                AplicarCharSpecs(charSpec, items[i], 1);
            }
        }
    }

    /// <summary>
    /// The multiplier is 1 to add an item's bonuses and -1 to remove them. Mana, energy and fury
    /// change only when the current value is above zero, so a character without that resource keeps
    /// it at zero.
    /// </summary>
    public void AplicarCharSpecs(CharSpec charSpec, Items item, float multiplicador) {
        charSpec.vidaTotal += item.vida*multiplicador;
        charSpec.regVida += item.regVida*multiplicador;
        charSpec.armadura += item.armadura*multiplicador;
        charSpec.defensaMagica += item.defensaMagica*multiplicador;
        charSpec.ataque += item.ataque*multiplicador;
        charSpec.poderHechizos += item.poderHechizos*multiplicador;
        charSpec.golpeCritico += item.golpeCritico*multiplicador;
        if (charSpec.mana > 0) {
            charSpec.mana += item.mana*multiplicador;
            charSpec.regMana += item.regMana*multiplicador;
        }
        if (charSpec.energia > 0) {
            charSpec.energia += item.energia*multiplicador;
            charSpec.regEnergia += item.regEnergia*multiplicador;
        }
        if (charSpec.furia > 0) {
            charSpec.furia += item.furia*multiplicador;
        }
        charSpec.lifesteal += item.lifesteal * multiplicador;
        charSpec.velocidadAtaque += item.velocidadAtaque*multiplicador;
		charSpec.velocidadMovimiento += item.velocidadMovimiento*multiplicador;
    }
		
    [System.Serializable]
	public class Items {
        [HideInInspector]public string name = string.Empty;
		[HideInInspector]public string description = string.Empty;
		[HideInInspector]public int cantidad;
		/// <summary>
		/// -1 also counts as empty for the negative-value check in CampoVacioError.
		/// </summary>
		public int maxCantidad = -1;
		public bool active = true;
        public bool itemEquipable;
        [HideInInspector]public bool equipado;
        public bool sePuedeVender;
		[HideInInspector]public int idUnico = -1;
		[HideInInspector]public Texture2D itemImage;

		public string itemTitle = string.Empty;
		public string itemShortTitle = string.Empty;
		public string itemDescription = string.Empty;
		public int itemPrice = -1;
		public int nivelItem = -1;
		public string itemImageName = string.Empty;

		/// <summary>
		/// Indexes into MissionsControl.instance.missions; each entry must be a valid index.
		/// </summary>
		public int[] asignedMissions;

        public ItemType itemType;
		public bool objetoConEfecto;
		public bool efectoRequiereObjetivo;
        public float reespawnItem;
        /// <summary>
        /// Not read or written in this class.
        /// </summary>
        [HideInInspector]public float lastTimeToSpawn;
        public int effectNumber;

        public float vida;
        public float armadura;
        public float defensaMagica;
        public float ataque;
        public float poderHechizos;
        public float golpeCritico;
        public float mana;
        public float energia;
        public float furia;
        public float regVida;
        public float regMana;
        public float regEnergia;
        public float lifesteal;
        public float velocidadAtaque;
        public float esquivar;
		public float velocidadMovimiento;

        public enum ItemType {
            consumible,
            casco,
            armaPrincipal,
            segundaMano,
            pechera,
            miscelaneo 
        }

		public bool ComprarItem(int valor){
			// The count plus valor must stay within maxCantidad. With the default maxCantidad of -1
			// this is never true, so the item can't be bought or looted.
			if (cantidad + valor <= maxCantidad) {
				// The cost is itemPrice times valor, so buying 3 at price 10 needs at least 30
				// coins.
				if (PlayerController.instance.GetPlayerCoins () >= itemPrice * valor) {
					cantidad += valor;
					PlayerController.instance.UpdatePlayerCoins (-(itemPrice * valor));
					if (valor > 0) {
						NotifyControl.instance.GenerarNotificacion (Notify.notifyType.mediumLongBottomRight, "You Win "+itemTitle, 5.0f, TTN.Corner.BottomRight);
					}

					// Every assigned getItem mission advances by 1 per call, whatever valor is.
					if (asignedMissions.Length > 0) {
						for (int i = 0; i < asignedMissions.Length; i++) {
							if (MissionsControl.instance.missions[asignedMissions[i]].mission_type == MissionsControl.Missions.missionType.getItem) {
								MissionsControl.instance.missions[asignedMissions [i]].ActualizarMision (1);
							}
						}
					}

                    SoundManager.PlaySFX(SoundManager.Load("MS step_triple_uhigh Other World"), 1);

                    // The consumable list is rebuilt before saving so effects reflect the new
                    // count.
                    ItemsControl.instance.ActualizarConsumibles();
                    ActualizarServidor();
                    return true;
				} else {
					Debug.LogWarning("Se esta intentando comprar un objeto sin el dinero suficiente");
					return false;
				}
			} else {
				Debug.LogWarning("Se esta intentando comprar un objeto cuando la cantidad maxima ha sido igualada");
				return false;
			}
		}

		/// <summary>
		/// The refund is truncated to int. For example, a non-consumable priced 20 sold once gives
		/// 20 × 0.01 = 0.2, which becomes 0 coins.
		/// </summary>
		public bool VenderItem(int valor){
			if (cantidad > 0) {
				if (cantidad >= valor) {
					cantidad -= valor;

					float renueveItem = ItemsControl.renueve_sell_item;
					if (itemType != ItemType.consumible) {
						renueveItem = 0.01f;
					}
						
					PlayerController.instance.UpdatePlayerCoins ((int)(itemPrice * renueveItem * valor));
					// Clamps the count back to 0 if a negative valor or any other path pushed it
					// below zero.
					ComprobarCantidad ();
					ActualizarServidor ();
					if (valor > 0) {
						NotifyControl.instance.GenerarNotificacion (Notify.notifyType.mediumLongBottomRight, "You sold "+itemTitle, 5.0f, TTN.Corner.BottomRight);
					}

					if (asignedMissions.Length > 0) {
						for (int i = 0; i < asignedMissions.Length; i++) {
							if (MissionsControl.instance.missions[asignedMissions[i]].mission_type == MissionsControl.Missions.missionType.getItem) {
								MissionsControl.instance.missions[asignedMissions [i]].ActualizarMision (1);
							}
						}
					}

                    SoundManager.PlaySFX(SoundManager.Load("UI Error Double Note Down (stereo)"), 1);
          			
					return true;
				} else {
					Debug.LogWarning("Se esta intentando vender un objeto en una cantidad que no se tiene actualmente");
					return false;
				}
			} else {
				Debug.LogWarning("Se esta intentando vender un objeto que no existe, pasando por debajo de 0 en la cantidad.");
				return false;
			}
		}

		/// <summary>
		/// Same checks as VenderItem but pays nothing; it removes stock, saves, notifies and
		/// advances missions.
		/// </summary>
		public bool DestruirItem(int valor){
			if (cantidad > 0) {
				if (cantidad >= valor) {
					cantidad -= valor;
					ComprobarCantidad ();
					ActualizarServidor ();
					if (valor > 0) {
						NotifyControl.instance.GenerarNotificacion (Notify.notifyType.mediumLongBottomRight, "Destroyed "+itemTitle, 5.0f, TTN.Corner.BottomRight);
					}
					if (asignedMissions.Length > 0) {
						for (int i = 0; i < asignedMissions.Length; i++) {
							if (MissionsControl.instance.missions[asignedMissions[i]].mission_type == MissionsControl.Missions.missionType.getItem) {
								MissionsControl.instance.missions[asignedMissions [i]].ActualizarMision (1);
							}
						}
					}

                    SoundManager.PlaySFX(SoundManager.Load("UI Error Double Note Down (stereo)"), 1);
					return true;
				} else {
					Debug.LogWarning("Se esta intentando destruir un objeto en una cantidad que no se tiene actualmente");
					return false;
				}
			} else {
				Debug.LogWarning("Se esta intentando destruir un objeto que no existe, pasando por debajo de 0 en la cantidad.");
				return false;
			}
		}

		/// <summary>
		/// If any assigned getItem mission is currently active, the pick-up is only logged and the
		/// count is untouched. Otherwise the loot window stays 15 seconds in scenes whose name
		/// contains "PVE" and 5 seconds elsewhere. The window appears even when the max check below
		/// rejects the item.
		/// </summary>
		public void CogerItem(int valor){
			bool existeMisionRelacionada = false; 
			if (asignedMissions.Length > 0) {
				for (int i = 0; i < asignedMissions.Length; i++) {
					if (MissionsControl.instance.missions[asignedMissions[i]].mission_type == MissionsControl.Missions.missionType.getItem && MissionsControl.instance.missions [asignedMissions [i]].asignada) {
						existeMisionRelacionada = true;
					}
				}
			}

			if (!existeMisionRelacionada) {
				if (valor > 0) {
                    SoundManager.PlaySFX(SoundManager.Load("MS step_triple_uhigh Other World"), 1);
					if (Application.loadedLevelName.Contains ("PVE")) {
						LootNotify.instance.GenerarLootWindow (itemShortTitle, itemImage, 15.0f);
					} else {
						LootNotify.instance.GenerarLootWindow (itemShortTitle, itemImage, 5.0f);
					}
				}
				if (cantidad + valor <= maxCantidad) {
					cantidad += valor;
                    ItemsControl.instance.ActualizarConsumibles();
                    ActualizarServidor();
				} else {
					Debug.LogWarning("Se esta intentando obtener un objeto cuando la cantidad maxima ha sido igualada");
				}
			} else {
				Debug.LogWarning("Se acaba de Lootear un objeto que no esta en Mision y no ha sido entregado: "+name);
			}
		}

		/// <summary>
		/// Only consumables lose stock; other types pass the same checks, advance missions and save
		/// with the count unchanged.
		/// </summary>
		public bool UsarItem(int valor){
			if (cantidad > 0) {
				if (cantidad >= valor) {
					if (itemType == ItemType.consumible) {
						cantidad -= valor;
					}
					if (asignedMissions.Length > 0) {
						for (int i = 0; i < asignedMissions.Length; i++) {
							if (MissionsControl.instance.missions[asignedMissions[i]].mission_type == MissionsControl.Missions.missionType.getItem) {
								MissionsControl.instance.missions [asignedMissions [i]].ActualizarMision (1);
							}
						}
					}
					ComprobarCantidad ();
					ActualizarServidor ();
					return true;
				} else {
					Debug.LogWarning("Se esta intentando vender un objeto en una cantidad que no se tiene actualmente");
					return false;
				}
			} else {
				Debug.LogWarning("Se esta intentando vender un objeto que no existe, pasando por debajo de 0 en la cantidad.");
				return false;
			}
		}

		/// <summary>
		/// Equipping goes through GestionarItemEquipado to swap out the same-type item. Unequipping
		/// subtracts only this item's bonuses. Both paths then set the flag, rebuild the effect
		/// list and save.
		/// </summary>
		public void EquiparItem(bool equipar){
			if (itemEquipable) {
                if (equipar) {
                    instance.GestionarItemEquipado(idUnico, itemType);
                } else {
                    CharSpec charSpec = GameObject.Find("MainPlayer").GetComponent<CharInvo>().mainPlayer.GetComponent<CharSpec>();
                    instance.AplicarCharSpecs(charSpec, this, -1);
                }
                  
                SoundManager.PlaySFX(SoundManager.Load("UI Select Medieval Shield Hit (stereo)"), 1.5f);
				equipado = equipar;
				ItemsControl.instance.ActualizarConsumibles ();
				ActualizarServidor ();
			} else {
				Debug.LogWarning("Se ha intentado equipar un item que no se puede equipar, id del item: "+idUnico);
			}
		}
			
		private void ComprobarCantidad(){
			if (cantidad < 0) {
				cantidad = 0;
				Debug.LogWarning("Se ha restado un item por debajo de 0, esto ocasiona un fallo en el codigo, necesita de mantenimiento");
			}
		}

		/// <summary>
		/// Saves this item's current count and flag without waiting; a failure only sets
		/// errorUpdatingData.
		/// </summary>
		public void ActualizarServidor(){
			instance.UpdateItemIni (idUnico, cantidad, equipado); 
		}

		/// <summary>
		/// On failure the error is logged and itemImage keeps its previous value.
		/// </summary>
		public void IniciarItems(){
			try{
				itemImage = TPackManager.getAtlas ("ItemsSprite").getUnityTexture (itemImageName);
			}catch{
				Debug.LogWarning ("La imagen de el item con id "+idUnico+" y nombre "+name+" no se ha procesado correctamente");
			}
            
		}
			
	}
	 
	private void ComprobarCorrecciones(){
		for (int i = 0; i < items.Length; i++) {
			items[i].name = items [i].idUnico + " - " + items [i].name;
			for (int j = 0; j < items.Length; j++) {
				if (i != j && items[i].idUnico == items[j].idUnico) {
					Debug.LogWarning ("Existe un Id Repetido en los items (IdUnico Check: "+items[i].idUnico+", Redundante: "+items[j].idUnico);
				}
			}
			CampoVacioError("Id Unico",			items[i].idUnico, items[i].idUnico);
			CampoVacioError("Item Title",			items[i].itemTitle, items[i].idUnico);
			CampoVacioError("Item Short Title",	items[i].itemShortTitle, items[i].idUnico);
			CampoVacioError("Item Description",	items[i].itemDescription, items[i].idUnico);
			CampoVacioError("Nivel Item",			items[i].nivelItem, items[i].idUnico);
			CampoVacioError("Item Price",			items[i].itemPrice, items[i].idUnico);
			CampoVacioError("Item Max Cantidad",	items[i].maxCantidad,	items[i].idUnico);
			CampoVacioError("Image Name",			items[i].itemImageName, items[i].idUnico);
		}
	}

	private void CampoVacioError(string campo, string valor, int id){
		// Treats both null and "" as a missing required field.
		if( valor == string.Empty || valor == null || valor.Equals(string.Empty)){
			Debug.LogWarning("El campo \""+campo+"\" con id "+id+" de Items esta vacio, y este es obligatorio");
		}
	}
	/// <summary>
	/// Numeric fields default to -1, so any negative value is reported as missing.
	/// </summary>
	private void CampoVacioError(string campo, int valor, int id){
		if( valor < 0){
			Debug.LogWarning("El campo \""+campo+"\" con id "+id+" de Items esta vacio, y este es obligatorio");
		}
	}
}
