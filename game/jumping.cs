using UnityEngine;
using System.Collections;

public class jumping : MonoBehaviour
{
	void Start ()
	{
   	}
	
	/// <summary>
	/// Jump arc: a straight lerp from start to end plus a sine bump along bending, peaking halfway
	/// through timeToTravel.
	/// </summary>
	private Vector3 startPosition, endPosition;     // Begin and Enpoint of our move.
	private bool start_move = false;
	public float timeToTravel = 10;                 // Time it should take in seconds to make the move.
	private float timeStamp;
	private Vector3 bending = Vector3.up;   // control the bending of the curve.
	
	void Update ()
	{
		// Fling the ball
		if (ball_control.jump_start == true)
		{
			startPosition = transform.position;
			
			// left_right 1 hops +1.5 on z; 2 or 0 hops -1.5 on x. Any other value leaves
			// endPosition from the previous jump.
			if(ball_control.left_right == 1)
			endPosition = new Vector3(transform.position.x,transform.position.y,transform.position.z + 1.5f);
			if(ball_control.left_right == 2 || ball_control.left_right == 0)
			endPosition = new Vector3(transform.position.x-1.5f,transform.position.y,transform.position.z);
				
			MoveToPosition();
			
			// Cleared here so one request starts exactly one jump.
			ball_control.jump_start = false;
		}
	}
	
	
	void MoveToPosition()
	{
		timeStamp = Time.time;
		StartCoroutine("start_corr");
	}
	
	IEnumerator start_corr()
	{
		yield return new WaitForSeconds(0);
		// Keeps stepping while time remains or the ball is still above the rest height 0.6061617.
		// Past the duration the lerp stays at endPosition and the sine term is zero, since sin(pi)
		// = 0.
		if(Time.time <= (timeStamp + timeToTravel) || transform.position.y > 0.6061617f)
		{
			Vector3 currentPos = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
			
			// the base position of the object is on the line gaven by lerp(). Now we add an offset of bending in the middle of the curve.
	   		currentPos.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time-timeStamp) / timeToTravel) * Mathf.PI); // the clamp only prevents a math error if the time is larger than the duration.
	   		currentPos.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time-timeStamp) / timeToTravel) * Mathf.PI);
	   		currentPos.z += bending.z * Mathf.Sin(Mathf.Clamp01((Time.time-timeStamp) / timeToTravel) * Mathf.PI);
			
			transform.position = currentPos;
			// Restarts itself after a one-frame wait, giving one step per frame.
			StartCoroutine("start_corr");
		}
		else
		{
			// Snaps the ball to the rest height so rounding never leaves it slightly above.
			transform.position = new Vector3(transform.position.x,0.6061617f,transform.position.z);
			
			if(ball_movement.check_coll != 0)
			{
				ball_control.stop_movement = false;
				ball_control.ball1_reach = true;
			}
	
			if(ball_movement.check_coll == 0)
			{
				if(transform.position.y <= 0.6061617f)
				{
					ball_control.reach_final_jump = true;
				}
			}
			StopCoroutine("start_corr");
		}
   }
}
