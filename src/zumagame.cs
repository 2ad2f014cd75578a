/*
 * Runs a marble-chain shooter level: colored balls enter at a start point and travel a chain of
 * evenly spaced path points, and the player fires balls into the chain to clear runs of three or
 * more of one color. Each path point under goZonaPath has a pathpoint component whose sphera,
 * direction and mSpeed fields are the shared state. Balls glide toward the point that owns them,
 * and moveAllSphera hands a run one slot forward or back only once those balls have arrived.
 * Update first plays a start effect along the road, then spawns, moves and matches balls, drives
 * the shooter and power-ups, and drifts dropped bonuses. Destroying MaxBalls balls wins the round
 * and a ball reaching the last point loses it; Start or initlevel must run initall, which clears
 * the round before rebuilding the path.
 */
using System;
using UnityEngine;

public class zumagame : MonoBehaviour {

	/// <summary>
	/// Speed factor for the chain. movieSphera multiplies it in twice, once through ScaleSteep and
	/// once per frame, so doubling it makes balls roughly four times faster.
	/// </summary>
	public float realScaleSpeed = 1;
	
	/// <summary>
	/// Number of balls spawned per round and also the number of destroyed balls that wins it;
	/// destroyed shot balls count toward the win too.
	/// </summary>
	public int  MaxBalls = 40;
	/// <summary>
	/// Number of colors in play: random picks take indexes 0 to Difficulty-1.
	/// </summary>
	public int  Difficulty = 4;
	
	/// <summary>
	/// Time gathered since the start effect last advanced one road piece.
	/// </summary>
	private float time_pre_effect;
    private float time_one_effect = 0.03f;
    
	/// <summary>
	/// Color index of the ball loaded after the current one; -1 makes the next load draw both
	/// colors at random.
	/// </summary>
	private int  nextBall;
	/// <summary>
	/// Invisible shot target created on a click; it lives one second and bounds the flight of
	/// yesBall.
	/// </summary>
	private  GameObject yesCells;
	/// <summary>
	/// Ball held by the shooter or in flight; set to null once it joins the chain.
	/// </summary>
	private  GameObject yesBall;
	
	/// <summary>
	/// Added to realScaleSpeed in the speed formulas; the frozentime item makes it negative.
	/// </summary>
	private float itemTime;
	/// <summary>
	/// True while the backsphera item is reversing the chain; spawning stops meanwhile.
	/// </summary>
	private bool backMove;
	
	/// <summary>
	/// Index of the road piece the start effect has reached; 0 means the effect is over and
	/// gameplay runs.
	/// </summary>
	private int pre_effect;
	
	/// <summary>
	/// getBall picks one of these three arrays from QualityGame; goPrefabZuma also supplies the
	/// ball radius, the full-grown scale and the next-ball preview color.
	/// </summary>
	public GameObject[] goPrefabZumaHD;
	public GameObject[] goPrefabZuma;	
	public GameObject[] goPrefabZumaSprite;	
	public GameObject[] gEffect;						//0-bum, 1-beef
	public GameObject[] gBonus;
	public GameObject[] gStarEndPrefab;			
	public GameObject[] gLevelsContainer;
	
	
	public    GameObject sunlight;			//солнечный свет для сбрасывания бонусов
	public    GameObject nlo;				//объект управления
	public    GameObject cells;				//объект цели при выстреле
	public    GameObject goZonaLinePath;	//линия для построения пути
	public    GameObject goZonaPath;		//каждая сфера получает id соответствующий пути
	public    GameObject goZonaBalls;		//все объекты подчиняются одному родитеню чтобы мы имели возможность зажимать
	public    GameObject goZonaRoad;		//дорога для сфер
	public    GameObject goPrefabPointPath;	//одна точка
	public    GameObject goPrefabDrawPath;	//дорога по которой идут сферы
	public    GameObject goStart;			//точка спавна сфер
	public    GameObject lineTarget;		//линия до цели выстрела сферы
	public    GameObject Target;			//цель выстрела
	
	public    GameObject[] itemUse;			//сключ на использование предметов
	public    GameObject[] itemFire;		//объекты огненной анимации при использовании предметов
	public    AudioClip[] Sound;	
	
	public	  LayerMask layerSphera;
	public	  LayerMask layerBonusUp;
	
	/// <summary>
	/// Ball collider radius in world units, taken in Start from the first Geometry prefab; RadiusX2
	/// is both the gap between path points and the contact distance for a shot.
	/// </summary>
	private float Radius;
	private float RadiusX2;
	/// <summary>
	/// Base per-second step of chain movement, set again at each spawn from the ball count.
	/// </summary>
	private float ScaleSteep;
	
	/// <summary>
	/// Scratch values filled by the vSet helpers; Vector3, Quaternion and Color are structs, so
	/// each call hands back a copy that later calls do not change.
	/// </summary>
	private Vector3 v3Temp = new Vector3();
	private Quaternion qTemp = new Quaternion();
	private Color cTemp = new Color();
	
	public GameObject zonaBones;
	public GameObject showBones;
	public int bonusNum;
	public GameObject     scoretxtsphera;
	public GameObject     scoretxtinter;
	
	/// <summary>
	/// Marker name given to balls that must be tested for a match after the chain next shifts.
	/// </summary>
	private string nameinsert = "insertsphera";
	
	/// <summary>
	/// Chooses the prefab array in getBall, using the values of Quality.
	/// </summary>
	public int QualityGame;
    private enum Quality{
        GeometryHD = 0,
        Geometry = 1,
        Sprite64 = 2
    }
	
	//
	//-------------------------------------- все для звезд за прохождение
		public int score = 0;				//количество очков
	/// <summary>
	/// Compared with Random.Range(0,100), which gives 0 to 99, using &lt;=, so a value of 10 gives
	/// 11 hits in 100.
	/// </summary>
	[Range(0, 100)]
		public int chanceBonus = 10;		//шанс вывадания конфет
		public int bonusAdd = 2;			//количество получаемых конфет
		public int addscore = 5;			//сколько даем за шар 
		public GameObject linesphera;		//линия продвижения
		/// <summary>
		/// Update also halts on 3, which this class never sets.
		/// </summary>
		public int StateGame = 0;			//состояние игры 0 -идет игра,1-пройден,2-проигрыш
	//-------------------------------------- 
	
	private int nBalls;						//количество доступных объектов
	
	private int nBallsDestroy;				//количество уничтоженных сфер
	private int nBallsInsert;				//
	public GameObject 	txtnumVictory;		//текст с теукщим состоянием завершения уровня
	public GameObject 	txtLevel;			//текст с номером уровня
	public GameObject 	LevelPrefab;		//префаб со взрывом уровня
	

