// Stand-in for the game's PHP server: a small HTTP server on 127.0.0.1 that answers the game's
// .php calls (routed by the file name at the end of the path) in the reply format ControlBD's
// callers parse, with its data in a JSON file that is written back after every change.
//
// Replies: status code before the first '|' (0 read, 1 modified, 2 created, 3 failed, 4 whole
// table), ids as #n#, records split by '~', fields by '|', sub-fields by '*'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class Servidor {

	const char sep = '|';
	const char sepV = '~';
	const char sepD = '*';

	/// <summary>
	/// The data file: accounts with their tables (table name -> id -> value), the server's
	/// offers, and the registry and mail records the game sends.
	/// </summary>
	public class Datos {
		public List<Cuenta> cuentas { get; set; } = new List<Cuenta>();
		public List<Oferta> ofertas { get; set; } = new List<Oferta>();
		public List<Dictionary<string, string>> registros { get; set; } = new List<Dictionary<string, string>>();
		public List<Dictionary<string, string>> correos { get; set; } = new List<Dictionary<string, string>>();
	}

	public class Cuenta {
		public string usuario { get; set; } = "";
		public string password { get; set; } = "";
		public string idUnico { get; set; } = "";
		public string email { get; set; } = "";
		public Dictionary<string, Dictionary<string, string>> tablas { get; set; } = new Dictionary<string, Dictionary<string, string>>();
	}

	/// <summary>
	/// An offer; each entry of items is "type*idItem*idHero*idSkin" (type: shopItem, boost,
	/// heroOrSkin).
	/// </summary>
	public class Oferta {
		public string name { get; set; } = "";
		public string offerText { get; set; } = "";
		public string descripcion { get; set; } = "";
		public string fechaLimite { get; set; } = "";
		public int precioHeroCoins { get; set; }
		public string specDetailsGet { get; set; } = "";
		public string image { get; set; } = "";
		public List<string> items { get; set; } = new List<string>();
	}

	static readonly JsonSerializerOptions opciones = new JsonSerializerOptions { WriteIndented = true };

	HttpListener escucha;
	Thread hilo;
	string archivoDatos;
	Datos datos;
	readonly object cerrojo = new object();

	/// <summary>The port listened on (the one chosen when Start was given 0).</summary>
	public int Puerto { get; private set; }

	/// <summary>Base address for the game's SERVIDOR_URL setting.</summary>
	public string Url { get { return "http://127.0.0.1:" + Puerto + "/"; } }

	public static void Main(string[] args) {
		if (args.Length < 2) {
			Console.Error.WriteLine("usage: Servidor PORT DATAFILE");
			Environment.Exit(2);
		}
		Servidor servidor = new Servidor();
		servidor.Start(int.Parse(args[0]), args[1]);
		Console.WriteLine("Server listening on " + servidor.Url + " with data " + args[1]);
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start(int port, string dataFile) {
		archivoDatos = dataFile;
		datos = JsonSerializer.Deserialize<Datos>(File.ReadAllText(dataFile)) ?? new Datos();
		if (port == 0) {
			TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
			libre.Start();
			port = ((IPEndPoint)libre.LocalEndpoint).Port;
			libre.Stop();
		}
		Puerto = port;
		escucha = new HttpListener();
		escucha.Prefixes.Add(Url);
		escucha.Start();
		hilo = new Thread(Escuchar) { IsBackground = true };
		hilo.Start();
	}

	public void Stop() {
		if (escucha == null) return;
		escucha.Close();
		escucha = null;
	}

	void Escuchar() {
		HttpListener actual = escucha;
		while (true) {
			HttpListenerContext contexto;
			try {
				contexto = actual.GetContext();
			} catch {
				return;
			}
			try {
				Atender(contexto);
			} catch (Exception e) {
				Console.Error.WriteLine("Server error: " + e.Message);
			}
		}
	}

	void Atender(HttpListenerContext contexto) {
		string cuerpo;
		using (StreamReader lector = new StreamReader(contexto.Request.InputStream, Encoding.UTF8)) {
			cuerpo = lector.ReadToEnd();
		}
		Dictionary<string, string> campos = LeerCampos(contexto.Request.Url.Query.TrimStart('?'));
		foreach (KeyValuePair<string, string> par in LeerCampos(cuerpo)) campos[par.Key] = par.Value;

		string ruta = contexto.Request.Url.AbsolutePath;
		string archivo = ruta.Substring(ruta.LastIndexOf('/') + 1);
		string respuesta;
		int codigo = 200;
		lock (cerrojo) {
			switch (archivo) {
				case "loginAccount.php": respuesta = Login(campos); break;
				case "modifyTableData.php": respuesta = ModificarTabla(campos); break;
				case "newRegistry.php": respuesta = Anotar(datos.registros, campos); break;
				case "sendEmail.php": respuesta = Correo(campos); break;
				case "serverOffers.php": respuesta = Ofertas(); break;
				case "serverDate.php": respuesta = "0" + sep + DateTimeOffset.UtcNow.ToUnixTimeSeconds(); break;
				case "paypalPayment.php": respuesta = "FALSE"; break; // payments are never confirmed here
				default: respuesta = "3" + sep + "Unknown call " + archivo; codigo = 404; break;
			}
		}
		byte[] bytes = Encoding.UTF8.GetBytes(respuesta);
		contexto.Response.StatusCode = codigo;
		contexto.Response.ContentType = "text/plain; charset=utf-8";
		contexto.Response.ContentLength64 = bytes.Length;
		contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
		contexto.Response.Close();
	}

	static Dictionary<string, string> LeerCampos(string texto) {
		Dictionary<string, string> campos = new Dictionary<string, string>();
		foreach (string par in texto.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
			int igual = par.IndexOf('=');
			string clave = igual < 0 ? par : par.Substring(0, igual);
			string valor = igual < 0 ? "" : par.Substring(igual + 1);
			campos[WebUtility.UrlDecode(clave)] = WebUtility.UrlDecode(valor);
		}
		return campos;
	}

	static string Campo(Dictionary<string, string> campos, string nombre) {
		string valor;
		return campos.TryGetValue(nombre, out valor) ? valor : null;
	}

	Cuenta BuscarCuenta(string idUnico) {
		return datos.cuentas.Find(c => c.idUnico == idUnico);
	}

	void Guardar() {
		File.WriteAllText(archivoDatos, JsonSerializer.Serialize(datos, opciones));
	}

	// Login: "0|#idUnico#|email", or "3|..." for a wrong user or password.
	string Login(Dictionary<string, string> campos) {
		Cuenta cuenta = datos.cuentas.Find(c => c.usuario == Campo(campos, "usuario") && c.password == Campo(campos, "password"));
		if (cuenta == null) return "3" + sep + "Wrong user or password";
		return "0" + sep + "#" + cuenta.idUnico + "#" + sep + cuenta.email;
	}

	// valor "-1" reads one row ("0|#id#|value", "-1" when unset), "-2" reads the whole table
	// ("4|#id#|value~#id#|value..."), any other value writes the row ("1|..." modified,
	// "2|..." created).
	string ModificarTabla(Dictionary<string, string> campos) {
		Cuenta cuenta = BuscarCuenta(Campo(campos, "idUnico"));
		string tabla = Campo(campos, "tabla");
		string id = Campo(campos, "id");
		string valor = Campo(campos, "valor");
		if (cuenta == null) return "3" + sep + "Unknown account";
		if (string.IsNullOrEmpty(tabla) || id == null || valor == null) return "3" + sep + "Missing fields";

		Dictionary<string, string> filas;
		if (!cuenta.tablas.TryGetValue(tabla, out filas)) {
			filas = new Dictionary<string, string>();
			if (valor != "-1" && valor != "-2") cuenta.tablas[tabla] = filas;
		}
		if (valor == "-2") {
			List<string> registros = new List<string>();
			foreach (KeyValuePair<string, string> fila in filas) registros.Add("#" + fila.Key + "#" + sep + fila.Value);
			return "4" + sep + string.Join(sepV, registros);
		}
		string actual;
		bool existe = filas.TryGetValue(id, out actual);
		if (valor == "-1") return "0" + sep + "#" + id + "#" + sep + (existe ? actual : "-1");
		filas[id] = valor;
		Guardar();
		return (existe ? "1" : "2") + sep + "#" + id + "#" + sep + valor;
	}

	// Registry records and mails are kept with every field the game sent: "2|#n#".
	string Anotar(List<Dictionary<string, string>> lista, Dictionary<string, string> campos) {
		campos["recibido"] = DateTime.UtcNow.ToString("u");
		lista.Add(campos);
		Guardar();
		return "2" + sep + "#" + (lista.Count - 1) + "#";
	}

	// A mail goes to the account's address, or to the administrator when paraAdministrador is "1".
	string Correo(Dictionary<string, string> campos) {
		Cuenta cuenta = BuscarCuenta(Campo(campos, "idUnico"));
		if (Campo(campos, "paraAdministrador") == "1") {
			campos["para"] = "administrador";
		} else if (cuenta != null) {
			campos["para"] = cuenta.email;
		} else {
			return "3" + sep + "Unknown account";
		}
		return Anotar(datos.correos, campos);
	}

	// Offers: "4|" + records split by '~'; fields name|offerText|descripcion|fechaLimite|
	// precioHeroCoins|specDetailsGet|image, then one field per item of the offer.
	string Ofertas() {
		List<string> registros = new List<string>();
		foreach (Oferta o in datos.ofertas) {
			List<string> partes = new List<string> { o.name, o.offerText, o.descripcion, o.fechaLimite, "" + o.precioHeroCoins, o.specDetailsGet, o.image };
			partes.AddRange(o.items);
			registros.Add(string.Join(sep, partes));
		}
		return "4" + sep + string.Join(sepV, registros);
	}
}
