using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The bundle offers of the hero shop, as the server has them now. They are asked for once the
/// player has logged in (not in offline mode, where the hero shop is closed).
/// </summary>
public class OfferServerInfo : MonoBehaviour {

	public static OfferServerInfo instance;

	public OfertasDelServidor[] ofertasDelServidor = new OfertasDelServidor[0];

	[System.Serializable]
	public class OfertasDelServidor {
		public string name = string.Empty;
		public string offerText = string.Empty;
		public string descripcion = string.Empty;
		public string fechaLimite = string.Empty;
		public int precioHeroCoins;
		public string specDetailsGet = string.Empty;
		public Texture2D image;
		public ItemsDeLaOferta[] itemsDeLaOferta = new ItemsDeLaOferta[0];

		public enum TipoItemOffer {
			shopItem,
			boost,
			heroOrSkin
		}

		/// <summary>
		/// One thing the bundle gives: a shop item (idItemOffer in ItemsControl), a boost
		/// (idItemOffer in HeroItemsControl) or a hero (idHeroSkinToGet 0) or one of its skins.
		/// </summary>
		[System.Serializable]
		public class ItemsDeLaOferta {
			public TipoItemOffer tipoItemOffer;
			public int idItemOffer;
			public int idHeroToGet;
			public int idHeroSkinToGet;
		}
	}

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(this);
		}
	}

	void Start () {
		StartCoroutine(CargarOfertas());
	}

	IEnumerator CargarOfertas () {
		// The mode is known once the player has logged in (the account's id) or chosen offline.
		while (ControlBD.instance.idUnico == string.Empty && !ControlBD.instance.offlineMode) {
			yield return null;
		}
		if (ControlBD.instance.offlineMode) {
			yield break;
		}
		yield return StartCoroutine(ControlBD.instance.Peticion("serverOffers.php", new WWWForm(), gameObject, "OfertasDataLoad"));
	}

	/// <summary>
	/// "4|" then one record per offer (split by sepV): name|offerText|descripcion|fechaLimite|
	/// precioHeroCoins|specDetailsGet|image and one field per item, "tipo*idItem*idHeroe*idSkin".
	/// </summary>
	private void OfertasDataLoad (string textoWeb) {
		ControlBD bd = ControlBD.instance;
		if (textoWeb.Split(bd.separadorNormal)[0] != "4") {
			bd.Consola("Las ofertas del servidor no se han podido leer: " + textoWeb);
			return;
		}
		textoWeb = textoWeb.Substring(2, textoWeb.Length - 2);
		if (textoWeb == string.Empty) {
			ofertasDelServidor = new OfertasDelServidor[0];
			return;
		}
		string[] registros = textoWeb.Split(bd.sepV);
		OfertasDelServidor[] ofertas = new OfertasDelServidor[registros.Length];
		for (int i = 0; i < registros.Length; i++) {
			string[] campos = registros[i].Split(bd.separadorNormal);
			OfertasDelServidor oferta = new OfertasDelServidor();
			oferta.name = campos[0];
			oferta.offerText = campos[1];
			oferta.descripcion = campos[2];
			oferta.fechaLimite = campos[3];
			oferta.precioHeroCoins = int.Parse(campos[4]);
			oferta.specDetailsGet = campos[5];
			// La imagen de la oferta lleva el nombre que da el servidor
			oferta.image = new Texture2D(2, 2);
			oferta.image.name = campos[6];
			oferta.itemsDeLaOferta = new OfertasDelServidor.ItemsDeLaOferta[campos.Length - 7];
			for (int j = 7; j < campos.Length; j++) {
				string[] datos = campos[j].Split(bd.sepD);
				OfertasDelServidor.ItemsDeLaOferta item = new OfertasDelServidor.ItemsDeLaOferta();
				item.tipoItemOffer = (OfertasDelServidor.TipoItemOffer)Enum.Parse(typeof(OfertasDelServidor.TipoItemOffer), datos[0]);
				item.idItemOffer = int.Parse(datos[1]);
				item.idHeroToGet = int.Parse(datos[2]);
				item.idHeroSkinToGet = int.Parse(datos[3]);
				oferta.itemsDeLaOferta[j - 7] = item;
			}
			ofertas[i] = oferta;
		}
		ofertasDelServidor = ofertas;
	}
}
