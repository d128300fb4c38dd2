/*
 * Builds a block track while the game runs. Each step places a copy of one block prefab beside the
 * current tip block, then reads flags on the new block's check_trigger component and destroys the
 * block if it touched a wall. random_gen lays forward or left steps and puts candy on straight
 * runs. Once a straight run is two blocks long, it turns the run's first block into an enemy spot
 * or a gap. It can also split the track into two branches; left_cor and right_cor grow them until
 * one meets the other, and choose_random_parent then picks where the single track resumes. Update
 * restarts random_gen when ball_control reports enough crossings, and the tutorial setting first
 * routes start-up through rand_gen1, rand_gen2 and rand_gen3, all sharing the tip fields and
 * counters.
 */
using UnityEngine;
using System.Collections;

public class check_cube_corner1 : MonoBehaviour
{
	//to generate next block to be a sibling
	GameObject parent_base;
	/// <summary>
	/// Tip of the left branch while the track is split; parent_base above is the tip of the main
	/// track and of the right branch, and starts as this object itself in Awake.
	/// </summary>
	GameObject parent_base1;
	
	/// <summary>
	/// Static, so the value is shared by every instance and outlives a scene reload, which is why
	/// Awake zeroes it. It counts straight forward blocks since the last turn; random_gen reads 4
	/// as "force a left step" and 2 as "resolve the first block of the run".
	/// </summary>
	static int check_three_together; //detect 3 candies in a row, to push the enemy
	/// <summary>
	/// Same counter for straight left-direction blocks; here 4 forces a forward step.
	/// </summary>
	static int check_three_together1; //detect 3 candies in a row, to push the enemy

	public GameObject left_collider;
	public GameObject right_collider;
	public GameObject middle_collider;
	/// <summary>
	/// Set when a generation run or a branch merge finishes; Update restarts random_gen only while
	/// it is true.
	/// </summary>
	bool gen_comp;
	public bool start_fall1;
	/// <summary>
	/// Branch phase: 1 while a branch runs straight from the split, 2 after its single turn.
	/// random_gen sets both to 1 when a split starts.
	/// </summary>
	int left_in_count;
	int right_in_count;
	/// <summary>
	/// Which branch found the other: 1 when the left branch touched a right_obj, 2 when the right
	/// branch touched a left_obj. choose_random_parent reads it.
	/// </summary>
	int random_p_value;
	/// <summary>
	/// random_gen tries a split only while this is false; it is set when a split starts and cleared
	/// by choose_random_parent.
	/// </summary>
	bool partition_gen;
	/// <summary>
	/// Latest block the left branch placed in phase 2; choose_random_parent may resume the main
	/// track from it.
	/// </summary>
	GameObject delete_curr_left;

	/// <summary>
	/// First block of the current forward run, and destroy_go_random1 of the left run. Once the run
	/// is two blocks long, it gets an enemy or is destroyed.
	/// </summary>
	GameObject destroy_go_random; //ramdomly select a block to place enemy
	GameObject destroy_go_random1;

	/// <summary>
	/// First straight block of each branch and step counts, used to knock random gaps into the
	/// branches.
	/// </summary>
	GameObject destroy_left_random;
	GameObject destroy_right_random;
	int count_left_destroy;
	int count_right_destroy;

	/// <summary>
	/// Steps per random_gen run: 15 from Start, 5 after a branch merge.
	/// </summary>
	int gen_max;

	public GameObject main_ball;
	public Material[] ball_text = new Material[15];

	/// <summary>
	/// Direction of the last turn block: 1 forward (+z), 2 left (-x). It decides whether the next
	/// step is a turn block or a straight one.
	/// </summary>
	static int check_prev_block = 1;

	/// <summary>
	/// Resets the statics before any Start runs; first_forward in Start then builds from the
	/// parent_base set here.
	/// </summary>
	void Awake()
	{

		partition_gen=false;
		check_prev_block=1;
		check_three_together=0;
		check_three_together1=0;
		gen_comp=false;
		parent_base=gameObject;

		// The stored value is 1-based, so "selected_ball" must be 1 to 15 to index the 15
		// materials; GetInt returns 0 for a missing key, which gives index -1.
		main_ball.GetComponent<MeshRenderer>().material=ball_text[PlayerPrefs.GetInt("selected_ball")-1];

	}

