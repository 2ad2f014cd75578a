// Stand-in of the VK social bridge: loaded once the host signs a user in; GetFriendsInfo fills
// Global.frends_* from the friends the host gave it; wall posts and invites print what they send.
using System.Collections.Generic;
using UnityEngine;

public class SocialData
{
	public string ViewerId, FormatName, Photo;
}

public class SocialManager
{
	public static SocialManager Instance = new SocialManager();
	public bool IsLoaded;
	public string UserId;
	public readonly Dictionary<string, SocialData> SocialData = new Dictionary<string, SocialData>();
	readonly List<SocialData> friends = new List<SocialData>();

	/// <summary>The host signs a user in.</summary>
	public void SignIn(string id, string name, string photo)
	{
		SocialData[id] = new SocialData { ViewerId = id, FormatName = name, Photo = photo };
		UserId = id;
		IsLoaded = true;
	}
	/// <summary>The host gives the user a friend.</summary>
	public void AddFriend(string id, string name, string photo) { friends.Add(new SocialData { ViewerId = id, FormatName = name, Photo = photo }); }

	public static void GetFriendsInfo()
	{
		int n = 0;
		foreach (SocialData f in Instance.friends)
		{
			Global.frends_id[n] = f.ViewerId;
			Global.frends_name[n] = f.FormatName;
			Global.frends_foto[n] = f.Photo;
			n++;
		}
		Global.frends_num = n;
	}
	public static void PostToWallUid(string uid, string attachment, string msg) { Debug.Log("vk: wall of " + uid + ": " + attachment + " " + msg); }
	public static void PostToWall(string msg) { Debug.Log("vk: wall: " + msg); }
	public static void InviteFriends() { Debug.Log("vk: invite " + Instance.friends.Count + " friends"); }
}
