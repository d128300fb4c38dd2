/*
 * A block that records touching walls and objects under the opposite generator parent, then on
 * request falls and destroys itself. Setting start_fall starts a one-second delay, after which the
 * block drops 0.1 units every frame for about three seconds and is then destroyed. The static
 * ball_control.stop_movement flag cancels a pending delay but not a drop already under way.
 */
using UnityEngine;
using System.Collections;

public class check_trigger : MonoBehaviour 
{ 
	public bool left_wall_coll;
	public bool right_wall_coll;
	public bool middle_wall_coll;
	public bool start_fall;
	public bool right_obj;
	public bool left_obj;

	void Start ()
	{ 
		start_fall = false;
		left_wall_coll = false;
		right_wall_coll = false;
   	}

	void Update ()
	{
		// Stopping by name ends only the delay coroutine; a running start_down2 chain carries on.
		if(ball_control.stop_movement)
		{
			StopCoroutine("start_down");
			start_fall = false;
		}
		
		if(start_fall == true)
		{
			StartCoroutine("start_down");
			start_fall = false;
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.tag == "left_wall")
		{
			left_wall_coll = true;
		}
		else if(other.gameObject.tag == "right_wall")
		{
			right_wall_coll = true;
		}
		else if(other.gameObject.tag == "middle_wall")
		{
			middle_wall_coll = true;
		}
		
		// This assumes the block has a parent, since its parent's name is read before any null
		// check.
		if(gameObject.transform.parent.gameObject.name == "right_gen" && other.gameObject.transform.parent != null)
		{
			if(other.gameObject.transform.parent.gameObject.name == "left_gen")
			{
				left_obj = true;
			}
		}

		if(gameObject.transform.parent.gameObject.name == "left_gen" && other.gameObject.transform.parent != null)
		{
			if(other.gameObject.transform.parent.gameObject.name == "right_gen")
			{
				right_obj = true;
			}
		}
	}

	IEnumerator start_down()
	{
		yield return new WaitForSeconds(1);
		StartCoroutine("start_down2");
	}
	
	/// <summary>
	/// Each run moves one frame's step and starts a new run, so one run is active per frame. The
	/// first run to finish its three-second wait stops every start_down2 by name and destroys the
	/// block.
	/// </summary>
	IEnumerator start_down2()
	{
		yield return new WaitForSeconds(0);
		transform.position = transform.position - new Vector3(0,0.1f,0);
		StartCoroutine("start_down2");
		yield return new WaitForSeconds(3);
		StopCoroutine("start_down2");
		DestroyImmediate(gameObject);
	}
}
