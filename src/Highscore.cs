/*
 * Drives score, social and ad features from a single Unity component, choosing its path by
 * platform. On Android, Start sets up a native helper object, AdMob listeners and a bottom smart
 * banner, then returns; every OnGUI call then goes through GameApiAndroid, which switches the
 * banner and interstitial ads by Global.state_game, connects to Google Play to submit scores and
 * opens a native quit dialog on Escape. On other platforms OnGUI draws the social profile through
 * GameStateGUI, posts scores and toggles three IMGUI windows picked by menu_show: 1 leaderboard, 2
 * shop, 3 friend gift. GetScore fills parallel arrays indexed by rank, and download coroutines
 * fill texture arrays that the window functions draw, with a spinner until each slot is set.
 */
using UnityEngine;
using System.Collections;
using System;
using UnionAssets.FLE;

public class Highscore : MonoBehaviour 
{
	/// <summary>
	/// Leaderboard id used both by SubmitScore and by OnScoreSubmited when it reloads the top
	/// scores.
	/// </summary>
	private const string LEADERBOARD_ID 			= "YOUR_LEADERBOARD_ID";
	
	/// <summary>
	/// Reads SocialManager.Instance on every access instead of caching it, so GameStateGUI always
	/// sees the current singleton.
	/// </summary>
	private SocialManager SM {
		get {
			return SocialManager.Instance;
		}
	}

	/// <summary>
	/// Raised by the matching pressed method with the dialog's Tag before this class does its own
	/// handling; static, so subscribers need no reference to the component.
	/// </summary>
	public static event Action<string> pressedPositiveEvent;
	public static event Action<string> pressedNegativeEvent;
	public static event Action<string> pressedNeutralEvent;
	
	const string MY_BANNERS_AD_UNIT_ID			= "YOUR_BANNER_AD_UNIT_ID";
	
	const string MY_INTERSTISIALS_AD_UNIT_ID	= "YOUR_INTERSTITIAL_AD_UNIT_ID";
	
	/// <summary>
	/// Current user's photo. The flag below makes GameStateGUI start its download only once; the
	/// photo is drawn only after the texture is set.
	/// </summary>
	private Texture2D oneloaded;
	private bool one = false;
	public GUISkin Skin;
	
	/// <summary>
	/// Recomputed by Update for menu_show 1 to 3 and handed back by GUI.Window in OnGUI.
	/// </summary>
	private Rect windowRect;
	
	/// <summary>
	/// Index of the first leaderboard row on the current page; the Next and Back buttons move it in
	/// steps of 5.
	/// </summary>
	private int start_score;
	/// <summary>
	/// Count of complete five-line records parsed by GetScore; it caps paging in DoMyWindow.
	/// </summary>
	private int num_score;
	/// <summary>
	/// Title of the shop window: the coin balance when the shop opens, replaced by the shortage
	/// message when an item costs too much.
	/// </summary>
	private string str_windows;
	
    /// <summary>
    /// Appended to the string that PostScore hashes, so the hash sent with a score depends on this
    /// value as well as the score fields.
    /// </summary>
    public string secretKey = "YOUR_SECRET_KEY"; 

    public string PostScoreUrl = "http://highscores.example/engine/gamephp/postscore.php";
    public string GetHighscoreUrl = "http://highscores.example/engine/gamephp/gethighscore.php";
 	/// <summary>
 	/// Avatar texture per leaderboard row, written by LoadTexture at the same index as the text
 	/// arrays below.
 	/// </summary>
 	private Texture2D[] loadeds = new Texture2D[100];
	
	/// <summary>
	/// Parallel arrays: index i is one record. Their length of 100 is also sent to the server as
	/// the "limit" field in GetScore.
	/// </summary>
	private string[] names = new string[100] ;
	private string[] foto_url = new string[100] ;
	private string[] score_user = new string[100] ;
	private string[] monet_user = new string[100] ;
	private string[] vkid_user = new string[100] ;
	
	/// <summary>
	/// Status text shown as the leaderboard window title while requests run or after they fail.
	/// </summary>
	private string WindowTitel = string.Empty;

	/// <summary>
	/// Leaderboard window width; DoMyWindow also places its Back and close buttons from it.
	/// </summary>
	public float windowWidth = 380;
    /// <summary>
    /// Reset to 350 by every Update; used as label height and to place the button row at the window
    /// bottom.
    /// </summary>
    private float windowHeight = 340;
	public int maxNameLength = 10;
	/// <summary>
	/// Countdown for open windows. OnGUI subtracts 0.1 × deltaTime per Repaint, so the 10 set for
	/// the leaderboard lasts about 100 s with one repaint per frame, and the shop's 20 about 200 s.
	/// </summary>
	public float show_time = 1f;
	
	public Texture2D Loading; // ICON loading

    public Texture2D[] hero_icon; 
	
