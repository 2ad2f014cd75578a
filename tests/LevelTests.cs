// Playing a level: the chain, aiming and firing, matches, crystals, items, victory and defeat.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test uses Level, which restarts the game, buys items and plays for eight seconds. The
/// helpers then read the path points in ts.
/// </summary>
public class LevelTests
{
	Play p;
	zumagame zg;
	Transform[] ts;
	/// <summary>
	/// Level copies this into Global.num_upgrade[0] before buying, so a test sets it before calling
	/// Level.
	/// </summary>
	int laserUpgrades;

	/// <summary>To the store, buy the items named, then play the first level for a while.</summary>
	void Level(params string[] buy)
	{
		p = new Play().ToStore();
		// Enough coins that every purchase goes through.
		Global.num_monet = 100000;
		Global.num_upgrade[0] = laserUpgrades;
		foreach (string item in buy) p.Do("click " + item, "click buy");
		p.Do("click play", "wait 8");
		zg = Play.Get<zumagame>();
		// Index 0 is goZonaPath's own transform, so the ball helpers start at 1.
		ts = zg.goZonaPath.GetComponentsInChildren<Transform>();
	}
	pathpoint Point(int i) { return ts[i].GetComponent<pathpoint>(); }
	/// <summary>
	/// A point holds a ball when its sphera is set; a destroyed object counts as false.
	/// </summary>
	int Balls() { return ts.Skip(1).Count(t => t.GetComponent<pathpoint>().sphera); }
	/// <summary>
	/// The ball waiting to be fired is the launcher child with a CircleCollider2D.
	/// </summary>
	Transform Loaded() { return zg.nlo.transform.Cast<Transform>().FirstOrDefault(c => c.GetComponent<CircleCollider2D>()); }
	/// <summary>
	/// The progress label reads "removed/total", so "0/150" gives 0.
	/// </summary>
	int Removed() { return int.Parse(Play.Text("progress").Split('/')[0]); }
	/// <summary>
	/// Retagging every ball in the colour being fired makes any hit a match.
	/// </summary>
	void Paint(string colour) { for (int i = 1; i < ts.Length; i++) if (Point(i).sphera) Point(i).sphera.tag = colour; }
	/// <summary>
	/// InvariantCulture makes the command use '.' as the decimal point whatever the locale.
	/// </summary>
	void ClickOn(Vector3 at) { p.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "clickat {0} {1}", at.x, at.y)); }
	/// <summary>
	/// Reflection reaches zumagame's non-public methods.
	/// </summary>
	object Call(string method, params object[] args) { return typeof(zumagame).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(zg, args); }
	/// <summary>Empties the path, then puts balls of the given colours from point 1 on (null leaves a gap).</summary>
	void Chain(params string[] colours)
	{
		// Init clears each point first, so balls left from the level do not mix with the new
		// chain.
		for (int i = 1; i < ts.Length; i++) Point(i).Init();
		for (int i = 0; i < colours.Length; i++)
			if (colours[i] != null) Point(i + 1).sphera = Ball(colours[i], ts[i + 1].position);
	}
	GameObject Ball(string colour, Vector3 at)
	{
		// The prefab is picked by the colour's index in Scene.Colours.
		GameObject b = (GameObject)Object.Instantiate(zg.goPrefabZuma[System.Array.IndexOf(Scene.Colours, colour)], at, Quaternion.identity);
		b.transform.parent = zg.goZonaBalls.transform;
		return b;
	}

	[Fact]
	public void ThePathFillsTheLauncherFiresAndAMatchScores()
	{
		Level();
		// Points are 0.4 apart, the same as a ball's scale.
		Assert.Equal(0.4f, Vector3.Distance(ts[1].position, ts[2].position), 3);
		Assert.True(Balls() > 15);
		Assert.Equal(0.4f, Point(10).sphera.transform.localScale.x, 3);
		Assert.Contains(Loaded().tag, Scene.Colours);
		Assert.Matches("launcher: \\w+ next \\w+", p.Show());
		Paint(Loaded().tag);
		Vector3 aim = Point(8).sphera.transform.position;
		ClickOn(aim);
		// want is the unit vector from the launcher to the aim point; the launcher's up must match
		// it within 0.01.
		Vector3 up = zg.nlo.transform.up, want = (aim - zg.nlo.transform.position) * (1 / Vector3.Distance(aim, zg.nlo.transform.position));
		Assert.True(Vector3.Distance(up, want) < 0.01f);
		// This waits up to five seconds, in quarter-second steps, for the first removal.
		for (int i = 0; i < 20 && Removed() == 0; i++) p.Do("wait 0.25");
		int removed = Removed();
		Assert.True(removed >= 3);
		// Each removed ball scores 5; for example, 3 removed give 15.
		Assert.Equal(5 * removed, zg.score);
		Assert.Equal((5 * removed).ToString(), Play.Text("score"));
		Assert.Equal((5 * removed).ToString(), Play.Text("txt"));
		p.Do("wait 1");
		// After a second, the score popup has faded to an alpha between 0.6 and 0.8.
		Assert.InRange(Play.Find("txt").GetComponent<TextMesh>().color.a, 0.6f, 0.8f);
		// The progress line grows by 8/150 per removed ball; 3 balls give 0.16.
		Assert.Equal(8f / 150 * removed, zg.linesphera.transform.localScale.y, 3);
	}

	[Fact]
	public void TheStarBackgroundScrollsAndWraps()
	{
		Level();
		// A small star to the right of x = -4 cannot wrap during the half second, moving 2 units
		// in 0.5 s, which is 4 units a second.
		Transform star = Play.Find("stars").transform.Cast<Transform>().First(s => s.localScale.x < 0.1f && s.position.x > -4);
		float x = star.position.x;
		p.Do("wait 0.5");
		Assert.Equal(x - 2, star.position.x, 2);
		// At 4 units a second, the 0.02 s step moves the star 0.08, past the left edge at -6.7,
		// and it wraps to the right.
		star.position = new Vector3(-6.7f + 0.05f, star.position.y, star.position.z);
		p.Do("wait 0.02");
		Assert.True(star.position.x > 6.6f);
		// The second sky's collider is centred at x = 20 with width 13.4, spanning 13.3 to 26.7;
		// its ten stars must fall within that, with 0.1 of margin.
		GameObject far = new GameObject("far");
		far.transform.position = new Vector3(20, 0, 10);
		far.AddComponent<BoxCollider2D>().size = new Vector2(13.4f, 10);
		starsky sky = far.AddComponent<starsky>();
		sky.star = Play.Any("star");
		sky.numStar = 10;
		p.Do("wait 0.02");
		Assert.All(far.transform.Cast<Transform>(), s => Assert.InRange(s.position.x, 13.2f, 26.8f));
	}

	[Fact]
	public void DefeatSavesRepeatPlaysAgainAndStoreOpensTheStore()
	{
		Level();
		// On defeat, the level's coins are saved as num_monet.
		zg.bonusNum = 1234;
		// This waits up to a minute for the chain to win, then two seconds for the defeat screen.
		for (int i = 0; i < 60 && Global.state_game == 0; i++) p.Do("wait 1");
		p.Do("wait 2");
		Assert.Equal(2, Global.state_game);
		Assert.Equal("DEFEAT", Play.Text("title"));
		Assert.Contains("num_monet=1234", File.ReadAllText(Play.prefs));
		// Repeat restarts the same level with progress back at 0/150; after a second defeat, the
		// store button goes to state 8.
		p.Do("click buttonrepeat", "wait 2");
		Assert.Equal(0, Global.state_game);
		Assert.Equal("0/150", Play.Text("progress"));
		for (int i = 0; i < 60 && Global.state_game == 0; i++) p.Do("wait 1");
		p.Do("wait 2", "click buttonStory", "wait 1");
		Assert.Equal(8, Global.state_game);
	}

	[Fact]
	public void VictoryShowsItsStarsAndStoreMovesToTheNextLevel()
	{
		Level();
		zg.MaxBalls = 3;
		Paint(Loaded().tag);
		// A ball left halfway along the path gives two stars, fewer than the best kept before.
		int half = ts.Length / 2;
		// Every other ball takes the loaded colour, so the shot can clear all but this one.
		Point(half).sphera = Ball(Scene.Colours.First(c => c != Loaded().tag), ts[half].position);
		Global.levelstar[0] = 3;
		ClickOn(Point(8).sphera.transform.position);
		p.Do("wait 2");
		Assert.Equal(1, Global.state_game);
		Assert.Equal("VICTORY", Play.Text("title"));
		// The earlier best of three stars is kept.
		Assert.Equal(3, Global.levelstar[0]);
		p.Do("wait 5");
		Assert.Equal(2, Enumerable.Range(1, 3).Count(i => Play.Find("starVictory" + i).transform.Cast<Transform>().Any()));
		// Victory copies the level's score and coins into the globals.
		Assert.Equal(new[] { zg.score, zg.bonusNum }, new[] { Global.num_score, Global.num_monet });
		p.Do("click buttonStory", "wait 1");
		// The store opens with level 1 selected and level 2 open, and the open level is saved.
		Assert.Equal(new[] { 8, 1, 2 }, new[] { Global.state_game, Global.level_select, Global.level_open });
		Assert.Contains("level_open=2", File.ReadAllText(Play.prefs));
	}

	[Fact]
	public void StarsFollowHowFarTheLastBallGot()
	{
		Level();
		// Stars go by the path index of the farthest ball: the last point gives 1, 45% gives 2 and
		// point 2 gives 3. For n = 100, point 45 gives 2.
		int n = ts.Length;
		Chain();
		Point(n - 1).sphera = Ball("red", ts[n - 1].position);
		Assert.Equal(1, zg.getStarVictory());
		Point(n - 1).sphera = null;
		// The ball is placed at ts[1] on purpose: only the point it is stored in counts.
		Point((int)(n * 0.45f)).sphera = Ball("red", ts[1].position);
		Assert.Equal(2, zg.getStarVictory());
		Point((int)(n * 0.45f)).sphera = null;
		Point(2).sphera = Ball("red", ts[1].position);
		Assert.Equal(3, zg.getStarVictory());
	}

	[Fact]
	public void AFiredBallGoesInBeforeOrAfterTheBallItHit()
	{
		Level();
		Chain("red", "green", "blue");
		// Halfway from point 2 toward point 3, the fired ball goes in after green; halfway toward
		// point 1, it goes in before.
		GameObject near = Ball("yellow", ts[2].position - (ts[2].position - ts[3].position) * 0.5f);
		Call("insertSphera", near.transform, Point(2).sphera.transform, 2, ts);
		Assert.Equal(new[] { "red", "green", "yellow", "blue" }, Enumerable.Range(1, 4).Select(i => Point(i).sphera.tag));
		Chain("red", "green", "blue");
		GameObject before = Ball("yellow", ts[2].position - (ts[2].position - ts[1].position) * 0.5f);
		Call("insertSphera", before.transform, Point(2).sphera.transform, 2, ts);
		Assert.Equal(new[] { "red", "yellow", "green", "blue" }, Enumerable.Range(1, 4).Select(i => Point(i).sphera.tag));
	}

	[Fact]
	public void AMatchIsFoundOnEitherSideOfTheInsertedBall()
	{
		Level();
		Chain("blue", "red", "red", "red", "green");
		// A three-red run is removed whether the call names its third or its first ball; blue and
		// green stay.
		Call("DestroySphera", ts, 4, Point(4).sphera);
		Assert.Equal(new[] { true, false, false, false, true }, Enumerable.Range(1, 5).Select(i => (bool)Point(i).sphera));
		Chain("blue", "red", "red", "red", "green");
		Call("DestroySphera", ts, 2, Point(2).sphera);
		Assert.Equal(new[] { true, false, false, false, true }, Enumerable.Range(1, 5).Select(i => (bool)Point(i).sphera));
		// Two runs of three give 30, that is, 5 a ball.
		Assert.Equal(30, zg.score);
		Chain("blue", "red", "red", "green");
		// Two reds are no match, so all four balls stay.
		Call("DestroySphera", ts, 3, Point(3).sphera);
		Assert.Equal(4, Enumerable.Range(1, 4).Count(i => Point(i).sphera));
	}

	[Fact]
	public void AGapClosesOnlyWhenItsEdgesShareAColour()
	{
		Level();
		Chain("red", "blue", null, null, "blue", "green");
		// The gap between two blue balls closes: the balls after it (points 5 and 6) get direction
		// set, and point 2 does not.
		Call("fastenSphera", (object)ts);
		Assert.True(Point(5).direction && Point(6).direction && !Point(2).direction);
		Chain("red", "blue", null, null, "red", "green");
		Call("fastenSphera", (object)ts);
		Assert.False(Point(5).direction || Point(6).direction);
	}

	[Fact]
	public void ACrystalIsWorthItsNameAndIsLostInTheSunlight()
	{
		Level();
		// A chance of 100 with only gBonus[2] left makes each destroyed ball drop that crystal.
		zg.chanceBonus = 100;
		zg.gBonus = new[] { zg.gBonus[2] };
		int coins = zg.bonusNum;
		zg.DestroySelectSphera(Point(5).sphera.transform, 0);
		GameObject crystal = zg.zonaBones.transform.Cast<Transform>().Single().gameObject;
		// The crystal's name is its worth in coins.
		Assert.Equal("6", crystal.name);
		float far = Vector3.Distance(crystal.transform.position, zg.sunlight.transform.position);
		p.Do("wait 0.1");
		// The crystal drifts toward the sunlight at one unit a second, so 0.1 in 0.1 s.
		Assert.Equal(far - 0.1f, Vector3.Distance(crystal.transform.position, zg.sunlight.transform.position), 2);
		// Clicking the crystal collects its 6 coins and updates the label.
		ClickOn(crystal.transform.position);
		Assert.Equal(coins + 6, zg.bonusNum);
		Assert.Equal((coins + 6).ToString(), Play.Text("text"));
		zg.DestroySelectSphera(Point(7).sphera.transform, 0);
		crystal = zg.zonaBones.transform.Cast<Transform>().Last().gameObject;
		// A crystal that reaches the launcher is also collected.
		crystal.transform.position = zg.nlo.transform.position;
		p.Do("wait 0.1");
		Assert.Equal(coins + 12, zg.bonusNum);
		zg.DestroySelectSphera(Point(9).sphera.transform, 0);
		crystal = zg.zonaBones.transform.Cast<Transform>().Last().gameObject;
		// A crystal that reaches the sunlight is destroyed with no coins.
		crystal.transform.position = zg.sunlight.transform.position;
		p.Do("wait 0.1");
		Assert.Equal(coins + 12, zg.bonusNum);
		Assert.False(crystal);
	}

	item Slot(int i) { return Play.Find(i.ToString()).GetComponent<item>(); }
	T Field<T>(string name) { return (T)typeof(zumagame).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(zg); }

	[Fact]
	public void LaserPlasmaAndRocketRemoveTheBallsTheyMeet()
	{
		laserUpgrades = 5;
		Level("laser");
		// Firing starts the reload, so the slot is not ready; with 5 upgrades its reload scale is
		// 5.
		p.Do("click 0");
		Assert.False(Slot(0).yesFire);
		Assert.Equal(5f, Slot(0).scaletimeReload);
		p.Do("wait 2");
		Assert.True(Removed() > 0);
		// 10% after two seconds fits a 20-second reload: not ready at 19.5 s, ready at 20.5 s.
		Assert.Equal("10%", Play.Find("0").transform.FindChild("text").GetComponent<TextMesh>().text);
		p.Do("wait 17.5");
		Assert.False(Slot(0).yesFire);
		p.Do("wait 1");
		Assert.True(Slot(0).yesFire);
		// Each Level call starts a new game.
		Level("plazma");
		p.Do("click 0", "wait 2");
		Assert.True(Removed() >= 3);
		Level("roket");
		p.Do("click 0", "wait 3");
		int rocket = Removed();
		Assert.True(rocket >= 5);
		// After the rocket is used, every weapon slot is 0 and the slot is left untagged with no
		// sprite.
		Assert.Equal(new[] { 0, 0, 0 }, Global.id_weapon);
		Assert.Equal("Untagged", Play.Find("0").tag);
		Assert.Null(Play.Find("0").GetComponent<SpriteRenderer>().sprite);
		// Clicking the empty slot launches no rocket.
		p.Do("click 0", "wait 0.1");
		Assert.Null(Engine.Objects.FirstOrDefault(o => o.name == "rocket(Clone)"));
	}

	[Fact]
	public void CreatorTimeFlowAndFreezer()
	{
		Level("colorsphera", "backsphera", "frozentime");
		p.Do("click 0");
		// The colour creator turns the loaded ball into a trigger, and its reload scale is 3.
		Assert.True(Loaded().GetComponent<CircleCollider2D>().isTrigger);
		Assert.Equal(3f, Slot(0).scaletimeReload);
		GameObject ball = Point(12).sphera;
		// The time-flow item sets backMove and pulls ball 12 back to a point between 1 and 11.
		p.Do("click 1", "wait 2");
		Assert.True(Field<bool>("backMove"));
		p.Do("wait 4");
		Assert.InRange(System.Array.FindIndex(ts, t => t.GetComponent<pathpoint>() && t.GetComponent<pathpoint>().sphera == ball), 1, 11);
		p.Do("wait 8");
		Assert.False(Field<bool>("backMove"));
		p.Do("click 2", "wait 1");
		// The freezer sets itemTime to -0.8 × 0.3 = -0.24 after a second and back to 0 after 17
		// more.
		Assert.Equal(-0.8f * 0.3f, Field<float>("itemTime"), 4);
		p.Do("wait 17");
		Assert.Equal(0f, Field<float>("itemTime"));
	}

	[Fact]
	public void ExterminatorAndRestart()
	{
		Level("doomspheracolor", "doomspheraall");
		string colour = Loaded().tag;
		Assert.Contains(Enumerable.Range(1, ts.Length - 1), i => Point(i).sphera && Point(i).sphera.tag == colour);
		// The colour exterminator removes every ball of the loaded colour.
		p.Do("click 0");
		Assert.DoesNotContain(Enumerable.Range(1, ts.Length - 1), i => Point(i).sphera && Point(i).sphera.tag == colour);
		// The full exterminator removes every ball on the path.
		p.Do("click 1");
		Assert.Equal(0, Balls());
	}
}
