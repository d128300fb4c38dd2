// The start: does the engine's part for the game's scripts. It registers the prefabs and the scenes
// "home" and "gameplay" (blank placeholder materials, sprites and clips), then runs the commands
// typed on standard input, one a line. --prefs FILE loads the saved preferences from FILE and saves
// them back at the end.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using com.games.apps.main;
using UnityEngine;

public static class game_host
{
	const string usage = "commands: load SCENE | frames N | tap | swipe left|right|up | press OBJECT METHOD | show | quit";

	public static void Main (string[] args)
	{
		string prefs = args.Length == 2 && args [0] == "--prefs" ? args [1] : null;
		if (prefs != null && File.Exists (prefs)) {
			foreach (string[] entry in File.ReadAllLines (prefs).Select (l => l.Split ('\t', 3)).Where (e => e.Length == 3)) {
				if (entry [1] == "int") {
					PlayerPrefs.SetInt (entry [0], int.Parse (entry [2]));
				} else {
					PlayerPrefs.SetString (entry [0], entry [2]);
				}
			}
		}
		register ();
		Console.WriteLine (usage);
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			run (line);
		}
		if (prefs != null) {
			File.WriteAllLines (prefs, PlayerPrefs.entries.Select (e => e.Key + "\t" + (e.Value is int ? "int" : "string") + "\t" + e.Value));
		}
	}

	public static void run (string command)
	{
		string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words [0]) {
		case "load":
			Application.LoadLevel (string.Join (" ", words.Skip (1)));
			break;
		case "frames":
			for (int i = int.Parse (words [1]); i > 0; i--) {
				Engine.frame ();
			}
			break;
		case "tap":
			touch (new Vector2 (), TouchPhase.Began, TouchPhase.Ended);
			break;
		case "swipe":
			touch (words [1] == "up" ? new Vector2 (0, 40) : new Vector2 (words [1] == "left" ? -40 : 40, 0), TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended);
			break;
		case "press":
			GameObject target = GameObject.Find (string.Join (" ", words.Skip (1).Take (words.Length - 2)));
			if (target == null) {
				Console.WriteLine ("no active object of that name");
			} else {
				target.SendMessage (words [words.Length - 1]);
			}
			break;
		case "show":
			foreach (UILabel label in Engine.objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<UILabel> ()).Where (l => l != null)) {
				Console.WriteLine ("label " + label.name + ": " + label.text);
			}
			foreach (var entry in PlayerPrefs.entries) {
				Console.WriteLine ("pref " + entry.Key + " = " + entry.Value);
			}
			break;
		default:
			Console.WriteLine (usage);
			break;
		}
	}

	/// <summary>
	/// One frame a phase, the touch in the store's swipe area.
	/// </summary>
	static void touch (Vector2 delta, params TouchPhase[] phases)
	{
		Input.mousePosition = new Vector3 (Screen.width * 0.7f, Screen.height * 0.4f, 0);
		foreach (TouchPhase phase in phases) {
			Input.touches = new[] { new Touch { phase = phase, deltaPosition = phase == TouchPhase.Moved ? delta : new Vector2 () } };
			Engine.frame ();
		}
		Input.touches = new Touch[0];
	}

	public static void register ()
	{
		Application.persistentDataPath = MainPanelActivity.sd_dir + "/Android/data/crazygames.games.fbi/files";
		Resources.add ("prefab/forward_base", tile ("forward_base"));
		Resources.add ("prefab/forward_base 1", tile ("forward_base 1"));
		GameObject candy = box ("candy1", null, "coin", Vector3.zero, 0.3f);
		candy.AddComponent<candy_script> ();
		candy.AddComponent<ClickOrTapToExplode> ();
		Resources.add ("prefab/candy1", candy);
		foreach (string name in new[] { "enemy1", "enemy2" }) {
			// The cross box stands above the enemy, where only a jumping ball passes.
			GameObject enemy = box (name, null, "enemy", Vector3.zero, 0.2f);
			box ("cross", enemy, "enemy_cross", new Vector3 (0, 4.5f, 0), 1);
			Resources.add ("prefab/enemy/" + name, enemy);
		}
		foreach (string name in new[] { "b_cam", "db_cam", "dm_cam", "g_cam", "m_cam", "y_cam" }) {
			GameObject cam = new GameObject (name);
			cam.AddComponent<camera_movement> ();
			Resources.add ("prefab/camera/" + name, cam);
		}
		Engine.scenes ["home"] = build_home;
		Engine.scenes ["gameplay"] = build_gameplay;
	}

	static void build_home ()
	{
		sound_handler ();
		new GameObject ("StoreManager").AddComponent<StoreManagerScript> ();
		new GameObject ("achievement").AddComponent<achievement_script> ();
		new GameObject ("home").AddComponent<home> ();
		GameObject ui = new GameObject ("UI Root");
		child ("fb_login", child ("Buttons", child ("home_panel", ui)));
		label ("coin_value", ui, "0");
		ball_store_move store = placeholders (child ("ball_store", ui).AddComponent<ball_store_move> ());
		store.left_arrow_btn = child ("left_arrow_btn", ui);
		store.right_arrow_btn = child ("right_arrow_btn", ui);
		store.select_btn = child ("select_btn", ui);
		store.selected_text = child ("selected_text", ui);
		store.buy_btn = child ("buy_btn", ui);
		label ("coin1", store.buy_btn, "");
		// ball_text: 15 balls, then the locked picture (15) and a blank (16); ball_text1: each
		// ball's own art.
		store.ball_text = new Sprite[17];
		store.ball_text [15] = new Sprite ("locked");
		store.ball_text [16] = new Sprite ("blank");
		store.ball_text1 = Enumerable.Range (1, 15).Select (n => new Sprite ("ball " + n)).ToArray ();
		for (int i = 0; i < 7; i++) {
			store.ball [i] = child ("ball_slot_" + i, ui);
			store.ball [i].AddComponent<UI2DSprite> ();
			store.ball [i].AddComponent<Animation> ();
		}
	}

	static void build_gameplay ()
	{
		sound_handler ();
		GameObject spawner = box ("parent_base", null, "base", Vector3.zero, 1);
		spawner.transform.localScale = new Vector3 (2, 1, 2);
		spawner.AddComponent<MeshRenderer> ();
		GameObject child_base = child ("child_base", spawner);
		child_base.AddComponent<MeshRenderer> ();
		GameObject ball = box ("ball", null, "Player", new Vector3 (-0.5f, 0.6061617f, 0), 0.4f);
		ball.AddComponent<MeshRenderer> ();
		ball.AddComponent<ball_control> ();
		ball.AddComponent<ball_movement> ();
		ball.AddComponent<jumping> ().timeToTravel = 0.6f;
		// The walls stand clear of the track, below it: rotation isn't applied here.
		check_cube_corner1 track = spawner.AddComponent<check_cube_corner1> ();
		track.left_collider = box ("left_collider", null, "left_wall", new Vector3 (0, -50, 0), 1);
		track.right_collider = box ("right_collider", null, "right_wall", new Vector3 (0, -50, 0), 1);
		track.middle_collider = box ("middle_collider", null, "middle_wall", new Vector3 (0, -50, 0), 1);
		track.main_ball = ball;
		track.ball_text = Enumerable.Range (1, 15).Select (n => new Material ("ball " + n)).ToArray ();
		// The older generator, on an object of its own: its track runs beside the first one.
		GameObject old = new GameObject ("old_track");
		old.transform.localScale = new Vector3 (60, 1, -60);
		check_cube_corner old_track = old.AddComponent<check_cube_corner> ();
		old_track.left_collider = box ("old_left_collider", null, "left_wall", new Vector3 (0, -50, 0), 1);
		old_track.right_collider = box ("old_right_collider", null, "right_wall", new Vector3 (0, -50, 0), 1);

		GameObject ui = new GameObject ("UI Root");
		scene_loading scene = placeholders (new GameObject ("scene_loading").AddComponent<scene_loading> ());
		scene.parent_base = spawner;
		scene.child_base = child_base;
		scene.parent_mat_text = Enumerable.Range (0, 8).Select (n => new Material ("ground " + n)).ToArray ();
		scene.score_text = label ("score_text", ui, "0");
		scene.coin_text = label ("coin_value", ui, "0");
		scene.previous_score_label = label ("previous_score_label", ui, "beat the last score");
		scene.high_score_label = label ("high_score_label", ui, "new best");
		scene.level_fail_prompt = child ("level_fail_prompt", ui);
		level_end_script end = scene.level_fail_prompt.AddComponent<level_end_script> ();
		foreach (FieldInfo field in typeof (level_end_script).GetFields ().Where (f => f.FieldType == typeof (GameObject))) {
			field.SetValue (end, field.Name.EndsWith ("_text") ? label (field.Name, scene.level_fail_prompt, "") : child (field.Name, scene.level_fail_prompt));
		}
	}

	static void sound_handler ()
	{
		GameObject sound = new GameObject ("SoundHandler");
		sound.AddComponent<AudioSource> ();
		placeholders (sound.AddComponent<SoundHandler> ());
	}

	/// <summary>
	/// A tile: its child Cube covers one unit from the root in the direction of the root's scale.
	/// </summary>
	static GameObject tile (string name)
	{
		GameObject root = new GameObject (name);
		GameObject cube = box ("Cube", root, "base", new Vector3 (0.5f, 0.5f, 0.5f), 1);
		cube.AddComponent<MeshRenderer> ();
		cube.AddComponent<check_trigger> ();
		return root;
	}

	static GameObject box (string name, GameObject parent, string tag, Vector3 position, float size)
	{
		GameObject made = child (name, parent);
		made.tag = tag;
		made.transform.localPosition = position;
		made.transform.localScale = new Vector3 (size, size, size);
		made.AddComponent<Collider> ();
		return made;
	}

	static GameObject child (string name, GameObject parent)
	{
		GameObject made = new GameObject (name);
		made.transform.parent = parent == null ? null : parent.transform;
		return made;
	}

	static GameObject label (string name, GameObject parent, string text)
	{
		GameObject made = child (name, parent);
		made.AddComponent<UILabel> ().text = text;
		return made;
	}

	/// <summary>
	/// Fills each public clip, material and sprite field with a blank placeholder of its name.
	/// </summary>
	static T placeholders<T> (T script)
	{
		foreach (FieldInfo field in typeof (T).GetFields ().Where (f => f.FieldType == typeof (AudioClip) || f.FieldType == typeof (AnimationClip) || f.FieldType == typeof (Material) || f.FieldType == typeof (Sprite))) {
			field.SetValue (script, Activator.CreateInstance (field.FieldType, field.Name));
		}
		return script;
	}
}
