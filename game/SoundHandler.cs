/*
 * Plays one-shot sound cues that other code requests by setting static flags such as isJump. On
 * each frame, Update plays the clip for at most one set flag through the attached AudioSource and
 * clears that flag. A flag is only played and cleared while the "muzic" preference is 1.
 * Background music is set up once after each enable.
 */
using System;
using UnityEngine;

public class SoundHandler : MonoBehaviour
{
	public AudioClip Bg;
	public AudioClip tapToRun;
	public AudioClip Jump;
	public AudioClip button_fall;
	public AudioClip game_over_btn;
	public AudioClip Coin;
	public AudioClip best_score;
	public AudioClip ball_unlock;
	public AudioClip swipe;
	public static bool istapToRun;
	public static bool isJump;
	public static bool isbutton_fall;
	public static bool isgame_over_btn;
	public static bool isCoin;
	public static bool isbest_score;
	public static bool isball_unlock;
	public static bool isswipe;
	public static bool is_sound2;
	/// <summary>
	/// False means the background setup is still due, and Update runs it on its next frame;
	/// OnDisable resets it so the setup runs again after re-enable.
	/// </summary>
	public static bool SoundChange;
	public static bool fb_login;
	/// <summary>
	/// Start overwrites the default of 1 with the stored preference, which is 0 when no key has
	/// been saved.
	/// </summary>
	public static int muzic = 1;

	void Start ()
	{
		muzic = PlayerPrefs.GetInt ("muzic");
		if (muzic == 0) {
		}
	}
	
	void Update ()
	{
		if (!SoundChange) {
			SoundChange = true;
			checkedOnceOnDisable ();
		}

		// Only the first set flag in this chain is handled per frame. If isJump and isCoin are
		// both set, Jump plays now and Coin on the next frame. A flag whose sound is off stays
		// set, and later flags in the chain are not reached.
		if (isJump) {
			if (PlayerPrefs.HasKey ("muzic") && PlayerPrefs.GetInt ("muzic") == 1) {
				isJump = false;
				audio.PlayOneShot (Jump);
			}
		} else if (istapToRun) {
			if (PlayerPrefs.HasKey ("muzic") && PlayerPrefs.GetInt ("muzic") == 1) {
				istapToRun = false;
				audio.PlayOneShot (tapToRun);
			}
		} else if (isCoin) {
			if (PlayerPrefs.HasKey ("muzic") && PlayerPrefs.GetInt ("muzic") == 1) {														
				isCoin = false;
				audio.PlayOneShot (Coin);
			}
		} else if (isgame_over_btn) {
			if (PlayerPrefs.HasKey ("muzic") && PlayerPrefs.GetInt ("muzic") == 1) {														
				isgame_over_btn = false;
				audio.PlayOneShot (game_over_btn);
			}
		} else if (isbutton_fall) {
			if (PlayerPrefs.HasKey ("muzic") && PlayerPrefs.GetInt ("muzic") == 1) {														
				isbutton_fall = false;
				audio.PlayOneShot (button_fall);
			}
		} else if (isbest_score) {
			if (PlayerPrefs.HasKey ("muzic") && PlayerPrefs.GetInt ("muzic") == 1) {														
				isbest_score = false;
				audio.PlayOneShot (best_score);
			}
		} else if (isball_unlock) {
			if (PlayerPrefs.HasKey ("muzic") && PlayerPrefs.GetInt ("muzic") == 1) {
				isball_unlock = false;
				audio.PlayOneShot (ball_unlock);
			}
		} else if (isswipe) {
			if(PlayerPrefs.HasKey ("muzic") && PlayerPrefs.GetInt ("muzic") == 1)
			{
				isswipe = false;
				audio.PlayOneShot (swipe);
			}
		}
	}

	void checkedOnceOnDisable ()
	{
		string scenename = Application.loadedLevelName;
		
		if (scenename == "Engine") {
			// Skips the restart when Bg is already the clip, so the loop keeps its position, and
			// stays silent while the sound is off, as the cues do.
			if (audio.clip != Bg && PlayerPrefs.GetInt ("muzic") == 1) {
				audio.clip = Bg;
				audio.loop = true;
				audio.Play ();
			}
			
		} else {
			// Outside "Engine", the clip is cleared and stopped so no background music continues.
			audio.clip = null;
			audio.loop = false;
			audio.Stop ();
		}
	}

	void OnDisable ()
	{
		SoundChange = false;
	}

	void loggedIn (String msg)
	{
		fb_login = true;
		Debug.Log ("here" + GameObject.Find ("UI Root").transform.FindChild ("home_panel").transform.FindChild ("Buttons").transform.FindChild ("fb_login").gameObject);
		// Marks the login and hides the button found at UI Root/home_panel/Buttons/fb_login.
		GameObject.Find ("UI Root").transform.FindChild ("home_panel").transform.FindChild ("Buttons").transform.FindChild ("fb_login").gameObject.SetActive (false);
	}
}
