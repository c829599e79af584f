/*
 * Checks the asset-bundle download path end to end. A local HTTP listener serves two generated
 * bundles, and BundleManager is driven by pumping Player frames. The test checks that each package
 * is fetched once, that progress and completion are reported, and that a cached reload returns the
 * same bundle with readable chart text and audio. It also checks that an all-cached second load
 * completes inside the call, and that loading an unserved package after the server stops still
 * completes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BundleTests
{
	static byte[] Bundle(string chart)
	{
		// Builds a zip holding a chart text entry and a silent WAV. Its 32000 data bytes at 16000
		// bytes per second last 2 seconds, which the AudioClip length assertion expects.
		MemoryStream wav = new MemoryStream(), zip = new MemoryStream();
		BinaryWriter w = new BinaryWriter(wav);
		w.Write(Encoding.ASCII.GetBytes("RIFF\0\0\0\0WAVEfmt "));
		w.Write(16); w.Write(65537); w.Write(8000); w.Write(16000); w.Write(1048578); // PCM, mono, 8000 Hz, 16 bits
		w.Write(Encoding.ASCII.GetBytes("data")); w.Write(32000); w.Write(new byte[32000]);
		using (ZipArchive z = new ZipArchive(zip, ZipArchiveMode.Create))
		{
			using (StreamWriter s = new StreamWriter(z.CreateEntry("bms/song.txt").Open())) s.Write(chart);
			using (Stream s = z.CreateEntry("audio/song.wav").Open()) s.Write(wav.ToArray());
		}
		return zip.ToArray();
	}

	[Fact]
	public void DownloadsOnceAndLoadsAssets()
	{
		Player.Reset(Directory.CreateTempSubdirectory().FullName);
		// Binding port 0 and stopping again yields a free loopback port for the HttpListener.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port, hits = 0;
		free.Stop();
		var files = new Dictionary<string, byte[]> { ["/Android/p1.unity3d"] = Bundle("#BPM 120\n#00112:01"), ["/Android/p2.unity3d"] = Bundle("#BPM 90") };
		var server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		// Counts every request and answers from the files table; the catch ends the loop once
		// server.Stop makes GetContext throw.
		System.Threading.Tasks.Task.Run(() => { try { for (;;) { HttpListenerContext c = server.GetContext(); hits++; c.Response.Close(files[c.Request.Url.AbsolutePath], false); } } catch { } });
		BundleDownLoadManager.instance.serverURL = "http://127.0.0.1:" + port + "/";

		var totals = new List<int>();
		var got = new Dictionary<string, AssetBundle>();
		bool done = false;
		BundleManager.instance.progressHandler = (p, i, n) => totals.Add(n);
		BundleManager.instance.allCompleteHandler = () => done = true;
		var packages = new List<BundleInfo> { new BundleInfo("p1", 1, (n, b) => got[n] = b), new BundleInfo("p2", 1, (n, b) => got[n] = b) };
		BundleManager.instance.LoadAllPackage(packages);
		Until(() => done);
		Assert.Equal(2, hits);
		// Progress must report 2 as a total at some point and -1 as its last value.
		Assert.Contains(2, totals);
		Assert.Equal(-1, totals[^1]);
		Assert.Equal(new[] { "p1", "p2" }, got.Keys);

		AssetBundle again = null;
		BundleManager.instance.LoadPackage("p1", (n, b) => again = b);
		Assert.Same(got["p1"], again);
		// A cached package returns the same object without another request.
		Assert.Equal(2, hits);
		Assert.StartsWith("#BPM 120", again.LoadAsset<TextAsset>("bms/song").text);
		Assert.Equal(2f, again.LoadAsset<AudioClip>("audio/song").length);

		AssetBundleManager.m_LoadedAssetBundles["p1"] = new LoadedAssetBundle(again);
		Assert.False(new AssetBundleLoadManifestOperation("p1", "AssetBundleManifest", typeof(AssetBundleManifest)).Update());
		Assert.NotNull(AssetBundleManager.AssetBundleManifestObject);

		done = false;
		BundleManager.instance.allCompleteHandler = () => done = true;
		BundleManager.instance.LoadAllPackage(packages);
		// Everything is cached, so completion fires inside the call with no frames pumped.
		Assert.True(done);
		Assert.Equal(2, hits);

		server.Stop();
		done = false;
		BundleManager.instance.allCompleteHandler = () => done = true;
		BundleManager.instance.LoadAllPackage(new List<BundleInfo> { new BundleInfo("p3", 1) });
		Until(() => done);
		BundleManager.instance.ClearCache();
	}

	static void Until(System.Func<bool> done)
	{
		// Pumps frames until the condition holds or 10 seconds pass, then fails the test if it
		// still does not hold.
		for (Stopwatch t = Stopwatch.StartNew(); !done() && t.Elapsed.TotalSeconds < 10;)
			Player.Frame();
		Assert.True(done());
	}
}