	/// <summary>
	/// UV rectangles splitting the Loading texture into a 4×4 grid of quarter cells, row by row.
	/// DrawLoadingIcon cycles through eight of them.
	/// </summary>
	private Rect[] pos_loading_icon = new Rect[16] {
			new Rect(0f, 0f, 0.25f, 0.25f),
			new Rect(0.25f, 0f, 0.25f, 0.25f),
			new Rect(0.5f, 0f, 0.25f, 0.25f),
			new Rect(0.75f, 0f, 0.25f, 0.25f),
			
			new Rect(0f, 0.25f, 0.25f, 0.25f),
			new Rect(0.25f, 0.25f, 0.25f, 0.25f),
			new Rect(0.5f, 0.25f, 0.25f, 0.25f),
			new Rect(0.75f, 0.25f, 0.25f, 0.25f),
			
			new Rect(0f, 0.5f, 0.25f, 0.25f),
			new Rect(0.25f, 0.5f, 0.25f, 0.25f),
			new Rect(0.5f, 0.5f, 0.25f, 0.25f),
			new Rect(0.75f, 0.5f, 0.25f, 0.25f),
			
			new Rect(0f, 0.75f, 0.25f, 0.25f),
			new Rect(0.25f, 0.75f, 0.25f, 0.25f),
			new Rect(0.5f, 0.75f, 0.25f, 0.25f),
			new Rect(0.75f, 0.75f, 0.25f, 0.25f) 
	}; // позиции иконок
	/// <summary>
	/// Shared by every DrawLoadingIcon call, each of which adds Time.deltaTime. With several
	/// spinners drawn in one frame, the frame index advances by that many deltas.
	/// </summary>
	private float loading_fps = 0f;
	
	/// <summary>
	/// 0 closes all windows, 1 leaderboard, 2 shop, 3 friend gift window.
	/// </summary>
	public int menu_show = 0;
	/// <summary>
	/// Set after DoMyShop has requested the shop textures, so the downloads start only once.
	/// </summary>
	private bool podarok_init = false;
	
	/// <summary>
	/// Image URLs of the shop items; DoMyShop downloads entries 0 to 7 into podarok_texture at the
	/// same index.
	/// </summary>
	private string[] podarok = new string[9] {
			"http://pp.vk.me/c607227/v607227851/3ad0/iAb9anWTMCI.jpg",
			"http://pp.vk.me/c607227/v607227851/3ad7/ltqzHI2mN2s.jpg",
			"http://pp.vk.me/c607227/v607227851/3ade/Iqlx5HFrbkM.jpg",
			"http://pp.vk.me/c607227/v607227851/3ae5/SDvnF2gVi0M.jpg",
			"http://pp.vk.me/c607227/v607227851/3aec/gMI_4TflGIY.jpg",
			"http://pp.vk.me/c607227/v607227851/3af3/Sf9qplxgfHI.jpg",
			"http://pp.vk.me/c607227/v607227851/3afa/Cor69GiyK5E.jpg",
			"http://pp.vk.me/c607227/v607227851/3b01/cxH-aCQdeHk.jpg",
			"http://pp.vk.me/c607227/v607227851/3b08/sEi10RRws8M.jpg"
			};
			
	/// <summary>
	/// Wall attachment ids, picked by podarok_select when a gift is posted in DoMyFrendsPriz.
	/// </summary>
	private string[] podarok_post_wall = new string[9] {
			"photo-40114160_324960247",
			"photo-40114160_324960248",
			"photo-40114160_324960249",
			"photo-40114160_324960250",
			"photo-40114160_324960251",
			"photo-40114160_324960252",
			"photo-40114160_324960253",
			"photo-40114160_324960254",
			"photo-40114160_324960255"
			};
			
	/// <summary>
	/// Price of each of the 8 shop slots, read at the same index as the slot's texture.
	/// </summary>
	private int[] podarok_cost = new int[8];
	private Texture2D[] podarok_texture = new Texture2D[20];
	
	/// <summary>
	/// False until the current page of friend photos has been requested; paging resets it so the
	/// new page loads.
	/// </summary>
	private bool frends_init = false;
	/// <summary>
	/// Offset into the Global friend arrays of the first friend on the page, stepping by 15.
	/// </summary>
	private int frends_start = 0;
	private int podarok_select = 0;
	private Texture2D[] frends_texture = new Texture2D[15];
	/// <summary>
	/// Makes SocialManager.GetFriendsInfo run only on the first purchase.
	/// </summary>
	private bool frends_init_global = false;

	/// <summary>
	/// Set once ConnectSubmitScore has added the Google Play listeners, so they are not added
	/// twice.
	/// </summary>
	private bool init_google_play = false;

	/// <summary>
	/// Set when Escape opens the quit dialog and cleared on key-up or a negative answer, so holding
	/// the key opens one dialog.
	/// </summary>
	private bool quit_one_send = false;
	
	//  <-----| нижний баннер | ---->   
	private float Time_AD = 0f;
	private GoogleMobileAdBanner banner1;
	private GoogleMobileAdBanner banner2;
	private GUIStyle style;
	private GUIStyle style2;
	
	/// <summary>
	/// Set by the interstitial-loaded event and cleared by the opened event; decides between
	/// showing and loading an interstitial.
	/// </summary>
	bool IsInterstisialsAdReady = false;
	
	/// <summary>
	/// playerLabel is replaced by the connect handlers; TplayerLabel keeps the initial "Player", so
	/// the avatar is enabled only after the label changes.
	/// </summary>
	string playerLabel;
	string TplayerLabel; 
	
	/// <summary>
	/// Native helper from Start; the dialog and toast methods call it only outside the editor.
	/// </summary>
	private static AndroidJavaObject jo;
	private static AndroidJavaClass jc;
	
	public GameObject avatar;
	private Texture defaulttexture;
	public GameObject namePlayerAndroid;
	public GameObject score;
	
	/// <summary>
	/// Builds two white word-wrapped label styles: 16 pt bold italic and 12 pt italic.
	/// </summary>
	private void InitStyles() {
		this.style  = new GUIStyle();
		this.style.normal.textColor = Color.white;
		this.style.fontSize = 16;
		this.style.fontStyle = FontStyle.BoldAndItalic;
		this.style.alignment = TextAnchor.UpperLeft;
		this.style.wordWrap = true;
		
		
		this.style2  = new GUIStyle();
		this.style2.normal.textColor = Color.white;
		this.style2.fontSize = 12;
		this.style2.fontStyle = FontStyle.Italic;
		this.style2.alignment = TextAnchor.UpperLeft;
		this.style2.wordWrap = true;
	}
	
