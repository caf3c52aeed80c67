// Stand-in for UnityEngine's WWW and WWWForm: a real HTTP request (POST of the form, or GET), done
// at once; error is null on success.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public byte[] data
		{
			get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; }
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		public string error;
		public string text = string.Empty;
		public int bytesDownloaded;
		public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

		public static string EscapeURL(string s)
		{
			return System.Uri.EscapeDataString(s);
		}

		public WWW(string url) : this(url, null, null)
		{
		}

		/// <summary>
		/// Blocks until the response arrives and ignores headers, unlike Unity, which sends those
		/// headers and downloads in the background until isDone.
		/// </summary>
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			try
			{
				HttpResponseMessage response = client.Send(request);
				byte[] body = response.Content.ReadAsByteArrayAsync().Result;
				bytesDownloaded = body.Length;
				text = Encoding.UTF8.GetString(body);
				foreach (var header in response.Headers.Concat(response.Content.Headers))
					responseHeaders[header.Key] = string.Join(",", header.Value);
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (HttpRequestException e)
			{
				error = e.Message;
			}
		}
	}
}
