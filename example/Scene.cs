// The host's part: builds in code the scene that the scripts look up (objects, names, tags,
// layers, prefabs, array sizes), with blank placeholder sprites, textures and clips.
using UnityEngine;

public static class Scene
{
	public const int LayerIgnoreRaycast = 2, LayerSphera = 8, LayerBonusUp = 9;
	/// <summary>The ball colours: tag and the colour of the ball's "effect" sprite.</summary>
	public static readonly string[] Colours = { "red", "green", "blue", "yellow", "purple", "cyan", "white" };
	static readonly Color[] tints = {
		new Color(1, 0, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1), new Color(1, 1, 0, 1),
		new Color(1, 0, 1, 1), new Color(0, 1, 1, 1), new Color(1, 1, 1, 1) };
	public static Color Tint(int colour) { return tints[colour]; }
	public static readonly string[] Products = { "laser", "roket", "plazma", "frozentime", "colorsphera", "backsphera", "doomspheracolor", "doomspheraall" };
	static Transform prefabs;

	static GameObject Make(string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	static GameObject Prefab(string name) { return Make(name, prefabs, 0, 0); }
	static SpriteRenderer Sprite(GameObject go, string sprite = null)
	{
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		if (sprite != null) sr.sprite = new Sprite { name = sprite };
		return sr;
	}
	static GameObject SpriteObject(string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = Make(name, parent, x, y, z);
		Sprite(go, name);
		return go;
	}
	static GameObject Text(string name, Transform parent, float x, float y, string shadow = null)
	{
		GameObject go = Make(name, parent, x, y);
		go.AddComponent<TextMesh>();
		if (shadow != null) Make(shadow, go.transform, 0, 0).AddComponent<TextMesh>();
		return go;
	}
	static GameObject Button(string name, Transform parent, float x, float y, float w = 2, float h = 1)
	{
		GameObject go = SpriteObject(name, parent, x, y);
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}
	static AudioClip[] Clips(int n)
	{
		AudioClip[] clips = new AudioClip[n];
		for (int i = 0; i < n; i++) clips[i] = new AudioClip { name = "clip" + i };
		return clips;
	}
	static GameObject[] Backgrounds(string name, Transform parent, int n)
	{
		GameObject[] b = new GameObject[n];
		for (int i = 0; i < n; i++)
		{
			b[i] = Make(name + (i + 1), parent, 0, 0, 5);
			SpriteObject("backround", b[i].transform, 0, 0);
			b[i].SetActive(i == 0);
		}
		return b;
	}

	/// <summary>The game: camera and menus, map, store, game field, star background and leaderboard.</summary>
	public static Highscore BuildGame()
	{
		prefabs = Make("prefabs", null, 0, 0).transform;
		prefabs.gameObject.SetActive(false);

		GameObject cam = Make("Main Camera", null, 140, 0, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		maingame mg = cam.AddComponent<maingame>();
		mg.speedNextMenu = 2;
		mg.menu = new GameObject[8];
		// The game field (menus 3 and 4) is at the origin, where the star background starts its stars.
		for (int i = 0; i < 8; i++) mg.menu[i] = Make("menu" + i, null, i < 3 ? 80 : i < 5 ? 0 : 20 * i, 0);
		mg.gZumaGame = mg.menu[4];
		mg.musicobject = new GameObject[5];
		for (int i = 0; i < 5; i++) mg.musicobject[i] = Prefab("music" + i);
		mg.Effect = new[] { Prefab("starflash"), Prefab("starwon") };
		mg.Sound = Clips(3);
		Transform end = mg.menu[0].transform;
		mg.starVictory = new[] { Make("starVictory1", end, -2, 2), Make("starVictory2", end, 0, 2.5f), Make("starVictory3", end, 2, 2) };
		GameObject[] txt = new GameObject[18];
		txt[0] = Text("title", end, 0, 4);
		txt[1] = Text("titleshadow", end, 0, 4);
		txt[2] = Text("titleglow", end, 0, 4);
		txt[3] = Text("txtStory", Button("buttonStory", mg.menu[1].transform, 0, -2, 3, 1).transform, 0, 0);
		GameObject defeatStory = Button("buttonStory", mg.menu[2].transform, -2, -2, 3, 1);
		txt[4] = Text("txtStory", defeatStory.transform, 0, 0);
		txt[5] = Text("txtRepeat", Button("buttonrepeat", mg.menu[2].transform, 2, -2, 3, 1).transform, 0, 0);
		Transform main = mg.menu[7].transform;
		GameObject start = Button("buttonStart", main, 0, 1, 4, 1), cont = Button("buttonContinue", main, 0, -1, 4, 1);
		txt[6] = Text("txtStart", start.transform, 0, 0); txt[7] = Text("shadow", txt[6].transform, 0, 0);
		txt[8] = Text("txtContinue", cont.transform, 0, 0); txt[9] = Text("shadow", txt[8].transform, 0, 0);
		txt[10] = Text("txtStartAgain", main, 0, 2.5f); txt[11] = Text("shadow", txt[10].transform, 0, 0);
		txt[12] = Text("txtYes", start.transform, 0, 0); txt[13] = Text("shadow", txt[12].transform, 0, 0);
		txt[14] = Text("txtNo", cont.transform, 0, 0); txt[15] = Text("shadow", txt[14].transform, 0, 0);
		txt[16] = SpriteObject("glow", cont.transform, 0, 0, 1);
		txt[17] = SpriteObject("frame", cont.transform, 0, 0, 1);
		mg.Txt = txt;

		main.gameObject.AddComponent<Localization>();
		string[] flags = { "ru", "en", "de", "is" };
		for (int i = 0; i < 4; i++)
		{
			GameObject flag = SpriteObject(flags[i], main, -3 + 2 * i, -3);
			flag.AddComponent<CircleCollider2D>().radius = 0.4f;
			flag.AddComponent<Animator>();
		}

		BuildMap(mg.menu[6]);
		storescript store = BuildStore(mg.menu[5], mg.menu[4]);
		BuildField(mg.menu[4], store);

		GameObject sky = Make("stars", null, 0, 0, 10);
		sky.layer = LayerIgnoreRaycast;
		sky.AddComponent<BoxCollider2D>().size = new Vector2(13.4f, 10);
		starsky ss = sky.AddComponent<starsky>();
		ss.star = SpriteObject("star", prefabs, 0, 0);
		ss.numStar = 10;

		GameObject hs = Make("Highscore", null, 0, 0);
		Highscore h = hs.AddComponent<Highscore>();
		h.avatar = Make("avatar", null, 0, 0);
		h.avatar.AddComponent<Renderer>().material.mainTexture = new Texture2D { name = "avatar" };
		h.avatar.SetActive(false);
		h.namePlayerAndroid = Text("playerName", h.avatar.transform, 1, 0);
		h.score = Text("playerScore", h.avatar.transform, 1, -0.5f);
		h.Skin = new GUISkin();
		h.Loading = new Texture2D { name = "loading" };
		h.hero_icon = new Texture2D[5];
		for (int i = 0; i < 5; i++) h.hero_icon[i] = new Texture2D { name = "hero" + i };
		return h;
	}

	static void BuildMap(GameObject menu)
	{
		Transform t = menu.transform;
		levelselect ls = menu.AddComponent<levelselect>();
		ls.level = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			GameObject l = Button("level" + (i + 1), t, -4 + 2 * (i % 5), 2.5f - 1.8f * (i / 5), 1.2f, 1.2f);
			foreach (string part in new[] { "lock", "icon2", "star1", "star2", "star3" }) SpriteObject(part, l.transform, 0, 0, -0.1f);
			Text("numshadow", Text("num", l.transform, 0, 0).transform, 0, 0);
			ls.level[i] = l;
		}
		ls.arrow = new[] { Button("arrowLeft", t, -5.5f, -2.6f, 1, 1), Button("arrowRight", t, 5.5f, -2.6f, 1, 1) };
		ls.butselect = new GameObject[4];
		for (int i = 0; i < 4; i++) ls.butselect[i] = Button("page" + (i + 1), t, -1.5f + i, -3.5f, 0.8f, 0.8f);
		ls.sbutselect = new[] { new Sprite { name = "pageOn" }, new Sprite { name = "pageOff" } };
		ls.backroundcontol = Backgrounds("mapbackground", t, 4);
		ls.sselect = SpriteObject("marker", t, 0, 0, -1);
		ls.Sound = Clips(2);
	}

	static storescript BuildStore(GameObject menu, GameObject field)
	{
		Transform t = menu.transform;
		storescript st = menu.AddComponent<storescript>();
		st.productItem = new GameObject[8];
		st.storeUpgrade = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			GameObject p = SpriteObject(Products[i], t, -5.25f + 1.5f * i, 3.5f);
			p.tag = Products[i];
			p.AddComponent<CircleCollider2D>().radius = 0.5f;
			st.productItem[i] = p;
			st.storeUpgrade[i] = Make("upgrade_" + Products[i], t, -5.25f + 1.5f * i, 2.6f);
			for (int s = 1; s <= 5; s++) SpriteObject("star" + s, st.storeUpgrade[i].transform, -0.5f + 0.25f * s, 0).SetActive(false);
		}
		st.cosmicItem = new GameObject[3];
		st.buttonCristall = new GameObject[4];
		GameObject coins = Text("coins", t, 4, -3.5f);
		coins.AddComponent<Animator>();
		st.buttonCristall[0] = coins;
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Button("slot" + (i + 1), t, -2 + 2 * i, -1.5f, 1, 1);
			slot.GetComponent<SpriteRenderer>().sprite = null;
			slot.AddComponent<Animator>();
			st.cosmicItem[i] = st.buttonCristall[i + 1] = slot;
		}
		GameObject upgrade = Button("upgrade", t, 3, 0.5f), buy = Button("buy", t, 3, -0.5f);
		GameObject play = Button("play", t, 4, -2.5f), map = Button("map", t, -4, -2.5f);
		st.button = new[] { upgrade, buy, play, map };
		st.txt = new GameObject[10];
		st.txt[0] = Text("txtPlay", play.transform, 0, 0);
		st.txt[1] = Text("txtBuy", buy.transform, 0, 0);
		st.txt[2] = Text("txtUpgrade", upgrade.transform, 0, 0);
		string[] pro = { "info", "upgradeInfo", "buyPrice", "upgradePrice" };
		for (int i = 0; i < 4; i++) (st.txt[3 + i] = Make(pro[i], t, -2, 1.5f - 0.5f * i)).AddComponent<TMPro.TextMeshPro>();
		st.txt[7] = Text("coinsshadow", coins.transform, 0, 0);
		st.txt[8] = coins;
		st.txt[9] = Text("txtMap", map.transform, 0, 0);
		st.help_menu = Make("help", t, -2, 1);
		st.select = SpriteObject("selected", t, 0, 3.5f, -1);
		st.zumagame = field;
		st.backroundcontol = Backgrounds("storebackground", t, 5);
		st.Sound = Clips(5);
		return st;
	}

	static GameObject Ball(int colour)
	{
		GameObject b = Prefab("ball_" + Colours[colour]);
		b.tag = Colours[colour];
		b.layer = LayerSphera;
		b.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		b.AddComponent<CircleCollider2D>().radius = 0.5f;
		Make("sphera", b.transform, 0, 0).AddComponent<scsphera>().sp = new Sprite[0];
		Sprite(Make("effect", b.transform, 0, 0), "effect").color = tints[colour];
		return b;
	}

	static itemfire Fire(string name, int type, float speed, GameObject effect, LayerMask mask)
	{
		GameObject f = SpriteObject(name, prefabs, 0, 0);
		itemfire fire = f.AddComponent<itemfire>();
		fire.typeItemFire = type;
		fire.speed = speed;
		fire.Distance = 6;
		fire.layerSphera = mask;
		fire.effectDestroy = effect;
		return fire;
	}

	static void BuildField(GameObject field, storescript store)
	{
		Transform t = field.transform;
		zumagame zg = field.AddComponent<zumagame>();
		zg.QualityGame = 1;
		zg.layerSphera = 1 << LayerSphera;
		zg.layerBonusUp = 1 << LayerBonusUp;
		zg.gLevelsContainer = new GameObject[12];
		for (int i = 0; i < 12; i++)
		{
			GameObject c = Make("level_container" + (i + 1), t, 0, 0);
			float top = 4 - 0.05f * i;
			Make("startzuma", c.transform, -6.4f, top);
			GameObject sun = SpriteObject("sunlight", c.transform, 0, -4.6f);
			sun.layer = LayerBonusUp;
			sun.AddComponent<CircleCollider2D>().radius = 0.6f;
			GameObject nlo = SpriteObject("nlo", c.transform, 0, -3);
			nlo.layer = LayerBonusUp;
			nlo.AddComponent<CircleCollider2D>().radius = 0.6f;
			SpriteObject("target", nlo.transform, 0, 2);
			SpriteObject("linetarget", nlo.transform, 0, 0.8f);
			SpriteObject("colornextball", nlo.transform, 0, -0.4f);
			GameObject line = Make("line_path", c.transform, 0, 0);
			float[] xs = { 5.5f, 5.5f, -5.5f }, ys = { top, 2.2f, 2.2f };
			for (int w = 0; w < xs.Length; w++) Make("waypoint" + w, line.transform, xs[w], ys[w]);
			c.SetActive(i == 0);
			zg.gLevelsContainer[i] = c;
		}
		Transform first = zg.gLevelsContainer[0].transform;
		zg.goStart = first.FindChild("startzuma").gameObject;
		zg.sunlight = first.FindChild("sunlight").gameObject;
		zg.nlo = first.FindChild("nlo").gameObject;
		zg.Target = zg.nlo.transform.FindChild("target").gameObject;
		zg.lineTarget = zg.nlo.transform.FindChild("linetarget").gameObject;
		zg.goZonaLinePath = first.FindChild("line_path").gameObject;
		zg.goZonaPath = Make("zona_path", t, 0, 0);
		zg.goZonaRoad = Make("zona_road", t, 0, 0);
		zg.goZonaBalls = Make("zona_balls", t, 0, 0);
		zg.zonaBones = Make("zona_bones", t, 0, 0);
		zg.goPrefabPointPath = Prefab("pointpath");
		zg.goPrefabPointPath.AddComponent<pathpoint>();
		zg.goPrefabDrawPath = SpriteObject("road", prefabs, 0, 0);
		zg.goPrefabZuma = new GameObject[Colours.Length];
		for (int i = 0; i < Colours.Length; i++) zg.goPrefabZuma[i] = Ball(i);
		zg.goPrefabZumaHD = zg.goPrefabZumaSprite = new GameObject[0];
		zg.gEffect = new GameObject[8];
		for (int i = 0; i < 8; i++) zg.gEffect[i] = SpriteObject("effect" + i, prefabs, 0, 0);
		zg.gBonus = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject b = SpriteObject("cristall" + (i + 1), prefabs, 0, 0);
			b.tag = "bonus";
			b.AddComponent<CircleCollider2D>().radius = 0.25f;
			zg.gBonus[i] = b;
		}
		GameObject boom = SpriteObject("boom", prefabs, 0, 0);
		zg.itemFire = new[] { Fire("laserbeam", 0, 8, boom, zg.layerSphera).gameObject, Fire("plazmabeam", 0, 8, boom, zg.layerSphera).gameObject, Fire("rocket", 1, 6, boom, zg.layerSphera).gameObject };
		zg.cells = Prefab("cells");
		zg.Sound = Clips(11);
		GameObject weapons = Make("weapons", t, 5, -4.3f);
		weapons.AddComponent<Animator>();
		zg.itemUse = store.itemZoom = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Make(i.ToString(), weapons.transform, -1 + i, 0);
			Sprite(slot);
			slot.AddComponent<CircleCollider2D>().radius = 0.45f;
			slot.AddComponent<item>().Sound = Clips(1);
			Text("text", slot.transform, 0, 0);
			Text("shadow", slot.transform, 0, 0);
			zg.itemUse[i] = slot;
		}
		zg.showBones = Make("coins_show", t, -5, -4.3f);
		zg.showBones.AddComponent<Animator>();
		Text("text", zg.showBones.transform, 0, 0);
		zg.scoretxtsphera = Prefab("scoretext");
		Make("txt", zg.scoretxtsphera.transform, 0, 0).AddComponent<TextMesh>();
		zg.scoretxtsphera.transform.FindChild("txt").gameObject.AddComponent<txtbonus>();
		zg.scoretxtinter = Text("score", t, -3, 4.6f);
		zg.txtnumVictory = Text("progress", t, 3, 4.6f);
		zg.txtLevel = Text("level", t, 0, 4.6f, "shadow");
		zg.LevelPrefab = Prefab("levelbanner");
		for (int i = 1; i <= 3; i++) Text("txtlevel" + i, zg.LevelPrefab.transform, 0, 0);
		zg.linesphera = SpriteObject("progress_line", t, 6.4f, 0);
	}

	/// <summary>The alert test screen: one object with GuiManagerDialogBoxMacOS.</summary>
	public static void BuildDialog()
	{
		Make("Main Camera", null, 0, 0, -10).AddComponent<Camera>().tag = "MainCamera";
		Make("dialogs", null, 0, 0).AddComponent<GuiManagerDialogBoxMacOS>();
	}
}
