/*
 * Sets up the play scene and handles the end of each run. On load, one of six colour themes is
 * picked at random: a camera prefab is spawned and matching materials are put on two base objects.
 * Each frame, the score label is refreshed from the static ball_control.score, and the best or
 * beat-last label is shown. When ball_control.level_fail is raised, that frame saves the totals,
 * the high score and the previous score to PlayerPrefs. It also updates achievement arrays shared
 * through achievement_script, shows the fail prompt, and starts a coroutine that displays the coin
 * count.
 */
using UnityEngine;
using System.Collections;

public class scene_loading : MonoBehaviour 
{
	/// <summary>
	/// Has its MeshRenderer material swapped in Awake to one of the parent_mat_text entries.
	/// </summary>
	public GameObject parent_base;
	/// <summary>
	/// Has its MeshRenderer material swapped in Awake to one of the single-letter theme materials
	/// below.
	/// </summary>
	public GameObject child_base;
	public GameObject level_fail_prompt;
	
	//Materials*****************************************
	public Material[] parent_mat_text = new Material[8];
	/// <summary>
	/// Each material is paired in Awake with a fixed parent_mat_text index from 0 to 7, and its
	/// prefix matches the camera prefab loaded with it (b with b_cam, db with db_cam, and so on).
	/// </summary>
	public Material b;
	public Material b1;
	public Material b2;
	public Material b3;
	public Material db;
	public Material db1;
	public Material db2;
	public Material dm;
	public Material dm1;
	public Material g;
	public Material g1;
	public Material m;
	public Material y;
	
	public GameObject score_text;
	public GameObject coin_text;
	public GameObject previous_score_label;
	public GameObject high_score_label;
	
	/// <summary>
	/// Set only in Awake, so the best-score cue can fire again only after the scene reloads.
	/// </summary>
	private bool sound_on;
	/// <summary>
	/// Sent with the new high score in the submitScoreOnGBoard call to the Android activity.
	/// </summary>
	private string leaderboardname = "leaderboard_best_score";
	
