/*
 * Drives a run to a loss and checks what the fail screen, the saved preferences and the console
 * log hold afterwards. fail_with loads gameplay, taps to start, forces a score and an enemy hit
 * through ball_control's static fields, then runs two frames so the game-over handling has
 * happened. Each test first calls world.start for clean preferences and flags, and loads home
 * before the first failure. Results are read through PlayerPrefs, lines counted by world.count,
 * and objects looked up by name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class game_over_tests
{
	/// <summary>
	/// Starts a run and ends it against an enemy with that score.
	/// </summary>
	static void fail_with (int score)
	{
		// The two frames let the scene start before the tap, and the tap sets the run moving.
		world.run ("load gameplay", "frames 2", "tap");
		ball_control.score = score;
		// Raising the enemy hit flag ends the run without placing an enemy on the track; the next
		// two frames run the end-of-run handling with the forced score.
		ball_control.enemy_collide = true;
		world.run ("frames 2");
	}

	[Fact]
	public void a_failed_run_saves_the_scores_completes_achievements_and_opens_the_fail_prompt ()
	{
		world.start ();
		// Saved totals are seeded so the sums can be traced: total score 80 + 30 = 110 and rounds
		// 4 + 1 = 5, while coins stay at 40 because no candy is taken.
		PlayerPrefs.SetInt ("coin", 40);
		PlayerPrefs.SetInt ("Total_score", 80);
		PlayerPrefs.SetInt ("Total_rounds", 4);
		world.run ("load home", "frames 1");
		// Progress is set in memory after home loads; the saved array afterwards holds 0 at
		// indexes 2 and 14 but keeps 9 at 25.
		achievement_script.achiev_curr [2] = 7;
		achievement_script.achiev_curr [14] = 3;
		achievement_script.achiev_curr [25] = 9;
		fail_with (30);
		// The full-screen ad counter rises once per failed run: 1 now, 3 after the third failure
		// below.
		Assert.Equal (1, gamelogic_engine.show_fulladscounter);
		Assert.Equal (110, PlayerPrefs.GetInt ("Total_score"));
		Assert.Equal (30, PlayerPrefs.GetInt ("highscore"));
		Assert.Equal (30, PlayerPrefs.GetInt ("previouscore"));
		Assert.Equal (5, PlayerPrefs.GetInt ("Total_rounds"));
		// Only a score above the best reaches the leaderboard: 30 is sent, a later 10 is not, and
		// 31 is.
		Assert.Equal (1, world.count ("activity: submitScoreOnGBoard(30, leaderboard_best_score)"));
		Assert.Equal (new[] { 0, 0, 9 }, new[] { 2, 14, 25 }.Select (i => PlayerPrefsX.GetIntArray ("achieve_current") [i]));
		// High score 10 and 25 of 50, total score 100, 5 rounds of 10.
		Assert.Equal (new[] { 1, 1, 0, 1, 1, 0 }, new[] { 5, 6, 7, 28, 11, 12 }.Select (i => achievement_script.achiev_comp_arr [i]));
		Assert.Null (GameObject.Find ("score_text"));
		Assert.NotNull (GameObject.Find ("level_fail_prompt"));
		Assert.Equal ("40", world.label ("coin_value"));

		// replay_fn starts a new run so fail_with can be called again; previouscore takes the
		// latest score even when it is below the best.
		world.run ("press level_fail_prompt replay_fn");
		fail_with (10);
		Assert.Equal (1, world.count ("activity: submitScoreOnGBoard(30, leaderboard_best_score)"));
		Assert.Equal (0, world.count ("activity: submitScoreOnGBoard(10, leaderboard_best_score)"));
		Assert.Equal (10, PlayerPrefs.GetInt ("previouscore"));
		world.run ("press level_fail_prompt replay_fn");
		fail_with (31);
		Assert.Equal (1, world.count ("activity: submitScoreOnGBoard(31, leaderboard_best_score)"));
		Assert.Equal (3, gamelogic_engine.show_fulladscounter);
	}

	[Fact]
	public void the_game_over_screen_shows_the_scores_and_reveals_its_parts_one_by_one ()
	{
		world.start ();
		// With a best of 50 saved, the screen shows 50 as the best, this run's 12, and 0 coins;
		// muzic at 1 lets the button cues play.
		PlayerPrefs.SetInt ("highscore", 50);
		PlayerPrefs.SetInt ("muzic", 1);
		world.run ("load home", "frames 1");
		fail_with (12);
		Assert.Equal ("50", world.label ("high_score_text"));
		Assert.Equal ("12", world.label ("current_score_text"));
		Assert.Equal ("0", world.label ("coin_text"));
		Assert.Null (GameObject.Find ("text_bg1"));
		// The parts appear over time: text_bg1 after six frames with text_bg2 still hidden, and
		// the rest within 30 more frames.
		world.run ("frames 6");
		Assert.NotNull (GameObject.Find ("text_bg1"));
		Assert.Null (GameObject.Find ("text_bg2"));
		world.run ("frames 30");
		Assert.All (new[] { "text_bg2", "text_bg3", "rate_us_btn", "replay_btn", "home_btn" }, name => Assert.NotNull (GameObject.Find (name)));
		// Six cues match the six parts revealed: text_bg1 plus the five checked above.
		Assert.Equal (6, world.count ("sound: game_over_btn"));
	}

	[Fact]
	public void the_game_over_buttons_rate_replay_and_go_home ()
	{
		world.start ();
		world.run ("load home", "frames 1");
		fail_with (12);
		world.run ("press level_fail_prompt rate_us_fn");
		Assert.Equal (1, world.count ("open url: https://play.google.com/store/apps/details?id=crazygames.games.fbi"));
		// Replay reloads gameplay without the prompt and sets ball_control's static level_end and
		// score back to 0, so a second failure starts clean.
		world.run ("press level_fail_prompt replay_fn", "frames 1");
		Assert.Equal ("gameplay", Application.loadedLevelName);
		Assert.Null (GameObject.Find ("level_fail_prompt"));
		Assert.Equal (0, ball_control.level_end);
		Assert.Equal (0, ball_control.score);
		fail_with (12);
		world.run ("press level_fail_prompt home_fn");
		Assert.Equal ("home", Application.loadedLevelName);
		Assert.NotNull (GameObject.Find ("ball_store"));
	}

	[Fact]
	public void share_signs_in_first_then_posts_a_screenshot_with_the_score ()
	{
		world.start ();
		world.run ("load home", "frames 1");
		fail_with (12);
		// Sharing signs in first, which sets SoundHandler.fb_login.
		world.run ("press level_fail_prompt share_fn");
		Assert.Equal (1, world.count ("activity: loginNow()"));
		Assert.True (SoundHandler.fb_login);
		// After 181 frames the post has gone out; its log line holds the score message and the
		// screenshot path.
		world.run ("frames 181");
		string post = world.output.ToString ().Split ('\n').Single (l => l.StartsWith ("activity: sendMultipartPost("));
		Assert.Contains ("Hey Friends , i have scored 12 ! Can you beat my score ?", post);
		// The path runs from just after the first '(' up to " | ", so a line "activity:
		// sendMultipartPost(P | ..." yields P.
		int file = post.IndexOf ('(') + 1;
		Assert.True (File.Exists (post.Substring (file, post.IndexOf (" | ") - file)));

		// Because fb_login is already set, the second share posts again without signing in:
		// loginNow stays at 1 and the posts reach 2.
		world.run ("press level_fail_prompt share_fn", "frames 181");
		Assert.Equal (1, world.count ("activity: loginNow()"));
		Assert.Equal (2, world.output.ToString ().Split ('\n').Count (l => l.StartsWith ("activity: sendMultipartPost(")));
	}
}
