// Stand-in for the Unity engine's WWW: real http(s) and file:// requests run off the frame loop;
// GET without post data, POST with it, the given headers sent and no Content-Type added.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		byte[] data;
		string failure;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Task.Run(() => Fetch(url, postData, headers));
		}

		void Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					data = File.ReadAllBytes(new Uri(url).LocalPath);
				}
				else
				{
					HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null) request.Content = new ByteArrayContent(postData);
					if (headers != null)
					{
						foreach (KeyValuePair<string, string> header in headers) request.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
					HttpResponseMessage response = client.Send(request);
					data = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		internal override bool Ready { get { return done; } }

		public string error { get { return failure; } }
		public string text { get { return data == null ? string.Empty : Encoding.UTF8.GetString(data); } }

		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D(8, 8);
				texture.LoadImage(data);
				return texture;
			}
		}

		/// <summary>
		/// Spaces become %20 here, unlike Unity's EscapeURL, which gives +.
		/// </summary>
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
