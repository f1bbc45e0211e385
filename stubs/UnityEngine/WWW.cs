// Stand-in for Unity's WWW: a real HTTP GET through HttpClient; Engine.HostMap may point a URL's host at a local
// plain-HTTP server.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<byte[]> task;

		public WWW(string url)
		{
			var b = new UriBuilder(url);
			if (Engine.HostMap.TryGetValue(b.Host, out var to) || Engine.HostMap.TryGetValue(b.Host + ":" + b.Port, out to))
			{
				var parts = to.Split(':');
				b.Scheme = Uri.UriSchemeHttp; // a local stand-in server speaks plain HTTP
				b.Host = parts[0];
				if (parts.Length > 1) b.Port = int.Parse(parts[1]);
			}
			task = client.GetByteArrayAsync(b.Uri);
		}

		// A coroutine yielding this waits for the answer (frames don't advance on the wall clock meanwhile).
		internal void Wait() { try { task.Wait(); } catch (AggregateException) { } }
		public string error => !task.IsCompleted ? null : task.IsFaulted ? task.Exception.InnerException.Message : task.IsCanceled ? "timeout" : null;
		public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public void Dispose() { if (task.IsCompleted) task.Dispose(); }
	}
}
