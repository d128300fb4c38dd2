using UnityEngine;

/// <summary>
/// Achievement progress: achiev_curr counts toward each of the 51 targets in achiev_value_arr, and
/// achiev_comp_arr marks the completed ones. The scripts that count save both as they go.
/// </summary>
public class achievement_script : MonoBehaviour {

	public static int[] achiev_curr;
	public static int[] achiev_comp_arr;
	/// <summary>
	/// Coins 0-4 (a run) and 23-27 (in all), high score 5-10, rounds 11-12 and 49-50, 13-17 (a
	/// run), enemies crossed 18-22 (a run) and 39-43 (in all), total score 28-33, 34-38, balls
	/// bought 44-48.
	/// </summary>
	public static int[] achiev_value_arr = {
		10, 25, 50, 100, 200,
		10, 25, 50, 100, 200, 500,
		5, 10,
		1, 3, 5, 10, 20,
		1, 3, 5, 10, 20,
		100, 500, 1000, 2500, 5000,
		100, 250, 500, 1000, 2500, 5000,
		10, 25, 50, 100, 250,
		10, 25, 50, 100, 250,
		1, 3, 5, 10, 14,
		50, 100
	};

	// Loaded when the game starts, on the home screen.
	void Awake () {
		achiev_curr = load ("achieve_current");
		achiev_comp_arr = load ("achieve_complete");
	}

	static int[] load (string key) {
		int[] saved = PlayerPrefsX.GetIntArray (key);
		return saved.Length == achiev_value_arr.Length ? saved : new int[achiev_value_arr.Length];
	}
}
