/*
 * Runs a ball shop carousel of seven UI2DSprite slots showing balls around a centre ball.
 * Horizontal swipes in Update call left_arrow or right_arrow, which refill the slot sprites for
 * the current centre, play the animation clips, shift center_ball by one and call select_buy_fn.
 * select_buy_fn then shows the buy button, the select button or the selected label. Start loads
 * the clips, builds the display table through set_texture from ownership in home.ball_arr, and
 * lays out the slots for home.selected_ball. Coins, ownership, the chosen ball and achievement
 * progress are saved through PlayerPrefs and PlayerPrefsX.
 */
using UnityEngine;

/// <summary>
/// Store carousel of seven sprite slots; slot 3 is the centre and shows ball number center_ball
/// (1 to 15), with three neighbours on each side.
/// </summary>
public class ball_store_move : MonoBehaviour
{
	private void Start()
	{
		// A value of 0 means no move has happened yet, so buy_fn repaints no slot until the first
		// move.
		this.check_last_move = 0;
		this.coin_text = GameObject.Find("coin_value");
		// set_texture must run before the slots are filled, because it rewrites ball_text into
		// locked or owned sprites.
		this.set_texture();
		this.buy_btn.SetActive(false);
		this.select_btn.SetActive(false);
		// Right-move clips go on slots 1 to 6 and left-move clips on slots 0 to 5, with transition
		// clips on slots 3 and 4 (right) and 2 and 3 (left). Slot 0 never gets rc and slot 6 never
		// gets lc, which matches right_arrow hiding slot 0 and left_arrow hiding slot 6.
		this.ball[1].GetComponent<Animation>().AddClip(this.right_common, "rc");
		this.ball[2].GetComponent<Animation>().AddClip(this.right_common, "rc");
		this.ball[3].GetComponent<Animation>().AddClip(this.right_trans1, "rc1");
		this.ball[4].GetComponent<Animation>().AddClip(this.right_trans2, "rc2");
		this.ball[5].GetComponent<Animation>().AddClip(this.right_common, "rc");
		this.ball[6].GetComponent<Animation>().AddClip(this.right_common, "rc");
		this.ball[0].GetComponent<Animation>().AddClip(this.left_common, "lc");
		this.ball[1].GetComponent<Animation>().AddClip(this.left_common, "lc");
		this.ball[2].GetComponent<Animation>().AddClip(this.left_trans1, "lc1");
		this.ball[3].GetComponent<Animation>().AddClip(this.left_trans2, "lc2");
		this.ball[4].GetComponent<Animation>().AddClip(this.left_common, "lc");
		this.ball[5].GetComponent<Animation>().AddClip(this.left_common, "lc");
		// center_ball is 1-based, so ball N sits at ball_text[N - 1].
		this.center_ball = home.selected_ball;
		// Centres 1 to 3 give the none sprite to slots that would fall before ball 1. For example,
		// centre 1 leaves slots 0 to 2 empty and puts balls 1 to 4 in slots 3 to 6.
		if (home.selected_ball == 1)
		{
			this.ball[0].GetComponent<UI2DSprite>().sprite2D = this.none;
			this.ball[1].GetComponent<UI2DSprite>().sprite2D = this.none;
			this.ball[2].GetComponent<UI2DSprite>().sprite2D = this.none;
			this.ball[3].GetComponent<UI2DSprite>().sprite2D = this.ball_text[0];
			this.ball[4].GetComponent<UI2DSprite>().sprite2D = this.ball_text[1];
			this.ball[5].GetComponent<UI2DSprite>().sprite2D = this.ball_text[2];
			this.ball[6].GetComponent<UI2DSprite>().sprite2D = this.ball_text[3];
		}
		else if (home.selected_ball == 2)
		{
			this.ball[0].GetComponent<UI2DSprite>().sprite2D = this.none;
			this.ball[1].GetComponent<UI2DSprite>().sprite2D = this.none;
			this.ball[2].GetComponent<UI2DSprite>().sprite2D = this.ball_text[0];
			this.ball[3].GetComponent<UI2DSprite>().sprite2D = this.ball_text[1];
			this.ball[4].GetComponent<UI2DSprite>().sprite2D = this.ball_text[2];
			this.ball[5].GetComponent<UI2DSprite>().sprite2D = this.ball_text[3];
			this.ball[6].GetComponent<UI2DSprite>().sprite2D = this.ball_text[4];
		}
		else if (home.selected_ball == 3)
		{
			this.ball[0].GetComponent<UI2DSprite>().sprite2D = this.none;
			this.ball[1].GetComponent<UI2DSprite>().sprite2D = this.ball_text[0];
			this.ball[2].GetComponent<UI2DSprite>().sprite2D = this.ball_text[1];
			this.ball[3].GetComponent<UI2DSprite>().sprite2D = this.ball_text[2];
			this.ball[4].GetComponent<UI2DSprite>().sprite2D = this.ball_text[3];
			this.ball[5].GetComponent<UI2DSprite>().sprite2D = this.ball_text[4];
			this.ball[6].GetComponent<UI2DSprite>().sprite2D = this.ball_text[5];
		}
		else if (home.selected_ball == 14)
		{
			this.ball[0].GetComponent<UI2DSprite>().sprite2D = this.none;
			this.ball[1].GetComponent<UI2DSprite>().sprite2D = this.ball_text[11];
			this.ball[2].GetComponent<UI2DSprite>().sprite2D = this.ball_text[12];
			this.ball[3].GetComponent<UI2DSprite>().sprite2D = this.ball_text[13];
			this.ball[4].GetComponent<UI2DSprite>().sprite2D = this.ball_text[14];
			this.ball[5].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
			this.ball[6].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
		}
		else if (home.selected_ball == 15)
		{
			this.ball[0].GetComponent<UI2DSprite>().sprite2D = this.none;
			this.ball[1].GetComponent<UI2DSprite>().sprite2D = this.ball_text[12];
			this.ball[2].GetComponent<UI2DSprite>().sprite2D = this.ball_text[13];
			this.ball[3].GetComponent<UI2DSprite>().sprite2D = this.ball_text[14];
			this.ball[4].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
			this.ball[5].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
			this.ball[6].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
		}
		else
		{
			for (int i = 0; i <= 6; i++)
			{
				// Slot i reads index selected + i - 4. Centre 7 puts index 3 (ball 4) in slot 0,
				// index 6 (ball 7) in centre slot 3 and index 9 in slot 6.
				this.ball[i].GetComponent<UI2DSprite>().sprite2D = this.ball_text[home.selected_ball + i - 4];
			}
		}
		this.select_buy_fn();
		// The coin label starts from the stored coin total; buy_fn refreshes it after each
		// purchase.
		this.coin_text.GetComponent<UILabel>().text = PlayerPrefs.GetInt("coin").ToString();
	}

