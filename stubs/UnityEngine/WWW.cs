// Stand-in for the Unity engine: WWW (real HTTP through HttpClient, file:// and local paths read from
// disk; images come back as blank textures) and AssetBundle (no bundle format can be read here:
// an existing file gives a bundle whose assets are the Resources placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class WWW : IDisposable, IWaitable
	{
		static readonly HttpClient client = new HttpClient();

		/// <summary>The HTTP requests not answered yet (the engine's test frames keep pace with the clock while there are any).</summary>
		internal static int InFlight;

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] data;
		string failure;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		Texture2D tex;

		readonly string url;

		public WWW(string url)
		{
			this.url = url;
			if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
			{
				Interlocked.Increment(ref InFlight);
				Task.Run(() => Fetch(url));
			}
			else
				ReadFile(url);
		}

		async Task Fetch(string address)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(address, cancel.Token))
				{
					Dictionary<string, string> h = new Dictionary<string, string>();
					foreach (KeyValuePair<string, IEnumerable<string>> kv in response.Headers.Concat(response.Content.Headers))
						h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					h["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					headers = h;
					data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception ex)
			{
				failure = Describe(ex);
			}
			done = true;
			Interlocked.Decrement(ref InFlight);
		}

		static string Describe(Exception ex)
		{
			SocketException socket = null;
			for (Exception e = ex; e != null && socket == null; e = e.InnerException) socket = e as SocketException;
			if (socket == null) return ex is TaskCanceledException ? "Request aborted" : ex.Message;
			switch (socket.SocketErrorCode)
			{
				case SocketError.ConnectionRefused: return "couldn't connect to host";
				case SocketError.HostNotFound:
				case SocketError.TryAgain: return "Could not contact DNS servers";
				case SocketError.HostUnreachable:
				case SocketError.NetworkUnreachable: return "No route to host";
				default: return socket.Message;
			}
		}

		void ReadFile(string address)
		{
			try
			{
				string path = address.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(address).LocalPath : address;
				if (!Path.IsPathRooted(path)) throw new IOException("unsupported URL");
				data = File.ReadAllBytes(path);
			}
			catch (Exception ex)
			{
				failure = ex is FileNotFoundException || ex is DirectoryNotFoundException ? "Couldn't open file " + address : ex.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }

		public string error { get { return done ? failure : null; } }

		public byte[] bytes { get { return done && failure == null ? data : null; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				return b == null ? null : Encoding.UTF8.GetString(b).TrimStart('\uFEFF');
			}
		}

		public Texture2D texture
		{
			get
			{
				if (tex == null) tex = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(url ?? string.Empty) };
				return tex;
			}
		}

		/// <summary>
		/// Always null, where Unity builds a bundle from the downloaded data.
		/// </summary>
		public AssetBundle assetBundle { get { return null; } }

		public Dictionary<string, string> responseHeaders { get { return headers; } }

		public void Dispose()
		{
			cancel.Cancel();
		}
	}

	public sealed class AssetBundle : Object
	{
		bool unloaded;

		public static AssetBundle CreateFromFile(string path)
		{
			return File.Exists(path) ? new AssetBundle { name = Path.GetFileNameWithoutExtension(path) } : null;
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object Load(string name, Type type)
		{
			return unloaded ? null : Resources.Load(name, type);
		}

		/// <summary>
		/// The argument is ignored and nothing already loaded is destroyed, where Unity destroys
		/// the loaded objects when it is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			unloaded = true;
		}
	}
}
