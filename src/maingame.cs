/*
 * Drives the menu flow from Global.state_game. Each frame it copies the game component's state
 * into Global.state_game. On every change of that state it replaces the music object and prepares
 * the victory or defeat screen. A switch then slides this object toward the menu for the state
 * with movie_menu and, once it arrives, keeps only that state's menus active through
 * set_ActiveGame. Each state reads raycast clicks on named buttons to move to another state, and
 * progress is written to and read from PlayerPrefs through saveGame and loadGame. Captions are
 * typed out a character at a time by showTxt, driven by the shared fpos counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class maingame : MonoBehaviour {
	public GameObject gZumaGame;
	public GameObject[] menu;
	public GameObject[] musicobject;
	public GameObject[] starVictory;
	public GameObject[] Effect;
	public GameObject[] Txt;
	public AudioClip[] Sound;
	public float speedNextMenu;
	public float speedTxt = 5.0f;
	/// <summary>
	/// Current music instance, destroyed and replaced on each state change.
	/// </summary>
	GameObject music;
	/// <summary>
	/// Effect of the star now being revealed; the next star waits until this object is destroyed.
	/// </summary>
	GameObject creatStar;
	zumagame zg;
	Vector3 v3Temp;
	/// <summary>
	/// Set once movie_menu reaches the target menu and cleared on each state change.
	/// </summary>
	bool overmove;
	/// <summary>
	/// Last state handled, so the setup block runs once per change; the start value of -1 forces it
	/// on the first frame.
	/// </summary>
	int statgamemenu;
	/// <summary>
	/// Stars still to reveal on the victory screen; creatStarVictory is the next star slot.
	/// </summary>
	int numStarVictory;
	int creatStarVictory;
	/// <summary>
	/// Grows by speedTxt per second and drives every typed caption.
	/// </summary>
	float fpos;
	Color tcolor;
	/// <summary>
	/// True while the start menu asks to confirm starting over on top of saved progress.
	/// </summary>
	bool newGame;
	enum idmenu
	{
		Victory=0,
		Defeat=1,
		Shop=2,
		Maps=3,
		MainMenu=4,
	}
	void Start () {
		zg = gZumaGame.GetComponent<zumagame> ();
		overmove = false;
		statgamemenu = -1;
		creatStar = null;
		newGame = false;
	}

	void saveGame()
	{
		// Array entries are stored under their key name followed by the index; a positive "score"
		// is what the start menu treats as saved progress.
		PlayerPrefs.SetInt("score",Global.num_score);
		PlayerPrefs.SetInt("level_open",Global.level_open);
		PlayerPrefs.SetInt ("level_select",Global.level_select);
		PlayerPrefs.SetInt ("num_monet",Global.num_monet);
		for (int i = 0; i < Global.num_upgrade.Length; i++) {
			PlayerPrefs.SetInt (string.Format("num_upgrade{0}",i), Global.num_upgrade [i]);
		}
		for (int i = 0; i < Global.id_weapon.Length; i++) {
			PlayerPrefs.SetInt (string.Format("id_weapon{0}",i), Global.id_weapon [i]);
		}
		for (int i = 0; i < Global.levelstar.Length; i++) {
			PlayerPrefs.SetInt (string.Format("levelstar{0}",i), Global.levelstar [i]);
		}
		PlayerPrefs.Save ();
	}
	void loadGame()
	{
		Global.num_score = PlayerPrefs.GetInt ("score", 0);
		// Without saved data, one level is open and the first is selected.
		Global.level_open = PlayerPrefs.GetInt ("level_open",1);
		Global.level_select = PlayerPrefs.GetInt ("level_select", 0);
		Global.num_monet = PlayerPrefs.GetInt ("num_monet", 0);
		for (int i = 0; i < Global.num_upgrade.Length; i++) {
			Global.num_upgrade [i] = PlayerPrefs.GetInt (string.Format("num_upgrade{0}",i), 0);
		}
		for (int i = 0; i < Global.id_weapon.Length; i++) {
			Global.id_weapon [i] = PlayerPrefs.GetInt (string.Format("id_weapon{0}",i), 0);
		}
		for (int i = 0; i < Global.levelstar.Length; i++) {
			Global.levelstar [i] = PlayerPrefs.GetInt (string.Format("levelstar{0}",i), 0);
		}
	}

	void showTxt(GameObject go, string txt)
	{
		string str = txt;
		if (str.Length < 1)
			return;
		// The number of characters shown cycles from 0 to the full length: with fpos 7.3 and a
		// 4-character string, 7 mod 5 gives 2 characters, and at speedTxt 5 one cycle takes a
		// second.
		int a = ((int)fpos)%(str.Length+1);
		if (str.Length > 0 && Mathf.Abs (a) <= str.Length)
			go.GetComponent <TextMesh>().text = str.Substring (0, Mathf.Abs (a));
	}


	/// <summary>
	/// Menus matching either id are turned on and all others off; 255 is passed when only one menu
	/// should stay on.
	/// </summary>
	void set_ActiveGame(int id_active, int id_active2)
	{
		for (int i = 0; i < menu.Length; i++) {
			if (i == id_active || i == id_active2) {
				if (!menu [i].activeSelf) {
					menu [i].SetActive (true);
				}
			} else {
				if (menu [i].activeSelf) {
					menu [i].SetActive (false);
				}
			}
		}
	}
	void Update () {
		fpos += (speedTxt * Time.deltaTime);
		// While the game object is active the state follows the game, except state 10, which holds
		// until a button leaves it.
		if (gZumaGame.activeSelf && Global.state_game != 10) {
			Global.state_game = zg.StateGame;
		}
		if (statgamemenu != Global.state_game) {
			if (music)
				Destroy (music);
			overmove = false;
			statgamemenu = Global.state_game;
			if (statgamemenu == 0) {
				music = (GameObject)Instantiate (musicobject [4]);
			}else if (statgamemenu == 1) {
				// On victory, the game's stars, coins and score are copied into Global.
				numStarVictory = zg.getStarVictory ();
				Global.num_monet = zg.bonusNum;
				Global.num_score = zg.score;
				music = (GameObject)Instantiate (musicobject [0]);
				// The stored stars for the level keep the best result. Victory is saved only when
				// buttonStory is pressed. Defeat is saved at once.
				if (numStarVictory > Global.levelstar [Global.level_select])
					Global.levelstar [Global.level_select] = numStarVictory;
				for (int i = 0; i < starVictory.Length; i++) {
					foreach (Transform child in starVictory [i].transform) {
						Destroy (child.gameObject);
					}
				}
				// Stars are revealed from slot 0 again, after the star objects from the last
				// victory were destroyed just above.
				creatStarVictory = 0;
				TextMesh tm = Txt[0].GetComponent <TextMesh>();
				string txt = Global.str_victory [Global.Select_Language];
				Txt [2].GetComponent <TextMesh>().text = txt;
				string str = txt;
				Txt [1].GetComponent <TextMesh>().text = str;
				tm.text = str;
			}else if (statgamemenu == 2) {
				Global.num_monet = zg.bonusNum;
				Global.num_score = zg.score;
				music = (GameObject)Instantiate (musicobject [1]);
				TextMesh tm = Txt[0].GetComponent <TextMesh>();
				string txt = Global.str_defaut [Global.Select_Language];
				Txt [2].GetComponent <TextMesh>().text = txt;
				string str = txt;
				Txt [1].GetComponent <TextMesh>().text = str;
				tm.text = str;
				// Defeat saves at once, with the values just copied from the game.
				saveGame ();
			} else if (statgamemenu == 10) {
				// Only menu 7 stays on.
				set_ActiveGame (7,255);
				music = (GameObject)Instantiate (musicobject [4]);
				newGame = false;
				// A positive saved score tints Txt 16 and 17 blue; otherwise they are tinted
				// yellow.
				if (PlayerPrefs.GetInt ("score", 0) > 0) {
					Txt [16].GetComponent <SpriteRenderer> ().color = sColor (0.2f, 0.6f, 1.0f, 0.6f);
					Txt [17].GetComponent <SpriteRenderer> ().color = sColor (0.2f, 0.6f, 1.0f, 1);
				} else {
					Txt [16].GetComponent <SpriteRenderer> ().color = sColor (1.0f, 1.0f, 0f, 0.6f);
					Txt [17].GetComponent <SpriteRenderer> ().color = sColor (1.0f, 1.0f, 0f, 1);
				}

			} else if (statgamemenu == 9) {
				music = (GameObject)Instantiate (musicobject [3]);
			} else if (statgamemenu == 8) {
				music = (GameObject)Instantiate (musicobject [2]);
			}
		}
		// States without their own case, such as 0, slide to MainMenu and then keep Maps and
		// MainMenu on.
		switch (Global.state_game) {
		default:
			//movie from menu to menu
			if (!overmove)
				movie_menu (((int)idmenu.MainMenu));
			else
			set_ActiveGame ((int)idmenu.Maps, (int)idmenu.MainMenu);
			break;
		case 1:
				if (!overmove)
					movie_menu (((int)idmenu.Victory));
				else
					set_ActiveGame ((int)idmenu.Victory, ((int)idmenu.Defeat));
				showTxt (Txt[3], Global.str_story [Global.Select_Language] );
				// Stars appear one at a time. A new one is placed only after the previous
				// creatStar effect has been destroyed, 1.5 seconds after creation, which Unity
				// reports as null. The lasting effect is parented to its slot, so the next victory
				// can clear it.
				if (creatStar == null && numStarVictory > 0 && creatStarVictory < starVictory.Length) {
					Vector3 vpos = starVictory [creatStarVictory].transform.position;
					GameObject cs = (GameObject)Object.Instantiate ((Object)Effect[1],
						            vSetGetVector3(vpos.x, vpos.y, vpos.z-1), Quaternion.identity);
					cs.transform.parent = starVictory [creatStarVictory].transform;
					creatStar = (GameObject)Object.Instantiate ((Object)Effect[0],
						            starVictory [creatStarVictory].transform.position, Quaternion.identity);
					Destroy (creatStar, 1.5f);
					creatStarVictory++;
					numStarVictory--;
				}
				if (Input.GetMouseButtonDown (0)) {
					RaycastHit2D hitInfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
					if (hitInfo && hitInfo.transform.name == "buttonStory") {
						// Moves on to the next level, capped at index 59, and unlocks it if
						// needed; level_open is capped at 60.
						Global.level_select += 1;
						if (Global.level_select > 59)
							Global.level_select = 59;
						if (Global.level_select >= Global.level_open) {
							Global.level_open++;
						}
						if (Global.level_open > 60) {
							Global.level_open = 60;
						}
						Global.state_game = 8;
						saveGame ();
					}
				}
			break;
		case 2:
				if (!overmove)
					movie_menu (((int)idmenu.Victory));
				else
					set_ActiveGame ((int)idmenu.Victory, ((int)idmenu.Shop));
				showTxt (Txt[4], Global.str_story [Global.Select_Language] );
				showTxt (Txt[5], Global.str_restart [Global.Select_Language] );
				if (Input.GetMouseButtonDown (0)) {
					RaycastHit2D hitInfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
					// Retry reactivates the game object and restarts the game.
					if (hitInfo && hitInfo.transform.name == "buttonrepeat") {
						Global.state_game = 0;
						gZumaGame.SetActive (true);
						zg.RepeatGame ();
					}
					// No save here, since defeat already saved on entry.
					if (hitInfo && hitInfo.transform.name == "buttonStory") {
						Global.state_game = 8;
					}
				}
			break;
		case 10:
				if (!overmove)
					movie_menu (7);
				// Outside confirmation the start and continue captions show; during confirmation
				// they are hidden and the start-again, yes and no captions show. The Txt right
				// after each caption receives the same string.
				if (!newGame) {
					if (Txt[10].activeSelf)
						Txt[10].SetActive(false);
					if (Txt[12].activeSelf)
						Txt[12].SetActive(false);
					if (Txt[14].activeSelf)
						Txt[14].SetActive(false);
					if (!Txt[6].activeSelf)
						Txt[6].SetActive(true);
					if (!Txt[8].activeSelf)
						Txt[8].SetActive(true);
					TextMesh tm6 = Txt[6].GetComponent <TextMesh>();
					string str6 = Global.str_start2 [Global.Select_Language];
					Txt [7].GetComponent <TextMesh>().text = str6;
					tm6.text = str6;
					TextMesh tm8 = Txt[8].GetComponent <TextMesh>();
					string str8 = Global.str_continue [Global.Select_Language];
					Txt [9].GetComponent <TextMesh>().text = str8;
					tm8.text = str8;

					// showTxt then cuts these to the typed prefix, replacing the full text set
					// above in the same frame.
					showTxt (Txt[6], Global.str_start2 [Global.Select_Language] );
					showTxt (Txt[7], Global.str_start2 [Global.Select_Language] );
					showTxt (Txt[8], Global.str_continue [Global.Select_Language] );
					showTxt (Txt[9], Global.str_continue [Global.Select_Language] );
				} else {
					if (!Txt[10].activeSelf)
						Txt[10].SetActive(true);
					if (!Txt[12].activeSelf)
						Txt[12].SetActive(true);
					if (!Txt[14].activeSelf)
						Txt[14].SetActive(true);
					if (Txt[6].activeSelf)
						Txt[6].SetActive(false);
					if (Txt[8].activeSelf)
						Txt[8].SetActive(false);
					TextMesh tm10 = Txt[10].GetComponent <TextMesh>();
					string str10 = Global.str_startagain [Global.Select_Language];
					Txt [11].GetComponent <TextMesh>().text = str10;
					tm10.text = str10;
					TextMesh tm12 = Txt[12].GetComponent <TextMesh>();
					string str12 = Global.str_yes [Global.Select_Language];
					Txt [13].GetComponent <TextMesh>().text = str12;
					tm12.text = str12;
					TextMesh tm14 = Txt[14].GetComponent <TextMesh>();
					string str14 = Global.str_no [Global.Select_Language];
					Txt [15].GetComponent <TextMesh>().text = str14;
					tm14.text = str14;

					showTxt (Txt[12], Global.str_yes [Global.Select_Language] );
					showTxt (Txt[13], Global.str_yes [Global.Select_Language] );
					showTxt (Txt[14], Global.str_no [Global.Select_Language] );
					showTxt (Txt[15], Global.str_no [Global.Select_Language] );
				}
				if (Input.GetMouseButtonDown (0)) {
					RaycastHit2D hitInfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
					if (hitInfo && hitInfo.transform.name == "buttonStart") {
						// Start goes straight to state 9 when nothing is saved or when pressed
						// again during confirmation, and saveGame then writes the current Global
						// values over the stored progress. Otherwise the first press only asks for
						// confirmation.
						if (PlayerPrefs.GetInt ("score", 0) == 0 || newGame ) {
							Global.state_game = 9;
							set_ActiveGame (6,7);
							AudioSource.PlayClipAtPoint(Sound[1], transform.position);
							saveGame ();
						} else {
							AudioSource.PlayClipAtPoint(Sound[2], transform.position);
							newGame = true;
						}
					}
					if (hitInfo && hitInfo.transform.name == "buttonContinue") {
						// Continue loads and proceeds only outside confirmation and with saved
						// progress; otherwise it plays sound 2 and clears the confirmation.
						if (newGame == false && PlayerPrefs.GetInt ("score", 0) > 0) {
							Global.state_game = 9;
							// Loaded before the map is activated, as its OnEnable reads the progress.
							loadGame ();
							set_ActiveGame (6,7);
							AudioSource.PlayClipAtPoint(Sound[1], transform.position);
						} else {
							AudioSource.PlayClipAtPoint(Sound[2], transform.position);
							newGame = false;
						}
					}

				}
			break;
		case 9:
				if (!overmove)
					movie_menu (6);
				else
					set_ActiveGame (6,255);
			break;
		case 8:
				if (!overmove)
					movie_menu (5);
				else
					set_ActiveGame (5, 255);
			break;
		}
	}

	/// <summary>
	/// Moves this object toward the menu's x and y by speedNextMenu each frame while keeping its
	/// own z. overmove turns true once the distance in x and y is exactly zero, which MoveTowards
	/// reaches on arrival.
	/// </summary>
	void movie_menu(int idm)
	{
		if (!menu [idm].activeSelf) {
			menu [idm].SetActive (true);
		}
		transform.position = Vector3.MoveTowards (transform.position, vSetGetVector3 (menu [idm].transform.position.x,menu [idm].transform.position.y,transform.position.z), speedNextMenu);
		if (Vector2.Distance(transform.position, menu [idm].transform.position) == 0) {
			overmove = true;
		} else {
			overmove = false;
		}
	}

	/// <summary>
	/// Fills the reused tcolor field and returns it by value.
	/// </summary>
	Color sColor(float r, float g, float b, float a)
	{
		tcolor.r = r;
		tcolor.g = g;
		tcolor.b = b;
		tcolor.a = a;
		return tcolor;
	}

	Vector3 vSetGetVector3(float x, float y, float z)
	{
		v3Temp.x = x;
		v3Temp.y = y;
		v3Temp.z = z;
		return v3Temp;
	}
}
