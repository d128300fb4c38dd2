/*
 * Checks that each scene builds cleanly and that game_host.Main, run with a --prefs file, carries
 * the preferences from one run to the next.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class start_tests
{
	[Fact]
	public void each_scene_builds_and_runs_frames_with_no_error_logged ()
	{
		world.start ();
		world.run ("load home", "frames 60");
		Assert.NotNull (GameObject.Find ("ball_store"));
		world.run ("load gameplay", "frames 60");
		Assert.Null (GameObject.Find ("ball_store"));
		Assert.NotNull (GameObject.Find ("StoreManager"));
		Assert.NotNull (world.ball);
		Assert.Empty (Engine.errors);
	}

	[Fact]
	public void the_start_keeps_the_preferences_from_one_run_to_the_next ()
	{
		string prefs = Path.GetTempFileName ();
		world.start ();
		// The first run reads commands from the console until quit, turning the sound on; after
		// the in-memory preferences are cleared, the second run reloads them from the file, and
		// show prints them.
		Console.SetIn (new StringReader ("load home\nframes 1\npress home sound_fn\nquit\n"));
		game_host.Main (new[] { "--prefs", prefs });
		PlayerPrefs.DeleteAll ();
		Console.SetIn (new StringReader ("show\n"));
		game_host.Main (new[] { "--prefs", prefs });
		Assert.Equal (1, world.count ("pref muzic = 1"));
		Assert.Equal (1, world.count ("pref crazygames.fbi.removeads = 0"));
		File.Delete (prefs);
	}
}