	private void Update()
	{
		this.new_swipe_page();
	}

	private void set_texture()
	{
		// Indices 0 to 14 are balls 1 to 15. Any ball whose home.ball_arr entry is 0 gets the
		// index 15 sprite, and owned balls are copied from ball_text1, so repeated calls can
		// restore sprites that were overwritten earlier.
		for (int i = 0; i <= 14; i++)
		{
			if (home.ball_arr[i] == 0)
			{
				this.ball_text[i] = this.ball_text[15];
			}
			else
			{
				this.ball_text[i] = this.ball_text1[i];
			}
		}
	}

	private void select_buy_fn()
	{
		// Three states follow from ownership and the saved choice: owned but not chosen shows
		// select, owned and chosen shows the selected label, and anything not owned shows buy.
		if (home.ball_arr[this.center_ball - 1] == 1 && PlayerPrefs.GetInt("selected_ball") != this.center_ball)
		{
			this.select_btn.SetActive(true);
			this.buy_btn.SetActive(false);
			this.selected_text.SetActive(false);
		}
		else if (home.ball_arr[this.center_ball - 1] == 1 && PlayerPrefs.GetInt("selected_ball") == this.center_ball)
		{
			this.selected_text.SetActive(true);
			this.select_btn.SetActive(false);
			this.buy_btn.SetActive(false);
		}
		else
		{
			this.selected_text.SetActive(false);
			this.select_btn.SetActive(false);
			this.buy_btn.SetActive(true);
			// The coin1 child label of the buy button shows the centre ball's price from
			// home.ball_buy_arr.
			this.buy_btn.transform.FindChild("coin1").gameObject.GetComponent<UILabel>().text = home.ball_buy_arr[this.center_ball - 1].ToString();
		}
	}

	private void select_fn()
	{
		this.selected_text.SetActive(true);
		this.select_btn.SetActive(false);
		this.buy_btn.SetActive(false);
		// The choice is written both to the static home.selected_ball and to PlayerPrefs, so it is
		// kept after a restart.
		home.selected_ball = this.center_ball;
		PlayerPrefs.SetInt("selected_ball", this.center_ball);
	}

