// The example host: it plays Unity's part for the game's scripts. It registers a builder for each scene
// the game loads, builds the first one, runs the engine stand-in's frame loop and feeds it the steps:
//   dotnet run --project example -- SCENE [STEP ...]
// Steps: tap TARGET, touch TARGET, key NAME, wait SECONDS, show. A TARGET is a screen point "x,y" or
// the name (or the start of the name) of an active object, tapped at its place (x, z).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	public static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- SCENE [tap TARGET | touch TARGET | key NAME | wait SECONDS | show] ...");
			return 2;
		}
		Start(args[0]);
		for (int i = 1; i < args.Length; i++)
		{
			string verb = args[i];
			if (verb == "show")
			{
				Show();
				continue;
			}
			if (i + 1 == args.Length)
			{
				Console.Error.WriteLine("'" + verb + "' needs an argument");
				return 2;
			}
			string arg = args[++i];
			Console.WriteLine("> " + verb + " " + arg);
			try
			{
				switch (verb)
				{
					case "tap": Tap(arg); break;
					case "touch": Touch(arg); break;
					case "key": Key(arg); break;
					case "wait": PlayerLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
					default: throw new ArgumentException("unknown step '" + verb + "'");
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException)
			{
				Console.Error.WriteLine(e.Message);
				return 2;
			}
		}
		if (args[args.Length - 1] != "show") Show();
		return PlayerLoop.exceptions == 0 ? 0 : 1;
	}

	/// <summary>Builds the scene afresh, lets a caller change what was built, and runs its first 2 s.</summary>
	public static void Start(string scene, Action setup = null)
	{
		PlayerLoop.Reset();
		Scenes.Register();
		PlayerLoop.LoadScene(scene);
		if (setup != null) setup();
		PlayerLoop.Run(2);
	}

	/// <summary>The mouse goes down on one frame and up on the next, then 1 s runs.</summary>
	public static void Tap(string target)
	{
		Input.mousePosition = Place(target);
		Input.mouseButtonDown = true;
		PlayerLoop.Frame();
		Input.mouseButtonUp = true;
		PlayerLoop.Frame();
		PlayerLoop.Run(1);
	}

	/// <summary>A touch begins on one frame and ends on the next, then 1 s runs.</summary>
	public static void Touch(string target)
	{
		Vector3 at = Place(target);
		Input.touches = new[] { new UnityEngine.Touch { phase = TouchPhase.Began, position = at } };
		PlayerLoop.Frame();
		Input.touches = new[] { new UnityEngine.Touch { phase = TouchPhase.Ended, position = at } };
		PlayerLoop.Frame();
		PlayerLoop.Run(1);
	}

	/// <summary>The key is down for one frame, then 1 s runs.</summary>
	public static void Key(string name)
	{
		Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		PlayerLoop.Frame();
		PlayerLoop.Run(1);
	}

	/// <summary>The screen point "x,y", or the place (x, z) of the active object of that name or, failing that, the first whose name starts with it.</summary>
	public static Vector3 Place(string target)
	{
		string[] xy = target.Split(',');
		float x, y;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			return new Vector3(x, y, 0);
		// Of several objects of that name, one that a tap can hit comes first.
		var named = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Where(t => t.name.StartsWith(target, StringComparison.Ordinal))
			.OrderBy(t => t.name == target ? 0 : 1)
			.ThenBy(t => t.GetComponent<Collider>() != null && t.GetComponent<Collider>().enabled ? 0 : 1);
		Transform found = named.FirstOrDefault();
		if (found == null) throw new ArgumentException("no active object named " + target);
		return new Vector3(found.position.x, found.position.z, 0);
	}

	public static void Show()
	{
		Console.WriteLine("== " + Application.loadedLevelName + ", level time " + Time.timeSinceLevelLoad.ToString("F2", CultureInfo.InvariantCulture) + " s");
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
		{
			if (text.GetComponent<Renderer>() != null && !text.GetComponent<Renderer>().enabled) continue;
			Transform parent = text.transform.parent;
			Console.WriteLine("text " + text.name + (parent == null ? "" : " (" + parent.name + ")") + ": " + text.text);
		}
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
			if (t.tag == "Base" || t.tag == "Troop")
				Console.WriteLine(t.tag.ToLowerInvariant() + " " + t.name + " at (x, z) " + new Vector2(t.position.x, t.position.z));
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
			Console.WriteLine("audio " + source.name + ": " + (source.clip == null ? "no clip" : source.clip.name) + (source.enabled ? ", enabled" : ", disabled") + (source.isPlaying ? ", playing" : ""));
		Console.WriteLine("listener volume " + AudioListener.volume + ", pause " + AudioListener.pause + "; time scale " + Time.timeScale);
		if (File.Exists(PlayerPrefs.path))
			foreach (string line in File.ReadAllLines(PlayerPrefs.path)) Console.WriteLine("prefs " + line.Replace('\t', ' '));
		Console.WriteLine("script exceptions: " + PlayerLoop.exceptions);
	}
}
