// Stand-in for Unity's WWW, AssetBundle, AssetBundleRequest, AssetBundleManifest and Caching; a bundle is a zip of assets by name.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		internal static readonly ConcurrentDictionary<string, byte[]> cache = new ConcurrentDictionary<string, byte[]>();
		volatile bool done;
		byte[] bytes;
		AssetBundle bundle;
		public float progress { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return done; } }
		public AssetBundle assetBundle { get { return bundle ??= bytes == null ? null : new AssetBundle(bytes); } }

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW w = new WWW();
			string key = url + "#" + version;
			cache.TryGetValue(key, out w.bytes);
			if (w.bytes == null)
				Task.Run(() => w.Fetch(url, key));
			else
			{
				w.progress = 1;
				w.done = true;
			}
			return w;
		}

		async Task Fetch(string url, string key)
		{
			try
			{
				if (url.StartsWith("http"))
				{
					using HttpResponseMessage r = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
					r.EnsureSuccessStatusCode();
					long total = r.Content.Headers.ContentLength ?? 0;
					using Stream s = await r.Content.ReadAsStreamAsync();
					MemoryStream m = new MemoryStream();
					byte[] buf = new byte[8192];
					for (int n; (n = await s.ReadAsync(buf)) > 0;)
					{
						m.Write(buf, 0, n);
						if (total > 0)
							progress = (float)m.Length / total;
					}
					bytes = m.ToArray();
				}
				else
					bytes = File.ReadAllBytes(url.StartsWith("file:") ? new Uri(url).LocalPath : url);
				cache[key] = bytes;
				progress = 1;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			done = true;
		}

		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();

		internal AssetBundle(byte[] zip)
		{
			using ZipArchive z = new ZipArchive(new MemoryStream(zip));
			foreach (ZipArchiveEntry e in z.Entries)
			{
				MemoryStream m = new MemoryStream();
				using (Stream s = e.Open())
					s.CopyTo(m);
				entries[e.FullName] = m.ToArray();
			}
		}

		// By path, with or without extension, or file name; .wav gives an AudioClip, others a TextAsset.
		Object Load(string name, Type type)
		{
			if (type == typeof(AssetBundleManifest))
				return new AssetBundleManifest();
			foreach (KeyValuePair<string, byte[]> e in entries)
			{
				string n = Path.GetFileNameWithoutExtension(e.Key);
				bool wav = e.Key.EndsWith(".wav");
				if ((Is(e.Key) || Is(Path.ChangeExtension(e.Key, null)) || Is(n)) && type.IsAssignableFrom(wav ? typeof(AudioClip) : typeof(TextAsset)))
					return wav ? AudioClip.FromWav(n, e.Value) : new TextAsset(Encoding.UTF8.GetString(e.Value)) { name = n };
			}
			bool Is(string s) => string.Equals(s, name, StringComparison.OrdinalIgnoreCase);
			return null;
		}

		public T LoadAsset<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type) }; }
		/// <summary>
		/// The argument is ignored and only the stored entries are dropped; in Unity, true also
		/// destroys assets already loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { entries.Clear(); }
	}

	public class AssetBundleManifest : Object { }

	// Done at once.
	public class AssetBundleRequest : IEnumerator
	{
		public Object asset { get; internal set; }
		/// <summary>
		/// Always done, because the asset is read synchronously when the request is made, whereas
		/// Unity loads it in the background.
		/// </summary>
		public bool isDone { get { return true; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return false; }
		public void Reset() { }
	}

	public static class Caching
	{
		public static bool CleanCache()
		{
			WWW.cache.Clear();
			return true;
		}
	}
}
