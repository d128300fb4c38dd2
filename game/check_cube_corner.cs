/*
 * Builds the path of blocks ahead of the ball and drops blocks once the ball has left them. Awake
 * resets the static counters, which every instance shares, then places a first forward_base off
 * this object's corner and starts random_gen, which chains 30 more blocks through parent_base.
 * When a batch ends gen_comp is set, and Update lays another batch once ball_control.count_cross
 * reaches 5; level_end stops generation. Separately, start_fall1 sets off start_down, which waits
 * a second and then lowers the object.
 */
using UnityEngine;

using System.Collections;

public class check_cube_corner : MonoBehaviour {
	/// <summary>
	/// The last block kept; each new block's position is taken from its position and scale.
	/// </summary>
	private GameObject parent_base;

	/// <summary>
	/// Runs of straight repeats: check_three_together counts forward_base pieces in a row,
	/// check_three_together1 forward_base 1 pieces.
	/// </summary>
	private static int check_three_together;
	private static int check_three_together1;
	public GameObject left_collider;
	public GameObject right_collider;

	/// <summary>
	/// Kind of the last kept block: 1 for forward_base, 2 for forward_base 1.
	/// </summary>
	private static int check_prev_block = 1;

	private bool gen_comp =false;

	/// <summary>
	/// Polled in Update; a true value starts one start_down and is cleared at once.
	/// </summary>
	public bool start_fall1;
	// Use this for initialization
	void Awake () {
		check_prev_block = 1;
		check_three_together = 0;
		check_three_together1 = 0;
		gen_comp = false;

		parent_base = this.gameObject;
		first_forward ();
	}

	void Start () {
		this.start_fall1 = false;
	}
	
	// Update is called once per frame
	void Update () {

			// A jump (stop_movement) cancels a fall still in its one-second wait; one already dropping
			// runs on.
			if(ball_control.stop_movement){
				StopCoroutine("start_down");
				this.start_fall1 = false;
			}

			if (start_fall1) {
				StartCoroutine("start_down");
				start_fall1 = false;
			}

		

		// This fires once the ball has crossed five bases after a batch finished: it resets the
		// count, widens both side colliders by 350 on x and lays another 30 blocks.
		if(gen_comp && ball_control.count_cross == 5){
				StopCoroutine("random_gen");
				ball_control.count_cross = 0;
				gen_comp=false;
				left_collider.transform.localScale += new Vector3(350f,0,0);
				right_collider.transform.localScale += new Vector3(350f,0,0);
				StartCoroutine("random_gen");
		}

		if (ball_control.level_end == 1) {
			StopCoroutine("random_gen");
		}
	
			}

	void first_forward(){
		check_prev_block = 1;

		int rand_scale_z = Random.Range (1, 3);
		if (rand_scale_z == 3) {
			rand_scale_z = 1;
		}
		rand_scale_z = 1;
		// Half the parent's scale with x negated: a 2 by 1 by 4 parent puts the first block at
		// (-1, 0, 2).
		Vector3 temp_pos = Vector3.Scale ((parent_base.transform.localScale / 2), new Vector3 (-1, 1, 1));
		
		GameObject new_base = Instantiate (Resources.Load ("prefab/forward_base"), Vector3.zero, Quaternion.Euler (0,0,0)) as GameObject;
		new_base.transform.position = new Vector3 (temp_pos.x, 0, temp_pos.z);

		new_base.transform.localScale = new Vector3(1,1,rand_scale_z);
		

		parent_base = new_base;

		StartCoroutine("random_gen");

	}

