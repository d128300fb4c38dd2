using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// A fresh start for each test: the example's prefabs and scenes, no saved preferences, the
/// scripts' shared flags cleared, a fixed seed, and the console kept for reading.
/// </summary>
static class world
{
	public static StringWriter output;

	public static void start ()
	{
		Engine.reset ();
		PlayerPrefs.DeleteAll ();
		Prime31.GoogleIAB.owned.Clear ();
		foreach (FieldInfo flag in typeof (SoundHandler).GetFields ().Concat (typeof (StoreManagerScript).GetFields ()).Where (f => f.IsStatic && f.FieldType == typeof (bool))) {
			flag.SetValue (null, false);
		}
		StoreManagerScript.ActualCash = 0;
		gamelogic_engine.show_fulladscounter = 0;
		UnityEngine.Random.seed = 1;
		output = new StringWriter ();
		Console.SetOut (output);
		game_host.register ();
	}

	public static void run (params string[] commands)
	{
		foreach (string command in commands) {
			game_host.run (command);
		}
	}

	public static int count (string line)
	{
		return output.ToString ().Split ('\n').Count (l => l.TrimEnd () == line);
	}

	public static string label (string name)
	{
		return GameObject.Find (name).GetComponent<UILabel> ().text;
	}

	public static GameObject ball { get { return GameObject.Find ("ball"); } }

	/// <summary>
	/// Runs frames until the ball reaches a point along its way or the run ends.
	/// </summary>
	public static void until (Func<Vector3, bool> reached)
	{
		for (int i = 0; i < 1000 && ball_control.level_end == 0 && !reached (ball.transform.position); i++) {
			Engine.frame ();
		}
	}

	public static GameObject spawn (string prefab, Vector3 position)
	{
		return (GameObject)UnityEngine.Object.Instantiate (Resources.Load (prefab), position, Quaternion.Euler (0, 0, 0));
	}

	/// <summary>
	/// The random track's tiles, in the order they were laid.
	/// </summary>
	public static GameObject[] track ()
	{
		return Engine.objects.Where (o => o.name == "forward_turn" || o.name == "left_turn").ToArray ();
	}
}
