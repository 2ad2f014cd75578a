// The main menu, the level map, the store and saves, played through the example's scene.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the menu scene through Play with scripted clicks and waits, then checks the Global
/// fields, on-screen text, object states and the prefs file the scene writes. Tests that need
/// earlier progress write key=value lines with Play.Save and build Play with keepSave: true so the
/// scene can read them. Other tests start from a plain Play and reach the store through ToStore.
/// Every test checks its results through the shared Global fields.
/// </summary>
public class MenuTests
{
	static readonly string[] saved = { "score=40", "level_open=4", "level_select=1", "num_monet=999", "levelstar0=2", "id_weapon0=3", "num_upgrade2=1" };

	[Fact]
	public void StartWithNoSaveGoesToTheMapAndWritesTheSave()
	{
		// Without keepSave no earlier progress is expected, so start opens state 9 at once and the
		// written file holds level_open=1.
		new Play().Do("click buttonStart", "wait 1");
		Assert.Equal(9, Global.state_game);
		Assert.Contains("level_open=1", File.ReadAllText(Play.prefs));
	}

	[Fact]
	public void WithASaveStartAsksFirstAndContinueCancelsOrLoads()
	{
		Play.Save(saved);
		Play p = new Play(keepSave: true).Do("click buttonStart", "wait 0.1");
		Assert.Equal(10, Global.state_game);
		Assert.Equal("START AGAIN?", Play.Text("txtStartAgain"));
		// The first continue only dismisses the prompt and state stays 10; the second one loads
		// the save.
		p.Do("click buttonContinue", "wait 0.1");
		Assert.Null(Play.Find("txtStartAgain"));
		Assert.Equal(10, Global.state_game);
		p.Do("click buttonContinue", "wait 1");
		Assert.Equal(new[] { 9, 999, 4, 1, 2, 3, 1 }, new[] { Global.state_game, Global.num_monet, Global.level_open, Global.level_select, Global.levelstar[0], Global.id_weapon[0], Global.num_upgrade[2] });
	}

	[Fact]
	public void ASecondStartOverwritesTheSave()
	{
		Play.Save(saved);
		// The second click on buttonStart answers the prompt, so the save is rewritten with
		// score=0.
		new Play(keepSave: true).Do("click buttonStart", "click buttonStart");
		Assert.Equal(9, Global.state_game);
		Assert.Contains("score=0", File.ReadAllText(Play.prefs));
	}

	[Fact]
	public void MapShowsLocksAndStarsSelectsThenOpensTheStore()
	{
		Play.Save(saved);
		Play p = new Play(keepSave: true).Do("click buttonContinue", "wait 1");
		// levelstar0=2 shows star2 on level1, and level_open=4 locks level5.
		Assert.True(Play.Any("level1").transform.FindChild("star2").gameObject.activeSelf);
		Assert.True(Play.Any("level5").transform.FindChild("lock").gameObject.activeSelf);
		p.Do("click level5");
		// The locked level5 leaves the selection at its saved value of 1, while level3 selects
		// index 2 and moves the marker over it.
		Assert.Equal(1, Global.level_select);
		p.Do("click level3");
		Assert.Equal(2, Global.level_select);
		Assert.Equal(Play.Find("level3").transform.position.x, Play.Find("marker").transform.position.x);
		// A click on the level already selected sets state 8.
		p.Do("click level3");
		Assert.Equal(8, Global.state_game);
	}

	[Fact]
	public void ArrowsAndPageButtonsTurnWholePagesAndTheBackgroundsCrossFade()
	{
		Play p = new Play().Do("click buttonStart", "wait 2", "click arrowRight", "wait 2");
		// Each page moves num by 15, so 1 becomes 16; after page4 ("46") the right arrow leaves it
		// there, and the left arrow gives "31".
		Assert.Equal("16", Play.Text("num"));
		Assert.True(Play.Any("mapbackground2").activeSelf);
		Assert.False(Play.Any("mapbackground1").activeSelf);
		p.Do("click page4", "click arrowRight");
		Assert.Equal("46", Play.Text("num"));
		p.Do("click arrowLeft");
		Assert.Equal("31", Play.Text("num"));
	}

