/*
 * Checks the home scene's ball store, its sound cues, the background music and the sign-in button.
 * slot reads the sprite name of a numbered slot under UI Root, so a test can see which ball each
 * of the six slots shows. Tests save ball_array, selected_ball or coin before loading home. They
 * press buttons by object and method name through world.run, then read home's static arrays, the
 * saved preferences and the labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class home_tests
{
	static string slot (int i)
	{
		return GameObject.Find ("UI Root").transform.FindChild ("ball_slot_" + i).GetComponent<UI2DSprite> ().sprite2D.name;
	}

	[Fact]
	public void home_loads_the_owned_balls_and_the_selected_one ()
	{
		world.start ();
		world.run ("load home");
		// A fresh start owns only ball 1 of 15 and selects it, saving selected_ball as 1.
		Assert.Equal (new[] { 1 }.Concat (new int[14]), home.ball_arr);
		Assert.Equal (1, home.selected_ball);
		Assert.Equal (1, PlayerPrefs.GetInt ("selected_ball"));
		PlayerPrefsX.SetIntArray ("ball_array", Enumerable.Repeat (1, 15).ToArray ());
		PlayerPrefs.SetInt ("selected_ball", 4);
		world.run ("load home");
		Assert.Equal (Enumerable.Repeat (1, 15), home.ball_arr);
		Assert.Equal (4, home.selected_ball);
		Assert.Equal (0, home.ball_buy_arr [0]);
		// Prices start at 0 and never drop from one ball to the next.
		Assert.Equal (home.ball_buy_arr.OrderBy (p => p), home.ball_buy_arr);
	}

	[Fact]
	public void buying_takes_the_price_unless_coins_are_short_and_the_selected_ball_runs_next ()
	{
		world.start ();
		// The right arrow steps to ball 2; buying it with 0 coins opens the buy prompt showing its
		// price and saves nothing.
		world.run ("load home", "frames 1", "press ball_store right_arrow", "press ball_store buy_fn");
		Assert.NotNull (GameObject.Find ("buy_btn"));
		Assert.False (PlayerPrefs.HasKey ("ball_array"));
		Assert.Equal (home.ball_buy_arr [1].ToString (), world.label ("coin1"));

		PlayerPrefs.SetInt ("coin", 5000);
		world.run ("press ball_store buy_fn");
		// With 5000 coins and a price p, the balance becomes 5000 - p, both saved and shown.
		Assert.Equal (5000 - home.ball_buy_arr [1], PlayerPrefs.GetInt ("coin"));
		Assert.Equal ((5000 - home.ball_buy_arr [1]).ToString (), world.label ("coin_value"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Character_unlock"));
		Assert.Equal (1, achievement_script.achiev_comp_arr [44]);
		Assert.True (SoundHandler.isball_unlock);
		Assert.Equal (new[] { 1, 1, 0 }, PlayerPrefsX.GetIntArray ("ball_array").Take (3));
		Assert.Equal ("ball 2", slot (4));
		Assert.NotNull (GameObject.Find ("select_btn"));
		world.run ("press ball_store select_fn", "load gameplay");
		Assert.Equal (2, PlayerPrefs.GetInt ("selected_ball"));
		Assert.Equal ("ball 2", world.ball.GetComponent<MeshRenderer> ().material.name);
	}

	[Fact]
	public void the_store_opens_on_the_selected_ball_and_steps_one_ball_a_swipe ()
	{
		world.start ();
		PlayerPrefsX.SetIntArray ("ball_array", Enumerable.Repeat (1, 15).ToArray ());
		PlayerPrefs.SetInt ("selected_ball", 14);
		world.run ("load home", "frames 1");
		// With ball 14 selected, the store opens with 14 in the third slot, its neighbours around
		// it, and blanks past ball 15.
		Assert.Equal (new[] { "ball 12", "ball 13", "ball 14", "ball 15", "blank", "blank" }, Enumerable.Range (1, 6).Select (slot));
		Assert.NotNull (GameObject.Find ("selected_text"));
		// A swipe left steps to ball 15, the last, so the right arrow is hidden.
		world.run ("swipe left");
		Assert.True (SoundHandler.isswipe);
		Assert.Null (GameObject.Find ("right_arrow_btn"));
		Assert.NotNull (GameObject.Find ("select_btn"));
		// A swipe right returns to 14 and the left arrow steps to 13, which is owned but not
		// selected.
		world.run ("swipe right", "press ball_store left_arrow");
		Assert.NotNull (GameObject.Find ("right_arrow_btn"));
		Assert.NotNull (GameObject.Find ("select_btn"));
		Assert.Null (GameObject.Find ("selected_text"));
	}

	[Fact]
	public void cues_play_one_a_frame_in_order_and_only_while_the_sound_is_on ()
	{
		world.start ();
		world.run ("load home", "frames 1");
		SoundHandler.isswipe = true;
		SoundHandler.isCoin = true;
		world.run ("frames 2");
		// The flags stay set while the sound is off, so nothing plays or clears them.
		Assert.True (SoundHandler.isswipe && SoundHandler.isCoin);
		world.run ("press home sound_fn", "frames 1");
		// Once sound_fn turns the sound on, one cue plays each frame: Coin first, then swipe.
		Assert.True (world.output.ToString ().EndsWith ("sound: Coin\n"));
		world.run ("frames 1");
		Assert.True (world.output.ToString ().EndsWith ("sound: swipe\n"));
		world.run ("press home sound_fn");
		SoundHandler.isJump = true;
		world.run ("frames 1");
		Assert.Equal (0, world.count ("sound: Jump"));
	}

	[Fact]
	public void the_music_loops_in_the_scene_named_engine_while_the_sound_is_on_and_stops_elsewhere ()
	{
		world.start ();
		// A scene named Engine is built by hand, holding a SoundHandler with a Bg clip.
		Engine.scenes ["Engine"] = () => {
			GameObject sound = new GameObject ("SoundHandler");
			sound.AddComponent<AudioSource> ();
			sound.AddComponent<SoundHandler> ().Bg = new AudioClip ("Bg");
		};
		world.run ("load Engine", "frames 2");
		Assert.Equal (0, world.count ("sound: play Bg (loop)"));
		PlayerPrefs.SetInt ("muzic", 1);
		world.run ("load Engine", "frames 2");
		SoundHandler handler = GameObject.Find ("SoundHandler").GetComponent<SoundHandler> ();
		// The loop starts only with muzic at 1; re-enabling the handler plays it once, and loading
		// home stops it.
		handler.enabled = false;
		handler.enabled = true;
		world.run ("frames 2");
		Assert.Equal (1, world.count ("sound: play Bg (loop)"));
		world.run ("load home", "frames 1");
		Assert.Equal (1, world.count ("sound: stop"));
	}

	[Fact]
	public void signing_in_hides_the_login_button ()
	{
		world.start ();
		world.run ("load home", "frames 1");
		Assert.NotNull (GameObject.Find ("fb_login"));
		// The loggedIn message sets fb_login and removes the login button.
		world.run ("press SoundHandler loggedIn");
		Assert.True (SoundHandler.fb_login);
		Assert.Null (GameObject.Find ("fb_login"));
		Assert.Empty (Engine.errors);
	}
}
