// Stand-in for the PlayerPrefsX helper: int arrays kept in PlayerPrefs as comma-separated strings.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetIntArray (string key, int[] intArray)
	{
		PlayerPrefs.SetString (key, string.Join (",", intArray));
		return true;
	}

	/// <summary>
	/// An empty array when the key is missing.
	/// </summary>
	public static int[] GetIntArray (string key)
	{
		string saved = PlayerPrefs.GetString (key);
		return saved == "" ? new int[0] : saved.Split (',').Select (int.Parse).ToArray ();
	}
}
