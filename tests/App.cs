/*
 * Each App is one fresh start of the program for a test: its own temporary data folder, passed on
 * through PERSISTENT_DATA_PATH, and its own capture of console output. Tests drive it with the
 * same commands as standard input, and Do returns only what those commands printed. The static
 * helpers look up live objects by the host's tap labels. Parallel runs are off because the
 * environment variable, Console.Out, Engine's objects and the Store's owned set are shared by the
 * whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new start of the app with a data folder of its own, driven through the example's host as a user would.
public class App
{
	public readonly string data = Directory.CreateTempSubdirectory().FullName;
	readonly StringWriter output = new StringWriter();
	public Host host;

	public App(bool start = true)
	{
		// Set before the Host is made; the tests later look for gallery and outbox files under
		// data.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
		// Console.Out is process-wide, so both the host's lines and the device's Debug.Log lines
		// that tests search for land in output.
		Console.SetOut(output);
		// Passing false lets a test write PlayerPrefs before the first start and then set host
		// itself.
		if(start)
			host = new Host();
	}

	public string Log { get { return output.ToString(); } }

	// runs the commands; returns what they printed
	public string Do(params string[] commands)
	{
		// Only the text added after this point is returned: if Log held 120 characters and the
		// commands print 30 more, the result is those 30.
		int from = Log.Length;
		foreach(string c in commands)
			host.Command(c);
		return Log.Substring(from);
	}

	public static T Get<T>() where T : Component { return Engine.Live<T>().First(); }

	/// <summary>
	/// Falls back to the first object with exactly that name when no tappable label matches, so
	/// untappable objects such as "frame" or "model" can be found; First throws if neither exists.
	/// </summary>
	public static GameObject Find(string label) { return Host.Find(label) ?? Engine.objects.First(g => g.name == label); }

	public static bool Tappable(string label) { return Host.Find(label) != null; }

	public static string Texture(string name) { return Find(name).renderer.material.mainTexture.name; }

	public string Photo(int width, int height)
	{
		string path = Path.Combine(data, "photo.png");
		File.WriteAllBytes(path, new Texture2D(width, height).EncodeToPNG());
		return path;
	}

	/// <summary>
	/// Tapping snap opens the camera picker, and pick answers it with the photo's path. The default
	/// 30x40 photo is portrait.
	/// </summary>
	public void Creative(int width = 30, int height = 40) { Do("tap snap", "pick " + Photo(width, height), "wait 1"); }

	public void Auto(int model = 1) { Do("tap automode", "tap model" + model, "wait 1"); }

	public static int[] PngSize(string file)
	{
		byte[] b = File.ReadAllBytes(file);
		// A PNG starts with an 8-byte signature, then the IHDR chunk's length and type, so width
		// and height are big-endian at bytes 16–19 and 20–23: 1536 is 00 00 06 00, giving 6 << 8 =
		// 1536.
		return new[] {b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]};
	}

	public static void Owned(string product, Action test)
	{
		Store.SetOwnedForTests(product, true);
		// Reload runs after each change, and the finally block undoes both even when the test
		// throws, so later tests in the process start with nothing owned.
		InAppPurchase.Reload();
		try {
			test();
		}
		finally {
			Store.SetOwnedForTests(product, false);
			InAppPurchase.Reload();
		}
	}
}
