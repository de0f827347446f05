// Stand-in for UnityEngine.WWW and WWWForm over HTTP with .NET's client (which honours http_proxy),
// and file reads for file:// addresses (a path with no scheme fails, as in the player). The request
// runs to its end when it is made, so what the game sees does not hang on wall time. WWW.texture
// decodes JPEG with BitMiracle.LibJpeg.NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using BitMiracle.LibJpeg;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					HttpResponseMessage response = form == null
						? s_client.GetAsync(url).GetAwaiter().GetResult()
						: s_client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
					bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				else if (url.StartsWith("file://"))
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
				else
					error = "unsupported URL";
			}
			catch (Exception e)
			{
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
				bytes = null;
			}
		}

		public Texture2D texture
		{
			get
			{
				if (bytes == null)
					return null;
				try
				{
					using (JpegImage image = new JpegImage(new MemoryStream(bytes)))
					{
						Texture2D tex = new Texture2D(image.Width, image.Height, TextureFormat.RGB24, false);
						for (int row = 0; row < image.Height; row++)
						{
							byte[] line = image.GetRow(row).ToBytes();
							int n = image.ComponentsPerSample;
							for (int x = 0; x < image.Width; x++)
							{
								float r = line[x * n] / 255f;
								float g = n >= 3 ? line[x * n + 1] / 255f : r;
								float b = n >= 3 ? line[x * n + 2] / 255f : r;
								tex.SetPixel(x, image.Height - 1 - row, new Color(r, g, b, 1f));
							}
						}
						return tex;
					}
				}
				catch (Exception)
				{
					return null;
				}
			}
		}
	}
}