	/// <summary>
	/// Picks one of six colour themes: Range(0,18) gives 0 to 17, so b takes 0-3 (4 of 18) and db,
	/// dm, g, m take 3 values each, y takes 16-17.
	/// </summary>
	void Awake () 
	{
		// Reset here so each scene load gets one best-score cue.
		sound_on = true;
		// The prompt and both labels start hidden; only Update turns them on.
		level_fail_prompt.SetActive(false);
		previous_score_label.SetActive(false);
		high_score_label.SetActive(false);
		
		int random_mat = Random.Range(0, 18);  
		if(random_mat <= 3)
		{	
			// Spawned at the origin, then moved to a pose that all six branches repeat, so moving
			// the camera means editing every branch. If the Resources path doesn't resolve,
			// Instantiate gets null and throws, and no material is set.
			GameObject blue_cam = Instantiate(Resources.Load("prefab/camera/b_cam"),Vector3.zero, Quaternion.Euler(0, 0,0)) as GameObject;
			blue_cam.transform.position = new Vector3(3.89f, 2.94f, -3.908108f);
			blue_cam.transform.eulerAngles = new Vector3(21.4f, -45, 0);
			
			// Range's upper bound is exclusive, so 1 to 5 here; case 6 is never reached, and 1 and
			// 2 share a look, making it twice as likely.
			int rand_select = Random.Range(1,6);
			// Example: rand_select 4 gives parent_mat_text[0] with b2, so b3 and b1 each have a 1
			// in 5 chance.
			switch(rand_select)
			{
				case 1: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[1]; child_base.GetComponent<MeshRenderer>().material = b; break;
				case 2: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[1]; child_base.GetComponent<MeshRenderer>().material = b; break;
				case 3: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[4]; child_base.GetComponent<MeshRenderer>().material = b1; break;
				case 4: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[0]; child_base.GetComponent<MeshRenderer>().material = b2; break;
				case 5: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[6]; child_base.GetComponent<MeshRenderer>().material = b3; break;
				case 6: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[6]; child_base.GetComponent<MeshRenderer>().material = b3; break;
				default: break;
			}
		}
		else if(random_mat > 3 && random_mat <= 6)
		{
			GameObject dark_blue_cam = Instantiate(Resources.Load("prefab/camera/db_cam"),Vector3.zero, Quaternion.Euler(0, 0,0)) as GameObject;
			dark_blue_cam.transform.position = new Vector3(3.89f, 2.94f, -3.908108f);
			dark_blue_cam.transform.eulerAngles = new Vector3(21.4f, -45, 0);
			
			// Gives 1 to 4; case 5 is never reached.
			int rand_select = Random.Range(1,5);
			// Odds here: db with parent_mat_text[2] is 2 in 4, db1 with [1] is 1 in 4, and db2
			// with [4] is 1 in 4.
			switch(rand_select)
			{
				case 1: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[2]; child_base.GetComponent<MeshRenderer>().material = db; break;
				case 2: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[2]; child_base.GetComponent<MeshRenderer>().material = db; break;
				case 3: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[1]; child_base.GetComponent<MeshRenderer>().material = db1; break;
				case 4: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[4]; child_base.GetComponent<MeshRenderer>().material = db2; break;
				case 5: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[4]; child_base.GetComponent<MeshRenderer>().material = db2; break;
				default: break;
			}
		}
		else if(random_mat > 6 && random_mat <= 9)
		{
			GameObject dark_magenta_cam = Instantiate(Resources.Load("prefab/camera/dm_cam"),Vector3.zero, Quaternion.Euler(0, 0,0)) as GameObject;
			dark_magenta_cam.transform.position = new Vector3(3.89f, 2.94f, -3.908108f);
			dark_magenta_cam.transform.eulerAngles = new Vector3(21.4f, -45, 0);
			// Gives 1 to 3; case 4 is never reached, and cases 1 and 2 share a look.
			int rand_select = Random.Range(1,4);
			// dm with parent_mat_text[4] comes up 2 times in 3, and dm1 with [3] 1 time in 3.
			switch(rand_select)
			{
				case 1: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[4]; child_base.GetComponent<MeshRenderer>().material = dm; break;
				case 2: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[4]; child_base.GetComponent<MeshRenderer>().material = dm; break;
				case 3: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[3]; child_base.GetComponent<MeshRenderer>().material = dm1; break;
				case 4: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[3]; child_base.GetComponent<MeshRenderer>().material = dm1; break;
				default: break;
			}
		}
		else if(random_mat > 9 && random_mat <= 12)
		{
			GameObject green_cam = Instantiate(Resources.Load("prefab/camera/g_cam"),Vector3.zero, Quaternion.Euler(0, 0,0)) as GameObject;
			green_cam.transform.position = new Vector3(3.89f, 2.94f, -3.908108f);
			green_cam.transform.eulerAngles = new Vector3(21.4f, -45, 0);
			// Gives 1 to 3; case 4 is never reached, and cases 1 and 2 share a look.
			int rand_select = Random.Range(1,4);
			// g with parent_mat_text[5] comes up 2 times in 3, and g1 with [0] 1 time in 3.
			switch(rand_select)
			{
				case 1: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[5]; child_base.GetComponent<MeshRenderer>().material = g; break;
				case 2: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[5]; child_base.GetComponent<MeshRenderer>().material = g; break;
				case 3: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[0]; child_base.GetComponent<MeshRenderer>().material = g1; break;
				case 4: parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[0]; child_base.GetComponent<MeshRenderer>().material = g1; break;
				default: break;
			}
		}
		else if(random_mat > 12 && random_mat <= 15)
		{
			GameObject magenta_cam = Instantiate(Resources.Load("prefab/camera/m_cam"),Vector3.zero, Quaternion.Euler(0, 0,0)) as GameObject;
			magenta_cam.transform.position = new Vector3(3.89f, 2.94f, -3.908108f);
			magenta_cam.transform.eulerAngles = new Vector3(21.4f, -45, 0);
			// This theme has a single look, so no second random draw is made.
			parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[7];
			child_base.GetComponent<MeshRenderer>().material = m;
		}
		else
		{
			GameObject yellow_cam = Instantiate(Resources.Load("prefab/camera/y_cam"),Vector3.zero, Quaternion.Euler(0, 0,0)) as GameObject;
			yellow_cam.transform.position = new Vector3(3.89f, 2.94f, -3.908108f);
			yellow_cam.transform.eulerAngles = new Vector3(21.4f, -45, 0);
			// parent_mat_text[6] is also used by the b3 look.
			parent_base.GetComponent<MeshRenderer>().material = parent_mat_text[6];
			child_base.GetComponent<MeshRenderer>().material = y;
		}
	}
	