	private IEnumerator random_gen(){

		yield return new WaitForSeconds (0.0f);

		int i = 0;

		for (i=0;i<30;i++) {
			int rand_i = Random.Range (1, 3);
			if (rand_i == 3) {
				rand_i = 1;
			}
			// After four straight repeats of one kind the other kind is forced; with int bounds
			// Random.Range returns 1 or 2.
			if(check_three_together1==4){
				rand_i=1;
			}
			if(check_three_together==4){
				rand_i=2;
			}

			// Following a forward_base 1, whose x scale is -1, a parent at (3, 0, 7) puts the new
			// forward_base at (2, 0, 8). Following a forward_base, the new one steps one parent z
			// scale further on z.
			if (rand_i == 1) {
				if (check_prev_block != 1) {
					int rand_scale_z  = Random.Range (1, 3);
					if (rand_scale_z == 3) {
						rand_scale_z = 1;
					}
					rand_scale_z = 1;
					float get_scale = parent_base.transform.localScale.x;
					GameObject new_base = Instantiate (Resources.Load ("prefab/forward_base"), Vector3.zero, Quaternion.Euler (0,0,0)) as GameObject;
					new_base.transform.position = new Vector3 (parent_base.transform.position.x + get_scale, 0, parent_base.transform.position.z-get_scale);

					// The wait lets the new block's check_trigger record any side-wall overlap; an
					// overlapping block is destroyed and i stepped back, so only kept blocks count
					// toward the 30 and parent and counters stay unchanged.
					yield return new WaitForSeconds(0.05f);

					if( new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll ){
						DestroyImmediate(new_base);
						i--;
					}
					else if( new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll ){
						DestroyImmediate(new_base);
						i--;
					}
					else{
						check_prev_block = 1;
						check_three_together=0;
						check_three_together1 = 0;

						new_base.transform.localScale = new Vector3(1,1,rand_scale_z);

						parent_base = new_base;
					}
				} 
				else {
					int rand_scale_z  = Random.Range (1, 3);
					if (rand_scale_z == 3) {
						rand_scale_z = 1;
					}
					rand_scale_z = 1;
					float get_scale = parent_base.transform.localScale.z;
					GameObject new_base = Instantiate (Resources.Load ("prefab/forward_base"), Vector3.zero, Quaternion.Euler(0,0,0)) as GameObject;
					new_base.transform.position = new Vector3 (parent_base.transform.position.x, 0, parent_base.transform.position.z+get_scale);

					yield return new WaitForSeconds(0.05f);

					if( new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll ){
						DestroyImmediate(new_base);
						i--;
					}
					else if( new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll ){
						DestroyImmediate(new_base);
						i--;
					}
					else{
						check_three_together++;
						check_three_together1 = 0;

						new_base.transform.localScale = new Vector3(1,1,rand_scale_z);

						parent_base = new_base;
					}
				}
			}
			// A first forward_base 1 sits at the parent's z plus its z scale minus 1, which for a
			// unit-scale parent is the parent's own position, and it is mirrored with x scale -1;
			// each following one steps by the parent's x scale, so x drops by 1.
			if (rand_i == 2) {
				if (check_prev_block != 2) {
					int rand_scale_z  = Random.Range (1, 3);
					if (rand_scale_z == 3) {
						rand_scale_z = 1;
					}
					rand_scale_z = 1;
					float get_scale = parent_base.transform.localScale.z;
					GameObject new_base = Instantiate (Resources.Load ("prefab/forward_base 1"), Vector3.zero, Quaternion.Euler(0,0,0)) as GameObject;
					new_base.transform.position = new Vector3 (parent_base.transform.position.x, 0, parent_base.transform.position.z + get_scale-1);

					yield return new WaitForSeconds(0.05f);

					if( new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll ){
						DestroyImmediate(new_base);
						i--;
					}
					else if( new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll ){
						DestroyImmediate(new_base);
						i--;
					}
					else{
						check_prev_block = 2;

						check_three_together1 = 0;
						check_three_together=0;
						new_base.transform.localScale = new Vector3(-rand_scale_z,1,1);
						
						parent_base = new_base;
					}
				} 
				else {
					int rand_scale_z  = Random.Range (1, 3);
					if (rand_scale_z == 3) {
						rand_scale_z = 1;
					}
					rand_scale_z = 1;
					float get_scale = parent_base.transform.localScale.x;
					GameObject new_base = Instantiate (Resources.Load ("prefab/forward_base 1"), Vector3.zero, Quaternion.Euler(0,0,0)) as GameObject;
					new_base.transform.position = new Vector3 (parent_base.transform.position.x + get_scale, 0, parent_base.transform.position.z);

					yield return new WaitForSeconds(0.05f);

					if( new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().left_wall_coll ){
						DestroyImmediate(new_base);
						i--;
					}
					else if( new_base.transform.FindChild("Cube").gameObject.GetComponent<check_trigger>().right_wall_coll ){
						DestroyImmediate(new_base);
						i--;
					}
					else{

						check_three_together1++;
						check_three_together = 0;

						new_base.transform.localScale = new Vector3(-rand_scale_z,1,1);

						parent_base = new_base;
					}
				}
			}
			
		}

		StopCoroutine ("random_gen");
		gen_comp = true;
	}

	IEnumerator start_down(){
		yield return new WaitForSeconds (1.0f);
		StartCoroutine ("start_down2");
	}
	
	/// <summary>
	/// Each run lowers the block 0.1, starts the next run and then waits three seconds; the first
	/// run to finish that wait stops every start_down2 on this object, so the sinking lasts about
	/// three seconds.
	/// </summary>
	IEnumerator start_down2(){
		yield return new WaitForSeconds (0.0f);
		transform.position -= new Vector3(0, 0.1f, 0);
		StartCoroutine ("start_down2");
		yield return new WaitForSeconds (3.0f);
		StopCoroutine ("start_down2");
	}
}
