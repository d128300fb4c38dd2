/*
 * Plays the gameplay scene through world's command helpers and checks how the track is laid, what
 * the ball does on contact, and how the scene is set up. Before loading, tests set the random
 * seed, the tutorial key or the coin count. They then force cases by moving walls or the ball, or
 * by setting ball_control's statics, run frames, and read objects from Engine.objects or
 * GameObject.Find. world.until advances one frame at a time until the ball passes a point or
 * level_end turns nonzero, for at most 1000 frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class gameplay_tests
{
	[Fact]
	public void the_first_run_follows_the_tutorial_track_and_a_missed_turn_ends_it ()
	{
		world.start ();
		// Without a tutorial key the first run shows the tap hint and a fixed tutorial track.
		world.run ("load home", "load gameplay", "frames 60");
		Assert.NotNull (GameObject.Find ("tap1_tut"));
		Assert.NotNull (GameObject.Find ("2"));
		// The tap starts the camera, and each until waits for the ball to reach the next turn
		// before the input, so every tap and swipe lands on a turn of the tutorial track.
		world.run ("tap");
		Assert.True (camera_movement.start_move);
		world.until (p => p.z >= 3.5f);
		world.run ("tap");
		world.until (p => p.x <= -2.7f);
		world.run ("swipe up");
		world.until (p => p.x <= -6.5f);
		world.run ("tap");
		world.until (p => p.z >= 5.75f);
		world.run ("swipe up");
		world.until (p => p.z >= 8f);
		// Having taken every turn, the run is still alive and achievement 39 has counted one, but
		// the tutorial key is not written yet.
		Assert.Equal (0, ball_control.level_end);
		Assert.Equal (1, achievement_script.achiev_curr [39]);
		Assert.False (PlayerPrefs.HasKey ("tutorial"));
		// A predicate that never holds runs frames until the run ends; with no more input, the
		// ball misses the next turn and the run ends before z 11, which writes tutorial and
		// Total_rounds as 1.
		world.until (p => false);
		Assert.Equal (1, ball_control.level_end);
		Assert.True (world.ball.transform.position.z < 11);
		Assert.Equal (1, PlayerPrefs.GetInt ("tutorial"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Total_rounds"));
		Assert.Empty (Engine.errors);
	}

	[Fact]
	public void a_later_run_lays_fifteen_random_tiles_and_another_batch_once_five_are_crossed ()
	{
		world.start ();
		// Seed 5 fixes the random track, and the tutorial key skips the tutorial track.
		UnityEngine.Random.seed = 5;
		PlayerPrefs.SetInt ("tutorial", 1);
		world.run ("load home", "load gameplay", "frames 120");
		Assert.Null (GameObject.Find ("tap1_tut"));
		GameObject[] tiles = world.track ();
		Assert.Equal (15, tiles.Length);
		Assert.NotNull (GameObject.Find ("candy1(Clone)"));
		// Sixty more frames lay nothing, because no tile has been crossed yet.
		world.run ("frames 60");
		Assert.Equal (15, world.track ().Length);
		// Putting the ball on the Cube of each of the first five tiles for one frame counts them
		// as crossed, which calls for the next batch.
		foreach (GameObject tile in tiles.Take (5)) {
			world.ball.transform.position = tile.transform.FindChild ("Cube").position;
			world.run ("frames 1");
		}
		world.run ("frames 120");
		// Until the first fork a batch is 15 tiles, less any run start taken out for a gap.
		Assert.InRange (world.track ().Length, 26, 30);
		Assert.Equal (201, GameObject.Find ("left_collider").transform.localScale.x);
		Assert.Equal (101, GameObject.Find ("middle_collider").transform.localScale.x);
	}

	[Fact]
	public void a_tile_touching_a_wall_is_taken_back_and_a_left_turn_at_the_middle_wall_forks ()
	{
		world.start ();
		PlayerPrefs.SetInt ("tutorial", 1);
		world.run ("load home", "load gameplay");
		GameObject right = GameObject.Find ("right_collider");
		// The right wall is centred at z 53 and 100 deep, so it covers z 3 to 103; every tile that
		// touches it is removed, leaving only Cubes below z 3.
		right.transform.position = new Vector3 (0, 0.5f, 53);
		right.transform.localScale = new Vector3 (200, 1, 100);
		world.run ("frames 600");
		Assert.NotEmpty (world.track ());
		Assert.All (world.track (), t => Assert.True (t.transform.FindChild ("Cube").position.z < 3));

		// Seed 2 forks at the first left turn; the branches meet inside the walls.
		world.start ();
		UnityEngine.Random.seed = 2;
		PlayerPrefs.SetInt ("tutorial", 1);
		world.run ("load home", "load gameplay");
		// With the older track switched off, only the random generator lays tiles.
		GameObject.Find ("old_track").SetActive (false);
		place ("middle_collider", new Vector3 (0, 0.5f, 0), new Vector3 (100, 1, 100));
		place ("left_collider", new Vector3 (-56, 0.5f, 1.5f), new Vector3 (100, 1, 0.5f));
		place ("right_collider", new Vector3 (0, 0.5f, 56), new Vector3 (200, 1, 100));
		world.run ("frames 600");
		// A fork shows up as a partition object plus left_gen and right_gen objects.
		Assert.NotNull (GameObject.Find ("partition"));
		Assert.Contains (Engine.objects, o => o.name == "left_gen" && o.transform.localScale.x == 1);
		Assert.Contains (Engine.objects, o => o.name == "right_gen" && o.transform.position.z == 5);
		// After a fork a batch is 5 tiles.
		place ("right_collider", new Vector3 (0, -50, 0), new Vector3 (1, 1, 1));
		// The walls are moved below the floor so the new batch is not taken back.
		place ("middle_collider", new Vector3 (0, -50, 0), new Vector3 (1, 1, 1));
		// Setting count_cross to 5 calls for the next batch without moving the ball.
		ball_control.count_cross = 5;
		world.run ("frames 120");
		Assert.Equal (5, world.track ().Count (t => t.transform.position.z >= 6));
	}

	/// <summary>
	/// Moves and rescales a wall, looked up by name.
	/// </summary>
	static void place (string wall, Vector3 position, Vector3 scale)
	{
		GameObject.Find (wall).transform.position = position;
		GameObject.Find (wall).transform.localScale = scale;
	}

	[Fact]
	public void the_older_generator_lays_thirty_tiles_a_batch_until_the_level_ends ()
	{
		world.start ();
		world.run ("load home", "load gameplay");
		// Switching off parent_base leaves only the older generator running.
		GameObject.Find ("parent_base").SetActive (false);
		world.run ("frames 300");
		System.Func<int> tiles = () => Engine.objects.Count (o => o.name.StartsWith ("forward_base"));
		// The counts of 31 and then 61 mean each batch adds 30 to the one forward_base object
		// already present.
		Assert.Equal (31, tiles ());
		ball_control.count_cross = 5;
		world.run ("frames 300");
		Assert.Equal (61, tiles ());
		Assert.Equal (351, GameObject.Find ("old_right_collider").transform.localScale.x);
		ball_control.count_cross = 5;
		world.run ("frames 30");
		// Once level_end is 1, no more tiles are laid: the count stays the same over 300 frames.
		ball_control.level_end = 1;
		int laid = tiles ();
		world.run ("frames 300");
		Assert.Equal (laid, tiles ());
	}

	[Fact]
	public void the_ball_takes_coins_sinks_tiles_it_leaves_counts_crossings_and_stops_at_an_enemy ()
	{
		world.start ();
		PlayerPrefs.SetInt ("coin", 10);
		world.run ("load home", "load gameplay", "frames 60");
		GameObject candy = world.spawn ("prefab/candy1", new Vector3 (5, 5, 5));
		// Away from the ball, the candy spins in place.
		world.run ("frames 60");
		Assert.Equal (150, candy.transform.eulerAngles.y, 1);
		// Moving the candy onto the ball collects it: the candy is destroyed, the saved coins go
		// from 10 to 11, the score to 1, and coin_value shows the 1 coin taken this run.
		candy.transform.position = world.ball.transform.position;
		world.run ("frames 2");
		Assert.True (candy == null);
		Assert.Equal (11, PlayerPrefs.GetInt ("coin"));
		Assert.Equal (1, ball_control.score);
		Assert.Equal ("1", world.label ("coin_value"));
		Assert.True (SoundHandler.isCoin);
		// Past 100 the bonus rises a step.
		ball_control.score = 101;
		world.spawn ("prefab/candy1", world.ball.transform.position);
		world.run ("frames 1");
		// From 101, one candy gives 103, a step of 2.
		Assert.Equal (103, ball_control.score);
		Assert.Equal ("2", world.label ("coin_value"));

		// Only the cross box, above the enemy, meets the ball.
		world.spawn ("prefab/enemy/enemy1", world.ball.transform.position - new Vector3 (0, 0.9f, 0));
		// The enemy sits 0.9 below the ball, so it counts as a cross for achievement 18 and the
		// run goes on.
		world.run ("frames 1");
		Assert.Equal (1, achievement_script.achiev_curr [18]);
		Assert.Equal (0, ball_control.level_end);

		Transform first = GameObject.Find ("first").transform.FindChild ("Cube");
		// The ball stands on the tile "first" for one frame and then moves ahead by 1; the tile
		// stays at height 0.5 for 60 frames, then sinks, and is destroyed within 180 more.
		world.ball.transform.position = first.position;
		world.run ("frames 1");
		world.ball.transform.position = first.position + new Vector3 (0, 0, 1);
		world.run ("frames 60");
		Assert.Equal (0.5f, first.position.y);
		world.run ("frames 2");
		Assert.True (first.position.y < 0.5f);
		world.run ("frames 180");
		Assert.True (first == null);

		world.run ("tap");
		world.spawn ("prefab/enemy/enemy2", world.ball.transform.position);
		// An enemy at the ball's own position ends the run and sets left_right back to 0.
		world.run ("frames 1");
		Assert.Equal (1, ball_control.level_end);
		Assert.Equal (0, ball_control.left_right);
	}

	[Fact]
	public void achievements_load_when_the_game_starts_and_complete_as_coins_come ()
	{
		world.start ();
		world.run ("load home");
		// Before anything is saved, the in-memory progress holds 51 zeros.
		Assert.Equal (new int[51], achievement_script.achiev_curr);
		int[] saved = new int[51];
		// Saved progress one short of the first goal means one candy completes achievement 0 but
		// not 1, and the same candy also counts at index 23.
		saved [0] = achievement_script.achiev_value_arr [0] - 1;
		PlayerPrefsX.SetIntArray ("achieve_current", saved);
		world.run ("load home", "load gameplay", "frames 2");
		world.spawn ("prefab/candy1", world.ball.transform.position);
		world.run ("frames 1");
		Assert.Equal (new[] { 1, 0 }, PlayerPrefsX.GetIntArray ("achieve_complete").Take (2));
		Assert.Equal (1, PlayerPrefsX.GetIntArray ("achieve_current") [23]);
		// Each range is a group whose goals strictly rise from index to index + 1 inside it.
		foreach ((int from, int to) in new[] { (0, 4), (23, 27), (5, 10), (11, 12), (49, 50), (18, 22), (39, 43), (28, 33), (44, 48) }) {
			for (int i = from; i < to; i++) {
				Assert.True (achievement_script.achiev_value_arr [i] < achievement_script.achiev_value_arr [i + 1]);
			}
		}
	}

	[Fact]
	public void the_score_label_follows_the_score_and_after_the_tutorial_shows_best_or_beat_last ()
	{
		world.start ();
		PlayerPrefs.SetInt ("highscore", 5);
		PlayerPrefs.SetInt ("previouscore", 2);
		world.run ("load home", "load gameplay", "frames 2");
		ball_control.score = 3;
		world.run ("frames 1");
		Assert.Equal ("3", world.label ("score_text"));
		// With no tutorial key, no previous-score label is shown.
		Assert.Null (GameObject.Find ("previous_score_label"));
		PlayerPrefs.SetInt ("tutorial", 1);
		world.run ("frames 1");
		// Score 3 beats the last score of 2 but not the best of 5, so only the previous-score
		// label shows; at 6 the best label appears and isbest_score is raised.
		Assert.NotNull (GameObject.Find ("previous_score_label"));
		Assert.Null (GameObject.Find ("high_score_label"));
		ball_control.score = 6;
		world.run ("frames 1");
		Assert.NotNull (GameObject.Find ("high_score_label"));
		Assert.True (SoundHandler.isbest_score);
		SoundHandler.isbest_score = false;
		world.run ("frames 1");
		// Once cleared, the flag is not raised again on the next frame, so the best-score cue
		// comes once a run.
		Assert.False (SoundHandler.isbest_score);
	}

	[Fact]
	public void the_scene_opens_with_a_theme_its_camera_the_selected_ball_and_ads ()
	{
		world.start ();
		PlayerPrefs.SetInt ("selected_ball", 3);
		world.run ("load home", "load gameplay");
		string camera = Engine.objects.Single (o => o.name.EndsWith ("_cam(Clone)")).name;
		// Trailing digits 1 to 3 are stripped from the floor material's name, so a material "x2"
		// expects a camera named "x_cam(Clone)".
		string theme = GameObject.Find ("child_base").GetComponent<MeshRenderer> ().material.name.TrimEnd ('1', '2', '3');
		Assert.Equal (theme + "_cam(Clone)", camera);
		Assert.Equal ("ball 3", world.ball.GetComponent<MeshRenderer> ().material.name);
		Assert.Null (GameObject.Find ("level_fail_prompt"));
		Assert.Null (GameObject.Find ("high_score_label"));
		world.run ("frames 1");
		// After one frame the banner is shown once; with isRemoveAds saved, it is hidden instead.
		Assert.Equal (1, world.count ("activity: hideAds(False)"));

		world.start ();
		PlayerPrefs.SetInt ("isRemoveAds", 1);
		world.run ("load home", "frames 1", "load gameplay", "frames 1");
		Assert.Equal (1, world.count ("activity: hideAds(True)"));
		Assert.Equal (0, world.count ("activity: hideAds(False)"));
	}
}
