// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP request, or a read of a file:// address, that a coroutine waits on.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
		private readonly List<Tuple<string, byte[], string, string>> _files = new List<Tuple<string, byte[], string, string>>();

		public void AddField(string fieldName, string value)
		{
			_fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			_files.Add(Tuple.Create(fieldName, contents, fileName, mimeType));
		}

		/// <summary>
		/// The fields, url-encoded.
		/// </summary>
		public byte[] data
		{
			get { return new FormUrlEncodedContent(_fields).ReadAsByteArrayAsync().Result; }
		}

		/// <summary>
		/// Fields alone go url-encoded; with files the form goes as multipart.
		/// </summary>
		internal HttpContent ToContent()
		{
			if (_files.Count == 0)
			{
				return new FormUrlEncodedContent(_fields);
			}
			MultipartFormDataContent content = new MultipartFormDataContent();
			_fields.ForEach(f => content.Add(new StringContent(f.Value), f.Key));
			foreach (Tuple<string, byte[], string, string> file in _files)
			{
				ByteArrayContent part = new ByteArrayContent(file.Item2);
				part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(file.Item4);
				content.Add(part, file.Item1, file.Item3);
			}
			return content;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseCookies = false });
		private volatile bool _isDone;
		private byte[] _bytes = new byte[0];

		public WWW(string url)
		{
			this.url = url;
			Send(HttpMethod.Get, null);
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Send(HttpMethod.Post, form.ToContent());
		}

		public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string>())
		{
		}

		/// <summary>
		/// Posts the bytes as a form unless the headers give another Content-Type.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			ByteArrayContent content = new ByteArrayContent(postData ?? new byte[0]);
			content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
			Send(HttpMethod.Post, content, headers);
		}

		/// <summary>
		/// Nothing is cached here: the bundle is downloaded each time.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return _isDone; }
		}

		public float progress
		{
			get { return _isDone ? 1f : 0f; }
		}

		/// <summary>
		/// Null when the request succeeded; else the status line or the failure.
		/// </summary>
		public string error { get; private set; }

		public string text
		{
			get { return Encoding.UTF8.GetString(_bytes); }
		}

		public byte[] bytes
		{
			get { return _bytes; }
		}

		/// <summary>
		/// Nothing is decoded here: a downloaded texture is a blank placeholder named after its URL.
		/// </summary>
		public Texture2D texture
		{
			get { return (Texture2D)Resources.Placeholder(url, typeof(Texture2D)); }
		}

		/// <summary>
		/// Nothing is decoded here: a downloaded clip is a blank placeholder named after its URL.
		/// </summary>
		public AudioClip audioClip
		{
			get { return (AudioClip)Resources.Placeholder(url, typeof(AudioClip)); }
		}

		public AssetBundle assetBundle
		{
			get { return error == null ? new AssetBundle { name = url } : null; }
		}

		public override bool keepWaiting
		{
			get { return !_isDone; }
		}

		private async void Send(HttpMethod method, HttpContent content, Dictionary<string, string> headers = null)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					_bytes = System.IO.File.ReadAllBytes(new Uri(url).LocalPath);
					_isDone = true;
					return;
				}
				HttpRequestMessage request = new HttpRequestMessage(method, url) { Content = content };
				foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
				{
					if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
					{
						content.Headers.Remove(header.Key);
						content.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
				using (HttpResponseMessage response = await _client.SendAsync(request).ConfigureAwait(false))
				{
					_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			_isDone = true;
		}

		public void Dispose()
		{
		}
	}
}