	void Start()
	{
		first_forward();
		// Set after first_forward has started a generator. This works because each generator
		// yields once before reading gen_max, so random_gen sees 15, not the default 0.
		gen_max=15;
		start_fall1=false;

		count_left_destroy=0;
		count_right_destroy=0;
	}


	void Update()
	{
		// Only clears a pending request; a fall already running in start_down2 is not stopped
		// here.
		if(ball_control.stop_movement)
		{
			start_fall1=false;
		}

		// Cleared in the same frame, so start_down starts once per request.
		if(start_fall1)
		{
			StartCoroutine("start_down");
			start_fall1=false;
		}
		// Restart needs the previous run or merge finished and ball_control.count_cross at 5 or
		// more. The counter is zeroed, so the next restart needs another 5 crossings.
		if(gen_comp==true && ball_control.count_cross >=5)
		{
			StopCoroutine("random_gen");
			ball_control.count_cross=0;
			gen_comp=false;
			// Each restart widens the three collider objects along local x by 200, 200 and 100, so
			// they grow with every generation run.
			left_collider.transform.localScale +=new Vector3(200,0,0);
			right_collider.transform.localScale +=new Vector3(200,0,0);
			middle_collider.transform.localScale +=new Vector3(100,0,0);
			StartCoroutine("random_gen");
		}

		// Checked after the restart block, so a run restarted in this frame is halted at once
		// while level_end is 1.
		if(ball_control.level_end==1)
		{
			StopCoroutine("random_gen");
		}
	}

	void first_forward()
	{
		check_prev_block=1;
		int scale1=1;
		// Halving the scale and negating x puts the first block at this object's -x edge, with y
		// forced to 0. For example, a scale of (2,1,4) gives position (-1,0,2).
		Vector3 posToUse= Vector3.Scale(parent_base.transform.localScale/2, new Vector3(-1,1,1));
		GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
		new_base.transform.position= new Vector3(posToUse.x,0,posToUse.z);
		new_base.transform.localScale=new Vector3(1,1,scale1);
		new_base.gameObject.name="first";
		parent_base=new_base;
		// Tutorial values 0 and 2 run the tutorial chain; any other value goes straight to
		// random_gen.
		if (PlayerPrefs.GetInt("tutorial") != 0 && PlayerPrefs.GetInt("tutorial") != 2) { // show tutorial only in first level
			StartCoroutine ("random_gen");
		} else { // some code in tutorial level
			// For the tutorial only, an extra block with its cube hidden and renamed is placed at
			// a fixed spot.
			GameObject new_base_tut = (GameObject)Instantiate (Resources.Load ("prefab/forward_base 1"), Vector3.zero, Quaternion.Euler (0, 0, 0));
			new_base_tut.transform.position = new Vector3 (0.66f, 1, 1.77f);
			new_base_tut.transform.localScale = new Vector3 (1, 1, 0.5f);
			new_base_tut.gameObject.name = "tap1_tut";
			new_base_tut.transform.FindChild ("Cube").gameObject.GetComponent<MeshRenderer> ().enabled = false;
			new_base_tut.transform.FindChild ("Cube").gameObject.name = "tap1_tut_obj";

			StartCoroutine ("rand_gen1");
		}

	}



	/// <summary>
	/// Starts a split at the partition block P. The right branch begins at (P.x-1, 0, P.z+1)
	/// running toward +z, and the left at (P.x-1, 0, P.z), mirrored toward -x.
	/// </summary>
	IEnumerator two_path() // two paths
	{	
		yield return new WaitForSeconds(0);

		GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
		new_base.transform.position= new Vector3(parent_base.transform.position.x-1,0,parent_base.transform.position.z+1);
		new_base.transform.localScale=new Vector3(1,1,1);
		new_base.gameObject.name="right_gen";
		

		GameObject new_base1 = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
		new_base1.transform.position= new Vector3(parent_base.transform.position.x-1,0,parent_base.transform.position.z);
		new_base1.transform.localScale=new Vector3(-1,1,1);
		new_base1.gameObject.name="left_gen";

		// From here, parent_base tracks the right branch and parent_base1 the left one; both
		// branch coroutines read these fields.
		parent_base = new_base;
		parent_base1 = new_base1;

		count_left_destroy=0;
		count_right_destroy=0;	

		StartCoroutine("left_cor");
		StartCoroutine("right_cor");
	}

