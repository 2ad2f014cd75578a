// The Android build: ads, the games service and the native dialogs, through the Java bridge stand-in.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The game starts with "--android", so each Java bridge call is printed as a "java: ..." line and
/// the ads and games services print their own lines; every assertion searches that captured text.
/// </summary>
public class AndroidTests
{
	Play p;
	string Output { get { return p.output.ToString(); } }
	/// <summary>
	/// Regex.Escape makes the text match literally, so the quotes and brackets in Dialog count as
	/// themselves; matches are counted without overlap.
	/// </summary>
	int Count(string text) { return Regex.Matches(Output, Regex.Escape(text)).Count; }
	/// <summary>
	/// AndroidJavaObject.Call prints each argument in quotes, joined by ", ". The last argument,
	/// "Tag 002", is stored as the open tag and handed back by Answer to the pressed… method of the
	/// answer given.
	/// </summary>
	const string Dialog = "java: dialogBoxWithThreeButtons(\"Alert\", \"Are you sure you want to quit the game?\", \"Quit\", \"Return\", \"Rating\", \"\", \"Tag 002\")";

	[Fact]
	public void TheBannerShowsOnTheMapAndInTheStoreAndInterstitialsLoadAndShow()
	{
		p = new Play(new[] { "--android" });
		Assert.Contains("java: setObjectName(\"Highscore\")", Output);
		// Nothing is shown at launch; the banner appears only after the start click and one second
		// of frames.
		Assert.DoesNotContain("ads: banner 1 shown", Output);
		p.Do("click buttonStart", "wait 1");
		Assert.Contains("ads: banner 1 shown at LowerCenter", Output);
		Assert.Contains("ads: interstitial loaded", Output);
		// level1 is clicked twice, as Play.ToStore does, before the interstitial is expected.
		p.Do("wait 1", "click level1", "click level1", "wait 1");
		Assert.Contains("ads: interstitial shown", Output);
		Assert.DoesNotContain("hidden", Output);
		p.Do("click play", "wait 1");
		Assert.Contains("ads: banner 1 hidden", Output);
		// Thirty-four seconds of play pass before the banner is expected to be refreshed.
		p.Do("wait 34");
		Assert.Contains("ads: banner 1 refreshed", Output);
		// With the Android flag, nothing is left in GUI.drawn.
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void TheStoreConnectsShowsThePlayerAndSubmitsTheScore()
	{
		// Play.Save writes a new preferences file, and keepSave: true makes this start read it, so
		// the game opens with score 40 and level 2 open.
		Play.Save("score=40", "level_open=2");
		p = new Play(new[] { "--android" }, keepSave: true).Do("click buttonContinue", "wait 2", "click level1", "click level1", "wait 1");
		Assert.Contains("games: connected", Output);
		Assert.True(Play.Find("avatar"));
		Assert.Equal(new[] { "Player One", "40" }, new[] { Play.Text("playerName"), Play.Text("playerScore") });
		Assert.Equal("player icon", Play.Find("avatar").GetComponent<Renderer>().material.mainTexture.name);
		// The submit line appears once on entering the store and a second time once a level is
		// started.
		Assert.Equal(1, Count("games: score 40 submitted"));
		Assert.Contains("games: top scores YOUR_LEADERBOARD_ID GLOBAL: Player One 40", Output);
		p.Do("click play", "wait 1");
		Assert.Equal(2, Count("games: score 40 submitted"));
		// The neutral answer is the dialog's third button, "Rating", and the test expects it to
		// show the leaderboard with the player's score.
		p.Do("key Escape", "answer neutral");
		Assert.Contains("games: leaderboard YOUR_LEADERBOARD_ID: Player One 40", Output);
	}

	[Fact]
	public void EscapeAsksOnceAndTheAnswersQuitReturnOrEndTheGame()
	{
		p = new Play(new[] { "--android" }).ToStore().Do("click play", "wait 1", "key Escape");
		Assert.Equal(1, Count(Dialog));
		// "Return" closes the dialog without leaving the level, and the next Escape prints the
		// dialog again, so each press asks once.
		p.Do("answer negative", "key Escape");
		Assert.Equal(2, Count(Dialog));
		// Keeping the count from before means the next check needs exactly one new interstitial.
		int shown = Count("ads: interstitial shown");
		p.Do("answer positive", "wait 1");
		Assert.Equal(10, Global.state_game);
		Assert.Equal(shown + 1, Count("ads: interstitial shown"));
		// Quitting is delayed: Engine.quit, set by Application.Quit, is still false after 0.5 s
		// and true by 1.1 s.
		p.Do("key Escape", "answer positive", "wait 0.5");
		Assert.False(Engine.quit);
		p.Do("wait 0.6");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ThePublicDialogCallsReachTheJavaSide()
	{
		p = new Play(new[] { "--android" });
		Highscore h = p.game.highscore;
		// Each call is expected to reach the Java side with its arguments in the same order.
		h.dialogBoxWithOneButton("t", "m", "ok", "icon", "T1");
		h.dialogBoxWithTwoButtons("t", "m", "yes", "no", "icon", "T2");
		h.dialogBoxWithThreeButtons("t", "m", "a", "b", "c", "icon", "T3");
		h.toastLong("long");
		h.toastShort("short");
		foreach (string call in new[] { "dialogBoxWithOneButton(\"t\", \"m\", \"ok\", \"icon\", \"T1\")", "dialogBoxWithTwoButtons(\"t\", \"m\", \"yes\", \"no\", \"icon\", \"T2\")",
			"dialogBoxWithThreeButtons(\"t\", \"m\", \"a\", \"b\", \"c\", \"icon\", \"T3\")", "toastLong(\"long\")", "toastShort(\"short\")" })
			Assert.Contains("java: " + call, Output);
		Assert.DoesNotContain("In App Request", Output);
		// The popup and the in-app resolution lines appear only after this purchase request.
		SA_Singleton<AndroidAdMobController>.instance.RaisePurchaseRequest("gems");
		Assert.Contains("popup: In App Request: In App Request for product Id: gems received", Output);
		Assert.Contains("ads: in-app resolution RESOLUTION_SUCCESS", Output);
	}
}
