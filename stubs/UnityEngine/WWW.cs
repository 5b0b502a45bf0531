// Stand-in for the Unity engine: WWW and WWWForm over real HTTP (System.Net.Http). A request
// is finished when the coroutine that yields it resumes (see README).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public partial class WWWForm {
		internal readonly List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { campos.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public partial class WWW {
		static readonly HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task tarea;
		string texto = "";
		string fallo;

		public WWW(string url, WWWForm form) {
			tarea = Pedir(url, form);
		}

		async Task Pedir(string direccion, WWWForm form) {
			try {
				HttpResponseMessage r = form == null
					? await cliente.GetAsync(direccion).ConfigureAwait(false)
					: await cliente.PostAsync(direccion, new FormUrlEncodedContent(form.campos)).ConfigureAwait(false);
				texto = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!r.IsSuccessStatusCode) fallo = (int)r.StatusCode + " " + r.ReasonPhrase;
			} catch (Exception e) {
				fallo = "Cannot connect to destination host (" + e.GetBaseException().Message + ")";
			}
		}

		internal void Esperar() { try { tarea.Wait(); } catch (AggregateException) { } }

		/// <summary>
		/// Reading text or error blocks until the request ends; Unity's WWW does not wait for the
		/// download.
		/// </summary>
		public string text { get { Esperar(); return texto; } }
		public string error { get { Esperar(); return fallo; } }
	}
}
