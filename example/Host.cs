// The host's part: plays the engine for the scripts in src/. It lays out a scene with blank
// placeholders, attaches the real script, feeds clicks and keys, runs frames and prints what the
// scene shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host {
	static bool quit;

	// The scenes that this project holds: each lays out its objects and attaches its script.
	static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> {
		["menu"] = () => Screen<MainMenu>("money", "Menu_eng", "check music"),
		["map"] = () => Screen<MapScreen>("money", "Menu_eng a1e a1r a2e a2r a3e a3r", "check wrong"),
		["gold"] = () => Screen<GoldShop>("money", "gold_eng", "check"),
		["options"] = () => Screen<Option>("money Graphics FishCnt", "sound_off vibr_off ads_off lang_en options_eng blood_off", "check"),
		["language"] = () => Screen<language>("money", "", "check"),
	};

	static Host() {
		Application.quitting += () => quit = true;
		GoogleIABManager.purchaseFailedEvent += sku => Console.WriteLine("store: " + sku + " was not paid for");
	}

	public static void Main(string[] args) {
		Open(args.Length > 0 ? args[0] : "menu", Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Run(line, Console.Out)) return;
		}
	}

	// Starts afresh with the scene laid out and its first frame run.
	public static void Open(string scene, TextWriter output) {
		if (!scenes.ContainsKey(scene)) {
			output.WriteLine("scenes: " + string.Join(", ", scenes.Keys));
			return;
		}
		UnityEngine.Screen.SetResolution(1179, 664, false);
		PlayerLoop.Reset();
		quit = false;
		scenes[scene]();
		Frames(1, output);
	}

	// Runs one command and prints what the scene shows; false once the game has quit.
	public static bool Run(string command, TextWriter output) {
		string[] word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return true;
		switch (word[0]) {
			case "click":
				PlayerLoop.Click(float.Parse(word[1]), float.Parse(word[2]));
				return Frames(1, output);
			case "key":
				PlayerLoop.KeyDown(Enum.Parse<KeyCode>(word[1]));
				return Frames(1, output);
			case "frames":
				return Frames(int.Parse(word[1]), output);
			case "load":
				Open(word[1], output);
				return true;
			default:
				output.WriteLine("commands: click X Y, key Escape, frames N, load SCENE");
				return true;
		}
	}

	// Runs frames; a level that the example holds is laid out and gets a frame of its own.
	static bool Frames(int count, TextWriter output) {
		for (int i = 0; i < count && !quit; i++) {
			string level = PlayerLoop.RunFrame();
			if (level == null) continue;
			output.WriteLine("level asked for: " + level);
			if (!scenes.ContainsKey(level)) {
				output.WriteLine(level + " is a scene of the larger game, not of this project");
				break;
			}
			scenes[level]();
			count++;
		}
		Show(output);
		if (quit) output.WriteLine("the game quit");
		return !quit;
	}

	static void Show(TextWriter output) {
		output.WriteLine("labels: " + string.Join(" ", Live<GUIText>().Select(t => t.name + "=" + t.text)));
		output.WriteLine("overlays: " + string.Join(" ", Live<GUITexture>().Where(t => t.enabled).Select(t => t.name)));
		output.WriteLine("played: " + string.Join(" ", Live<AudioSource>().Where(s => s.isPlaying).Select(s => s.name)));
		foreach (AudioSource source in Live<AudioSource>()) source.Stop();
		output.WriteLine("Global: " + string.Join(" ", typeof(Global).GetFields().Select(f => f.Name + "=" + f.GetValue(null))));
	}

	static IEnumerable<T> Live<T>() => Object.FindObjectsOfType(typeof(T)).Cast<T>();

	// A menu screen: labels, overlays that start hidden, sound sources, and the script itself.
	static void Screen<T>(string labels, string overlays, string sources) where T : MonoBehaviour, new() {
		foreach (string name in Names(labels)) new GameObject(name).AddComponent<GUIText>();
		foreach (string name in Names(overlays)) new GameObject(name).AddComponent<GUITexture>().enabled = false;
		foreach (string name in Names(sources)) new GameObject(name).AddComponent<AudioSource>();
		Attach<T>(new GameObject("Main Camera"));
	}

	// Attaches the script and fills its AudioSource fields from the sources of the same name.
	static T Attach<T>(GameObject owner) where T : MonoBehaviour, new() {
		T script = owner.AddComponent<T>();
		foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioSource))) {
			field.SetValue(script, GameObject.Find(field.Name).GetComponent<AudioSource>());
		}
		return script;
	}

	static string[] Names(string names) => names.Split(' ', StringSplitOptions.RemoveEmptyEntries);
}