	/// <summary>
	/// Grows the left branch one block per call and restarts itself by name for the next block.
	/// Growth stops only when a wall or the other branch is met.
	/// </summary>
	IEnumerator left_cor()
	{	
		yield return new WaitForSeconds(0);
		// Phase 1 runs toward -x by the tip's z scale, which is 1, so a tip at (4,0,7) gives a new
		// block at (3,0,7).
		if(left_in_count ==1)
		{
			float get_scale1 = parent_base1.transform.localScale.z;

			GameObject new_base1 = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
			new_base1.transform.position= new Vector3(parent_base1.transform.position.x-get_scale1,0,parent_base1.transform.position.z);
			new_base1.gameObject.name="left_gen";

			// The check_trigger flags are read only after this wait, so the new block spends some
			// time in the scene before its contacts are judged.
			yield return new WaitForSeconds(0.05f);

			if(new_base1.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
			{
				DestroyImmediate(new_base1);

				int rand_scale_z = 1;

				float get_scale = parent_base.transform.localScale.x;
				GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
				// Turn after a left wall: one step toward -x and one toward +z from the tip. The
				// offset uses parent_base's x scale, which is 1 on the right branch's blocks.
				new_base.transform.position= new Vector3(parent_base1.transform.position.x-get_scale,0,parent_base1.transform.position.z+get_scale);
				new_base.transform.localScale=new Vector3(1,1,rand_scale_z);
				new_base.gameObject.name="left_gen";
				parent_base1 =new_base;
				// No return follows, so the same call drops into the phase 2 block below and
				// places the first +z block at once.
				left_in_count=2;

				count_left_destroy=0;
			}
			else if(new_base1.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
			{
				// A right-wall hit ends this branch; nothing restarts left_cor afterwards.
				DestroyImmediate(new_base1);
				StopCoroutine("left_cor");
			}
			else
			{
				// Range(1,3) gives 1 or 2. The first straight block is remembered; from the third
				// step on, a draw of 1 (half the time) destroys it and leaves a gap.
				int random_i = UnityEngine.Random.Range(1,3);
				count_left_destroy++;
				if(count_left_destroy ==1)
				{
					destroy_left_random=new_base1;
				}
				else if(count_left_destroy > 2 & random_i <2)
				{
					Destroy(destroy_left_random);
				}

				// The mirrored x scale keeps the block extending toward -x like the other left
				// blocks.
				new_base1.transform.localScale=new Vector3(-1,1,1);
				parent_base1 =new_base1;
				StartCoroutine ("left_cor");
			}
		}
		// Phase 2 runs toward +z, offset by the tip's x scale, which is 1 after the turn.
		if(left_in_count ==2)
		{
			float get_scale = parent_base1.transform.localScale.x;
			GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
			new_base.transform.position= new Vector3(parent_base1.transform.position.x,0,parent_base1.transform.position.z+get_scale);
			new_base.gameObject.name="left_gen";
			// Kept so that a merge found later by right_cor can hand this block to
			// choose_random_parent.
			delete_curr_left = new_base;
			yield return new WaitForSeconds(0.05f);
			if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
			{
				DestroyImmediate(new_base);
			}
			else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
			{
				DestroyImmediate(new_base);
			}
			else
			{
				new_base.transform.localScale=new Vector3(1,1,1);
				// Meeting a right-branch block ends both branches; random_p_value 1 tells
				// choose_random_parent to continue past this branch's tip.
				if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_obj)
				{
					new_base.gameObject.name="left_gen";
					random_p_value=1;

					StopCoroutine("left_cor");
					StopCoroutine("right_cor");
					StartCoroutine("choose_random_parent");
				}
				else
				{
					// Same gap rule as phase 1, but it fires on a draw of 2.
					int random_i = UnityEngine.Random.Range(1,3);
					count_left_destroy++;
					if(count_left_destroy ==1)
					{
						destroy_left_random=new_base;
					}
					else if(count_left_destroy > 2 & random_i >1)
					{
						Destroy(destroy_left_random);
					}
					parent_base1 =new_base;
					StartCoroutine ("left_cor");
				}
			}
			
		}


	}

	/// <summary>
	/// Mirror of left_cor for the right branch. right_in_count 1 extends along +z, and 2 extends
	/// along -x after the turn.
	/// </summary>
	IEnumerator right_cor()
	{	
		yield return new WaitForSeconds(0);
		// Phase 1 runs toward +z from parent_base; a left wall ends the branch, while a right wall
		// triggers the turn.
		if(right_in_count ==1)
		{
			float get_scale= parent_base.transform.localScale.x;
			GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
			new_base.transform.position= new Vector3(parent_base.transform.position.x,0,parent_base.transform.position.z+get_scale);
			new_base.gameObject.name="right_gen";

			yield return new WaitForSeconds(0.05f);
			if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
			{
				DestroyImmediate(new_base);
				StopCoroutine("right_cor");
			}
			else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
			{
				// The replacement goes one step toward -x from the tip with scale (1,1,1). As in
				// left_cor, the call then falls through into phase 2.
				DestroyImmediate(new_base);

				int rand_scale_z = 1;

				float get_scale1 = parent_base.transform.localScale.x;
				GameObject new_base1 = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
				new_base1.transform.position= new Vector3(parent_base.transform.position.x-get_scale1,0,parent_base.transform.position.z);
				new_base1.transform.localScale=new Vector3(1,1,rand_scale_z);
				new_base1.gameObject.name="right_gen";
				parent_base=new_base1;
				right_in_count=2;
				count_right_destroy=0;
			}
			else
			{
				// Gaps follow the same counting as left_cor, destroying on a draw of 2 here.
				int random_i = UnityEngine.Random.Range(1,3);
				count_right_destroy++;
				if(count_right_destroy ==1)
				{
					destroy_right_random=new_base;
				}
				else if(count_right_destroy > 2 & random_i ==2)
				{
					Destroy(destroy_right_random);
				}
				new_base.transform.localScale=new Vector3(1,1,1);
				parent_base=new_base;
				StartCoroutine("right_cor");
			}
		}
		if(right_in_count ==2)
		{
			int rand_scale_z = 1;

			// Phase 2 steps toward -x; for example, a tip at (5,0,9) with x scale 1 gives (4,0,9).
			// A wall on either side ends the branch.
			float get_scale1 = parent_base.transform.localScale.x;
			GameObject new_base1 = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
			new_base1.transform.position= new Vector3(parent_base.transform.position.x-get_scale1,0,parent_base.transform.position.z);
			new_base1.gameObject.name="right_gen";
			yield return new WaitForSeconds(0.05f);
			if(new_base1.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
			{
				DestroyImmediate(new_base1);
				StopCoroutine("right_cor");
			}
			else if(new_base1.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
			{
				DestroyImmediate(new_base1);
				StopCoroutine("right_cor");
			}
			else
			{
				new_base1.transform.localScale=new Vector3(1,1,rand_scale_z);
				// On meeting a left-branch block, the new block is removed and delete_curr_left is
				// renamed before both branches stop.
				if(new_base1.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_obj)
				{
					DestroyImmediate(new_base1);
					
					random_p_value=2;
					
					delete_curr_left.gameObject.name="deleting";
					StopCoroutine("left_cor");
					StopCoroutine("right_cor");
					StartCoroutine("choose_random_parent");

				}
				else
				{
					int random_i = UnityEngine.Random.Range(1,3);
					count_right_destroy++;
					if(count_right_destroy ==1)
					{
						destroy_right_random=new_base1;
					}
					else if(count_right_destroy > 2 & random_i ==1)
					{
						Destroy(destroy_right_random);
					}
					parent_base=new_base1;
					StartCoroutine("right_cor");
				}
				
			}
		}

	}

	/// <summary>
	/// Resumes the single track after the branches meet, then marks generation complete. It does
	/// not start random_gen itself; Update does once the crossing count is reached.
	/// </summary>
	IEnumerator choose_random_parent() //split at the junction
	{	
		yield return new WaitForSeconds(0);

		// Case 2: the main track continues from the left branch's last +z block. Setting one
		// counter to 4 forces random_gen's first step, forward through check_three_together1 or
		// left through check_three_together, each with half chance.
		if(random_p_value==2)
		{
			parent_base = delete_curr_left;
			check_prev_block=1;
			int random_dir = UnityEngine.Random.Range(1,3);
			if(random_dir ==1)
			{
				check_three_together1 =4 ;
			}
			else
			{
				check_three_together =4 ;
			}
		}
		else if(random_p_value==1)
		{
			// Case 1: the new block goes two steps past the left tip on +z (x scale 1, plus 1).
			// For example, a tip at (2,0,10) gives (2,0,12), leaving a one-block gap.
			float get_scale = parent_base1.transform.localScale.x;
			GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
			new_base.transform.position= new Vector3(parent_base1.transform.position.x,0,parent_base1.transform.position.z+get_scale+1);
			new_base.gameObject.name="left_gen";
			parent_base=new_base;
			
			check_prev_block=1;
			check_three_together=0;
			check_three_together1=0;
		}
		partition_gen=false;
		gen_comp = true;
		// Runs after a merge are 5 steps long instead of 15.
		gen_max=5;
	}

	/// <summary>
	/// Each iteration places one block. A block that hits a wall is destroyed and i is decremented,
	/// so the loop retries until gen_max blocks stand or the run is stopped.
	/// </summary>
	IEnumerator random_gen() //generate tracks randomly
	{	
		// This first yield lets Start set gen_max before the loop condition is read.
		yield return new WaitForSeconds(0);
		int i=0;
		for(i=0;i < gen_max; i++)
		{
			int rand_i = UnityEngine.Random.Range(1,3); //random turn is generated 1 - forward; 2 - left
			if(rand_i == 3)
			{
				rand_i=1;
			}

			// A 4 set by choose_random_parent overrides the random draw.
			if(check_three_together1 == 4) 
			{
				rand_i = 1;
			}
			if(check_three_together1 == 2) // generate enemy if candy is 3 times in a row
			{
				// Range(1,6) gives 1 to 5, so an enemy appears on 2 of 5 draws; otherwise the
				// remembered first block of the run is destroyed, opening a gap. The reference is
				// cleared after an enemy so it is not used twice.
				int enemy_random = UnityEngine.Random.Range(1,6);
				if(enemy_random <= 2 && destroy_go_random1!=null)
				{
					GameObject enemy_gm = (GameObject)Instantiate(Resources.Load("prefab/enemy/enemy1"),Vector3.zero,Quaternion.Euler(0,0,0));
					enemy_gm.transform.position= new Vector3(destroy_go_random1.transform.position.x-0.5f,0.75f,destroy_go_random1.transform.position.z+0.5f);
					enemy_gm.gameObject.name="1";
					enemy_gm.transform.eulerAngles=new Vector3(0,90,0);
					destroy_go_random1=null;
				}
				else
				{
					Destroy(destroy_go_random1);
				}
			}

			if(check_three_together == 4) 
			{
				rand_i = 2;
			}
			if(check_three_together == 2) // generate enemy if candy is 3 times in a row
			{
				int enemy_random = UnityEngine.Random.Range(1,6);
				if(enemy_random <= 2 && destroy_go_random!=null)
				{
					GameObject enemy_gm = (GameObject)Instantiate(Resources.Load("prefab/enemy/enemy2"),Vector3.zero,Quaternion.Euler(0,0,0));
					enemy_gm.transform.position= new Vector3(destroy_go_random.transform.position.x+0.5f,0.75f,destroy_go_random.transform.position.z+0.5f);
					enemy_gm.gameObject.name="2";
					enemy_gm.transform.eulerAngles=new Vector3(0,180,0);
					destroy_go_random=null;
				}
				else
				{
					Destroy(destroy_go_random);
				}
			}


			// Switching direction drops the other direction's remembered block, so it is never
			// resolved later.
			if(rand_i == 1)
			{
				destroy_go_random1=null;
				// After a left block, the forward step is a turn block. With the tip's x scale of
				// -1 it lands one step toward -x and one toward +z, so (3,0,5) gives (2,0,6).
				if(check_prev_block !=1)
				{
					int rand_scale_z = 1;

					float get_scale = parent_base.transform.localScale.x;
					GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
					new_base.transform.position= new Vector3(parent_base.transform.position.x+get_scale,0,parent_base.transform.position.z-get_scale);
					yield return new WaitForSeconds(0.05f);
					if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else
					{
						check_prev_block=1;
						check_three_together=0;
						check_three_together1=0;
						new_base.transform.localScale=new Vector3(1,1,rand_scale_z);
						new_base.gameObject.name="forward_turn";
						parent_base=new_base;
					}

				}
				else
				{
					int rand_scale_z = 1;
					// A straight forward block goes one tip z scale ahead on +z.
					float get_scale = parent_base.transform.localScale.z;
					GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
					new_base.transform.position= new Vector3(parent_base.transform.position.x,0,parent_base.transform.position.z+get_scale);
					yield return new WaitForSeconds(0.05f);
					if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else
					{
						// The first straight block of a run is remembered for the enemy-or-gap
						// choice; each later one gets a candy offset by half a block.
						check_three_together++;
						check_three_together1=0;
						
						new_base.transform.localScale=new Vector3(1,1,rand_scale_z);
						new_base.gameObject.name="forward_turn";
						parent_base=new_base;
						if(check_three_together==1)
						{
							destroy_go_random=new_base;
						}
						else
						{
							GameObject candy = (GameObject)Instantiate(Resources.Load("prefab/candy1"),Vector3.zero,Quaternion.Euler(0,0,0));
							candy.transform.position= new Vector3(parent_base.transform.position.x+0.5f,0.8f,parent_base.transform.position.z+0.5f);
						}
					}
				}
			}
			if(rand_i == 2)
			{
				destroy_go_random=null;
				// With z scale 1, the turn block sits at the tip's own position, and the mirrored
				// x scale set below makes it extend toward -x.
				if(check_prev_block !=2)
				{
					int rand_scale_z = 1;

					float get_scale = parent_base.transform.localScale.z;
					GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
					new_base.transform.position= new Vector3(parent_base.transform.position.x,0,parent_base.transform.position.z+get_scale -1);
					yield return new WaitForSeconds(0.05f);
					if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else
					{
						check_prev_block=2;
						check_three_together1=0;
						check_three_together=0;

						new_base.transform.localScale=new Vector3(-rand_scale_z,1,1);
						new_base.gameObject.name="left_turn";
						parent_base=new_base;

						// The split check runs only on a successful left turn block, and only when
						// no split is active and middle_wall_coll is set after a second wait.
						if(partition_gen ==false)
						{
							yield return new WaitForSeconds(0.05f);
							if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().middle_wall_coll)
							{
								// Range(1,5) gives 1 to 4, so a split happens on one of four such
								// turns.
								int random_next = UnityEngine.Random.Range(1,5);	
								if(random_next ==1)
								{
									
									left_in_count=1;
									right_in_count=1;
									
									new_base.gameObject.name="partition";
									
									StartCoroutine("two_path");
									// Stopping by name from inside this coroutine ends it at its
									// next yield, so the yield below is where the run stops
									// without setting gen_comp; choose_random_parent sets it after
									// the merge.
									StopCoroutine("random_gen");
									partition_gen = true;
									yield return true;
								}
							}
						}

					}
				}
				else
				{
					int rand_scale_z = 1;
					// A straight left block goes one step toward -x, since the tip's x scale is
					// -1.
					float get_scale= parent_base.transform.localScale.x;
					GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
					new_base.transform.position= new Vector3(parent_base.transform.position.x+get_scale,0,parent_base.transform.position.z);
					yield return new WaitForSeconds(0.05f);
					if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else
					{
						new_base.gameObject.name="left_turn";
						check_three_together1++;
						check_three_together=0;
						
						new_base.transform.localScale=new Vector3(-rand_scale_z,1,1);
						parent_base=new_base;
						if(check_three_together1==1)
						{
							destroy_go_random1=new_base;
						}
						else
						{
							GameObject candy = (GameObject)Instantiate(Resources.Load("prefab/candy1"),Vector3.zero,Quaternion.Euler(0,0,0));
							candy.transform.position= new Vector3(parent_base.transform.position.x-0.5f,0.8f,parent_base.transform.position.z+0.5f);
						}
					}
				}
			}
		}
		// gen_comp is still set after this stop call, because the stop takes effect only at a
		// later yield and none follows.
		StopCoroutine("random_gen");
		gen_comp = true;
	}

	// TUTORIAL
	IEnumerator rand_gen1()  //forward in tutorial
	{
		
		// Places two forward blocks (i 0 and 1), retrying wall hits, then hands over to rand_gen2.
		yield return new WaitForSeconds(0);
		int i=0;
		while(i <= 1)
		{
			
			int rand_scale_z = 1;
			float get_scale = parent_base.transform.localScale.z;
			GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
			new_base.transform.position= new Vector3(parent_base.transform.position.x,0,parent_base.transform.position.z+get_scale);
			yield return new WaitForSeconds(0.05f);
			if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
			{
				DestroyImmediate(new_base);
				i--;
			}
			else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
			{
				DestroyImmediate(new_base);
				i--;
			}
			else
			{	
				new_base.transform.localScale=new Vector3(1,1,rand_scale_z);
				new_base.gameObject.name="forward_turn";
				parent_base=new_base;

			}

			i++;
		}
		
		StopCoroutine("rand_gen1");
		StartCoroutine("rand_gen2");
	}


	IEnumerator rand_gen2() // left in tutorial
	{
		
		yield return new WaitForSeconds(0);
		int i=0;
		// Six left-direction steps: i 0 is the turn block, and later ones go straight toward -x.
		while(i <= 5)
		{
			
			
				if(check_prev_block !=2)
				{
					int rand_scale_z = 1;

					float get_scale = parent_base.transform.localScale.z;
					GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
					new_base.transform.position= new Vector3(parent_base.transform.position.x,0,parent_base.transform.position.z+get_scale-1);
					yield return new WaitForSeconds(0.05f);
					if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else
					{
						check_prev_block=2;

						new_base.transform.localScale=new Vector3(-rand_scale_z,1,1);
						new_base.gameObject.name="left_turn";
						
						parent_base=new_base;
					}
				}
				else
				{
					int rand_scale_z = 1;
					float get_scale= parent_base.transform.localScale.x;
					GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
					new_base.transform.position= new Vector3(parent_base.transform.position.x+get_scale,0,parent_base.transform.position.z);
					yield return new WaitForSeconds(0.05f);
					if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
					{
						DestroyImmediate(new_base);
						i--;
					}
					else
					{
						new_base.gameObject.name="left_turn";	
						new_base.transform.localScale=new Vector3(-rand_scale_z,1,1);

						//jump tutorial
						if(i == 2)
						{
							
							// At i 2, a hidden, thin block is placed 1 unit above the new block's
							// spot. The code under i 3 then destroys that new block, leaving a gap
							// under the hidden marker.
							GameObject jump1 = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
							jump1.transform.position= new Vector3(parent_base.transform.position.x+get_scale,1,parent_base.transform.position.z);
							jump1.gameObject.name="jump1";

							jump1.transform.FindChild("Cube").gameObject.GetComponent<MeshRenderer> ().enabled = false;
							jump1.transform.FindChild("Cube").gameObject.name="jump1_tut_obj";

							jump1.transform.localScale=new Vector3(0.15f,1,1);
						}
						if(i==3)
						{
							// By now parent_base is the block placed at i 2, so this removes it
							// before parent_base moves on.
							Destroy(parent_base);
						}
						
						//jump tutorial ends here
						parent_base=new_base;
					}
				}

			i++;
		}
		StopCoroutine("rand_gen2");
		StartCoroutine("rand_gen3");
	}

	/// <summary>
	/// Six forward steps: the first is a turn back to +z, since check_prev_block is 2, then
	/// straight blocks. At i 1 a hidden marker goes at a fixed world position, and at i 2 an enemy2
	/// is placed the way random_gen places one; random_gen then runs with gen_max already 15.
	/// </summary>
	IEnumerator rand_gen3() // forward in tutorial
	{
		
		yield return new WaitForSeconds(0);
		int i=0;
		while(i <= 5)
		{
			if(check_prev_block !=1)
			{
				int rand_scale_z = 1;

				float get_scale = parent_base.transform.localScale.x;
				GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
				new_base.transform.position= new Vector3(parent_base.transform.position.x+get_scale,0,parent_base.transform.position.z-get_scale);
				yield return new WaitForSeconds(0.05f);
				if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
				{
					DestroyImmediate(new_base);
					i--;
				}
				else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
				{
					DestroyImmediate(new_base);
					i--;
				}
				else
				{
					check_prev_block=1;
					
					new_base.transform.localScale=new Vector3(1,1,rand_scale_z);
					new_base.gameObject.name="forward_turn";
					parent_base=new_base;
				}

			}
			else
			{
				int rand_scale_z = 1;
				float get_scale = parent_base.transform.localScale.z;
				GameObject new_base = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
				new_base.transform.position= new Vector3(parent_base.transform.position.x,0,parent_base.transform.position.z+get_scale);
				yield return new WaitForSeconds(0.05f);
				if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll)
				{
					DestroyImmediate(new_base);
					i--;
				}
				else if(new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll)
				{
					DestroyImmediate(new_base);
					i--;
				}
				else
				{
					
					new_base.transform.localScale=new Vector3(1,1,rand_scale_z);
					new_base.gameObject.name="forward_turn";
					parent_base=new_base;
					//jump and enemy tutorial starts here
					if(i == 1)
					{
						GameObject jump2 = (GameObject)Instantiate(Resources.Load("prefab/forward_base 1"),Vector3.zero,Quaternion.Euler(0,0,0));
						jump2.transform.position= new Vector3(-8.5f,0.8409548f,7.5f);
						jump2.gameObject.name="jump2";

						jump2.transform.FindChild("Cube").gameObject.GetComponent<MeshRenderer> ().enabled = false;
						jump2.transform.FindChild("Cube").gameObject.name="jump2_tut_obj";

						jump2.transform.localScale=new Vector3(1,0.6f,0.05f);
					}
					if(i==2)
					{
						GameObject enemy_gm = (GameObject)Instantiate(Resources.Load("prefab/enemy/enemy2"),Vector3.zero,Quaternion.Euler(0,0,0));
						enemy_gm.transform.position= new Vector3(new_base.transform.position.x+0.5f,0.75f,new_base.transform.position.z+0.5f);
						enemy_gm.gameObject.name="2";
						enemy_gm.transform.eulerAngles=new Vector3(0,180,0);
					}
					//jump and enemy tutorial ends here

				}

			}

			
			i++;
		}
		StopCoroutine("rand_gen3");
		StartCoroutine ("random_gen");
	}

	IEnumerator start_down() //for ramps
	{	
		// Waits one second before the lowering starts.
		yield return new WaitForSeconds(1);
		StartCoroutine("start_down2");
	}

	/// <summary>
	/// Each instance lowers this object by 0.1 a frame after it starts, then starts another, so the
	/// object drops about 0.1 per frame. After 3 seconds the first instance stops every start_down2
	/// by name, so the total drop depends on frame rate.
	/// </summary>
	IEnumerator start_down2()
	{	
		yield return new WaitForSeconds(0);
		transform.position-=new Vector3(0,0.1f,0);
		StartCoroutine("start_down2");
		yield return new WaitForSeconds(3);
		StopCoroutine("start_down2");
	}

}
