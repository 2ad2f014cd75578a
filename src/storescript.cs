/*
 * Runs the shop screen. A tap on a catalogue item selects it. The buy, upgrade and two exit
 * buttons act on that selection, and tapping a filled equipment slot sells its item back.
 * Inventory, money, upgrade levels and prices all live in static Global fields, so every change
 * here is seen by the rest of the game. initok rebuilds the labels, upgrade stars and slot sprites
 * from that state whenever the object is enabled. Update also cross-fades the background from
 * whichever one is active to the one for the selected level's group of twelve.
 */
using UnityEngine;

public class storescript : MonoBehaviour
{
	/// <summary>
	/// One object per upgradeable item, with children named star1 to star5. SetUpgrade reads
	/// Global.num_upgrade at each index here, so that array must be at least this long.
	/// </summary>
	public GameObject[] storeUpgrade;
	/// <summary>
	/// Equipment slots. Slot i pairs with Global.id_weapon[i], itemZoom[i] and buttonCristall[1 +
	/// i].
	/// </summary>
	public GameObject[] cosmicItem;
	/// <summary>
	/// Catalogue. Global.id_weapon holds an index into this array plus one, and 0 marks an empty
	/// slot.
	/// </summary>
	public GameObject[] productItem;
	public GameObject[] itemZoom;
	/// <summary>
	/// Indices used: 0 and 9 are typed-out titles; 1/5 and 2/6 show the buy and upgrade prices, in
	/// TextMesh and in TextMeshPro; 3 and 4 show item info; 7 and 8 show money.
	/// </summary>
	public GameObject[] txt;
	public GameObject help_menu;
	public GameObject select;
	public GameObject[] buttonCristall;
	/// <summary>
	/// Index 1 buys, 2 starts the level, 3 sets state_game to 9, and any other index upgrades.
	/// </summary>
	public GameObject[] button;
	/// <summary>
	/// Used as: 0 select, 1 upgrade done, 2 refused, 3 buy or sell, 4 leaving the shop.
	/// </summary>
	public AudioClip[] Sound;
	public GameObject zumagame;
	/// <summary>
	/// Characters per second revealed by showTxt.
	/// </summary>
	public float speedTxt = 8;
	public GameObject[] backroundcontol;
	
	/// <summary>
	/// Index into productItem and the Global item arrays. It starts at 0, so the first item is
	/// shown before any tap.
	/// </summary>
	int selectItem;
	
	/// <summary>
	/// Grows every frame and is never reset here. showTxt takes it modulo each string's length.
	/// </summary>
	float fpos;
	/// <summary>
	/// Scale of help_menu. It is set to 0 on selection and grows by 2 per second, so the popup
	/// reaches full size in half a second.
	/// </summary>
	float scaleMenu;
	Vector3 v3Temp;
	
	Color cTemp;
	
	/// <summary>
	/// Index of the background being shown or faded out.
	/// </summary>
	int prefon;
	/// <summary>
	/// Index of the background to fade in, taken from level_select / 12.
	/// </summary>
	int nextfon;
	/// <summary>
	/// Alpha of the outgoing background during a fade.
	/// </summary>
	float setColor;
	
	zumagame zg;
	
	/// <summary>
	/// Fills the shared v3Temp and returns it. Vector3 is a struct, so each caller gets its own
	/// copy.
	/// </summary>
	Vector3 vSetGetVector3 (float x, float y, float z)
	{
		v3Temp.x = x;
		v3Temp.y = y;
		v3Temp.z = z;
		return v3Temp;
	}
	
	Color vSetColor(float r, float g, float b, float a)
	{
		cTemp.r = r;
		cTemp.g = g;
		cTemp.b = b;
		cTemp.a = a;
		return cTemp;
	}
	
	int getCost(int selectItem)
	{
		return Global.cost_item[selectItem];
	}
		
	/// <summary>
	/// Each upgrade already bought adds one more base price. With base 100 and 2 upgrades, the cost
	/// is 100 + 100*2 = 300.
	/// </summary>
	int getCostUpgrade(int selectItem)
	{
		return Global.cost_item[selectItem] + Global.cost_item[selectItem] * Global.num_upgrade[selectItem];
	}
	