	private void buy_fn()
	{
		// A purchase goes ahead only when the price is at most the stored coins; otherwise nothing
		// changes.
		if (home.ball_buy_arr[this.center_ball - 1] <= PlayerPrefs.GetInt("coin"))
		{
			int coins = PlayerPrefs.GetInt("coin");
			coins -= home.ball_buy_arr[this.center_ball - 1];
			PlayerPrefs.SetInt("coin", coins);
			this.coin_text.GetComponent<UILabel>().text = PlayerPrefs.GetInt("coin").ToString();
			int character_unlock = PlayerPrefs.GetInt("Character_unlock");
			character_unlock++;
			PlayerPrefs.SetInt("Character_unlock", character_unlock);
			// Each achievement from 44 to 48 gains one unit of progress per purchase. The current
			// array is saved on each step, and an entry is flagged complete once its progress
			// reaches its target in achiev_value_arr.
			for (int i = 44; i <= 48; i++)
			{
				achievement_script.achiev_curr[i]++;
				PlayerPrefsX.SetIntArray("achieve_current", achievement_script.achiev_curr);
				if (achievement_script.achiev_curr[i] >= achievement_script.achiev_value_arr[i])
				{
					achievement_script.achiev_comp_arr[i] = 1;
					PlayerPrefsX.SetIntArray("achieve_complete", achievement_script.achiev_comp_arr);
				}
			}
			SoundHandler.isball_unlock = true;
			// Ownership is saved before set_texture so that the rebuilt table holds the bought
			// ball's real sprite.
			home.ball_arr[this.center_ball - 1] = 1;
			PlayerPrefsX.SetIntArray("ball_array", home.ball_arr);
			this.set_texture();
			// After a right move, slot 4 holds the new centre, because it was filled with ball old
			// centre + 1. After a left move, slot 2 holds it. That slot is repainted with the now
			// owned sprite.
			if (this.check_last_move == 2)
			{
				this.ball[4].GetComponent<UI2DSprite>().sprite2D = this.ball_text[this.center_ball - 1];
			}
			if (this.check_last_move == 1)
			{
				this.ball[2].GetComponent<UI2DSprite>().sprite2D = this.ball_text[this.center_ball - 1];
			}
			this.selected_text.SetActive(false);
			this.select_btn.SetActive(true);
			this.buy_btn.SetActive(false);
		}
	}

	private void left_arrow()
	{
		// Only centres 2 to 15 act. Slots are refilled for the current centre before center_ball
		// drops by one.
		if (this.center_ball <= 15 && this.center_ball > 1)
		{
			SoundHandler.isswipe = true;
			this.check_last_move = 1;
			this.right_arrow_btn.SetActive(true);
			if (this.center_ball > 3)
			{
				// At centre 15 the loop stops at slot 5 because slot 6 would read index 17. Slot 6
				// is hidden at the end of the move anyway.
				int last_slot = 6;
				if (this.center_ball == 15)
				{
					last_slot = 5;
				}
				for (int i = 0; i <= last_slot; i++)
				{
					this.ball[i].GetComponent<UI2DSprite>().sprite2D = this.ball_text[this.center_ball + i - 4];
				}
				if (this.center_ball == 15)
				{
					// At centre 15, slot 4 would read index 15 through the loop, and it is
					// overwritten with index 16.
					this.ball[4].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
				}
				if (this.center_ball == 14)
				{
					this.ball[5].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
				}
			}
			else if (this.center_ball == 3 || this.center_ball == 2)
			{
				// Centre 3 fills slots 1 to 5 with indices 0 to 4 and puts index 16 in slot 0.
				// Centre 2 fills slots 2 to 5 with indices 0 to 3, puts index 16 in slots 0 and 1,
				// and hides the left arrow because the centre becomes 1.
				int first_slot = 5;
				if (this.center_ball == 3)
				{
					first_slot = 1;
					this.ball[0].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
				}
				else if (this.center_ball == 2)
				{
					first_slot = 2;
					this.ball[0].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
					this.ball[1].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
					this.left_arrow_btn.SetActive(false);
				}
				for (int j = first_slot; j <= 5; j++)
				{
					this.ball[j].GetComponent<UI2DSprite>().sprite2D = this.ball_text[this.center_ball + j - 4];
				}
			}
			// A left move shows slot 0 and hides slot 6, then plays the left clips added in Start.
			this.ball[0].SetActive(true);
			this.ball[0].GetComponent<Animation>().Play("lc");
			this.ball[1].GetComponent<Animation>().Play("lc");
			this.ball[2].GetComponent<Animation>().Play("lc1");
			this.ball[3].GetComponent<Animation>().Play("lc2");
			this.ball[4].GetComponent<Animation>().Play("lc");
			this.ball[5].GetComponent<Animation>().Play("lc");
			this.ball[6].SetActive(false);
			this.center_ball--;
			this.select_buy_fn();
		}
	}

