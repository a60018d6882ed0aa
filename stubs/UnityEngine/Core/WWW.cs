// Stand-in for Unity's WWW: a real HTTP GET (or POST with body and headers) on a thread-pool task; isDone turns true when
// the answer is in, and a coroutine yielding it waits till then. HTTP failures give error "<code> <reason>" as Unity does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };
		private readonly string m_Url;
		private volatile bool m_Done;
		private byte[] m_Bytes = new byte[0];
		private string m_Error;
		private AssetBundle m_Bundle;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			string contentType = postData != null ? "application/x-www-form-urlencoded" : null;
			if (headers != null)
				foreach (var h in headers)
				{
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
					else if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			if (request.Content != null && contentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
			Task.Run(() => Send(request));
		}

		private async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (var response = await s_Client.SendAsync(request).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
			}
			finally
			{
				request.Dispose();
				m_Done = true;
			}
		}

		// Downloads the bundle (no cache kept here).
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public override bool keepWaiting { get { return !m_Done; } }

		public bool isDone { get { return m_Done; } }

		public string error { get { return m_Done ? m_Error : null; } }

		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

		public string text { get { return m_Done ? System.Text.Encoding.UTF8.GetString(m_Bytes) : ""; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Done || m_Error != null) return null;
				if (m_Bundle == null)
				{
					m_Bundle = AssetBundle.LoadFromMemory(m_Bytes);
					if (m_Bundle != null) m_Bundle.name = Path.GetFileName(new Uri(m_Url).AbsolutePath);
				}
				return m_Bundle;
			}
		}

		// Nothing is held open once the answer is in.
		public void Dispose() { }
	}
}