	/// <summary>
	/// Both money labels show the same value.
	/// </summary>
	void setMoneytxt()
	{
		TextMesh tmBonus = this.txt[8].GetComponent<TextMesh>();
		string txtBonus = Global.num_monet.ToString();

		this.txt[7].GetComponent<TextMesh>().text = txtBonus;
		tmBonus.text = txtBonus;
	}
	
	/// <summary>
	/// Language 0 and any unlisted language fall to the default branch. The price templates are
	/// filled through string.Format with the base price and the upgrade price.
	/// </summary>
	void setHelpItem(int selectItem)
	{
		switch(Global.Select_Language)
		{
			default:
				this.txt[3].GetComponent<TMPro.TextMeshPro>().text = Global.item_info_rus[selectItem];
				this.txt[4].GetComponent<TMPro.TextMeshPro>().text = Global.item_upgrade_rus[selectItem];
				break;
			case 1:
				this.txt[3].GetComponent<TMPro.TextMeshPro>().text = Global.item_info_en[selectItem];
				this.txt[4].GetComponent<TMPro.TextMeshPro>().text = Global.item_upgrade_en[selectItem];
				break;
			case 2:
				this.txt[3].GetComponent<TMPro.TextMeshPro>().text = Global.item_info_de[selectItem];
				this.txt[4].GetComponent<TMPro.TextMeshPro>().text = Global.item_upgrade_de[selectItem];
				break;
			case 3:
				this.txt[3].GetComponent<TMPro.TextMeshPro>().text = Global.item_info_it[selectItem];
				this.txt[4].GetComponent<TMPro.TextMeshPro>().text = Global.item_upgrade_it[selectItem];
				break;
		}
		
		TextMesh tmBonus = this.txt[1].GetComponent<TextMesh>();
		string txtBonus = string.Format (Global.dialog_bay[Global.Select_Language], Global.cost_item[selectItem]);

		this.txt[5].GetComponent<TMPro.TextMeshPro>().text = txtBonus;
		tmBonus.text = txtBonus;

		TextMesh tmBonus2 = this.txt[2].GetComponent<TextMesh>();
		txtBonus = string.Format (Global.dialog_upgrade[Global.Select_Language], getCostUpgrade(selectItem));

		this.txt[6].GetComponent<TMPro.TextMeshPro>().text = txtBonus;
		tmBonus2.text = txtBonus;
		
		this.txt[0].GetComponent<TextMesh>().text = Global.str_start2[Global.Select_Language];
		this.txt[9].GetComponent<TextMesh>().text = Global.str_map[Global.Select_Language];
	}
	
	/// <summary>
	/// Typewriter effect. The visible length cycles through 0..Length. For "MAP" with fpos 5.7, pos
	/// = 5 % 4 = 1, which shows "M".
	/// </summary>
	void showTxt(GameObject go, string txt)
	{
		if (txt.Length < 1)
			return;
		int pos = ((int)this.fpos % (txt.Length + 1));
		if (txt.Length > 0 && Mathf.Abs(pos) <= txt.Length)
			go.GetComponent<TextMesh>().text = txt.Substring(0, Mathf.Abs(pos));
	}
	/// <summary>
	/// Rebuilds every slot's sprite and tag, and its zoomed copy, from Global.id_weapon. That array
	/// must not be longer than cosmicItem or itemZoom. An empty slot's own tag is not changed here.
	/// </summary>
	void initWeaponNlo()
	{
		for (int i = 0; i < Global.id_weapon.Length; ++i)
		{
			if (Global.id_weapon[i] > 0)
			{
				this.cosmicItem[i].GetComponent<SpriteRenderer>().sprite = this.productItem[Global.id_weapon[i] - 1].GetComponent<SpriteRenderer>().sprite;
				this.cosmicItem[i].tag = this.productItem[Global.id_weapon[i] - 1].tag;
				
				this.itemZoom[i].GetComponent<SpriteRenderer>().sprite = this.cosmicItem[i].GetComponent<SpriteRenderer>().sprite;
				this.itemZoom[i].tag = this.productItem[Global.id_weapon[i] - 1].tag;
				
				this.itemZoom[i].GetComponent<item>().initItem();
			}
			else
			{
				this.cosmicItem[i].GetComponent<SpriteRenderer>().sprite = null;
				
				this.itemZoom[i].GetComponent<SpriteRenderer>().sprite = null;
				this.itemZoom[i].tag = "Untagged";
				this.itemZoom[i].GetComponent<item>().initItem();
			}
		}
	}
	/// <summary>
	/// Refreshes texts, stars and slots first, then caches the game component and the background
	/// indices. Level 25 gives nextfon 25 / 12 = 2.
	/// </summary>
	void initok()
	{
		setHelpItem(selectItem);
		setMoneytxt();
		SetUpgrade();
		initWeaponNlo();
		
		zg = zumagame.GetComponent<zumagame> ();
		prefon = get_prefon();
		nextfon = Global.level_select / 12;
	}
	
