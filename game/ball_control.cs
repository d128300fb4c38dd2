using UnityEngine;

/// <summary>
/// Steers the ball: the first tap starts the run, each later tap turns it, an upward swipe jumps,
/// and the run fails once when the ball is off the track, lands off it or meets an enemy.
/// </summary>
public class ball_control : MonoBehaviour {

	/// <summary>
	/// 1 runs +z, 2 runs -x, 0 after an enemy hit.
	/// </summary>
	public static int left_right;
	public static bool jump_start;
	public static bool stop_movement;
	public static int score;
	public static int count_cross;
	public static bool level_fail;
	public static int level_end;
	public static bool enemy_collide;
	public static bool reach_final_jump;
	public static bool ball1_reach;
	public static bool gen_second;

	/// <summary>
	/// Units per second.
	/// </summary>
	public float speed = 2.5f;

	private bool start_run;
	private bool gettouch;

	// Static fields keep their values across scene reloads, so every run resets them here.
	void Start () {
		left_right = 1;
		jump_start = false;
		stop_movement = false;
		score = 0;
		count_cross = 0;
		level_fail = false;
		level_end = 0;
		enemy_collide = false;
		reach_final_jump = false;
		ball1_reach = false;
		gen_second = false;
		start_run = false;
	}
	
	void Update () {
		if (level_end == 1) {
			return;
		}
		read_touch ();

		// A jump (stop_movement) may leave every tile; jumping.cs says where it lands.
		if (start_run && ((!stop_movement && ball_movement.check_coll == 0) || reach_final_jump || enemy_collide)) {
			level_fail = true;
			level_end = 1;
			// check_cube_corner1 shows the tutorial only while this key is 0 or missing.
			if (PlayerPrefs.GetInt ("tutorial") == 0) {
				PlayerPrefs.SetInt ("tutorial", 1);
			}
			return;
		}

		if (start_run && !stop_movement) {
			if (left_right == 1) {
				transform.Translate (new Vector3 (0, 0, speed * Time.deltaTime));
			} else if (left_right == 2) {
				transform.Translate (new Vector3 (-speed * Time.deltaTime, 0, 0));
			}
		}
	}

	/// <summary>
	/// Reads the touch as ball_store_move does: gettouch is cleared when a touch begins and set
	/// once it swipes up or ends, so a swipe is not also a tap.
	/// </summary>
	void read_touch () {
		if (Input.touchCount == 0) {
			return;
		}
		Touch touch = Input.GetTouch (0);
		if (touch.phase == TouchPhase.Began) {
			gettouch = false;
		}
		if (touch.phase == TouchPhase.Moved && touch.deltaPosition.y > 5f && !gettouch) {
			gettouch = true;
			if (start_run && !stop_movement) {
				stop_movement = true;
				jump_start = true;
				SoundHandler.isJump = true;
			}
		}
		if (touch.phase == TouchPhase.Ended && !gettouch) {
			gettouch = true;
			if (!start_run) {
				start_run = true;
				camera_movement.start_move = true;
				SoundHandler.istapToRun = true;
			} else {
				left_right = left_right == 1 ? 2 : 1;
			}
		}
	}
}
