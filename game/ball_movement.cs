/*
 * Reacts to the ball's trigger contacts, sorting each one by name or tag. Tutorial objects raise
 * static flags and are hidden. Enemies flag ball_control. Enemy crossings and coins advance
 * achievement counters saved through PlayerPrefsX, and coins also raise the saved coin total and
 * the score. Base blocks are counted on entry, then uncounted and told to fall on exit. Start
 * clears the statics, since they keep their values when the scene reloads.
 */
using UnityEngine;
using System.Collections;

public class ball_movement : MonoBehaviour {

	/// <summary>
	/// Coins picked up in this run, shown on the coin_value label; the lifetime total is kept
	/// separately under the PlayerPrefs key coin.
	/// </summary>
	public static int coin_collected;

	private int set_limit = 100;
	private int add_coin_inc = 1;

	/// <summary>
	/// Raised when the ball touches the matching tutorial object, which is then deactivated so it
	/// cannot fire again.
	/// </summary>
	public static bool ball1_collide;
	public static bool ball2_collide;
	public static bool ball3_collide;

	// Use this for initialization
	public static int check_coll = 0;
	void Start () {
		check_coll = 0;
		set_limit = 100;
		add_coin_inc = 1;
		coin_collected = 0;

		ball1_collide = false;
		ball2_collide = false;
		ball3_collide = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider other){
		if (other.gameObject.name == "tap1_tut_obj") {
			ball1_collide = true;
			other.gameObject.SetActive (false);
		}
		if (other.gameObject.name == "jump1_tut_obj") {
			ball2_collide = true;
			other.gameObject.SetActive (false);
		}
		if (other.gameObject.name == "jump2_tut_obj") {
			ball3_collide = true;
			other.gameObject.SetActive (false);
		}

		if (other.gameObject.tag == "enemy") {
			ball_control.left_right = 0;
			ball_control.enemy_collide = true;

		}

		if (other.gameObject.tag == "enemy_cross") {
			
			// Each index in the range is bumped and the whole array saved; an index is marked
			// complete in achieve_complete once it reaches its target.
			for(int i=18;i<=22;i++){
				++achievement_script.achiev_curr[i];
				PlayerPrefsX.SetIntArray ("achieve_current", achievement_script.achiev_curr);
				if (achievement_script.achiev_curr [i] >= achievement_script.achiev_value_arr [i]) {
					achievement_script.achiev_comp_arr [i] = 1;
					PlayerPrefsX.SetIntArray ("achieve_complete", achievement_script.achiev_comp_arr);
				}
			}
			for(int i=39;i<=43;i++){
				++achievement_script.achiev_curr[i];
				PlayerPrefsX.SetIntArray ("achieve_current", achievement_script.achiev_curr);
				if (achievement_script.achiev_curr [i] >= achievement_script.achiev_value_arr [i]) {
					achievement_script.achiev_comp_arr [i] = 1;
					PlayerPrefsX.SetIntArray ("achieve_complete", achievement_script.achiev_comp_arr);
				}
			}
		}
		if (other.gameObject.tag == "coin") {

			SoundHandler.isCoin = true;
			for(int i=0;i<=4;i++){
				++achievement_script.achiev_curr[i];
				PlayerPrefsX.SetIntArray ("achieve_current", achievement_script.achiev_curr);
				if (achievement_script.achiev_curr [i] >= achievement_script.achiev_value_arr [i]) {
					achievement_script.achiev_comp_arr [i] = 1;
					PlayerPrefsX.SetIntArray ("achieve_complete", achievement_script.achiev_comp_arr);
				}
			}

			for(int i=23;i<=27;i++){
				++achievement_script.achiev_curr[i];
				PlayerPrefsX.SetIntArray ("achieve_current", achievement_script.achiev_curr);
				if (achievement_script.achiev_curr [i] >= achievement_script.achiev_value_arr [i]) {
					achievement_script.achiev_comp_arr [i] = 1;
					PlayerPrefsX.SetIntArray ("achieve_complete", achievement_script.achiev_comp_arr);
				}
			}

			int load_coin = PlayerPrefs.GetInt ("coin");
			++load_coin;
			PlayerPrefs.SetInt ("coin", load_coin);
			coin_collected++;

			other.gameObject.GetComponent<ClickOrTapToExplode>().start_exp = true;

			// The bonus per coin grows with the score. Up to 100, each coin adds 1; a coin
			// arriving at score 101 lifts set_limit to 200 and the bonus to 2, giving 103, and the
			// same step repeats each time the score passes the next hundred.
			if (ball_control.score <= set_limit) {
				ball_control.score += add_coin_inc;
			} else if (ball_control.score > set_limit) {
				set_limit += 100;
				add_coin_inc++;
				ball_control.score += add_coin_inc;
			}
			
			GameObject.Find ("coin_value").GetComponent<UILabel> ().text = coin_collected.ToString ();
			
		}

		// check_coll counts the base triggers the ball is inside and drops again on exit;
		// count_cross stops at 5, the value check_cube_corner waits for before laying more path.
		if (other.gameObject.tag == "base") {
			check_coll++;

			if(ball_control.count_cross<5){
				ball_control.count_cross++;
			}
		}

		// The parent is checked first, since a root object has no parent whose name could be read.
		if (other.transform.parent != null && other.transform.parent.name == "partition") {
			StartCoroutine("delay");
			
		}
	}

	void OnTriggerExit (Collider other){
		if (other.gameObject.tag == "base") {
			check_coll--;

			// A base leaving contact starts its own fall through whichever fall component it
			// carries; the null checks let bases without one pass.
			if(other.gameObject.GetComponent<check_trigger>()!=null){
				other.gameObject.GetComponent<check_trigger>().start_fall = true;
			}

			if(other.gameObject.name=="parent_base" && other.gameObject.GetComponent<check_cube_corner1>()!=null){
				other.gameObject.GetComponent<check_cube_corner1>().start_fall1 = true;
			}

		}
	}

	IEnumerator delay_fall(){
		yield return new WaitForSeconds (0.0f);
	}

	/// <summary>
	/// Sets gen_second 0.08 seconds after the ball enters a partition child.
	/// </summary>
	IEnumerator delay(){
		yield return new WaitForSeconds (0.08f);
		ball_control.gen_second = true;
	}
}
