using UnityEngine;

public class camera_movement : MonoBehaviour {

	/// <summary>
	/// Upward speed of the camera, in units per second.
	/// </summary>
	public float smoothTime = 1.0f;

	public static bool start_move;
	// Use this for initialization
	void Start () {
		start_move = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// The camera stays still until another script sets start_move; Start clears it for each
		// run.
		if (start_move) {
			transform.Translate (Vector3.up * smoothTime * Time.deltaTime);
		}
	}
}
