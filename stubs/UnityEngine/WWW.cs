// Stand-in for UnityEngine's WWW (engine not available here): a real request through .NET, or a file read.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>An http(s) request runs in the background; a coroutine that yields it waits (as a nested IEnumerator) until isDone.</summary>
	public class WWW : IEnumerator
	{
		static readonly HttpClient client = new HttpClient();

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		volatile bool done;
		public bool isDone { get { return done; } }

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				Task.Run(async () =>
				{
					try
					{
						HttpResponseMessage res = await client.GetAsync(url);
						byte[] data = await res.Content.ReadAsByteArrayAsync();
						if (res.IsSuccessStatusCode) bytes = data;
						else error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
					catch (Exception e) { error = e.Message; }
					done = true;
				});
			else
			{
				// A file is read at once, so its result never depends on how fast game time runs.
				try { bytes = File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url); }
				catch (Exception e) { error = e.Message; }
				done = true;
			}
		}

		public object Current { get { return null; } }
		public bool MoveNext() { return !done; }
		public void Reset() { }
	}
}