	void Start()
	{
		// While ads are not removed, hideAds(false) is called on the activity object read from the
		// Java class's static ctx field. The using blocks dispose both JNI wrappers.
		if(!StoreManagerScript.isRemoveAds)
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.games.apps.main.MainPanelActivity")) 
			{
				using( AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("ctx"))
				{
					activity.Call("hideAds",false);
				}
			}
		}
	}
	
  void Update () 
	{
		// The label is rewritten every frame from the static score.
		score_text.GetComponent<UILabel>().text = ball_control.score.ToString();
		
		// Best and beat-last labels show only once the tutorial flag is set, and never for a score
		// of 0.
		if(PlayerPrefs.GetInt("tutorial") != 0)
		{
			// Because of the else-if, at most one label is activated per frame, with the best
			// label taking priority. Example: with a stored best of 10 and a previous score of 5,
			// a score of 7 shows the beat-last label and 11 shows the best label. Neither label is
			// hidden again here.
			if(ball_control.score > (PlayerPrefs.GetInt("highscore")) && ball_control.score > 0)
			{
				// sound_on makes the best-score cue fire once per run, not every frame.
				if(sound_on)
				{
					// This raises the shared static flag once, and sound_on blocks it from being
					// raised again.
					SoundHandler.isbest_score = true;
					sound_on = false;
				}
				high_score_label.SetActive(true);
			}
			else if(ball_control.score > (PlayerPrefs.GetInt("previouscore")) && ball_control.score > 0)
			{
				previous_score_label.SetActive(true);
			}
		}
		
		// Runs once per fail: level_fail is cleared below, before the next frame.
		if(ball_control.level_fail == true)
		{
			// Counted once per failed run.
			gamelogic_engine.show_fulladscounter++;
			
			if(!StoreManagerScript.isRemoveAds)
			{
				using(AndroidJavaClass jc = new AndroidJavaClass("com.games.apps.main.MainPanelActivity")) 
				{
					using( AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("ctx"))
					{
						activity.Call("hideAds",false);
					}
				}
			}
			
			// GetInt returns 0 for a missing key, so the first run starts the total from 0.
			int total_score = PlayerPrefs.GetInt("Total_score");
			total_score = total_score + ball_control.score;
			// The lifetime total is saved before the high-score check so the total achievements
			// below read it.
			PlayerPrefs.SetInt("Total_score",total_score);
			
			// Compared with the stored best before it is overwritten, so only a new best reaches
			// the leaderboard.
			if(ball_control.score > (PlayerPrefs.GetInt("highscore")))
			{
				// The stored best is updated first and read back, so score1 equals
				// ball_control.score.
				PlayerPrefs.SetInt("highscore",ball_control.score);
				//Submit data.
				int score1 = PlayerPrefs.GetInt("highscore");
				using(AndroidJavaClass jc = new AndroidJavaClass("com.games.apps.main.MainPanelActivity")) {
				using( AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("ctx")){
				activity.Call("submitScoreOnGBoard",score1,leaderboardname);
				}
				}
			}
			
			// Resets per-run progress counters 0-4, 13-17 and 18-22; the array is saved on each
			// pass.
			ball_control.level_fail = false;
			for(int i = 0; i <= 4; i++)
			{
				// achiev_curr must have at least 23 entries for these loops.
				achievement_script.achiev_curr[i] = 0;
				PlayerPrefsX.SetIntArray("achieve_current", achievement_script.achiev_curr);
			}
		
		
			for(int i = 13; i <= 17; i++)
			{
				achievement_script.achiev_curr[i] = 0;
				PlayerPrefsX.SetIntArray("achieve_current", achievement_script.achiev_curr);
			}
			
			for(int i = 18; i <= 22; i++)
			{
				achievement_script.achiev_curr[i] = 0;
				PlayerPrefsX.SetIntArray("achieve_current", achievement_script.achiev_curr);
			}
		
			//High Score Achievements
			for(int i = 5; i <= 10; i++)
			{
				// Indices 5 to 10 compare this run's score with each threshold. Example: a
				// threshold of 100 and a score of 120 set that flag to 1. Flags are only ever set
				// here, so a later lower score never clears them. Both arrays need at least 51
				// entries for the loops up to index 50.
				if(ball_control.score >= achievement_script.achiev_value_arr[i])
				{
					achievement_script.achiev_comp_arr[i] = 1;
					PlayerPrefsX.SetIntArray("achieve_complete", achievement_script.achiev_comp_arr);
				}
			}	
			
			for(int i = 28; i <= 33; i++)
			{
				// total_score already includes this run, so the run that crosses a lifetime
				// threshold completes it.
				if(total_score >= achievement_script.achiev_value_arr[i])
				{
					achievement_script.achiev_comp_arr[i] = 1;
					PlayerPrefsX.SetIntArray("achieve_complete", achievement_script.achiev_comp_arr);
				}
			}	
			
			int total_rounds = PlayerPrefs.GetInt("Total_rounds");
			// Incremented before the checks, so the first failed run counts as round 1 and meets a
			// threshold of 1.
			total_rounds++;
			PlayerPrefs.SetInt("Total_rounds",total_rounds);
			//Rounds Played Achievements
			for(int i = 11; i <= 12; i++)
			{
				// Reads back the value just saved, which equals total_rounds.
				if(PlayerPrefs.GetInt("Total_rounds") >= achievement_script.achiev_value_arr[i]) 
				{
					achievement_script.achiev_comp_arr[i] = 1;
					PlayerPrefsX.SetIntArray("achieve_complete", achievement_script.achiev_comp_arr);
				}
			}	
			
			for(int i = 49; i <= 50; i++)
			{
				if(PlayerPrefs.GetInt("Total_rounds") >= achievement_script.achiev_value_arr[i])
				{
					achievement_script.achiev_comp_arr[i] = 1;
					PlayerPrefsX.SetIntArray("achieve_complete", achievement_script.achiev_comp_arr);
				}
			}	
			
			// Written last so the comparisons above still saw the earlier previous score.
			PlayerPrefs.SetInt("previouscore",ball_control.score);
			
			// The live score text is hidden while the fail prompt is shown.
			score_text.SetActive(false);
			
			level_fail_prompt.SetActive(true);
			// Started by name, so the name-based StopCoroutine inside can match it.
			StartCoroutine("inc_coin");
			}
		}
		
		/// <summary>
		/// Waits one frame, then shows the stored coin count.
		/// </summary>
		IEnumerator inc_coin()
		{
			yield return new WaitForSeconds(0);
			
			// Shows the saved coin count, or 0 if the key is missing.
			coin_text.GetComponent<UILabel>().text = PlayerPrefs.GetInt("coin").ToString();
			
			// This is the routine's last step, so it ends here whether or not the stop matches.
			StopCoroutine("inc_coin");
		}
}
