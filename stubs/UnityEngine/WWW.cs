// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP request that a coroutine waits on.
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
		private static readonly HttpClient _client = new HttpClient();
		private volatile bool _isDone;
		private byte[] _bytes = new byte[0];

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Send(HttpMethod.Post, form.ToContent());
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return _isDone; }
		}

		/// <summary>
		/// Null when the request succeeded; else the status line or the failure.
		/// </summary>
		public string error { get; private set; }

		public string text
		{
			get { return Encoding.UTF8.GetString(_bytes); }
		}

		public override bool keepWaiting
		{
			get { return !_isDone; }
		}

		private async void Send(HttpMethod method, HttpContent content)
		{
			try
			{
				using (HttpResponseMessage response = await _client.SendAsync(new HttpRequestMessage(method, url) { Content = content }).ConfigureAwait(false))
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