	/// <summary>
	/// The Android branch returns early, so windowRect setup and the first GetScore run only on
	/// other platforms.
	/// </summary>
	private void Start()
	{
		
		if( Application.platform == RuntimePlatform.Android ){
		
			// The native helper is made only on a device, and it receives this object's name
			// through setObjectName.
			if (gameObject != null && gameObject.name != null && !Application.isEditor) {
				
				jc = new AndroidJavaClass("com.werplay.androidutilities.CallActivity");
				jo = jc.CallStatic<AndroidJavaObject>("getInstance");
				jo.Call("setObjectName", new object[] { gameObject.name });
				
			}

			// Requires avatar to have a Renderer; its starting texture is saved here.
			defaulttexture = avatar.GetComponent<Renderer>().material.mainTexture;
		
			TplayerLabel = playerLabel = "Player";

			SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
			SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
			
			SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", 	OnInterstisialsLoaded);
			SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_opened", 		OnInterstisialsOpen);

			SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_ad_purchase_request", 	OnInAppRequest);
		
			SmartBottom();
			
			// Nonzero, so the first GameApiAndroid call outside states 8 and 10 preloads an
			// interstitial and sets pre_game to 0.
			pre_game = 10;
			Global.social_game = 2;
			return;
		}
		
		// Non-Android start: place the window and begin fetching the leaderboard.
		windowRect = new Rect(120, 40, 300, 300);
		
		StartCoroutine("GetScore");
		
		menu_show = 0;
	}

	private int pre_game = 0;
	
	/// <summary>
	/// Draws the localized "name and score" line twice: first in the default text colour, then in
	/// white one pixel left and down.
	/// </summary>
	private void show_name_num_score(int px, int py, string name) {
		
		GUIStyle tekststyle = new GUIStyle();
		tekststyle.fontStyle = FontStyle.Bold;
		
		// Names over 20 characters become their first 17 plus "...": a 25-character name is shown
		// as 20 characters.
		if(name.Length > 20){
			name = name.Remove(17)+"...";	
		}
		
		// The per-language format gets the name as {0} and Global.num_score as {1}.
		string ojidat = string.Format(Global.str_name_score[Global.Select_Language], name, Global.num_score);
		
		GUI.Label(new Rect(px, py, Screen.width, 40), ojidat, tekststyle);
		tekststyle.normal.textColor = Color.white;
		GUI.Label(new Rect(px-1, py+1, Screen.width, 40), ojidat, tekststyle);
	}
	
	/// <summary>
	/// Waits one second before Application.Quit.
	/// </summary>
	private IEnumerator QuitGame() {
       yield return new WaitForSeconds(1f);
	   Application.Quit();
    }

	
	/// <summary>
	/// Each singleton's instance is read only while IsDestroyed is false, and every listener added
	/// by Start or ConnectSubmitScore is removed.
	/// </summary>
	private void OnDestroy() {
		
		
		if(!SA_Singleton<GooglePlayConnection>.IsDestroyed) {
			
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_connected", 			OnPlayerConnected);
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_disconnected", 		OnPlayerDisconnected);
			SA_Singleton<GooglePlayManager>.instance.removeEventListener("score_submited", 			OnScoreSubmited);
		}
		
		if(!SA_Singleton<AndroidAdMobController>.IsDestroyed) {
			SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_loaded", 	OnInterstisialsLoaded);
			SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_opened", 		OnInterstisialsOpen);
			SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_ad_purchase_request", 	OnInAppRequest);
		}
	}

	/// <summary>
	/// Returns false off Android, so OnGUI goes on to the other UI. On Android it returns true,
	/// which makes OnGUI stop after this. It runs on every GUI event, so time is counted only on
	/// Repaint.
	/// </summary>
	bool GameApiAndroid() {
		
		if( Application.platform != RuntimePlatform.Android ){return false;}
		
		Global.social_game = 2;
		
		// The smart banner is visible only in game states 8 and 9.
		if(Global.state_game == 8 || Global.state_game == 9)  B2Show(); else	B2Hide();
			
		if(Event.current.type == EventType.Repaint) Time_AD += Time.deltaTime;
		if(Time_AD > 35f)	{Time_AD=0; B2Refresh(); }
		
		// pre_game is a one-shot latch. Entering state 8 with pre_game 0 shows a ready
		// interstitial or starts one, sets 1 and submits the score. Leaving to any state except 10
		// preloads the next ad and resets to 0. Trace: 10 → state 0 loads → state 8 shows → state
		// 0 loads again.
		if( Global.state_game != 10 ){ if( Global.state_game != 8  ){ if( pre_game!=0 ){ if(!IsInterstisialsAdReady) LoadInterstitialAd(); pre_game = 0; } } }
		
		if( Global.state_game == 8  ){ 
			
			if(pre_game==0){
				
				if(IsInterstisialsAdReady) ShowInterstitialAd(); else StartInterstitialAd();
				
				pre_game = 1;
				
				ConnectSubmitScore();
			}
			
		}
			
		// While connected: enable the avatar once a player name has arrived, then show the name,
		// the saved "score" PlayerPrefs value and the Google Play icon.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{	
				
				if(!avatar.activeSelf){
					if(TplayerLabel != playerLabel)	avatar.SetActive(true);
				}
					
				if(avatar.activeSelf){
					
					if(namePlayerAndroid ){
						namePlayerAndroid.GetComponent<TextMesh>().text = playerLabel;
							
							if(score){
							int nums = PlayerPrefs.GetInt("score", 0);
								score.GetComponent<TextMesh>().text = nums.ToString();
							}
					}

					if(SA_Singleton<GooglePlayManager>.instance.player.icon != null){
						avatar.GetComponent<Renderer>().material.mainTexture = SA_Singleton<GooglePlayManager>.instance.player.icon;
					}
				
				}
				
			// Global.star_send is consumed only while connected; otherwise it stays set until a
			// connection exists.
			if(Global.star_send) {
				SubmitScore(Global.num_score);
				Global.star_send = false;
			}
		}
		
		
		// Positive is Quit, negative is Return and neutral is the leaderboard; answers arrive
		// through the pressed methods with Tag "Tag 002".
		if (Input.GetKeyDown(KeyCode.Escape)){
			
			if(!quit_one_send) {dialogBoxWithThreeButtons(Global.str_alert[Global.Select_Language], Global.str_you_sure[Global.Select_Language], Global.str_quit[Global.Select_Language], Global.str_return[Global.Select_Language], Global.str_lider[Global.Select_Language], string.Empty, "Tag 002" );   quit_one_send = true;}

			// Preloads an interstitial when Escape is pressed outside state 10 and none is ready.
			if(Global.state_game != 10)
			if(!IsInterstisialsAdReady)  LoadInterstitialAd();
		}
		
