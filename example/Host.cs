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
		["GameSpace3"] = () => World<GameSpace3>(),
		["GameSpace4"] = () => World<GameSpace4>(),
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
			case "move":
				GameObject.Find("diver").transform.position += new Vector3(float.Parse(word[1]), float.Parse(word[2]), float.Parse(word[3]));
				return Frames(1, output);
			case "load":
				Open(word[1], output);
				return true;
			default:
				output.WriteLine("commands: click X Y, key Escape, move DX DY DZ, frames N, load SCENE");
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
		GameObject diver = GameObject.Find("diver");
		if (diver != null) ShowWorld(diver, output);
		else ShowScreen(output);
		output.WriteLine("Global: " + string.Join(" ", typeof(Global).GetFields().Select(f => f.Name + "=" + f.GetValue(null))));
	}

	static void ShowScreen(TextWriter output) {
		output.WriteLine("labels: " + string.Join(" ", Live<GUIText>().Select(t => t.name + "=" + t.text)));
		output.WriteLine("overlays: " + string.Join(" ", Live<GUITexture>().Where(t => t.enabled).Select(t => t.name)));
		output.WriteLine("played: " + string.Join(" ", Live<AudioSource>().Where(s => s.isPlaying).Select(s => s.name)));
		foreach (AudioSource source in Live<AudioSource>()) source.Stop();
	}

	// The diver, the tile under him, and the fish and decor around him.
	static void ShowWorld(GameObject diver, TextWriter output) {
		Physics.Raycast(new Ray(diver.transform.position, Vector3.down), out RaycastHit hit);
		output.WriteLine("diver " + diver.transform.position + " over " + hit.collider?.name);
		GameObject[] fish = GameObject.FindGameObjectsWithTag("Enemy");
		output.WriteLine("fish " + fish.Length + ", decor " + GameObject.FindGameObjectsWithTag("decor").Length);
		foreach (GameObject one in fish) {
			output.WriteLine("  " + one.name + " " + one.transform.position + (one.GetComponent<FishMove>().isMonsterRun == 1 ? " fleeing" : ""));
		}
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

	// A dive world: the diver carrying the world script over nine tiles and a patch of ground,
	// fish and decor templates, the hand and arrow, and the HUD. Heights as the scripts take them:
	// the floor at 830.11, water_bottom well above it, the diver between the two.
	static void World<T>() where T : MonoBehaviour, new() {
		foreach (string name in new[] { "Plane", "Plane2", "Plane3", "Plane4", "Plane5", "Plane6", "Plane7", "Plane8", "Plane9" }) {
			Box(name, 830, 300).tag = "plane1";
		}
		Box("ground2", 830.1f, 100);
		Place("water_bottom", 1000);
		Place("water_top", 1010);
		GameObject diver = Place("diver", 900);
		diver.tag = "diver";
		Attach<T>(diver);
		Fish("fish1", "enemy_par", 2);
		Fish("fish2", "enemy_rep", 3);
		Fish("fish3", "enemy_rep", 5);
		GameObject rock = Place("rock", 0);
		rock.tag = "dec_par";
		rock.AddComponent<Renderer>();
		Place("Sphere", 0);
		Place("arrow", 0).tag = "arrow";
		Place("Cylinder", 0);
		GameObject camera = Place("Main Camera", 900);
		Attach<CatchHand>(camera);
		Attach<PlayInterface>(camera);
	}

	static GameObject Place(string name, float height) {
		GameObject placed = new GameObject(name);
		placed.transform.position = new Vector3(0, height, 0);
		return placed;
	}

	// A thin square box collider of that width, its top 0.1 above its height.
	static GameObject Box(string name, float height, float width) {
		GameObject box = Place(name, height);
		box.AddComponent<BoxCollider>().size = new Vector3(width, 0.2f, width);
		return box;
	}

	static void Fish(string name, string tag, float cost) {
		GameObject fish = Place(name, 0);
		fish.tag = tag;
		Attach<FishMove>(fish).fishcost = cost;
		fish.AddComponent<CharacterController>();
		GameObject model = new GameObject("model");
		model.transform.parent = fish.transform;
		Animation clips = model.AddComponent<Animation>();
		clips.AddClip(new AnimationClip(), "swim");
		clips.AddClip(new AnimationClip(), "fastswim");
	}

	static string[] Names(string names) => names.Split(' ', StringSplitOptions.RemoveEmptyEntries);
}
