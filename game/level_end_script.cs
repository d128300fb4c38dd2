/*
 * Game-over screen controller. It fills in the best score and last score from PlayerPrefs and the
 * coins collected this run. It then reveals the panels and buttons one after another. Its UI
 * handlers open the store page, reload the gameplay or home scene, or share the score. Sharing
 * takes a screenshot and, after a delay, hands its path and a score message to a static Android
 * activity. If SoundHandler.fb_login is still false, sharing first asks that activity to log in.
 * It records the request in fb_bool so that Update can finish the share once login succeeds.
 */
using UnityEngine;
using System.Collections;

public class level_end_script : MonoBehaviour 
{
	public GameObject text_bg1;
	public GameObject text_bg2;
	public GameObject text_bg3;
	public GameObject rate_us_btn;
	public GameObject home_btn;
	public GameObject replay_btn;
	public GameObject share_btn;
	public GameObject high_score_text;
	public GameObject current_score_text;
	public GameObject coin_text;
	private string fileName;
	
  void Start () 
	{
		// A key that is not set in PlayerPrefs reads as 0, so a first game shows zeros.
		high_score_text.GetComponent<UILabel>().text = PlayerPrefs.GetInt("highscore").ToString();
		current_score_text.GetComponent<UILabel>().text = PlayerPrefs.GetInt("previouscore").ToString();
		coin_text.GetComponent<UILabel>().text = ball_movement.coin_collected.ToString();
		
		// Every element is hidden here so that anim_start can reveal them one at a time.
		text_bg1.SetActive(false);
		text_bg2.SetActive(false);
		text_bg3.SetActive(false);
		rate_us_btn.SetActive(false);
		home_btn.SetActive(false);
		replay_btn.SetActive(false);
		
		StartCoroutine("anim_start");
	}
	
	bool fb_bool;
	void Update ()
	{
		// This branch runs once, after share_fn has requested a login and SoundHandler.fb_login
		// turns true. It repeats the logged-in branch of share_fn, and clearing fb_bool stops it
		// from running again every frame.
		if(fb_bool && SoundHandler.fb_login)
		{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.games.apps.main.MainPanelActivity")) 
		{
			using( AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("ctx"))
			{
				fileName = activity.Call<string>("getSDdir");
			}
		}	
		
		fileName = fileName + "/Android/data/crazygames.games.fbi/files/FallingBlock.png";
		
		 Application.CaptureScreenshot("FallingBlock.png");	
        StartCoroutine("WaitForCapture");
		fb_bool = false;
		}
	}
	
	
	/// <summary>
	/// Reveals elements at 0.1 second gaps and then 0.05 second gaps, so everything is shown about
	/// 0.4 seconds in. The SoundHandler.isgame_over_btn flag is set after each step.
	/// </summary>
	IEnumerator anim_start()
	{
		yield return new WaitForSeconds(0.1f);
		text_bg1.SetActive(true);
		SoundHandler.isgame_over_btn = true;
		yield return new WaitForSeconds(0.1f);
		text_bg2.SetActive(true);
		SoundHandler.isgame_over_btn = true;
		yield return new WaitForSeconds(0.1f);
		text_bg3.SetActive(true);
		SoundHandler.isgame_over_btn = true;
		yield return new WaitForSeconds(0.1f);
		rate_us_btn.SetActive(true);
		SoundHandler.isgame_over_btn = true;
		yield return new WaitForSeconds(0.05f);
		replay_btn.SetActive(true);
		SoundHandler.isgame_over_btn = true;
		yield return new WaitForSeconds(0.05f);
		home_btn.SetActive(true);
		SoundHandler.isgame_over_btn = true;
		SoundHandler.isgame_over_btn = true;
	}
	
	void rate_us_fn()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=crazygames.games.fbi");
	}
	
	void replay_fn()
	{
		Application.LoadLevel("gameplay");
	}
	
	void home_fn()
	{
		Application.LoadLevel("home");
	}
	
	/// <summary>
	/// Without a login, this only starts it and sets fb_bool; the actual post is started later from
	/// Update.
	/// </summary>
	void share_fn()
	{
		if(!SoundHandler.fb_login)
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.games.apps.main.MainPanelActivity")) 
			{
				using( AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("ctx"))
				{
					activity.Call("loginNow");
					Debug.Log("\n\n\n\n\n\n\n\n\n\n\n\n\nisConnecting...");
				}
			}
			fb_bool = true;
		}
		else
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.games.apps.main.MainPanelActivity")) 
			{
				using( AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("ctx"))
				{
					fileName = activity.Call<string>("getSDdir");
				}
			}	
			
			
			fileName = fileName + "/Android/data/crazygames.games.fbi/files/FallingBlock.png";
			
			 Application.CaptureScreenshot("FallingBlock.png");	
        StartCoroutine("WaitForCapture");
		}	
	}
	
	/// <summary>
	/// The screenshot file is written after the frame ends, so the post waits three seconds before
	/// passing fileName on. fileName must have been set by the caller first.
	/// </summary>
	IEnumerator WaitForCapture()
    {
        yield return new WaitForSeconds(3.0f);
		
		using( AndroidJavaClass javaClass = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
		{
        using( AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("ctx"))
		{
			activity.Call("sendMultipartPost", fileName, "Hey friends, try to beat my high score", "Falling Block : Infinity",
			string.Empty,"Hey Friends , i have scored "+ball_control.score.ToString()+" ! Can you beat my score ?","https://play.google.com/store/apps/details?id=crazygames.games.fbi");
		}
		}
	}
}