		#region init
	/// <summary>
	/// Switches to level id_level. An index outside gLevelsContainer leaves everything as it is,
	/// and difficulty is capped at the number of colors in goPrefabZuma.
	/// </summary>
	public void initlevel(int id_level, int difficulty, int maxBalls, float speed){
        if (id_level >= gLevelsContainer.Length)
            return;
        if (difficulty > goPrefabZuma.Length){
            difficulty = goPrefabZuma.Length;
        }
		// Hides whatever holds the current start point, which after an earlier call is the
		// previous level container, before the new one is shown.
		goStart.transform.parent.gameObject.SetActive(false);
		
        gLevelsContainer[id_level].SetActive(true);
        
        // Scene objects are looked up by child name, so each level container needs startzuma,
        // sunlight, nlo (with target and linetarget) and line_path.
        goStart = gLevelsContainer[id_level].transform.FindChild("startzuma").gameObject;
        sunlight = gLevelsContainer[id_level].transform.FindChild("sunlight").gameObject;
        nlo = gLevelsContainer[id_level].transform.FindChild("nlo").gameObject;
        Target = nlo.transform.FindChild("target").gameObject;
        lineTarget = nlo.transform.FindChild("linetarget").gameObject;
        goZonaLinePath = gLevelsContainer[id_level].transform.FindChild("line_path").gameObject;
        
        Difficulty = difficulty;
		MaxBalls = maxBalls;
		realScaleSpeed = speed;
		
		initall();
	}
	
	/// <summary>
	/// Resets a round. RepeatGame must run before initPath so balls are released from the old path
	/// points before those points are destroyed and rebuilt.
	/// </summary>
	void initall(){
		
		// Restarts the road effect; Update does nothing else until it ends.
		pre_effect = 1;
		// Forces the next load to draw both the current and the next color.
		nextBall = -1;
		
		nBallsDestroy  = 0;
		nBallsInsert = 0;
		itemTime = 0;
		backMove = false;
		RepeatGame();
		StateGame = 0;
		
		initPath();
		setBonesNum();
		
		setLineSphera();
		// Puts the shooter back in its reload state; the held ball and the shot target are dropped
		// below.
		nlo.tag = "Untagged";
		if (yesBall)
			Destroy(yesBall);
		if (yesCells)
			Destroy(yesCells);
	}
	#endregion
	
	#region init game
	void OnEnable(){
	}
	
	
	
	void Start(){
		// CircleCollider2D.radius is in local units, so it is scaled by the prefab's localScale.x;
		// initPath needs this value, which is why it is set before initall.
		Radius = goPrefabZuma[0].GetComponent<CircleCollider2D>().radius*(goPrefabZuma[0].transform.localScale.x);
		RadiusX2 = Radius*2;
		
		initall();
	}
	
	/// <summary>
	/// Lays a path point every two ball radii from goStart through each child of goZonaLinePath in
	/// order, plus a road piece one unit deeper at each point.
	/// </summary>
	void initPath(){
		Vector3 v3Start = goStart.transform.position;
		
		int num = 0;
		
		// Old points and road pieces are destroyed; Unity removes them at the end of the frame.
		foreach(Transform child in goZonaPath.transform)
			Destroy(child.gameObject);
		foreach(Transform child in goZonaRoad.transform)
			Destroy(child.gameObject);
		
		foreach(Transform child in goZonaLinePath.transform){
			// Steps stop once the remaining distance to a waypoint is at most RadiusX2, and the
			// next segment starts from that spot, so corners are cut rather than visited. Example:
			// with RadiusX2 0.5 and a waypoint 1.7 away, points go at 0.5, 1.0 and 1.5, and the
			// leftover 0.2 carries toward the next waypoint.
			while (RadiusX2 < Vector3.Distance(v3Start, child.transform.position))
			{
				v3Start = Vector3.MoveTowards(v3Start, child.transform.position, RadiusX2);
				GameObject goLine = (GameObject)Instantiate(goPrefabPointPath, vSetGetVector3( v3Start.x, v3Start.y, child.transform.position.z), child.transform.rotation);
				goLine.transform.parent = goZonaPath.transform;
				// Names are consecutive integers in creation order, which is also the order
				// GetComponentsInChildren returns, so ts[i] is the point named i-1.
				goLine.name = num.ToString();
				// Only the z and w parts are kept, giving the flat 2D rotation that balls turn
				// toward in movieSphera.
				goLine.transform.rotation = Quaternion.LookRotation(child.transform.position-v3Start, Vector3.forward );
				goLine.transform.rotation = vSetGetQuaternion( 0, 0, goLine.transform.rotation.z, goLine.transform.rotation.w);
				
				goLine = (GameObject)Instantiate(goPrefabDrawPath, vSetGetVector3( v3Start.x, v3Start.y, child.transform.position.z+1), child.transform.rotation);
				goLine.transform.parent = goZonaRoad.transform;
				
				// num++ compares the old value, so the segment running when the count passes 101
				// stops after the point named 101, and each later waypoint adds at most one point;
				// only the inner loop is left.
				if (num++ > 100)
					break;
			}
		}
		// The guide line is only a layout source and is hidden once the points exist.
		goZonaLinePath.SetActive(false);
		
	}
	#endregion
	
	#region update

	/// <summary>
	/// Does nothing once the round is won, lost or in state 3, and nothing but the start effect
	/// while it plays. movieSphera handles hits before nlo_control, so a ball inserted this frame
	/// lets the shooter reload in the same frame.
	/// </summary>
	void Update(){
	
		if (StateGame == 3 || StateGame == 1 || StateGame == 2)
			return;
		
		if(preEffectStart())
			return;
		
		creatSphera();
		movieSphera();
		
		nlo_control();
			
		bonus();
	}
	
	/// <summary>
	/// Returns true while the road effect plays, spawning gEffect[1] on one road piece every
	/// time_one_effect seconds. Example: 100 road pieces take about 100 × 0.03 = 3 seconds. ts[0]
	/// is goZonaRoad itself, and wrapping the index to 0 ends the effect.
	/// </summary>
	bool preEffectStart(){
		if (pre_effect == 0)
			return false;
		
		time_pre_effect += Time.deltaTime;
		if (time_pre_effect >= time_one_effect) 
		{
        	time_pre_effect = 0;
		}
		else
			return true;
		
		Transform[] ts = goZonaRoad.GetComponentsInChildren<Transform>();
		
		pre_effect ++;
		if (pre_effect >= ts.Length)
			pre_effect = 0;
        
		GameObject goEff;
		goEff = (GameObject)Instantiate(gEffect[1],vSetGetVector3(ts[pre_effect].transform.position.x, ts[pre_effect].transform.position.y, -200), Quaternion.identity);
		Destroy(goEff, 1.5f);
		return true;
	}
    #endregion
    
    #region function
    
    	Vector3 vSetGetVector3(float x, float y, float z){
		v3Temp.x = x;
		v3Temp.y = y;
		v3Temp.z = z;
		return v3Temp;
	}
	
	Quaternion vSetGetQuaternion(float x, float y, float z, float w){
		qTemp.x = x;
		qTemp.y = y;
		qTemp.z = z;
		qTemp.w = w;
		return qTemp;
	}
	
	Color vSetColor(float r, float g, float b, float a){
		cTemp.r = r;
		cTemp.g = g;
		cTemp.b = b;
		cTemp.a = a;
		return cTemp;
	}
	
	/// <summary>
	/// With rand set, the id argument is ignored and a color from 0 to Difficulty-1 is drawn,
	/// falling back to 0 past the Geometry array; without it the caller's id is used as is. An
	/// unknown QualityGame falls back to the HD array.
	/// </summary>
	GameObject getBall(int id, bool rand){
		if (rand){
			id = UnityEngine.Random.Range(0, Difficulty);
			if (id >= goPrefabZuma.Length)
				id = 0;
		}	
        switch (QualityGame){
            case (int) Quality.GeometryHD:
                return goPrefabZumaHD[id];
            case (int) Quality.Geometry:
                return goPrefabZuma[id];
            case (int) Quality.Sprite64:
                return goPrefabZumaSprite[id];
        }
        
        return goPrefabZumaHD[id];
	}
	
