/*
 * Shows one page of level tiles at a time, starting at level index selectb, with each tile's lock,
 * star and number state read from Global and a marker on the selected level. OnEnable and Start
 * both call initok, which clamps the saved progress and jumps to the page holding
 * Global.level_select. Clicks in Update pick a level or turn pages with the arrows or page
 * buttons. Each page change goes through SetSelectB, so updatebackraund can crossfade from
 * background prefon to background nextfon over the following frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelselect : MonoBehaviour {

	public GameObject[] level;
	public GameObject[] arrow;
	public GameObject[] butselect;
	public GameObject[] backroundcontol;
	public Sprite[] sbutselect;
	public AudioClip[] Sound;
	public GameObject sselect;
	Vector3 v3Temp;
	/// <summary>
	/// Index of the first level on the shown page; a multiple of level.Length after initok or any
	/// page change.
	/// </summary>
	int selectb;
	Color tcolor;
	/// <summary>
	/// Alpha of the outgoing background during a crossfade, falling from 1 to 0.
	/// </summary>
	float setColor;
	/// <summary>
	/// prefon is the background being faded out and nextfon the one for the shown page; equal
	/// values mean no fade is running.
	/// </summary>
	int prefon;
	int nextfon;

	Color sColor(float r, float g, float b, float a)
	{
		tcolor.r = r;
		tcolor.g = g;
		tcolor.b = b;
		tcolor.a = a;
		return tcolor;
	}

	/// <summary>
	/// Locks tile i when level index stLivel is not below Global.level_open, the count of unlocked
	/// levels: with level_open 3, indices 0 to 2 are open and 3 is locked.
	/// </summary>
	void set_levelOpen(int stLivel, int i)
	{
		if (stLivel >=  Global.level_open) {
			level[i].transform.FindChild ("lock").gameObject.SetActive (true);
			level[i].transform.FindChild ("icon2").gameObject.SetActive (false);
		} else {
			level[i].transform.FindChild ("lock").gameObject.SetActive (false);
			level[i].transform.FindChild ("icon2").gameObject.SetActive (true);
		}
	}
	/// <summary>
	/// Returns the first active background, or 5 when none is active.
	/// </summary>
	int get_prefon()
	{
		for (int i = 0; i < backroundcontol.Length; i++) {
			if (backroundcontol [i].activeSelf) {
				return i;
			}
		}
		return 5;
	}

	void initok()
	{
		// level_open counts levels, so it may equal the level count, while level_select is an
		// index and is clamped one lower.
		if (Global.level_open >= Global.levelstar.Length) {
			Global.level_open = Global.levelstar.Length;
		}
		if (Global.level_select >= Global.levelstar.Length) {
			Global.level_select = Global.levelstar.Length - 1;
		}
		// Rounds the selection down to its page start: with 12 tiles and level_select 25 this
		// gives 24, which is page 2.
		int st_livel_a = (Global.level_select / level.Length) * level.Length;
		selectb = st_livel_a;
		InitLivel ();
		// prefon takes the background currently visible and nextfon the page's own, so a mismatch
		// after reopening starts a crossfade in Update.
		prefon = get_prefon ();
		nextfon = st_livel_a / level.Length;
	}
	void OnEnable()
	{
		initok ();
	}

	Vector3 vSetGetVector3(float x, float y, float z)
	{
		v3Temp.x = x;
		v3Temp.y = y;
		v3Temp.z = z;
		return v3Temp;
	}
	void InitLivel()
	{
		int st_livel = selectb;
		for (int i = 0; i < level.Length; i++) {
			// Stars show only for levels that are both unlocked and scored, and only the star
			// child matching the stored count is turned on.
			if (Global.levelstar[st_livel] > 0 && st_livel < Global.level_open) {
				set_levelOpen (st_livel, i);
				level [i].transform.FindChild ("star1").gameObject.SetActive (false);
				level [i].transform.FindChild ("star2").gameObject.SetActive (false);
				level [i].transform.FindChild ("star3").gameObject.SetActive (false);
				if (Global.levelstar [st_livel] == 1) {
					level [i].transform.FindChild ("star1").gameObject.SetActive (true);
				}
				if (Global.levelstar [st_livel] == 2) {
					level [i].transform.FindChild ("star2").gameObject.SetActive (true);
				}
				if (Global.levelstar [st_livel] == 3) {
					level [i].transform.FindChild ("star3").gameObject.SetActive (true);
				}
			} else {
				set_levelOpen (st_livel, i);
				level [i].transform.FindChild ("star3").gameObject.SetActive (false);
				level [i].transform.FindChild ("star2").gameObject.SetActive (false);
				level [i].transform.FindChild ("star1").gameObject.SetActive (false);
			}
			// The marker takes the tile's x and y but keeps its own z.
			if (st_livel == Global.level_select) {
				sselect.transform.position = vSetGetVector3 (level [i].transform.position.x, level [i].transform.position.y, sselect.transform.position.z);
			}
			// Incremented before the label is written, so labels are one-based: level index 0
			// shows 1.
			st_livel++;
			GameObject number = level [i].transform.FindChild ("num").gameObject;
			number.GetComponent<TextMesh> ().text = st_livel.ToString();
			number.transform.FindChild ("numshadow").GetComponent<TextMesh> ().text = st_livel.ToString();
		}
		// The marker is hidden when the selected level is on another page.
		if (Global.level_select >= selectb && Global.level_select < selectb+level.Length) {
			sselect.SetActive (true);
		} else {
			sselect.SetActive (false);
		}
	}

	void Start () {
		initok ();
	}
	void overprefon()
	{
		Transform objects = backroundcontol [prefon].transform.FindChild("backround");
		Color tcol = objects.GetComponent<SpriteRenderer> ().color;
		objects.GetComponent<SpriteRenderer> ().color = sColor (tcol.r, tcol.g, tcol.b, 1);
		backroundcontol [nextfon].transform.position = vSetGetVector3 (backroundcontol [nextfon].transform.position.x,backroundcontol [nextfon].transform.position.y,backroundcontol [prefon].transform.position.z);
		backroundcontol[prefon].SetActive(false);
	}
	void updatebackraund()
	{
		// Steps the fade once per frame; nothing happens when prefon and nextfon match or either
		// is past the end of the background array.
		if (prefon == nextfon)
			return;
		if (nextfon >= backroundcontol.Length || prefon >= backroundcontol.Length)
			return;
		// First frame of a fade: the incoming background is activated and pushed 20 units back in
		// z, behind the fading one.
		if (!backroundcontol [nextfon].activeSelf) {
			backroundcontol [nextfon].SetActive (true);
			backroundcontol [nextfon].transform.position = vSetGetVector3 (backroundcontol [nextfon].transform.position.x,backroundcontol [nextfon].transform.position.y,backroundcontol [nextfon].transform.position.z+20);
			setColor = 1.0f;
		}
		Transform objects = backroundcontol [prefon].transform.FindChild("backround");
		// Alpha drops by 1 per second, so a fade lasts about one second.
		setColor -= Time.deltaTime * 1.0f;
		if (setColor < 0)
			setColor = 0;
		Color tcol = objects.GetComponent<SpriteRenderer> ().color;
		objects.GetComponent<SpriteRenderer> ().color = sColor (tcol.r, tcol.g, tcol.b, setColor);
		// At zero, overprefon restores the old background's alpha to 1 for later reuse, gives the
		// new one the old z and hides the old one.
		if (setColor == 0) {
			overprefon ();
			prefon = nextfon;
		}
	}

	/// <summary>
	/// pre and next are level indices turned into page indices; the page button being left gets
	/// sprite 1 and the new one sprite 0. A fade still running is finished at once before the new
	/// pair is stored.
	/// </summary>
	void SetSelectB(int pre, int next)
	{
		int a,b;
		a = pre / level.Length;
		b = next / level.Length;
		butselect [a].GetComponent<SpriteRenderer> ().sprite = sbutselect[1];
		butselect [b].GetComponent<SpriteRenderer> ().sprite = sbutselect[0];
		if (prefon != nextfon) {
			overprefon ();
		}
		prefon = a;
		nextfon = b;
	}
	void Update () {
		updatebackraund ();
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D hitInfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (hitInfo) {
				for (int i = 0; i < level.Length; i++) {
					// Tiles are matched by position, and only unlocked levels react.
					if (hitInfo.transform.position == level[i].transform.position && i+selectb < Global.level_open) {
						AudioSource.PlayClipAtPoint(Sound[1], transform.position);
						// A click on the level that is already selected also sets
						// Global.state_game to 8.
						if (Global.level_select == (i+selectb) ) {
							Global.state_game = 8;
						}
						Global.level_select = (i+selectb);
						InitLivel ();
					}
				}
				// Arrow 0 goes back one page unless the first page is shown. Arrow 1 goes forward
				// while a full page remains: with 60 levels and 12 tiles, selectb can reach 48.
				if (hitInfo.transform.position == arrow [0].transform.position && selectb >= level.Length) {
					SetSelectB (selectb, (selectb-level.Length));
					selectb -= level.Length;
					AudioSource.PlayClipAtPoint(Sound[0], transform.position);
					InitLivel ();
				}
				if (hitInfo.transform.position == arrow [1].transform.position && selectb < ((Global.levelstar.Length)-level.Length)) {
					SetSelectB (selectb, (selectb + level.Length));
					selectb += level.Length;
					AudioSource.PlayClipAtPoint(Sound[0], transform.position);
					InitLivel ();
				}

				// Page button i jumps to page i, which starts at level i times level.Length.
				for (int i = 0; i < butselect.Length; i++) {
					if (hitInfo.transform.position == butselect [i].transform.position) {
						SetSelectB (selectb, (i * level.Length));
						selectb = (i * level.Length);
						AudioSource.PlayClipAtPoint(Sound[0], transform.position);
						InitLivel ();
					}
				}


			}
		}
	}
}
