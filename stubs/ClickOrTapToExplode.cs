// Stand-in for the coin's explosion effect: once start_exp is set, the coin is destroyed.
using UnityEngine;

public class ClickOrTapToExplode : MonoBehaviour
{
	public bool start_exp;

	void Update ()
	{
		if (start_exp) {
			Destroy (gameObject);
		}
	}
}