	/// <summary>
	/// Spawns at most one ball per frame, and only when ts[1], the first point laid, is free, fewer
	/// than MaxBalls have spawned and no reverse is active. The ball appears at goStart with zero
	/// scale and is owned by that point at once; movieSphera then glides it in and grows it.
	/// </summary>
	void creatSphera(){//создаем новые сферы
		Transform[] ts = goZonaPath.GetComponentsInChildren<Transform>();
		// ts[0] is goZonaPath itself, since GetComponentsInChildren includes the parent.
		Transform t = ts[1];
		
		if (nBalls >= MaxBalls || backMove)
			return;
		if (!t)
			return;
		if (t.GetComponent<pathpoint>().sphera)
			return;
		
		
		GameObject goSphera;
		
		
		goSphera = (GameObject)Instantiate(getBall(0, true), vSetGetVector3( goStart.transform.position.x, goStart.transform.position.y, goStart.transform.position.z) , t.transform.rotation);
		
		goSphera.transform.parent = goZonaBalls.transform;
		goSphera.transform.localScale = Vector3.zero;
		goSphera.name = nBalls.ToString();
		t.GetComponent<pathpoint>().sphera = goSphera;
		
		//  set steep scale sphera
		if (nBalls < 18){
			ScaleSteep = 4.3f*(realScaleSpeed+itemTime);
		}
		else{
			ScaleSteep = 0.8f*(realScaleSpeed+itemTime);
		}
		
		// The start sound plays only for the first ball of the round.
		if (nBalls == 0)
			AudioSource.PlayClipAtPoint(Sound[0], goZonaPath.transform.position);
			
		nBalls++;
	}
	
	/// <summary>
	/// Grows each axis by speed and clamps to the Geometry prefab's scale, whatever quality is in
	/// use.
	/// </summary>
	void scaleSpheraUp(Transform scale, float speed){
		if (scale.localScale.x < goPrefabZuma[0].transform.localScale.x){
			scale.localScale = vSetGetVector3( scale.localScale.x+speed, scale.localScale.y+speed, scale.localScale.z+speed);
		}
		if (scale.localScale.x > goPrefabZuma[0].transform.localScale.x){
			scale.localScale = vSetGetVector3(goPrefabZuma[0].transform.localScale.x, goPrefabZuma[0].transform.localScale.y,goPrefabZuma[0].transform.localScale.z);
		}
	}
	
	
	
	/// <summary>
	/// A scale pushed below zero is only set to exactly zero on the next call, and movieSphera
	/// waits for exactly zero before destroying the ball.
	/// </summary>
	void sclaleSpheraDown(Transform scale, float speed){
		if (scale.localScale.x > 0)
			scale.localScale = vSetGetVector3( scale.localScale.x - speed,scale.localScale.y - speed, scale.localScale.z - speed);
		else
			scale.localScale = Vector3.zero;
	}

	/// <summary>
	/// Places the shot ball tr1 at the point of the hit ball tr2 and shifts the balls ahead of it,
	/// up to the first free point, one slot forward. If the next point is closer to the shot than
	/// to the hit ball, the shot goes in one point further on. Example: hit ball at point 7, balls
	/// on 7 to 10 and 11 empty: ownership moves 10→11, 9→10, 8→9, 7→8, and the shot takes 7.
	/// </summary>
	void insertSphera(Transform tr1, Transform tr2, int index, Transform[] ts){
		
		// If no free point is found, the shift starts from the last point.
		int endback = ts.Length-1;
		if(Vector2.Distance(ts[index+1].position, tr1.position) <
			Vector2.Distance(ts[index+1].position, tr2.position) )
			index ++;
		
		for (int i=index; i < ts.Length-1; i ++){
			if (! ts[i].GetComponent<pathpoint>().sphera){
				endback = i;
				break;
			}
			
		}
		
		// Copying from the front backward moves each ball before its slot is overwritten; mSpeed 6
		// makes the shifted balls glide to their new points six times faster.
		for (int i=endback; i > index; i--){
			ts[i].GetComponent<pathpoint>().sphera = ts[i-1].GetComponent<pathpoint>().sphera;
			ts[i].GetComponent<pathpoint>().mSpeed = 6;
		}
		
		
		// The marker name makes moveAllSphera test this ball for a match, and the new parent is
		// goZonaBalls like the rest of the chain.
		tr1.gameObject.name = nameinsert;
		tr1.parent = goZonaBalls.transform;
		ts[index].GetComponent<pathpoint>().sphera = tr1.gameObject;
		ts[index].GetComponent<pathpoint>().mSpeed = 5;
		// Clearing yesBall lets nlo_control load the next ball.
		yesBall = null;
		nBallsInsert ++;
	}
	
	/// <summary>
	/// Sets the spin speed on the ball's child named sphera; movieSphera passes a negative value
	/// for balls moving back.
	/// </summary>
	void rotateSphera(Transform tr, float Rotate){
		Transform tSphera;
		tSphera = tr.FindChild("sphera");
		tSphera.GetComponent<scsphera>().speedRotate = Rotate;
	}
	