		if(Input.GetKeyUp(KeyCode.Escape)) quit_one_send = false;
		 
		return true;

	}
	
	/// <summary>
	/// Draws a 32×32 spinner frame. Type 0 uses cells 0 to 7 and any type above 1 becomes offset 8,
	/// cells 8 to 15: with loading_fps 9.4 and type 0 the cell is 9 % 8 = 1.
	/// </summary>
	void DrawLoadingIcon(int px, int py, int type=0){
		if(type>1) type = 8;
		loading_fps = loading_fps + (1f * Time.deltaTime);
		int numicons = Mathf.FloorToInt(loading_fps);
		GUI.DrawTextureWithTexCoords(new Rect(px, py, 32, 32), Loading, pos_loading_icon[(numicons % 8)+type]);
	}
	
	/// <summary>
	/// Download coroutines: each waits for the WWW request, then stores its texture in one slot.
	/// The window functions draw that slot instead of the spinner once it is set.
	/// </summary>
	private IEnumerator LoadTexture(string url, int id_texture){
		
	 	WWW www = new WWW (url);
        yield return www;
		
		loadeds[id_texture] = (Texture2D)www.texture;
	}
	
	private IEnumerator LoadTexturePodarok(string url, int id_texture){
		
	 	WWW www = new WWW(url);
        yield return www;
		
		podarok_texture[id_texture] = (Texture2D)www.texture;
	}
	
	private IEnumerator LoadTextureFrends(string url, int id_texture){
		
	 	WWW www = new WWW(url);
        yield return www;
		
		frends_texture[id_texture] = (Texture2D)www.texture;
	}
	
	private IEnumerator LoadTextureOne(string url){
		
	 	WWW www = new WWW(url);
        yield return www;
		
		oneloaded = (Texture2D)www.texture;
	}
	
	/// <summary>
	/// Rebuilds windowRect every frame, centred horizontally: with Screen.width 1000 and
	/// windowWidth 380 the leaderboard sits at x 310; the shop and friend windows are 600 wide at x
	/// 200.
	/// </summary>
	private void Update( )
	{
	
		switch(menu_show) {
			case 1:
				windowRect = new Rect(Screen.width/2 - windowWidth/2, 40, windowWidth, 350);
				break;
			case 2:
				windowRect = new Rect(Screen.width/2 - 300, 40, 600, 350);
				break;
			case 3:
				windowRect = new Rect(Screen.width/2 - 300, 40, 600, 350);
				break;
		}
		windowHeight = 350;
	}
	
	
	
	/// <summary>
	/// Posts limit=100, then reads the reply line by line. Each non-blank line fills the next field
	/// of the current record: photo URL, name, score, coin value, social id. The fifth field
	/// completes a record.
	/// </summary>
	IEnumerator GetScore() {
        WindowTitel = "Loading";
		
		WWWForm form = new WWWForm();
		form.AddField("limit", foto_url.Length);
		
        WWW www = new WWW(GetHighscoreUrl, form);
        yield return www;
		
        string highscoreDataString = www.text;
        string[] split = highscoreDataString.Split('\n');
		
		
		// Every slot is cleared and its old avatar destroyed before parsing, so no entries from
		// the previous reply are left behind.
		num_score = 0;
		
		int z = 0;
		
		for(int i=0; i<foto_url.Length; i++)
		{	foto_url[i] = null;
		    names[i] = null;
		    vkid_user[i] = null;
		    score_user[i] = null;
		    monet_user[i] = null;
			Destroy(loadeds[i]);
		}
		
        foreach (string o in split)
        {
            if (num_score >= foto_url.Length) break;
            
            if (o.Trim() != string.Empty)
            {
                // z advances on every line, blank ones included, so a blank line leaves its field
                // empty. Case 4 sets z to -1, so the following z++ brings it back to 0.
                switch (z)
                {
                    case 0:
                        // The avatar download starts as soon as the URL line is read, keyed by the
                        // record index.
                        foto_url[num_score] = o; StartCoroutine(LoadTexture(foto_url[num_score], num_score));
                        break;
                    
                    case 1:
                        names[num_score] = o;  
						break;
						
                    case 2:
                        score_user[num_score] = o; 
						break;
						
					case 3:
                        monet_user[num_score] = o; 
						break;
						
					case 4:
                        vkid_user[num_score] = o;
					    z = -1;
						num_score++;
						break;
                }
            }
            z++;
        }
		
        // An empty body is treated as failure; otherwise the title becomes the localized
        // Global.str_windows.
        if (www.text == string.Empty){
            print("There was an error getting the high score: " + www.error);
			WindowTitel = "There was an error getting the high score";
		}else{
			WindowTitel = Global.str_windows;
			}
    }

    // Remember to use StartCoroutine when calling this function!
    IEnumerator PostScore(string _vk_name, string _vk_id, string _vk_photo, int _score, int _monet, int _visits) {
        // The hash is MD5 of vk_id, photo, score, coins, visits and secretKey joined in that
        // order, in lowercase hex. The name is sent but not hashed. A "done" reply triggers a
        // fresh GetScore.
        string hash = Md5Sum(_vk_id + _vk_photo + _score + _monet + _visits + secretKey).ToLower();
		
            WWWForm form = new WWWForm();
            form.AddField("vk_id", _vk_id);
            form.AddField("vk_name", _vk_name);
            form.AddField("vk_photo", _vk_photo);
            form.AddField("monet", _monet);
            form.AddField("visits", _visits);
            form.AddField("score", _score);
            form.AddField("hash", hash);
             
 
                WWW www = new WWW(PostScoreUrl, form);

                WindowTitel = "Wait";

                yield return www;

                    if (www.text == "done")
                    {
                        StartCoroutine("GetScore");
                    }
                    else
                    {
                        print("There was an error posting the high score: " + www.error);
                        WindowTitel = "There was an error posting the high score";
                    }
    }

    /// <summary>
    /// On non-Android platforms: draw the social profile, post a pending score, handle the menu
    /// buttons, then draw the open window until show_time runs out.
    /// </summary>
    void OnGUI()
    {
		
		if(GameApiAndroid()) return;
		
        GameStateGUI();
			
		// Posts only once the social id is known. score_refresh makes the next opening of the
		// leaderboard fetch it again.
		if (Global.star_send && !string.IsNullOrEmpty(Global.vk_id)) {
		   Global.star_send = false; Global.score_refresh = true;
		   StartCoroutine(PostScore(Global.vk_name, Global.vk_id, Global.vk_photo, Global.num_score, Global.icon_game, Global.visits));
		}
		
		// Toggles the leaderboard; a refetch happens only when it was closed and a score has been
		// posted since the last fetch.
		if (GUI.Button(new Rect(5, Screen.height - 25, 100, 20), Global.str_lider[Global.Select_Language])) {
			if(menu_show == 0 && Global.score_refresh) {StartCoroutine("GetScore"); Global.score_refresh=false;}
            if(menu_show == 1) menu_show = 0; else {
				show_time = 10f; menu_show = 1;
				start_score = 0;
				}
		}

        // Toggles the shop and sets its title to the current coin balance.
        if (GUI.Button(new Rect(5, Screen.height-50, 100, 20), Global.str_shop)) {
            if(menu_show == 2) menu_show = 0; else {
                show_time = 20f;
				menu_show = 2;
				str_windows = string.Format(Global.str_shop_money, Global.num_monet);
			}
		}
		
		// The timeout closes any window before it is drawn.
		if(show_time < 0)menu_show = 0;
		 if(menu_show == 0) return;
		
		if(Event.current.type == EventType.Repaint) show_time -= (0.1f * Time.deltaTime);
		
		GUI.skin = Skin;
				
		switch(menu_show) {
			case 1:
				windowRect = GUI.Window(0, windowRect, DoMyWindow, WindowTitel);
				break;
			case 2:
				windowRect = GUI.Window(0, windowRect, DoMyShop, str_windows);
				break;
			case 3:
				windowRect = GUI.Window(0, windowRect, DoMyFrendsPriz, Global.str_shop_frends_priz);
				break;
		}

    }
	
	/// <summary>
	/// True when the current mouse position lies inside the rectangle, edges included; inside a
	/// window function the coordinates are window-local.
	/// </summary>
	bool test_mouse_zona(int px, int py, int sx, int sy) {
	
		Event e = Event.current;
		
		if(e.mousePosition.x >= px)
		if(e.mousePosition.y >= py)
		if(e.mousePosition.x <= px+sx)
		if(e.mousePosition.y <= py+sy)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Escapes backslash, single quote, CR, LF and '&lt;' for use inside a single-quoted JavaScript
	/// string: O'Neil becomes O\'Neil. Null becomes empty.
	/// </summary>
	private static string EscapeJs(string value) {
		if(value == null) return string.Empty;
		return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n").Replace("<", "\\x3C");
	}
	
	/// <summary>
	/// Friend gift window: a 3×5 grid of 15 friends from frends_start. Clicking a photo posts the
	/// selected gift to that friend's wall; clicking a name opens their profile through
	/// ExternalEval.
	/// </summary>
	void DoMyFrendsPriz(int windowID)
	{
		if (GUI.Button(new Rect(560, 4, 23, 16), "X")) 
		{menu_show = 0; return;}
		
		Event e = Event.current;
		
		// frends_init becomes true only if at least one photo URL on the page is non-empty, so a
		// page without photos is rechecked on every call.
		if(!frends_init)
		{
			for(int i = 0 ; i < 15 ; i++)
			{
				if(frends_texture[i]) Destroy (frends_texture[i]);
				if(!string.IsNullOrEmpty(Global.frends_foto[i+frends_start])) {
					StartCoroutine(LoadTextureFrends(Global.frends_foto[i+frends_start], i));
					frends_init = true;
				}
			}
		}
		
		int num_frends = 0;
		
		for(int i = 0 ; i < 3 ; i++)
		{
			for(int j = 0 ; j < 5 ; j++)
			{
				if(frends_texture[num_frends]) {
					
					// A hovered photo is drawn at 44 px, 3 px further right, as a press effect.
					if(test_mouse_zona(45+(j*115),30+(i*90),48,48))
					{
						if (e.button==0 && e.type == EventType.MouseDown){
							
							SocialManager.PostToWallUid(Global.frends_id[num_frends + frends_start], podarok_post_wall[podarok_select], Global.str_send4);
						}
						
						GUI.DrawTexture(new Rect(48+(j*115), 30+(i*90), 44, 44), frends_texture[num_frends] );
					}else{
						GUI.DrawTexture(new Rect(45+(j*115), 30+(i*90), 48, 48), frends_texture[num_frends] );
					}
				} else {
					if(!string.IsNullOrEmpty(Global.frends_foto[num_frends + frends_start]))
					DrawLoadingIcon(60+(j*115), 40+(i*90), 0);
				}
				
				if(test_mouse_zona(15+(j*115),80+(i*90),110,40))
				{
					if (e.button==0 && e.type == EventType.MouseDown){
						
						string katalogs = "window.open('https://vk.com/id{0}','{1}')";
						string jseval = string.Format(katalogs, EscapeJs(Global.frends_id[num_frends + frends_start]), EscapeJs(Global.frends_name[num_frends + frends_start]));
						Application.ExternalEval(jseval);
					}
					
					GUI.Label(new Rect(15+(j*115),80+(i*90), 110, windowHeight), Global.frends_name[num_frends + frends_start]);
				}else{
					GUI.Label(new Rect(15+(j*115),80+(i*90), 110, windowHeight), Global.frends_name[num_frends + frends_start]);
				}
				
				num_frends++;
			}
		}
		
		// Next appears only while more friends remain. Back steps one page back, or returns to the
		// shop from the first page.
		if(frends_start + 15 < Global.frends_num) if (GUI.Button(new Rect(20, windowHeight - 40, 70, 30), Global.str_next)) {
			  frends_start += 15;
			  frends_init = false;
		}
		
		if(GUI.Button(new Rect(510, windowHeight - 40, 70, 30), Global.str_back)) {
			if(frends_start > 0) {frends_start-=15; frends_init = false;} else menu_show = 2;
		}
		
		// Posts the selected gift to the user's own wall.
		if(GUI.Button(new Rect(200, windowHeight - 40, 200, 30), Global.str_shop_sebepodarok)) {
			SocialManager.PostToWallUid(Global.vk_id, podarok_post_wall[podarok_select], Global.str_send4);
		}
	}
	
	
	/// <summary>
	/// Draws up to five rows from start_score with rank start_score+1 onward: name, hero icon,
	/// score and avatar. Clicking the avatar opens the profile.
	/// </summary>
	void DoMyWindow(int windowID)
	{
		
		GUI.skin = Skin;
		
		Event e = Event.current;
		int nums = 1 + start_score; int z = 0;
		for(int i = start_score ; i < start_score+5 ; i++){
			if(names[i] != null && i < foto_url.Length){
				GUI.Label(new Rect(12, 30+(z*55), 20, windowHeight), nums.ToString());
				GUI.Label(new Rect(85, 30+(z*55), 110, windowHeight), names[i]);
				
				// Convert.ToInt32 returns 0 for a null string; only values 2 and 4 pick their own
				// hero_icon, and every other value uses icon 0.
				int num_monet = System.Convert.ToInt32(monet_user[i]);
				
				if(num_monet < hero_icon.Length  &&  (num_monet== 4  |  num_monet == 2))
				{GUI.DrawTexture(new Rect(210, 30+(z*55), 48, 48), hero_icon[num_monet]);}
				else
				{GUI.DrawTexture(new Rect(210, 30+(z*55), 48, 48), hero_icon[0]);}
				
				
				GUI.Label(new Rect(270, 30+(z*55), 80, windowHeight), score_user[i]);
				
				if(loadeds[i]){
					if(test_mouse_zona(35, 30+(z*55), 48, 48))
					{
						if (e.button==0 && e.type == EventType.MouseDown){
							
							string katalogs = "window.open('https://vk.com/id{0}','{1}')";
							string jseval = string.Format(katalogs, EscapeJs(vkid_user[i]), EscapeJs(names[i]));
							Application.ExternalEval(jseval);
						}
						
						GUI.DrawTexture(new Rect(32, 32+(z*55), 44, 44), loadeds[i] );
					}else{
						GUI.DrawTexture(new Rect(35, 30+(z*55), 48, 48), loadeds[i] );
					}
				}else{
					DrawLoadingIcon(40, 40+(z*55), 0);
				}
				
				nums++;
				z++;
			}
		}
		
		// Next shows while records remain past this page, for example start_score 5 with num_score
		// 12; Back shows on any page after the first.
		if(start_score + 5 < num_score) if (GUI.Button(new Rect(20, windowHeight - 40, 70, 30), Global.str_next)) start_score += 5;
		if(start_score > 0) if (GUI.Button(new Rect(windowWidth - 90, windowHeight - 40, 70, 30), Global.str_back)) start_score -= 5;
		
		if (GUI.Button(new Rect(windowWidth - 36, 4, 23, 16), "X")) menu_show = 0;

    }
	
	/// <summary>
	/// Shop window: a 2×4 grid of 8 items. Buying with enough coins switches to the friend window,
	/// fetches friends once and remembers the item.
	/// </summary>
	void DoMyShop(int windowID)
	{
		
		GUI.skin = Skin;
		
		if(!podarok_init){
			for(int i = 0 ; i < 8 ; i++)
			{
				if(podarok_texture[i] == null) StartCoroutine(LoadTexturePodarok(podarok[i], i));
			}
			podarok_init = true;
		}
		
		if (GUI.Button(new Rect(560, 4, 23, 16), "X")) menu_show = 0;
		
		int num_podarok = 0;
		
		for(int i = 0 ; i < 2 ; i++)
		{
			for(int j = 0 ; j < 4 ; j++)
			{
				if(podarok_texture[num_podarok])
				{
					GUI.DrawTexture(new Rect(30 + (j * 135),30 + (i * 150),128,128), podarok_texture[num_podarok]);	
					
					string cost = string.Format(Global.str_bay, podarok_cost[num_podarok]);
					
					if (GUI.Button(new Rect(30 + (j * 135), 30+ (i * 150) + 110, 100, 30), cost)) {
						if(Global.num_monet >= podarok_cost[num_podarok]) {
							
							menu_show = 3;
							
							if(!frends_init_global) {SocialManager.GetFriendsInfo(); frends_init_global = true;}
							
							podarok_select = num_podarok;
							
						}else{											
							// The shortage text gets balance minus cost, a negative number: 3
							// coins for a 10-coin item gives -7.
							string str_but = string.Format(Global.str_shop_moneyno, Global.num_monet - podarok_cost[num_podarok]);
							str_windows = str_but;
							}
					}
					
				}else{
					DrawLoadingIcon(35 + j * 135 + 64, i * 135 + 30 + 64, 0);
				}
				
				num_podarok++;
			}
		}
		
	}
	
	
	/// <summary>
	/// Hashes the ASCII bytes of input and returns 32 uppercase hex digits, two per byte through
	/// "X2"; .NET's ASCII encoding turns non-ASCII characters into '?' before hashing.
	/// </summary>
	public string Md5Sum(string input) 
        {

            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
	
	
	/// <summary>
	/// Runs only after SocialManager has loaded. It finds the current user's data, downloads the
	/// photo once, then draws name and photo at a place chosen by scene name. It also copies id,
	/// name and photo into Global for PostScore.
	/// </summary>
	void GameStateGUI(){
		if (!SM.IsLoaded) return;
		
		Global.social_game = 1;
		
		SocialData UserData;
		
		
		if (SM.SocialData.TryGetValue(SM.UserId, out UserData)) {
			
			if(one == false) {StartCoroutine(LoadTextureOne(UserData.Photo));one = true;}
			else{
				if(oneloaded){
					
					if(Application.loadedLevelName == "scena_violetta") {
						show_name_num_score(160, 12, UserData.FormatName);
						GUI.DrawTexture(new Rect(100, 005, 48, 48), oneloaded);
					} else {
						
						show_name_num_score(10, Screen.height - 135, UserData.FormatName);
						GUI.DrawTexture(new Rect(010, Screen.height - 190, 48, 48), oneloaded);
					}
					
				}
			}
			
			Global.vk_id = UserData.ViewerId;
			Global.vk_name = UserData.FormatName;
			Global.vk_photo = UserData.Photo;
		}
		
		if (GUI.Button(new Rect(5, Screen.height - 75, 100, 20), Global.str_priglasit)) {
			SocialManager.InviteFriends();
		}
		
		if (GUI.Button(new Rect(5, Screen.height - 100, 100, 20), Global.str_nawall)) {
			SocialManager.PostToWall(Global.str_send3);
		}
	}
	
	
    /// <summary>
    /// Shows a popup for the requested product id and always reports the in-app request as
    /// successful to AdMob.
    /// </summary>
    private void OnInAppRequest( CEvent e ) {
	string productID =  (string)e.data;
	AN_PoupsProxy.showMessage("In App Request", "In App Request for product Id: " + productID + " received");
	SA_Singleton<AndroidAdMobController>.instance.RecordInAppResolution(GADInAppResolution.RESOLUTION_SUCCESS);
	}
	
	private void StartInterstitialAd() 
	{ SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();	}
	
	private void LoadInterstitialAd() { SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd(); }
	private void ShowInterstitialAd() { SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd(); }
	/// <summary>
	/// Each creator replaces banner1; the B1 methods act on whichever banner was assigned last.
	/// </summary>
	private void CreateBannerCustomPos() {
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(300, 100, GADBannerSize.BANNER);
	}
	
	private void CreateBannerUpperRight() {
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperRight, GADBannerSize.BANNER);
	}
	
	private void CreateBannerUpperCneter() {
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.BANNER);
	}
	
	private void CreateBannerBottomLeft() {
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerLeft, GADBannerSize.BANNER);
	}
	
	private void CreateBannerBottomCenter() {
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
	}
	
	private void CreateBannerBottomRight() {
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerRight, GADBannerSize.BANNER);
	}
	
	private void B1Hide() {
		banner1.Hide();
	}
	
	private void B1Show() {
		banner1.Show();
	}
	
	private void B1Refresh() {
		banner1.Refresh();
	}
	
	/// <summary>
	/// Destroys by id and clears the field, so later B1 calls need a new banner first.
	/// </summary>
	private void B1Destrouy() {
		SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(banner1.id);
		banner1 = null;
	}
	
	private void SmartTOP() {
		banner2 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
	}
	
	/// <summary>
	/// Called from Start. GameApiAndroid calls B2Show or B2Hide on every GUI event, so banner2 has
	/// to exist before the first OnGUI.
	/// </summary>
	private void SmartBottom() {
		banner2 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
	}
	
	private void B2Hide() {
		banner2.Hide();
	}
	
	private void B2Show() {
		banner2.Show();
	}
	private void B2Refresh() {
		banner2.Refresh();
	}
	
	private void B2Destrouy() {
		SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(banner2.id);
		banner2 = null;
	}
	
	private void ChnagePostToMiddle() {
		banner1.SetBannerPosition(TextAnchor.MiddleCenter);
	}
	
	/// <summary>
	/// Does nothing unless Google Play is connected.
	/// </summary>
	void SubmitScore(int score) {
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(LEADERBOARD_ID, score);
		}
	}
	
	
	void OnPlayerDisconnected() {
		SA_StatusBar.text = "Player Disconnected";
		playerLabel = "Player Disconnected";
	}
	
	
	/// <summary>
	/// Changing playerLabel away from "Player" is what lets GameApiAndroid enable the avatar.
	/// </summary>
	void OnPlayerConnected() {
		SA_StatusBar.text = "Player Connected";
		playerLabel =  SA_Singleton<GooglePlayManager>.instance.player.name;
	}
	
	
	void OnConnectionResult(CEvent e) {
		GooglePlayConnectionResult result = e.data as GooglePlayConnectionResult;
		SA_StatusBar.text = "Connection Resul:  " + result.code.ToString();
		Debug.Log(result.code.ToString());
	}
	
	/// <summary>
	/// After a submit, reloads the all-time top 10 of the leaderboard, both global and friends.
	/// </summary>
	void OnScoreSubmited(CEvent e) {
		GooglePlayResult res = e.data as  GooglePlayResult;
		SA_StatusBar.text = "Score Submit Resul:  " + res.message;
		SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 10);
		SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS, 10);
	}
	
	
	void OnInterstisialsLoaded() {
		IsInterstisialsAdReady = true;
	}
	
	void OnInterstisialsOpen() {
		IsInterstisialsAdReady = false;
	}
	
	/// <summary>
	/// The dialog and toast methods forward their arguments to the native helper by method name,
	/// only outside the editor.
	/// </summary>
	public void dialogBoxWithThreeButtons(string title, string message, string positiveButtonText, string negativeButtonText, string neutralButtonText, string iconName, string Tag) {

	if(!Application.isEditor){
		jo.Call("dialogBoxWithThreeButtons", new object[] { title, message, positiveButtonText, negativeButtonText, neutralButtonText, iconName, Tag });
		}
		}

	public void dialogBoxWithTwoButtons(string title, string message, string positiveButtonText, string negativeButtonText, string iconName, string Tag) {

		if(!Application.isEditor){
		jo.Call("dialogBoxWithTwoButtons", new object[] { title, message, positiveButtonText, negativeButtonText, iconName, Tag });
		}
		}
		
	public void dialogBoxWithOneButton(string title, string message, string positiveButtonText, string iconName, string Tag)	{

		if(!Application.isEditor){
		jo.Call("dialogBoxWithOneButton", new object[] { title, message, positiveButtonText, iconName, Tag });
		}
		}
		
	public void toastLong(string message) {

		if(!Application.isEditor){
		jo.Call("toastLong", new object[] { message });
		}
		}
		
	public void toastShort(string message) {

		if(!Application.isEditor){
		jo.Call("toastShort", new object[] { message });
		}
		}
	
	/// <summary>
	/// If not connected, enables the Games API, starts connecting and adds the listeners once. If
	/// the state already reads connected right after connect(), the connected handler runs at once.
	/// SubmitScore is then tried either way and does nothing until connected.
	/// </summary>
	public void ConnectSubmitScore() {
		
		if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) {
			AndroidNativeSettings.Instance.EnableGamesAPI = true;
			SA_Singleton<GooglePlayConnection>.instance.connect();
			
			if(!init_google_play) {
				SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", 			OnPlayerConnected);
				SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_disconnected", 			OnPlayerDisconnected);
				SA_Singleton<GooglePlayManager>.instance.addEventListener("score_submited", 				OnScoreSubmited);
				init_google_play = true;
			}
			
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				OnPlayerConnected();
			}
		}
	
		SubmitScore(Global.num_score);
	}
								
	
	/// <summary>
	/// The first positive answer outside state 10 shows a ready interstitial and moves the game to
	/// state 10; a positive answer while in state 10 quits after one second.
	/// </summary>
	public void pressedPositive(string Tag) {
		
		if (pressedPositiveEvent != null) {
			pressedPositiveEvent(Tag);
		}
		if( Global.state_game != 10 ){  
		  if(IsInterstisialsAdReady)  ShowInterstitialAd();
		  Global.state_game = 10;
		} else {
			StartCoroutine("QuitGame");
		}
    }
	
    /// <summary>
    /// Clears the Escape latch, so the quit dialog can be opened again.
    /// </summary>
    public void pressedNegative(string Tag) {
		if (pressedNegativeEvent != null) {
			pressedNegativeEvent(Tag);
		}
		quit_one_send = false;
    }
	
    /// <summary>
    /// Makes sure of a connection and submits the score, then opens the Google Play leaderboard UI.
    /// </summary>
    public void pressedNeutral(string Tag) 
	{
		if (pressedNeutralEvent != null) { pressedNeutralEvent(Tag);}
		ConnectSubmitScore();
		SA_Singleton<GooglePlayManager>.instance.showLeaderBoardsUI();
    }
	
}
