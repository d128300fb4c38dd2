using UnityEngine;

/// <summary>
/// Counts the failed runs toward the next full-screen ad.
/// </summary>
public class gamelogic_engine : MonoBehaviour {

	public static int show_fulladscounter;
}
