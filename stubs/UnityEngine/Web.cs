// Plain stand-in of Unity's web classes (WWW, WWWForm, UnityEngine.Networking.UnityWebRequest) and
// of UnityEngine.SceneManagement.SceneManager. The requests are real HTTP (HttpClient), made when the
// request is created / sent, so a coroutine that yields one resumes on the next frame with the reply.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Standin;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		internal static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

		public string url { get; private set; }
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public bool isDone { get { return true; } }
		public Texture2D texture { get { return error == null ? Texture2D.FromPng(bytes) : null; } }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		/// <summary>No data (null or empty) makes a GET, data a POST.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var request = new HttpRequestMessage(postData == null || postData.Length == 0 ? HttpMethod.Get : HttpMethod.Post, url);
			if (request.Method == HttpMethod.Post) request.Content = new ByteArrayContent(postData);
			Send(request, headers, out var status, out var body, out var failure);
			bytes = body ?? new byte[0];
			text = Encoding.UTF8.GetString(bytes);
			error = failure ?? (status >= 400 ? status + " " + (HttpStatusCode)status : null);
		}

		/// <summary>The reply is read whole when the request is made: nothing is left to release.</summary>
		public void Dispose() { }

		internal static void Send(HttpRequestMessage request, IEnumerable<KeyValuePair<string, string>> headers, out int status, out byte[] body, out string failure)
		{
			status = 0; body = null; failure = null;
			request.Headers.ConnectionClose = true;
			try
			{
				foreach (var h in headers ?? Enumerable.Empty<KeyValuePair<string, string>>())
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				using (var response = client.Send(request))
				{
					status = (int)response.StatusCode;
					body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				}
			}
			catch (Exception e) { failure = "Cannot connect to destination host (" + e.Message + ")"; }
		}

		/// <summary>Spaces become '+', as in Unity.</summary>
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		/// <summary>A new dictionary on each read, as in Unity.</summary>
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); }
		}
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		readonly HttpRequestMessage request;
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		public bool isDone { get; private set; }
		public bool isError { get; private set; }

		UnityWebRequest(HttpRequestMessage request) { this.request = request; }

		public static UnityWebRequest Put(string uri, string bodyData)
		{
			return new UnityWebRequest(new HttpRequestMessage(HttpMethod.Put, uri) { Content = new ByteArrayContent(Encoding.UTF8.GetBytes(bodyData)) });
		}

		public void SetRequestHeader(string name, string value) { headers[name] = value; }

		public AsyncOperation Send()
		{
			WWW.Send(request, headers, out _, out _, out var failure);
			isError = failure != null;
			isDone = true;
			return new AsyncOperation();
		}

		public void Dispose() { request.Dispose(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>The scene is built at the end of the frame; objects not kept on load are destroyed.</summary>
		public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Host.ActiveScene, buildIndex = Host.SceneIndex(Host.ActiveScene) }; }
	}
}