	private void right_arrow()
	{
		// Only centres 1 to 14 act; center_ball rises by one after the refill and clips.
		if (this.center_ball < 15)
		{
			SoundHandler.isswipe = true;
			this.check_last_move = 2;
			this.left_arrow_btn.SetActive(true);
			// The loop reaches slot 6 at index centre + 2, so centre 12 puts index 14 (ball 15),
			// the last real ball, in slot 6.
			if (this.center_ball < 13)
			{
				int first_slot;
				switch (this.center_ball)
				{
				// first_slot is the first slot that maps to a real ball. At centre 1, slots 0 to 2 would
				// map below index 0.
				case 1:
					first_slot = 3;
					this.ball[2].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
					break;
				case 2:
					first_slot = 2;
					this.ball[1].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
					break;
				case 3:
					first_slot = 1;
					break;
				default:
					first_slot = 0;
					break;
				}
				for (int i = first_slot; i <= 6; i++)
				{
					this.ball[i].GetComponent<UI2DSprite>().sprite2D = this.ball_text[this.center_ball + i - 4];
				}
			}
			else if (this.center_ball == 13 || this.center_ball == 14)
			{
				// Centre 13 fills slots 0 to 5 with indices 9 to 14 and puts index 16 in slot 6.
				// Centre 14 fills slots 0 to 4 with indices 10 to 14, puts index 16 in slots 5 and
				// 6, and hides the right arrow because the centre becomes 15.
				int last_slot = 5;
				if (this.center_ball == 13)
				{
					last_slot = 5;
					this.ball[6].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
				}
				else if (this.center_ball == 14)
				{
					last_slot = 4;
					this.ball[5].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
					this.ball[6].GetComponent<UI2DSprite>().sprite2D = this.ball_text[16];
					this.right_arrow_btn.SetActive(false);
				}
				for (int j = 0; j <= last_slot; j++)
				{
					this.ball[j].GetComponent<UI2DSprite>().sprite2D = this.ball_text[this.center_ball + j - 4];
				}
			}
			// A right move shows slot 6 and hides slot 0, mirroring left_arrow.
			this.ball[6].SetActive(true);
			this.ball[0].SetActive(false);
			this.ball[1].GetComponent<Animation>().Play("rc");
			this.ball[2].GetComponent<Animation>().Play("rc");
			this.ball[3].GetComponent<Animation>().Play("rc1");
			this.ball[4].GetComponent<Animation>().Play("rc2");
			this.ball[5].GetComponent<Animation>().Play("rc");
			this.ball[6].GetComponent<Animation>().Play("rc");
			this.center_ball++;
			this.select_buy_fn();
		}
	}

	private void new_swipe_page()
	{
		float x = Input.mousePosition.x;
		// The y value is flipped so that it counts from the top of the screen.
		float y = Screen.height - Input.mousePosition.y;
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			// gettouch is cleared when a touch begins and set after the first qualifying move or
			// when the touch ends, so one touch moves the carousel at most one step.
			this.gettouch = false;
		}
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved && !this.gettouch)
		{
			Vector2 deltaPosition = Input.GetTouch(0).deltaPosition;
			// The swipe zone is to the right of 44% of screen width and between 44% and 90% of
			// height from the top. A leftward drag of more than 5 pixels in one frame moves to the
			// next higher ball.
			if (x > Screen.width * 0.44f && x < Screen.width && y > Screen.height * 0.44f && y < Screen.height * 0.9 && deltaPosition.x < -5f && !this.gettouch)
			{
				this.gettouch = true;
				if (this.center_ball < 15)
				{
					SoundHandler.isswipe = true;
					this.right_arrow();
				}
			}
			if (x > Screen.width * 0.44f && x < Screen.width && y > Screen.height * 0.44f && y < Screen.height * 0.9 && deltaPosition.x > 5f && !this.gettouch)
			{
				this.gettouch = true;
				if (this.center_ball <= 15 && this.center_ball > 1)
				{
					SoundHandler.isswipe = true;
					this.left_arrow();
				}
			}
		}
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
		{
			this.gettouch = true;
		}
	}

	public AnimationClip left_common;

	public AnimationClip left_trans1;

	public AnimationClip left_trans2;

	public AnimationClip right_common;

	public AnimationClip right_trans1;

	public AnimationClip right_trans2;

	public Sprite none;

	/// <summary>
	/// Ball number from 1 to 15 shown in centre slot 3, so its table index is center_ball - 1.
	/// </summary>
	private int center_ball;

	public GameObject left_arrow_btn;

	public GameObject right_arrow_btn;

	public GameObject select_btn;

	public GameObject buy_btn;

	public GameObject selected_text;

	private GameObject coin_text;

	/// <summary>
	/// 0 for no move yet, 1 after left_arrow, 2 after right_arrow.
	/// </summary>
	private int check_last_move;

	/// <summary>
	/// Display table that set_texture rewrites in place, with locked balls replaced by the index 15
	/// sprite.
	/// </summary>
	public Sprite[] ball_text = new Sprite[16];

	/// <summary>
	/// Source sprites that set_texture copies into ball_text for owned balls.
	/// </summary>
	public Sprite[] ball_text1 = new Sprite[16];

	private bool gettouch;

	/// <summary>
	/// Seven carousel slots, with slot 3 as the centre.
	/// </summary>
	public GameObject[] ball = new GameObject[7];
}
