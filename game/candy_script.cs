using UnityEngine;

public class candy_script : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 150 degrees per second around Y, the same at any frame rate.
		transform.Rotate(Vector3.up * 150 * Time.deltaTime);
	}
}
