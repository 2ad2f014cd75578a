// The web leaderboard, score posts, the VK user and gifts, with the highscore server stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets its own highscore server on a free local port, and Dispose stops it.
/// </summary>
public sealed class LeaderboardTests : IDisposable
{
	readonly int port;
	readonly HighscoreServer server;
	Play p;

	public LeaderboardTests()
	{
		// Port 0 lets the system choose a free port; the listener is stopped at once so the server
		// can bind that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server = new HighscoreServer(port, "s3cret");
	}
	public void Dispose() { server.Stop(); }

	string Url { get { return "http://127.0.0.1:" + port; } }
	/// <summary>
	/// The game is started against this server with the given secret; the "wrong" secret makes its
	/// score posts fail.
	/// </summary>
	Play Start(string secret = "s3cret") { return p = new Play(new[] { "--highscore", Url, "--secret", secret }); }
	void Post(string id, string name, int score, int monet)
	{
		string photo = Url + "/" + id + ".png";
		// The hash is the lowercase hex MD5 of id, photo, score, coins, visits and secret, joined
		// as text. For id "1", score 10 and coins 1, the input is "1", then the photo URL, then
		// "10", "1", "0", "s3cret".
		string hash = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(id + photo + score + monet + 0 + "s3cret"))).ToLowerInvariant();
		FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> {
			{ "vk_id", id }, { "vk_name", name }, { "vk_photo", photo }, { "score", score.ToString() }, { "monet", monet.ToString() }, { "visits", "0" }, { "hash", hash } });
		// The server answers "done" when it accepts a post.
		Assert.Equal("done", new HttpClient().PostAsync(Url + "/postscore.php", form).Result.Content.ReadAsStringAsync().Result);
	}
	/// <summary>
	/// Entries come back in GUI.drawn order, so a Take of labels reads the table row by row.
	/// </summary>
	static string[] Shown(string kind) { return GUI.drawn.Where(d => d.kind == kind).Select(d => d.text).ToArray(); }
	static bool Has(string kind, string text) { return Shown(kind).Contains(text); }
	/// <summary>
	/// Splitting on the text gives one more piece than there are occurrences.
	/// </summary>
	int Count(string text) { return p.output.ToString().Split(text).Length - 1; }

	[Fact]
	public void TheLeaderboardListsThePlayersBestFirstFiveAPage()
	{
		// Seven players score 10 to 70, so page one starts with player7 and page two holds ranks 6
		// and 7.
		for (int i = 1; i <= 7; i++) Post(i.ToString(), "player" + i, i * 10, i);
		Start().Do("gui Rating", "wait 0.1");
		Assert.True(Has("window", Global.str_windows));
		Assert.Equal(new[] { "1", "player7", "70", "2", "player6", "60" }, Shown("label").Take(6));
		Assert.Equal(new[] { "hero0", Url + "/7.png", "hero0", Url + "/6.png", "hero0", Url + "/5.png", "hero4" }, Shown("texture").Take(7));
		Assert.False(Has("button", Global.str_back));
		// Clicking an avatar opens that player's page through ExternalEval exactly once.
		p.Do("gui " + Url + "/7.png");
		Assert.Equal(1, Count("ExternalEval: window.open('https://vk.com/id7','player7')"));
		p.Do("gui " + Global.str_next, "wait 0.1");
		Assert.Equal(new[] { "6", "player2", "20", "7", "player1", "10" }, Shown("label"));
		Assert.Equal(new[] { "hero2", Url + "/2.png", "hero0", Url + "/1.png" }, Shown("texture"));
		// The last page has no next button, as the first page has no back button.
		Assert.False(Has("button", Global.str_next));
		p.Do("gui " + Global.str_back, "gui X", "wait 0.1");
		Assert.False(Has("window", Global.str_windows));
		// Clicking Rating twice opens the window and closes it again.
		p.Do("gui Rating", "gui Rating", "wait 0.1");
		Assert.Empty(Shown("window"));
	}

	[Fact]
	public void WithNoServerTheTitleSaysSo()
	{
		// With the server stopped before the game starts, the request fails and the window title
		// shows the error.
		server.Stop();
		Start().Do("gui Rating", "wait 0.1");
		Assert.True(Has("window", "There was an error getting the high score"));
	}

	[Fact]
	public void AVkUserSeesThemselvesAndStartingALevelPostsTheScore()
	{
		// The vk command logs in user 42; their own label shows the name and score 0.
		Start().Do("vk 42 Anna " + Url + "/anna.png", "wait 0.1");
		Assert.True(Has("label", "Anna \n score: 0"));
		Assert.True(Has("texture", Url + "/anna.png"));
		p.Do("gui " + Global.str_priglasit, "gui " + Global.str_nawall);
		Assert.Contains("vk: invite 0 friends", p.output.ToString());
		Assert.Contains("vk: wall: " + Global.str_send3, p.output.ToString());
		Global.num_score = 35;
		// Starting a level posts the score of 35. The filter drops the user's own label, which
		// spans two lines, leaving the table's rank, name and score.
		p.ToStore().Do("click play", "wait 0.1", "gui Rating", "wait 0.1");
		Assert.Equal(new[] { "1", "Anna", "35" }, Shown("label").Where(t => !t.Contains("\n")).Take(3));
		// The own label follows a language change on the next frame.
		Global.Select_Language = 3;
		p.Do("wait 0.1");
		Assert.True(Has("label", "Anna \n puntos: 35"));
		// Changing UserId to a different id is expected to show the str_lider[3] button.
		SocialManager.Instance.UserId = "43";
		p.Do("wait 0.1");
		Assert.True(Has("button", Global.str_lider[3]));
	}

	[Fact]
	public void APostWithAWrongSecretIsRefused()
	{
		// The server refuses the post signed with the wrong secret, and the game shows the posting
		// error.
		Start("wrong").Do("vk 42 Anna " + Url + "/anna.png", "gui Rating");
		p.ToStore().Do("click play", "wait 0.1");
		Assert.True(Has("window", "There was an error posting the high score"));
	}

	[Fact]
	public void GiftsGoToAFriendsWallOrOnesOwn()
	{
		// The apostrophe in O'Brien checks the escaping later passed to ExternalEval.
		Start().Do("vk 42 Anna " + Url + "/anna.png", "friend 7 O'Brien " + Url + "/7.png");
		for (int i = 0; i < 15; i++) p.Do("friend " + (100 + i) + " f" + i + " " + Url + "/f" + i + ".png");
		p.Do("gui " + Global.str_shop, "wait 0.1");
		// With 16 friends, 8 buttons show the item-0 price.
		Assert.Equal(8, Shown("button").Count(t => t == string.Format(Global.str_bay, 0)));
		p.Do("gui " + string.Format(Global.str_bay, 0), "wait 0.1");
		Assert.True(Has("window", Global.str_shop_frends_priz));
		Assert.Equal(16, Global.frends_num);
		// Clicking a friend's avatar posts the gift to that friend's wall once.
		p.Do("gui " + Url + "/7.png");
		Assert.Equal(1, Count("vk: wall of 7: photo-40114160_324960247 " + Global.str_send4));
		p.Do("gui O'Brien");
		Assert.Equal(1, Count("ExternalEval: window.open('https://vk.com/id7','O\\'Brien')"));
		// The gift to oneself goes to the user's own wall, 42.
		p.Do("gui " + Global.str_shop_sebepodarok);
		Assert.Contains("vk: wall of 42: photo-40114160_324960247", p.output.ToString());
		p.Do("gui " + Global.str_next, "wait 0.1");
		Assert.True(Has("label", "f14"));
		Assert.False(Has("button", Global.str_next));
		// Two backs return from the friend list to the shop window, whose title shows the coins.
		p.Do("gui " + Global.str_back, "gui " + Global.str_back, "wait 0.1");
		Assert.True(Has("window", string.Format(Global.str_shop_money, Global.num_monet)));
		p.Do("gui X", "wait 0.1");
		Assert.Empty(Shown("window"));
	}
}