	[Fact]
	public void StoreShowsItemsBuysSellsAndUpgrades()
	{
		Play p = new Play().ToStore().Do("click roket");
		Assert.Equal("ROCKET - destroys the planet within a radius of", Play.Find("info").GetComponent<TMPro.TextMeshPro>().text);
		Assert.Equal("BUY: 50", Play.Text("txtBuy"));
		// Three buys at 50 fill all three slots and leave 50 coins; the fourth buy changes
		// nothing.
		p.Do("click buy", "click buy", "click buy");
		Assert.Equal(new[] { 50, 2, 2, 2 }, new[] { Global.num_monet, Global.id_weapon[0], Global.id_weapon[1], Global.id_weapon[2] });
		p.Do("click buy");
		Assert.Equal(50, Global.num_monet);
		// Selling slot2 returns 50, clears slot 1 and blanks its sprite and zoom item.
		p.Do("click slot2");
		Assert.Equal(new[] { 100, 0 }, new[] { Global.num_monet, Global.id_weapon[1] });
		Assert.Null(Play.Find("slot2").GetComponent<SpriteRenderer>().sprite);
		GameObject zoom = Play.Get<storescript>().itemZoom[1];
		Assert.Equal(new object[] { null, "Untagged" }, new object[] { zoom.GetComponent<SpriteRenderer>().sprite, zoom.tag });
		p.Do("click upgrade");
		Assert.Equal(new[] { 50, 1 }, new[] { Global.num_monet, Global.num_upgrade[1] });
		Assert.True(Play.Any("upgrade_roket").transform.FindChild("star1").gameObject.activeSelf);
		Assert.Equal("UPGRADE: 100", Play.Text("txtUpgrade"));
		// With 50 coins the laser buy leaves slot 1 empty and the coins unchanged.
		p.Do("click laser", "click buy");
		Assert.Equal(new[] { 50, 0 }, new[] { Global.num_monet, Global.id_weapon[1] });
		p.Do("click map", "wait 1");
		Assert.Equal(9, Global.state_game);
	}

	[Fact]
	public void UpgradesStopAtFive()
	{
		Play p = new Play().ToStore();
		Global.num_monet = 100000;
		p.Do("click laser", "click upgrade", "click upgrade", "click upgrade", "click upgrade", "click upgrade", "click upgrade");
		Assert.Equal(5, Global.num_upgrade[0]);
		// 15 is 1+2+3+4+5, so the expected total charges five upgrades and nothing for the sixth
		// click.
		Assert.Equal(100000 - 200 * 15, Global.num_monet);
		Assert.True(Play.Any("upgrade_laser").transform.FindChild("star5").gameObject.activeSelf);
	}

	[Fact]
	public void PlayStartsTheLevelWithItsParameters()
	{
		Play.Save("score=40", "level_open=20", "level_select=13", "num_monet=70");
		Play p = new Play(keepSave: true).Do("click buttonContinue", "wait 2", "click level14", "wait 2", "click play", "wait 1");
		zumagame zg = Play.Get<zumagame>();
		// bonusNum and the showBones text both carry the saved num_monet of 70, and score carries
		// the saved 40.
		Assert.Equal(new[] { 0, 4, 180, 70, 40 }, new[] { Global.state_game, zg.Difficulty, zg.MaxBalls, zg.bonusNum, zg.score });
		Assert.Equal("LEVEL: 14", Play.Text("level"));
		Assert.Equal("70", zg.showBones.transform.FindChild("text").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void SavesSurviveARestart()
	{
		Play p = new Play();
		// These values are set before start writes the save, and a second Play reads them back.
		Global.num_score = 30; Global.num_monet = 77; Global.level_open = 3;
		p.Do("click buttonStart", "wait 1");
		new Play(keepSave: true).Do("click buttonContinue", "wait 1");
		Assert.Equal(new[] { 9, 30, 77, 3 }, new[] { Global.state_game, Global.num_score, Global.num_monet, Global.level_open });
	}

	[Fact]
	public void TheStoreWithNoBackgroundActiveDoesNotFail()
	{
		Play.Save("score=40", "level_open=20", "level_select=12");
		Play p = new Play(keepSave: true);
		// All five store backgrounds are switched off first; level13 is already selected
		// (level_select=12), so one click opens state 8 without any active background.
		for (int i = 1; i <= 5; i++) Play.Any("storebackground" + i).SetActive(false);
		p.Do("click buttonContinue", "wait 2", "click level13", "wait 2");
		Assert.Equal(8, Global.state_game);
	}
}
