// Stand-in for the game's Android activity: its ads, sign-in, sharing and leaderboard. Each call
// writes one line of what it was asked; sign-in answers as the activity does, by sending
// "loggedIn" to the object named SoundHandler.
using System;
using System.IO;
using UnityEngine;

namespace com.games.apps.main
{
	public class MainPanelActivity
	{
		public static MainPanelActivity ctx = new MainPanelActivity ();

		/// <summary>
		/// The folder that stands for the device's storage.
		/// </summary>
		public static string sd_dir = Path.Combine (Path.GetTempPath (), "sdcard");

		public void hideAds (bool hide)
		{
			Console.WriteLine ("activity: hideAds(" + hide + ")");
		}

		public string getSDdir ()
		{
			Console.WriteLine ("activity: getSDdir() = " + sd_dir);
			return sd_dir;
		}

		public void loginNow ()
		{
			Console.WriteLine ("activity: loginNow()");
			GameObject.Find ("SoundHandler").SendMessage ("loggedIn", "signed in");
		}

		public void sendMultipartPost (string file, string title, string name, string link, string message, string url)
		{
			Console.WriteLine ("activity: sendMultipartPost(" + string.Join (" | ", file, title, name, link, message, url) + ")");
		}

		public void submitScoreOnGBoard (int score, string leaderboard)
		{
			Console.WriteLine ("activity: submitScoreOnGBoard(" + score + ", " + leaderboard + ")");
		}
	}
}
