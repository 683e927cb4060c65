// Stands in for Unity's WWW, WWWForm and UnityWebRequest: real HTTP through HttpClient, finished on a task while frames run.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
	}

	internal class HttpCall
	{
		static readonly HttpClient client = new HttpClient();
		internal static int pending;
		public volatile bool done;
		public byte[] bytes = new byte[0];
		public string error;
		public long code;
		public readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public HttpCall(string method, string url, HttpContent content, IDictionary<string, string> requestHeaders)
		{
			System.Threading.Interlocked.Increment(ref pending);
			Task.Run(() => Run(method, url, content, requestHeaders));
		}

		async Task Run(string method, string url, HttpContent content, IDictionary<string, string> requestHeaders)
		{
			try
			{
				var req = new HttpRequestMessage(new HttpMethod(method), url) { Content = content };
				if (requestHeaders != null)
					foreach (var h in requestHeaders) req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage res = await client.SendAsync(req))
				{
					code = (long)res.StatusCode;
					bytes = await res.Content.ReadAsByteArrayAsync();
					foreach (var h in res.Headers) headers[h.Key] = string.Join(", ", h.Value);
					foreach (var h in res.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
					if (!res.IsSuccessStatusCode) error = code + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
			done = true;
			System.Threading.Interlocked.Decrement(ref pending);
		}
	}

	public class WWW : CustomYieldInstruction
	{
		readonly HttpCall call;
		public WWW(string url) { this.url = url; call = new HttpCall("GET", url, null, null); }
		public WWW(string url, WWWForm form) { this.url = url; call = new HttpCall("POST", url, form.Content(), null); }
		public string url { get; private set; }
		public bool isDone { get { return call.done; } }
		public override bool keepWaiting { get { return !call.done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 when the call ends in this stub, while Unity's WWW reports
		/// values in between as the download proceeds.
		/// </summary>
		public float progress { get { return call.done ? 1 : 0; } }
		public string error { get { return call.done ? call.error : null; } }
		public byte[] bytes { get { return call.done ? call.bytes : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(); t.LoadImage(bytes); return t; } }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal HttpCall call;
		public string text { get { return call != null && call.done ? System.Text.Encoding.UTF8.GetString(call.bytes) : null; } }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequest request;
		public override bool isDone { get { return request.isDone; } }
	}

	public class UnityWebRequest
	{
		readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
		readonly string url;
		HttpCall call;
		UnityWebRequest(string url) { this.url = url; }
		public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
		public void SetRequestHeader(string name, string value) { requestHeaders[name] = value ?? ""; }
		public AsyncOperation Send()
		{
			call = new HttpCall("GET", url, null, requestHeaders);
			if (downloadHandler != null) downloadHandler.call = call;
			return new UnityWebRequestAsyncOperation { request = this };
		}
		public bool isDone { get { return call != null && call.done; } }
		public bool isError { get { return isDone && call.error != null && call.code == 0; } }
		public string GetResponseHeader(string name) { return isDone && call.headers.TryGetValue(name, out string v) ? v : null; }
	}
}