	/// <summary>
	/// True when all three balls exist and each has t's tag. If t's collider is a trigger, which
	/// the colorsphera item sets on the loaded ball, any colors pass.
	/// </summary>
	bool testDestroy(GameObject g1, GameObject g2, GameObject g3, GameObject t){
		
		if(!g1 || !g2 || !g3 )
			return false;
		if(g1.tag == t.tag || t.GetComponent<CircleCollider2D>().isTrigger){
			if(g2.tag == t.tag || t.GetComponent<CircleCollider2D>().isTrigger){
				if(g3.tag == t.tag || t.GetComponent<CircleCollider2D>().isTrigger){
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Every ball removal in the match and item paths goes through here, so each counts toward the
	/// win and may drop a bonus. The bonus object's name holds its reward, which DestroyBonus reads
	/// back: with bonusAdd 2, cristall1 gives 2, cristall3 gives 6 and any other prefab 0.
	/// </summary>
	void oneDestroySphera(pathpoint p){
		GameObject goEff;
		
		goEff = (GameObject)Instantiate(gEffect[0],vSetGetVector3(p.sphera.transform.position.x, p.sphera.transform.position.y, -200), Quaternion.identity);
		
		if (UnityEngine.Random.Range(0,100) <= chanceBonus){
			int randomi = UnityEngine.Random.Range( 0, gBonus.Length);
			goEff = (GameObject)Instantiate(gBonus[randomi],
            vSetGetVector3(p.sphera.transform.position.x, p.sphera.transform.position.y, gBonus[0].transform.position.z), Quaternion.identity);
			goEff.transform.parent = zonaBones.transform;
            int temp_add = 0;
            if (gBonus[randomi].name == "cristall1")
                temp_add = bonusAdd;
            else if (gBonus[randomi].name == "cristall2")
                temp_add += bonusAdd*2;
            else if (gBonus[randomi].name == "cristall3")
                temp_add += bonusAdd*3;
            else if (gBonus[randomi].name == "cristall4")
                temp_add += bonusAdd*4;
			goEff.name = temp_add.ToString();
		}
		
		nBallsDestroy ++;
		// Updating the progress bar here can end the round with StateGame 1 partway through a
		// chain clear.
		setLineSphera();
		Destroy(p.sphera);
		p.Init();
	}
	
	/// <summary>
	/// Removes every chain ball whose tag, the value the match tests compare, equals tr's; the
	/// doomspheracolor item passes the loaded ball.
	/// </summary>
	public void DestoyColorSphera(Transform tr){
		pathpoint p;
		
		
		foreach (Transform child in goZonaPath.transform){
			p = child.GetComponent<pathpoint>();
			if (p.sphera && p.sphera.tag == tr.tag)	
				oneDestroySphera(p);
		}
	}
	
	/// <summary>
	/// Removes every ball on the path, each counting toward the win.
	/// </summary>
	public void DestoyAllSphera(){
		pathpoint p;
		
		foreach (Transform child in goZonaPath.transform){
			p = child.GetComponent<pathpoint>();
			if (p.sphera)	
				oneDestroySphera(p);
		}
	}
	
	/// <summary>
	/// Finds the point that owns destroy and removes that ball plus up to radius balls on each
	/// side, staying within points 1 to ts.Length-1. Example: radius 2 at point 10 clears points 8
	/// to 12.
	/// </summary>
	public void DestroySelectSphera(Transform destroy, int radius ){
		Transform[] ts = goZonaPath.GetComponentsInChildren<Transform>();
		pathpoint p;
        GameObject goEff;
        
		for (int i=1; i < ts.Length; i ++){
			p = ts[i].GetComponent<pathpoint>();
			if (p && p.sphera){
				if (p.sphera.transform == destroy){
					goEff = (GameObject)Instantiate(gEffect[2],vSetGetVector3(p.sphera.transform.position.x, p.sphera.transform.position.y, -200), Quaternion.identity);
					oneDestroySphera(p);
					for (int n = 1; n <= radius; n ++){
						if (i + n < ts.Length){
							p = ts[i+n].GetComponent<pathpoint>();
							if (p && p.sphera)	
								oneDestroySphera(p);
						}
						if (i - n > 0){
							p = ts[i-n].GetComponent<pathpoint>();
							if (p && p.sphera)	
								oneDestroySphera(p);
						}
					}
				}
			}
		}
	}
	
	
	//тест на уничтожение 
	void DestroySphera(Transform[] ts, int index, GameObject tag){
		
		// Checks the three windows of three points that contain index: centered on it, reaching
		// two ahead, and reaching two behind. On a match the ball at index and the unbroken runs
		// of its tag on both sides are removed, scoring addscore per ball. Example: a red shot
		// between reds at index-1 and index+1, with another red at index+2, removes 4 balls for 20
		// points with addscore 5.
		bool test = false;
		GameObject goTemp = null;
		GameObject goTemp2 = null;
		GameObject goT = null;
		Vector3 vEffect;
		
		int num = 1;
		
		// Neighbors stay null at the path ends; index-1 is read only above 1 because ts[0] is
		// goZonaPath, not a point.
		if (index < ts.Length-1)
			goTemp = ts[index+1].GetComponent<pathpoint>().sphera;
		if (index > 1)
			goTemp2 = ts[index-1].GetComponent<pathpoint>().sphera;
		
		goT = ts[index].GetComponent<pathpoint>().sphera;
		
		test = testDestroy(goTemp, goTemp2, goT, tag);
		
		if (! test && index + 2 < ts.Length)
			test = testDestroy(goT, goTemp, ts[index+2].GetComponent<pathpoint>().sphera, tag);
		if (! test && index - 2 > 0)	
			test = testDestroy(goT, goTemp2, ts[index-2].GetComponent<pathpoint>().sphera, tag);
			
		
		if(!test){
			return;
		}
		
		AudioSource.PlayClipAtPoint(Sound[2], goZonaPath.transform.position);
		
		// The position is taken before the ball is destroyed and is used for the score popup.
		vEffect = goT.transform.position;
		
		//destroy sphera
		if (goT){
			oneDestroySphera(ts[index].GetComponent<pathpoint>());
		}
		
		//destroy other sphera	
		for (int i=index+1; i < ts.Length-1; i ++){
			// Runs stop at the first gap or other tag; the forward run never reaches the last
			// point.
			pathpoint pp = ts[i].GetComponent<pathpoint>();
			if( pp.sphera && pp.sphera.tag == tag.tag){
				oneDestroySphera(pp);
				num++;
			}
			else
				break;
		}
		
		for (int i=index-1; i >0; i--){
			pathpoint pp = ts[i].GetComponent<pathpoint>();
			if( pp.sphera && pp.sphera.tag == tag.tag){
				oneDestroySphera(pp);
				num++;
			}
			else 
				break;
		}
		
		setScoreNum(addscore*num, vEffect);
	}
	
	/// <summary>
	/// Hands path1's ball to path2. A ball moving back keeps its speed factor, while one moving
	/// forward drops to plain speed, since mSpeed 0 applies no factor in movieSphera. path1 is then
	/// marked forward and Init is called on it.
	/// </summary>
	void setMove(pathpoint path1, pathpoint path2){
		path2.sphera = path1.sphera;
		if (path1.direction)
			path2.mSpeed = path1.mSpeed;
		else
			path2.mSpeed = 0;
			
		path2.direction = path1.direction;
		path1.direction = false;
		path1.Init();
	}
	
	/// <summary>
	/// Returns false while any forward-moving ball is still short of its point, so the chain shifts
	/// a slot only after every such ball has arrived. Otherwise it is true if any point from 1 to
	/// ts.Length-2 is marked forward, with or without a ball. A distance of exactly zero is
	/// reachable because MoveTowards lands on its target.
	/// </summary>
	bool testMoveForward(Transform[] ts){
		bool test = false;
		GameObject goTemp;
		
		for (int i=1; i < ts.Length-1; i ++){
			goTemp = ts[i].GetComponent<pathpoint>().sphera;
			if (goTemp){
				if(!ts[i].GetComponent<pathpoint>().direction){
					if (Vector3.Distance(ts[i].position, goTemp.transform.position)!=0){
						return false;
					}
				}
			}
			if(!ts[i].GetComponent<pathpoint>().direction)
				test = true;
		}
		return test;
	}
	
	/// <summary>
	/// Same test for balls marked as moving back.
	/// </summary>
	bool testMoveBack(Transform[] ts){
		bool test = false;
		GameObject goTemp;
		for (int i=1; i < ts.Length-1; i ++){
		
			goTemp = ts[i].GetComponent<pathpoint>().sphera;
			if (goTemp){
				if(ts[i].GetComponent<pathpoint>().direction){
					if (Vector3.Distance(ts[i].position, goTemp.transform.position)!=0){
						return false;
					}
				}
			}
			if(ts[i].GetComponent<pathpoint>().direction)
				test = true;
		}
		return test;
	}
	
	/// <summary>
	/// Index of the first forward ball counted from the start, or 1 when there is none.
	/// </summary>
	int getMoveStartForward(Transform[] ts){
		
		GameObject goTemp;
		pathpoint p;
		for (int i=1; i < ts.Length; i ++){
			p = ts[i].GetComponent<pathpoint>();
			goTemp = p.sphera;
			if (goTemp)	
				if(!p.direction)
					return i;
		}
		return 1;
	}
	
	/// <summary>
	/// Index of the frontmost ball moving back, scanning down to 2, or the last index when there is
	/// none.
	/// </summary>
	int getMoveStartBack(Transform[] ts){		
		GameObject goTemp;
		pathpoint p;
		for (int i=ts.Length-1; i > 1; i --){
			p = ts[i].GetComponent<pathpoint>();
			goTemp = p.sphera;
			if (goTemp)	
				if(p.direction)
					return i;
		}
		return ts.Length-1;
	}
	
	/// <summary>
	/// Last index of the unbroken run of balls that begins at index, found one before the first
	/// empty point. Returns 0 when point 1 is empty or no empty point follows, and the forward move
	/// loop then does nothing.
	/// </summary>
	int numMoveForward(Transform[] ts, int index){
		for (int i=index; i< ts.Length; i ++){
			pathpoint p = ts[i].GetComponent<pathpoint>();
			if (! p.sphera)	
				if( i > 1)
					return i-1;
				else 
					break;
							
		}
		return 0;
	}
	
	/// <summary>
	/// Rear end of the run of balls ending at index, found one after the first empty point below
	/// it. With no empty point down to 2 it returns the last index, so the backward loop moves at
	/// most the ball at that index.
	/// </summary>
	int numMoveBack(Transform[] ts, int index){
		for (int i=index; i>1; i --){
			pathpoint p = ts[i].GetComponent<pathpoint>();
			if (! p.sphera)	
				return i+1;
		}
		return ts.Length-1;
	}
	
	/// <summary>
	/// Finds the first gap in the chain: fastenStart is the last ball before it and a is the first
	/// ball after it. When the two share a tag, both are marked for a match test and every ball
	/// from a to the second-last point is set moving back at factor 5 to close the gap; otherwise
	/// the search restarts.
	/// </summary>
	void fastenSphera(Transform[] ts){
		int fastenStart = 0;
		for (int i=1; i< ts.Length-2; i++){
			pathpoint a = ts[i].GetComponent<pathpoint>();
			pathpoint b = ts[i+1].GetComponent<pathpoint>();
			
			if (! a.sphera)
				continue;
				
			if (a.sphera && ! b.sphera && fastenStart == 0)
				fastenStart =  i;
			else if(fastenStart > 0){
				pathpoint first = ts[fastenStart].GetComponent<pathpoint>();
				if (a.sphera.tag == first.sphera.tag){
					a.sphera.name = nameinsert;
					first.sphera.name = nameinsert;
					for (int n=i; n< ts.Length-1; n++){
						pathpoint second = ts[n].GetComponent<pathpoint>();
						if (second.sphera){
							second.direction = true;
							second.mSpeed = 5;
						}
							
					}
					break;
				}
				fastenStart = 0;
			}
		}
		
	
	}
	
	/// <summary>
	/// When all forward balls have arrived, the first forward run moves up one slot, starting from
	/// its front so each ball enters a slot just vacated. Example: balls on 1 to 5 and 6 empty give
	/// moves 5→6 down to 1→2, leaving point 1 free for creatSphera. Marked balls are then
	/// match-tested and gaps are checked for closing.
	/// </summary>
	void moveAllSphera(Transform[] ts){
		int numstart;
		int numlast = 0;
		
		// A ball owned by the last point loses the round before any move.
		if(ts[ts.Length-1].GetComponent<pathpoint>().sphera){
			StateGame = 2;	//lost game
			return;	
		}
							
		if (testMoveForward(ts)){
			numstart = getMoveStartForward(ts);
			numlast = numMoveForward(ts, numstart);	
			for (int i=numlast; i >= numstart; i--){
				setMove(ts[i].GetComponent<pathpoint>(), ts[i+1].GetComponent<pathpoint>());
			}
			
			for (int i=1; i < ts.Length; i ++){
				pathpoint p = ts[i].GetComponent<pathpoint>();
				if (p.sphera && p.sphera.name == nameinsert)
					if( i > 1 )
						DestroySphera(ts, i, p.sphera);
						
			}
			
			fastenSphera(ts);
			
		}
		
		if (testMoveBack(ts)){
			// Stops a retreating run where it touches a forward ball behind it, so a closed gap
			// does not keep pulling back.
			for (int i=1; i < ts.Length-1; i ++){
				pathpoint a = ts[i].GetComponent<pathpoint>();
				pathpoint b = ts[i+1].GetComponent<pathpoint>();
				if(a.sphera && b.sphera && a.direction != b.direction){
					for (int n=i+1; n < ts.Length; n ++){
						pathpoint p = ts[n].GetComponent<pathpoint>();
						if(p.sphera && p.direction){
							p.direction = false;
							p.mSpeed = 0;
						}
						else
							break;
					}
				}
			}
			
			// Example: balls moving back on 6 to 9 with 5 empty give moves 6→5, 7→6, 8→7, 9→8,
			// starting from the rear so no ball is overwritten.
			numstart = getMoveStartBack(ts);
			numlast = numMoveBack(ts, numstart);	
			for (int i=numlast; i <= numstart; i++){
				setMove(ts[i].GetComponent<pathpoint>(), ts[i-1].GetComponent<pathpoint>());
			}
		}
		
	}
	
	/// <summary>
	/// True if any point from index down to 1 has no ball.
	/// </summary>
	bool testConnection(Transform[] ts, int index){
		for (int i=index; i > 0; i--){
			if(! ts[i].GetComponent<pathpoint>().sphera)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// True while the point owns a ball that is not yet on it, comparing x and y only.
	/// </summary>
	bool testMove(pathpoint path, Transform t, Transform[] ts, int index){
		if (! path.sphera)
			return false;
		if ( Vector2.Distance(path.sphera.transform.position, t.position) == 0)
				return false;
		return true;
	}
	
	/// <summary>
	/// A shot can hit only after firing, when it shares goZonaBalls as parent with the chain; while
	/// held it is a child of nlo and is skipped.
	/// </summary>
	bool testInsert(GameObject go1, GameObject go2){
		if(!go1 || !go2)
			return false;
		if(go1.transform.parent != go2.transform.parent)
			return false;

		if (circlesColliding(go1.transform.position, Radius, go2.transform.position, Radius))
			return true;
		return false;
		
	}
	
	/// <summary>
	/// Sets the direction of every ball and drops all speed factors to 0.
	/// </summary>
	void setMoveAll(bool direction){
		foreach (Transform child in goZonaPath.transform){
			pathpoint pp = child.GetComponent<pathpoint>();
			if (pp.sphera){
				pp.direction = direction;
				pp.mSpeed = 0;
			}
		}
	}
	
	/// <summary>
	/// For each point it first tests the shot against that point's ball and inserts on contact. It
	/// then moves the ball toward the point by Step, times mSpeed when nonzero, turning at 200
	/// degrees per unit of Step. Example: ScaleSteep 4.3, realScaleSpeed 1 and 60 frames a second
	/// give Step of about 0.072 units per frame, or 0.43 with mSpeed 6.
	/// </summary>
	void movieSphera(){
		Transform[] ts = goZonaPath.GetComponentsInChildren<Transform>();
		
		// num follows child order from 1 and matches the index of the same point in ts as long as
		// points have no children of their own.
		int num = 1;
		
		foreach (Transform child in goZonaPath.transform){
			
			float Step = ScaleSteep * Time.deltaTime *(realScaleSpeed+itemTime);
			pathpoint path = child.GetComponent<pathpoint>();
			
			if(testInsert(path.sphera, yesBall))
				insertSphera(yesBall.transform, path.sphera.transform, num, ts);
			
			if(testMove(path, child.transform, ts, num)){
				if (path.mSpeed!= 0)
					Step *= path.mSpeed;
				path.sphera.transform.position = Vector3.MoveTowards(path.sphera.transform.position, child.transform.position, Step);
				path.sphera.transform.rotation = Quaternion.RotateTowards(path.sphera.transform.rotation, child.transform.rotation, Step * 200);
				path.sphera.transform.rotation = vSetGetQuaternion(0, 0, path.sphera.transform.rotation.z, path.sphera.transform.rotation.w);
				
				if(path.direction){
					rotateSphera(path.sphera.transform, -Step*200);
					// Balls moving back on points 1 and 2 shrink while moving and are destroyed at
					// zero scale without counting toward the win.
					if (num < 3){
						sclaleSpheraDown(path.sphera.transform, Step);
						if (path.sphera.transform.localScale.x == 0){
							Destroy(path.sphera);
							path.Init();
						}
					}
				}
				else{
					// Forward balls on points 1 to 4 grow to full size, which covers new balls
					// spawned at zero scale.
					if (num < 5)
						scaleSpheraUp(path.sphera.transform, Step);
					rotateSphera(path.sphera.transform, Step*200);
				}
			}
			
			
			num++;
		}
		
		// Slot shifts run after the glide so the arrival tests see this frame's positions.
		moveAllSphera(ts);
			
	}
	
	/// <summary>
	/// Returns the id-th child of goZonaBalls in sibling order, or null when there are fewer.
	/// </summary>
	Transform GetSphera(int id){
		int num = 0;
		foreach (Transform child in goZonaBalls.transform){
			if (num == id)
				return child;
			num ++;
		}
		return null;
	}
	
	scsphera GetSphera(Transform tr){
		Transform tSphera;
		tSphera = tr.transform.FindChild("sphera");
			
		if (tSphera){
			scsphera si;
			si = tSphera.GetComponent<scsphera>();
			return si;
		}
		return null;
	}
	
	/// <summary>
	/// Compares squared distance with the squared sum of the radii, so no square root is needed;
	/// contact at exactly the sum does not count. Example: radii of 0.25 each with centers 0.4
	/// apart give 0.16 &lt; 0.25, so they collide.
	/// </summary>
	bool circlesColliding(Vector2 vector1, float radius1, Vector2 vector2, float radius2){
        float x_dist = vector2.x - vector1.x;
        float y_dist = vector2.y - vector1.y;
        float radii_sum = radius1 + radius2;
        if (((x_dist*x_dist)+(y_dist*y_dist)) < (radii_sum*radii_sum))
            return true;
        else
            return false;
    }
    
	/// <summary>
	/// Drives the shooter through nlo.tag: Untagged means reload, yesBall means loaded and waiting
	/// for a click, and fireBall means in flight. A click used by an item or a bonus is not also
	/// taken as a shot.
	/// </summary>
	void nlo_control(){
	
		if (controlItemGame())
			return;
			
		if ( Input.GetMouseButtonDown (0) ) {
			
			RaycastHit2D hit_bonus = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);		
			if ( hit_bonus && hit_bonus.transform.tag == "bonus"){
				DestroyBonus(hit_bonus.transform.gameObject, 3, true);
				return;
			}
		}
			
		// Also returns to reload when the held reference is gone or the ball already carries the
		// marker name.
		if(yesBall == null || (yesBall && yesBall.transform.name == nameinsert)) 
			nlo.tag = "Untagged"; 
		
		if (nlo.tag == "Untagged" && yesBall == null){  //loading
			int id = 0;
			
			// The first load of a round draws both colors; later loads promote the preview color
			// and draw a new one.
			if (nextBall < 0){
				id = UnityEngine.Random.Range(0, Difficulty); // the new ball
				
				nextBall =UnityEngine.Random.Range(0, Difficulty); // the nextball
			}
			else{
				id = nextBall; // the new ball
				nextBall =UnityEngine.Random.Range(0, Difficulty); // the nextball
			}
			
			yesBall = (GameObject)Instantiate(getBall(id, false),vSetGetVector3(nlo.transform.position.x, nlo.transform.position.y+0.55f, 0), nlo.transform.rotation);
			nlo.tag = "yesBall";
			yesBall.transform.parent = nlo.transform;
			yesBall.transform.localPosition = vSetGetVector3(0, 0.55f, 0);
			
			// The preview takes its color from the Geometry prefab's effect sprite whatever the
			// quality setting, and the aim line and target take the loaded ball's color.
			Transform tr =  nlo.transform.FindChild("colornextball");
			if (tr){
				tr.GetComponent<SpriteRenderer>().color = goPrefabZuma[nextBall].transform.FindChild("effect").GetComponent<SpriteRenderer>().color;
			}
			
			tr =  yesBall.transform.FindChild("effect");
			if (tr){
				SpriteRenderer s = Target.GetComponent<SpriteRenderer>();
				Color c = tr.GetComponent<SpriteRenderer>().color;
				lineTarget.GetComponent<SpriteRenderer>().color = c;
				s.color = c;
			}
		}
		else if (nlo.tag == "yesBall" && Input.GetMouseButtonDown (0) && yesCells == null && yesBall){  
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			
			// The click point, turned to face along the shot and pushed 50 units further below,
			// becomes a far target, so the ball flies straight on past the click.
			yesCells = (GameObject)Instantiate(cells, vSetGetVector3(ray.origin.x, ray.origin.y, 0), Quaternion.identity);
			
			nlo.transform.rotation = Quaternion.LookRotation(nlo.transform.position - yesCells.transform.position, Vector3.forward);
			nlo.transform.rotation = vSetGetQuaternion(0, 0, nlo.transform.rotation.z, nlo.transform.rotation.w);
			
			yesCells.transform.rotation = Quaternion.LookRotation(nlo.transform.position - yesCells.transform.position);
			yesCells.transform.Translate(Vector3.back*50);
			yesCells.transform.position = vSetGetVector3(yesCells.transform.position.x, yesCells.transform.position.y, nlo.transform.position.z);
							
			// The target lasts one second, and at 12 units a second that bounds a miss to 12 units
			// of flight.
			Destroy(yesCells, 1);
			
			nlo.tag = "fireBall";
			// Reparenting to goZonaBalls is what lets testInsert match the shot against the chain.
			yesBall.transform.parent = goZonaBalls.transform;
			AudioSource.PlayClipAtPoint(Sound[1], goZonaPath.transform.position);
			
		}
		else if ( nlo.tag == "fireBall"){
			
			if(yesCells && yesBall && yesBall.transform.name != nameinsert){
				yesBall.transform.position = Vector3.MoveTowards(yesBall.transform.position, yesCells.transform.position, 12*Time.deltaTime);
			}
			
			// A shot that outlives its target without hitting is removed and the shooter reloads.
			if (yesCells == null && yesBall && yesBall.transform.name != nameinsert){
				Destroy(yesBall);
				nlo.tag = "Untagged";
			}
			
		}
		
		//rotate ball
		if (yesBall)
			rotateSphera(yesBall.transform, 2*Time.timeScale);
			
		// A 10-unit ray along lineTarget's up on layerSphera snaps Target onto the first ball hit
		// and stretches the line's y scale to that distance; with no hit, both keep their last
		// state.
		RaycastHit2D hit= Physics2D.Raycast(vSetGetVector3(lineTarget.transform.position.x, lineTarget.transform.position.y, lineTarget.transform.position.z), 
			lineTarget.transform.up, 10, layerSphera);
		Debug.DrawRay(vSetGetVector3(lineTarget.transform.position.x, lineTarget.transform.position.y, lineTarget.transform.position.z), 
			vSetGetVector3(lineTarget.transform.up.x, lineTarget.transform.up.y, lineTarget.transform.up.z)*10, Color.green);
		if(hit && hit.transform)  {
			Target.transform.position = vSetGetVector3(hit.transform.position.x, hit.transform.position.y, Target.transform.position.z);
			
			float distance = Vector2.Distance(lineTarget.transform.position, hit.transform.position);
			lineTarget.transform.localScale = vSetGetVector3(lineTarget.transform.localScale.x, distance, lineTarget.transform.localScale.z);
		}
		Target.transform.Rotate(Vector3.back * (Time.deltaTime*100));
	}

	/// <summary>
	/// Removes a bonus with a sound and a 2-second effect; when destroyAddBonus is set, the number
	/// stored in its name is added to bonusNum.
	/// </summary>
	void DestroyBonus(GameObject goBonus, int id_sound, bool destroyAddBonus){
		AudioSource.PlayClipAtPoint(Sound[id_sound], goZonaPath.transform.position);
		GameObject goEff;
		goEff = (GameObject)Instantiate(gEffect[1],vSetGetVector3(goBonus.transform.position.x, goBonus.transform.position.y, -200), Quaternion.identity);
		if (destroyAddBonus){
			bonusNum += System.Convert.ToInt32(goBonus.name);
			setBonesNum();
		}
		Destroy(goEff, 2);
		Destroy(goBonus);
	}

	void setBonesNum(){
		Animator animator = showBones.GetComponent<Animator>();
        animator.Play(Animator.StringToHash("buttonscale"));
			
		showBones.transform.FindChild("text").GetComponent<TextMesh>().text = bonusNum.ToString();
	}
	
	/// <summary>
	/// Each tagged bonus drifts toward sunlight at 1 unit a second while spinning, and a
	/// zero-length point raycast on layerBonusUp checks what it overlaps. Reaching sunlight removes
	/// it without reward; reaching nlo collects it.
	/// </summary>
	void bonus(){
		foreach (Transform child in zonaBones.transform){
			if (child.tag != "bonus")
				continue;
			
			RaycastHit2D hit_sunlite;
			hit_sunlite = Physics2D.Raycast(vSetGetVector3(child.position.x, child.position.y, child.position.z), 
			Vector2.zero, 0, layerBonusUp);		
			if ( hit_sunlite && hit_sunlite.transform.name == "sunlight"){
				DestroyBonus(child.transform.gameObject, 4, false);
				continue;
			}
			else if ( hit_sunlite && hit_sunlite.transform.name == "nlo"){
				DestroyBonus(child.transform.gameObject, 3, true);
				continue;
			}
			child.position = Vector3.MoveTowards(child.position, sunlight.transform.position, 1 * Time.deltaTime);
			child.Rotate(Vector3.forward * (Time.deltaTime*100));
		}
	}
	
	/// <summary>
	/// Shows add at position for 1.5 seconds and adds it to the running score.
	/// </summary>
	void setScoreNum(int add, Vector3 position){
	GameObject goEff;
		goEff = (GameObject)Instantiate(scoretxtsphera,vSetGetVector3(position.x, position.y, scoretxtsphera.transform.position.z), Quaternion.identity);
		goEff.transform.FindChild("txt").GetComponent<TextMesh>().text = add.ToString();
		Destroy(goEff, 1.5f);
		score +=add;
		scoretxtinter.GetComponent<TextMesh>().text = score.ToString();
	}
	
	/// <summary>
	/// The progress bar height is 8 times the destroyed share, capped at 8. Example: MaxBalls 40
	/// with 10 destroyed gives 2. Reaching MaxBalls sets StateGame to 1.
	/// </summary>
	void setLineSphera(){
		float temp = 8.0f/MaxBalls*nBallsDestroy;
		if (temp > 8)
			temp = 8;
		linesphera.transform.localScale = vSetGetVector3(linesphera.transform.localScale.x,temp,linesphera.transform.localScale.z);
		txtnumVictory.GetComponent<TextMesh>().text = nBallsDestroy + "/" + MaxBalls;
		if (nBallsDestroy >= MaxBalls)
			StateGame = 1;
	}
	
	/// <summary>
	/// Sets the level caption and its shadow, and shows a 5-second banner with three copies of the
	/// text at goZonaPath's x and y.
	/// </summary>
	public void setTxtLevel(string txt){
		txtLevel.transform.FindChild("shadow").gameObject.GetComponent<TextMesh>().text = txtLevel.GetComponent<TextMesh>().text = txt;
		GameObject goLevel = (GameObject)Instantiate(LevelPrefab,vSetGetVector3(goZonaPath.transform.position.x, goZonaPath.transform.position.y, LevelPrefab.transform.position.z), Quaternion.identity);
		goLevel.transform.FindChild("txtlevel1").gameObject.GetComponent<TextMesh>().text = txt;
		goLevel.transform.FindChild("txtlevel2").gameObject.GetComponent<TextMesh>().text = txt;
		goLevel.transform.FindChild("txtlevel3").gameObject.GetComponent<TextMesh>().text = txt;
		Destroy(goLevel, 5);
	}
	
	/// <summary>
	/// Spawns item fire idFire at nlo, 0.8 units along nlo's up, and passes this object, Target and
	/// the radius argument to setfireitem.
	/// </summary>
	void creatFire(int idFire, int idSound, int Radius){
		GameObject goEff;
		goEff = (GameObject)Instantiate(itemFire[idFire],vSetGetVector3(nlo.transform.position.x, nlo.transform.position.y, nlo.transform.position.z), nlo.transform.rotation);
		goEff.transform.Translate(Vector3.up * 0.8f);
		goEff.GetComponent<itemfire>().setfireitem(this.gameObject, Target, Radius);
		AudioSource.PlayClipAtPoint(Sound[idSound], goZonaPath.transform.position);
		
		
	}
	
	int getUpgradeItem(int id_item){
		return Global.num_upgrade[id_item];
	}
	
	/// <summary>
	/// Runs every frame from controlItemGame to keep timed items in effect. frozentime cuts
	/// realScaleSpeed+itemTime by 30 percent while the item is not ready and its timeReload is
	/// under 7. Once backsphera has started, it keeps every ball moving back while timeReload is 5
	/// or less, then turns the chain forward and ends the reverse.
	/// </summary>
	void deActivateItem(){
		for (int x=0; x < itemUse.Length; x++){
			if (itemUse[x].transform.tag == "frozentime"){
				item ri = itemUse [x].GetComponent<item>();
				if(!ri.yesFire && ri.timeReload < 7.0f){
					itemTime = -(realScaleSpeed*0.3f);
				}
				else
					itemTime = 0;
			}
			else if (itemUse[x].transform.tag == "backsphera"){
				if (backMove){
					item ri = itemUse [x].GetComponent<item>();
					if(!ri.yesFire){
						if(ri.timeReload > 5){
							setMoveAll(false);
							backMove = false;
						}
						else
							setMoveAll(true);
					}
				}
			}
		}
	
	}
	
	/// <summary>
	/// Returns true when a click hits an item tag listed here, so nlo_control skips the shot that
	/// frame, even if the item was not ready. The value passed to SetFireReload grows with the
	/// item's upgrade level: a laser at level 2 gets 2 + 0.6 × 2 = 3.2.
	/// </summary>
	bool controlItemGame(){
		deActivateItem();
		
		if ( Input.GetMouseButtonDown (0) ) {
			RaycastHit2D hit_item = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);		
			if ( hit_item ) {
				if (hit_item.transform.tag == "laser"){
					item ri = hit_item.transform.GetComponent<item>();
					if (ri.yesFire){
						creatFire(0, 5,0);
						ri.SetFireReload(2 + 0.6f*getUpgradeItem(0));
					}
				}
				else if (hit_item.transform.tag == "plazma"){
					item ri = hit_item.transform.GetComponent<item>();
					if (ri.yesFire){
						creatFire(1, 6,1);
						ri.SetFireReload(1 + 0.6f*getUpgradeItem(2));
					}
				}
				else if (hit_item.transform.tag == "roket"){
					// The rocket is single use: its tag and sprite are cleared, and its weapon
					// slot, parsed from the object name, is zeroed in Global.id_weapon.
					hit_item.transform.tag = "Untagged";
					creatFire(2, 7,2 + getUpgradeItem(1));
					hit_item.transform.GetComponent<SpriteRenderer>().sprite = null;
					int id_w = System.Convert.ToInt32(hit_item.transform.name);
					Global.id_weapon[id_w] = 0;
					
				}
				else if (hit_item.transform.tag == "colorsphera"){
					
					// Without a loaded ball, color items only play Sound[10].
					if (!yesBall){
						AudioSource.PlayClipAtPoint(Sound[10], goZonaPath.transform.position);
						return true;
					}
					
					item ri = hit_item.transform.GetComponent<item>();
					if (ri.yesFire){
						Instantiate(gEffect[3],vSetGetVector3(nlo.transform.position.x, nlo.transform.position.y, gEffect[3].transform.position.z), nlo.transform.rotation);
						GameObject goEff = (GameObject)Instantiate(gEffect[4],vSetGetVector3(yesBall.transform.position.x, yesBall.transform.position.y-0.05f, yesBall.transform.position.z-1), Quaternion.identity);
						goEff.transform.parent = yesBall.transform;
						// testDestroy treats a trigger collider on the loaded ball as matching any
						// color.
						yesBall.GetComponent<CircleCollider2D>().isTrigger = true;
						AudioSource.PlayClipAtPoint(Sound[8], goZonaPath.transform.position);
						ri.SetFireReload(3 + 0.7f*getUpgradeItem(4));
					}
				}
				else if (hit_item.transform.tag == "frozentime"){
					item ri = hit_item.transform.GetComponent<item>();
					// Only the reload starts here; deActivateItem applies the slowdown itself
					// while the item reloads.
					if (ri.yesFire){
						Instantiate(gEffect[3],vSetGetVector3(nlo.transform.position.x, nlo.transform.position.y, gEffect[3].transform.position.z), nlo.transform.rotation);
						AudioSource.PlayClipAtPoint(Sound[8], goZonaPath.transform.position);
						ri.SetFireReload(0.4f + 0.3f*getUpgradeItem(3));
					}
				}
				else if (hit_item.transform.tag == "backsphera"){
					item ri = hit_item.transform.GetComponent<item>();
					if (ri.yesFire){
						Instantiate(gEffect[5],vSetGetVector3(nlo.transform.position.x, nlo.transform.position.y, gEffect[3].transform.position.z), nlo.transform.rotation);
						// backMove also halts spawning until deActivateItem ends the reverse.
						setMoveAll(true);
						backMove = true;
						AudioSource.PlayClipAtPoint(Sound[8], goZonaPath.transform.position);
						ri.SetFireReload(0.4f + 0.3f*getUpgradeItem(5));
					}
				}
				else if (hit_item.transform.tag == "doomspheracolor"){
					
					if (!yesBall){
						AudioSource.PlayClipAtPoint(Sound[10], goZonaPath.transform.position);
						return true;
					}
					
					item ri = hit_item.transform.GetComponent<item>();
					if (ri.yesFire){
						Instantiate(gEffect[6],vSetGetVector3(nlo.transform.position.x, nlo.transform.position.y, gEffect[3].transform.position.z), nlo.transform.rotation);
						AudioSource.PlayClipAtPoint(Sound[9], goZonaPath.transform.position);
						ri.SetFireReload(0.5f + 0.3f*getUpgradeItem(6));
						DestoyColorSphera(yesBall.transform);
					}
				}
				else if (hit_item.transform.tag == "doomspheraall"){
					item ri = hit_item.transform.GetComponent<item>();
					if (ri.yesFire){
						Instantiate(gEffect[7],vSetGetVector3(nlo.transform.position.x, nlo.transform.position.y, gEffect[3].transform.position.z), nlo.transform.rotation);
						AudioSource.PlayClipAtPoint(Sound[9], goZonaPath.transform.position);
						ri.SetFireReload(0.1f + 0.2f*getUpgradeItem(7));
						DestoyAllSphera();
					}
				}
				else
					return false;
				
				return true;
			}
		}
		
		return false;
	}
	#endregion
	
	/// <summary>
	/// Rates the round by how far along the path the frontmost ball got: past 60 percent of
	/// ts.Length gives 1 star, past 30 percent gives 2, and anything else, including an empty path,
	/// gives 3. Example: ts.Length 101 gives oneStar 30.3, so a front ball at index 70 earns 1
	/// star, at 50 earns 2 and at 20 earns 3.
	/// </summary>
	public int getStarVictory(){
		Transform[] ts = goZonaPath.GetComponentsInChildren<Transform>();
		float oneStar = ts.Length * 0.3f;
		for (int i=ts.Length-1; i > 0; i --){
			pathpoint p = ts[i].GetComponent<pathpoint>();
			if (p.sphera){
					 if(i > oneStar*2)
						return 1;  //one star
					if(i > oneStar)
						return 2; //two star
					return 3; //triple star
			}
		}
		return 3; //triple star
	}
	
	void init_weapon(){
		for(int i=0; i < itemUse.Length; i++){
			itemUse[i].GetComponent<item>().initItem();	
		}
	}
	
	/// <summary>
	/// Clears the round: path balls and dropped bonuses are destroyed, the bonus zone is
	/// reactivated, counters and the progress bar are reset, and every item is reinitialized. Path
	/// points stay; when called from initall, initPath rebuilds them afterwards.
	/// </summary>
	public void RepeatGame(){
		Transform[] ts = goZonaPath.GetComponentsInChildren<Transform>();
		for (int i=1; i < ts.Length; i ++){
			pathpoint p = ts[i].GetComponent<pathpoint>();
			if (p.sphera){
				Destroy(p.sphera);
				p.Init();
			}
		}
		
		if (! zonaBones.activeSelf)
			zonaBones.SetActive(true);
		foreach (Transform child in zonaBones.transform){
			Destroy(child.gameObject);
		}
		
		nBalls = 0;
		StateGame = 0; 	// 0 -idet igra
						// 1 - pobeda
						// 2 - proigrish
						
		nBallsDestroy   = 0;
		setLineSphera();
		init_weapon();
		
	}
}