	/// <summary>
	/// On the first activation both OnEnable and Start run, so initok runs twice.
	/// </summary>
	void OnEnable()
	{
		initok();
	}
	void Start () 
	{
		initok();
	}
	/// <summary>
	/// Shows or hides one named child of an upgrade object. Shown stars are tinted yellow, and a
	/// missing child is ignored.
	/// </summary>
	void miniSet(int id, string text, bool flag)
	{
		Transform tmp = this.storeUpgrade[id].transform.FindChild(text);
		if (tmp)
		{
			if (flag)
			{
				if (tmp.gameObject.activeSelf == false)
				{
					tmp.gameObject.SetActive(true);
				}
				if (tmp)
				{
					tmp.GetComponent<SpriteRenderer>().color = vSetColor(1, 1, 0, 1);
				}
			}
			else
			{
				if (tmp.gameObject.activeSelf)
				{
					tmp.gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Clears all five stars, then lights star1 up to starN with N = num_upgrade, up to five. A
	/// value of 3 lights star1 to star3.
	/// </summary>
	void SetOneUpgrade(int id)
	{
		if (id >= Global.num_upgrade.Length)
			return;
		miniSet(id, "star5", false);
		miniSet(id, "star4", false);
		miniSet(id, "star3", false);
		miniSet(id, "star2", false);
		miniSet(id, "star1", false);
		if (Global.num_upgrade[id] > 4)
		{
			miniSet(id, "star5", true);
		}
		if (Global.num_upgrade[id] > 3)
		{
			miniSet(id, "star4", true);
		}
		if (Global.num_upgrade[id] > 2)
		{
			miniSet(id, "star3", true);
		}
		if (Global.num_upgrade[id] > 1)
		{
			miniSet(id, "star2", true);
		}
		if (Global.num_upgrade[id] > 0)
		{
			miniSet(id, "star1", true);
		}
	}
	
	/// <summary>
	/// Items with zero upgrades are skipped, so their stars keep whatever state the scene gave
	/// them.
	/// </summary>
	void SetUpgrade()
	{
		for (int i = 0; i < this.storeUpgrade.Length; ++i)
		{
			if (Global.num_upgrade[i] > 0)
				SetOneUpgrade(i);
		}
	}
	
	/// <summary>
	/// True when some slot is empty. It also animates the first empty slot's button. In the buy
	/// condition it runs only when the money check passes, because &amp;&amp; short-circuits.
	/// </summary>
	bool test_cosmicItem()
	{
		for (int i = 0; i < this.cosmicItem.Length; ++i)
		{
			if (cosmicItem[i].GetComponent<SpriteRenderer>().sprite == null)
			{
				buttonCristall[1 + i].GetComponent<Animator>().Play(Animator.StringToHash("buttonscale"));
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Finds the empty slot by its sprite, not by id_weapon, so it depends on initWeaponNlo having
	/// synced the sprites. Once a slot is written, initWeaponNlo must run again to show it.
	/// </summary>
	void set_cosmicItem()
	{
		for (int i = 0; i < this.cosmicItem.Length; ++i)
		{
			if (cosmicItem[i].GetComponent<SpriteRenderer>().sprite == null)
			{
				Global.id_weapon[i] = selectItem + 1;
				return;
			}
		}
	}
	/// <summary>
	/// Matches by sprite reference and returns the first catalogue match, or -1 if none.
	/// </summary>
	int GetItemId(Sprite sp)
	{
		for (int i = 0; i < this.productItem.Length; ++i)
		{
			if (productItem[i].GetComponent<SpriteRenderer>().sprite == sp)
			{
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// The 2D raycast with a zero direction returns the collider under the cursor when the button
	/// is released.
	/// </summary>
	void Update () 
	{
		
		updatebackraund();
		fpos +=  speedTxt * Time.deltaTime;
		// Once past 1 it is clamped, set as the scale and pushed above 1 again on the next frame,
		// so the popup settles at scale 1.
		if (scaleMenu > 1) scaleMenu = 1;
		else
		{
			help_menu.transform.localScale = vSetGetVector3(scaleMenu, scaleMenu, scaleMenu);
			scaleMenu +=  2 * Time.deltaTime;
		}
		
		showTxt(this.txt[0], Global.str_start2[Global.Select_Language]);
		showTxt(this.txt[9], Global.str_map[Global.Select_Language]);
		if (Input.GetMouseButtonUp(0)) 
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			
			if(hit)
			{
				// Selects the tapped item and moves the marker there, keeping the marker's own z.
				// The return skips the slot and button checks.
				for (int i = 0; i < this.productItem.Length; ++i)
				{
					if(hit.transform == this.productItem[i].transform)
					{
						selectItem = i;
						setHelpItem(selectItem);
						this.select.transform.position = vSetGetVector3(productItem[i].transform.position.x, productItem[i].transform.position.y, this.select.transform.position.z);
						scaleMenu = 0;
						AudioSource.PlayClipAtPoint(Sound[0], transform.position);
						
						setMoneytxt();
						return;
					}
				}
				// Selling clears the slot and refunds only the base price. Upgrade levels are kept
				// per catalogue item, not per slot.
				for (int i = 0; i < this.cosmicItem.Length; ++i)
				{
					if(hit.transform == this.cosmicItem[i].transform && this.cosmicItem[i].GetComponent<SpriteRenderer>().sprite != null)
					{
						int id = GetItemId(cosmicItem[i].GetComponent<SpriteRenderer>().sprite);
						if (id >= 0)
						{
							Global.id_weapon[i] = 0;
							this.cosmicItem[i].GetComponent<SpriteRenderer>().sprite = null;
							this.cosmicItem[i].transform.tag = "Untagged";
							initWeaponNlo();
							
							Global.num_monet += getCost(id);
							setMoneytxt();
							AudioSource.PlayClipAtPoint(Sound[3], transform.position);
							
							buttonCristall[0].GetComponent<Animator>().Play(Animator.StringToHash("buttonscale"));
							buttonCristall[1 + i].GetComponent<Animator>().Play(Animator.StringToHash("buttonscale"));
						}
					}
				}
				for (int i = 0; i < this.button.Length; ++i)
				{
					if(hit.transform == this.button[i].transform)
					{
						switch(i)
						{
							default:
								// Upgrades are refused once five have been bought or when the
								// money is short.
								if (Global.num_monet >= getCostUpgrade(selectItem) && Global.num_upgrade[selectItem] < 5)
								{
									Global.num_monet -= getCostUpgrade(selectItem);
									Global.num_upgrade[selectItem]++;
									SetOneUpgrade(selectItem);
									setHelpItem(selectItem);
									
									AudioSource.PlayClipAtPoint(Sound[1], transform.position);
									setMoneytxt();

									buttonCristall[0].GetComponent<Animator>().Play(Animator.StringToHash("buttonscale"));
								}
								else
								{
									AudioSource.PlayClipAtPoint(Sound[2], transform.position);
								}
							break;
							case 1:
								if (Global.num_monet >= Global.cost_item[selectItem] && test_cosmicItem())
								{
									Global.num_monet -= Global.cost_item[selectItem];

									AudioSource.PlayClipAtPoint(Sound[3], transform.position);
									
									set_cosmicItem();
									initWeaponNlo();
									
									setMoneytxt();

									buttonCristall[0].GetComponent<Animator>().Play(Animator.StringToHash("buttonscale"));
								}
								else
								{
									AudioSource.PlayClipAtPoint(Sound[2], transform.position);
								}
							break;
							// level_select splits into a group (/ 12) and a stage (% 12). Level 14
							// gives stage 2 and num_zuma 4, which leads to initlevel(2, 4, 190,
							// 0.8f). zg was cached by initok and is activated first.
							case 2:
								Global.state_game = 0;
								this.zumagame.SetActive (true);
								
								int fon_id = Global.level_select / 12;
								int id = Global.level_select % 12;
								int num_zuma = 3 + Global.level_select/12;
								Global.star_send = true;
								zg.bonusNum = Global.num_monet;
							   
							   	switch(id)
							   	{
							   		default:
										zg.initlevel(0, num_zuma, 150, 0.8f);
									break;
									case 1:
										zg.initlevel(1, num_zuma, 180, 0.8f);
									break;
									case 2:
										zg.initlevel(2, num_zuma, 190, 0.8f);
									break;
									case 3:
										zg.initlevel(3, num_zuma, 200, 0.8f);
									break;
									case 4:
										zg.initlevel(4, num_zuma, 210, 0.8f);
									break;
									case 5:
										zg.initlevel(5, num_zuma, 220, 0.8f);
									break;
									case 6:
										zg.initlevel(6, num_zuma, 230, 0.8f);
									break;
									case 7:
										zg.initlevel(7, num_zuma, 240, 0.8f);
									break;
									case 8:
										zg.initlevel(8, num_zuma, 250, 0.8f);
									break;
									case 9:
										zg.initlevel(9, num_zuma, 260, 0.8f);
									break;
									case 10:
										zg.initlevel(10, num_zuma, 270, 0.8f);
									break;
									case 11:
										zg.initlevel(11, num_zuma, 280, 0.8f);
									break;
								}
								
								zg.score = Global.num_score;
								// Level numbers are shown counting from 1.
								zg.setTxtLevel(string.Format(Global.dialog_level[Global.Select_Language], Global.level_select + 1));
								
								zg.RepeatGame();
								AudioSource.PlayClipAtPoint(Sound[4], transform.position);
							break;
							case 3:
								Global.state_game = 9;
								AudioSource.PlayClipAtPoint(Sound[4], transform.position);
							break;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Returns the first active background, or 5 if none is active.
	/// </summary>
	int get_prefon()
	{
		for (int i = 0; i < backroundcontol.Length; ++i)
		{
			if (backroundcontol[i].activeSelf)
			{
				return i;
			}
		}
		return 5;
	}
	/// <summary>
	/// Restores full alpha before deactivating the old background, so it shows opaque the next time
	/// it is used. It also moves the new background to the old one's z.
	/// </summary>
	void overprefon()
	{
		Transform tmp = backroundcontol[prefon].transform.FindChild("backround");
		Color cTemp = tmp.GetComponent<SpriteRenderer>().color;
		tmp.GetComponent<SpriteRenderer>().color = vSetColor(cTemp.r, cTemp.g, cTemp.b, 1);
		backroundcontol[nextfon].transform.position = vSetGetVector3(backroundcontol[nextfon].transform.position.x, backroundcontol[nextfon].transform.position.y, backroundcontol[prefon].transform.position.z);
		
		backroundcontol[prefon].SetActive(false);
	}
	/// <summary>
	/// When first called for a new target, it activates that background, moves it 20 units further
	/// in z and starts the fade at alpha 1. The old background then fades out over one second. At
	/// alpha 0, overprefon finishes the swap and prefon equals nextfon, so later calls return at
	/// once.
	/// </summary>
	void updatebackraund()
	{
		if (prefon == nextfon) return;
		if (nextfon >= backroundcontol.Length || prefon >= backroundcontol.Length) return;
		
		if (!backroundcontol[nextfon].activeSelf)
		{
			backroundcontol[nextfon].SetActive(true);
			backroundcontol[nextfon].transform.position = vSetGetVector3(backroundcontol[nextfon].transform.position.x, backroundcontol[nextfon].transform.position.y, backroundcontol[nextfon].transform.position.z + 20);
			
			setColor = 1;
		}
		
		Transform tmp = backroundcontol[prefon].transform.FindChild("backround");
		setColor -= Time.deltaTime * 1;
		if (setColor < 0) setColor = 0;
		Color cTemp = tmp.GetComponent<SpriteRenderer>().color;
		tmp.GetComponent<SpriteRenderer>().color = vSetColor(cTemp.r, cTemp.g, cTemp.b, setColor);
		if (setColor == 0)
		{
			overprefon();
			prefon = nextfon;
		}
	}
}
