using UnityEngine;

/// <summary>
/// The home screen: which balls are owned, which one is selected, what each costs, and the sound
/// button.
/// </summary>
public class home : MonoBehaviour {

	/// <summary>
	/// 1-based, as check_cube_corner1 and ball_store_move read it.
	/// </summary>
	public static int selected_ball;
	/// <summary>
	/// 1 for each of the 15 balls that is owned.
	/// </summary>
	public static int[] ball_arr;
	/// <summary>
	/// The price of each of the 15 balls; ball 1 is free.
	/// </summary>
	public static int[] ball_buy_arr = { 0, 100, 200, 300, 400, 500, 750, 1000, 1250, 1500, 2000, 2500, 3000, 4000, 5000 };

	void Awake () {
		ball_arr = PlayerPrefsX.GetIntArray ("ball_array");
		if (ball_arr.Length == 0) {
			ball_arr = new int[15];
			ball_arr [0] = 1;
		}
		if (!PlayerPrefs.HasKey ("selected_ball")) {
			PlayerPrefs.SetInt ("selected_ball", 1);
		}
		selected_ball = PlayerPrefs.GetInt ("selected_ball");
	}

	/// <summary>
	/// SoundHandler plays its cues only while "muzic" is 1; a missing key counts as 0.
	/// </summary>
	void sound_fn () {
		PlayerPrefs.SetInt ("muzic", PlayerPrefs.GetInt ("muzic") == 1 ? 0 : 1);
	}
}
