// Stand-in of the games-service plugin: connecting succeeds and fires player_connected; a
// submitted score is kept and score_submited fires; the leaderboard prints the kept scores.
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }
public enum GPBoardTimeSpan { ALL_TIME }
public enum GPCollectionType { GLOBAL, FRIENDS }

public class GooglePlayResult { public string message; }
public class GooglePlayConnectionResult { public int code; }
public class GooglePlayerTemplate { public string name = "Player One"; public Texture2D icon = new Texture2D { name = "player icon" }; }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
	public void connect()
	{
		Debug.Log("games: connected");
		state = GPConnectionState.STATE_CONNECTED;
		dispatch("player_connected");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public GooglePlayerTemplate player = new GooglePlayerTemplate();
	readonly Dictionary<string, int> scores = new Dictionary<string, int>();
	public void SubmitScoreById(string leaderboardId, int score)
	{
		if (!scores.ContainsKey(leaderboardId) || scores[leaderboardId] < score) scores[leaderboardId] = score;
		Debug.Log("games: score " + score + " submitted to " + leaderboardId);
		dispatch("score_submited", new GooglePlayResult { message = "SUCCESS" });
	}
	public void LoadTopScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
	{
		int best;
		scores.TryGetValue(leaderboardId, out best);
		Debug.Log("games: top scores " + leaderboardId + " " + collection + ": " + player.name + " " + best);
	}
	public void showLeaderBoardsUI()
	{
		foreach (KeyValuePair<string, int> s in scores) Debug.Log("games: leaderboard " + s.Key + ": " + player.name + " " + s.Value);
	}
}

public static class AN_PoupsProxy
{
	public static void showMessage(string title, string message) { Debug.Log("popup: " + title + ": " + message); }
}

public static class SA_StatusBar
{
	public static string text;
}

public class AndroidNativeSettings
{
	public static readonly AndroidNativeSettings Instance = new AndroidNativeSettings();
	public bool EnableGamesAPI;
}
