// Stand-in of the web highscore server: `dotnet run --project stubs/HighscoreServer -- PORT SECRET`
// listens on 127.0.0.1. postscore.php takes a signed score (hash = lower-case hex MD5 of vk_id,
// vk_photo, score, monet, visits and the secret) and keeps the best one per player;
// gethighscore.php lists the players, best first, five lines each.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

public sealed class HighscoreServer
{
	sealed class Entry { public string id, name, photo; public int score, monet; }
	readonly Dictionary<string, Entry> best = new Dictionary<string, Entry>();
	readonly string secret;
	readonly HttpListener listener = new HttpListener();

	public HighscoreServer(int port, string secret)
	{
		this.secret = secret;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public static void Main(string[] args)
	{
		new HighscoreServer(int.Parse(args[0]), args[1]);
		Console.WriteLine("highscore server on http://127.0.0.1:" + args[0] + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Stop() { listener.Close(); }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (HttpListenerException) { return; }
			catch (ObjectDisposedException) { return; }
			NameValueCollection form;
			using (StreamReader reader = new StreamReader(context.Request.InputStream))
				form = HttpUtility.ParseQueryString(reader.ReadToEnd());
			string path = context.Request.Url.AbsolutePath, reply;
			lock (best)
				reply = path.EndsWith("/postscore.php") ? Post(form) : path.EndsWith("/gethighscore.php") ? List(form) : null;
			context.Response.StatusCode = reply == null ? 404 : 200;
			byte[] body = Encoding.UTF8.GetBytes(reply ?? "not found");
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	string Post(NameValueCollection f)
	{
		string[] fields = { "vk_id", "vk_name", "vk_photo", "score", "monet", "visits", "hash" };
		foreach (string name in fields) if (f[name] == null) return "error: missing " + name;
		string hash = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(f["vk_id"] + f["vk_photo"] + f["score"] + f["monet"] + f["visits"] + secret))).ToLowerInvariant();
		if (hash != f["hash"]) return "error: bad hash";
		if (!int.TryParse(f["score"], out int score) || !int.TryParse(f["monet"], out int monet)) return "error: bad number";
		if (!best.TryGetValue(f["vk_id"], out Entry e) || e.score < score)
			best[f["vk_id"]] = new Entry { id = f["vk_id"], name = f["vk_name"], photo = f["vk_photo"], score = score, monet = monet };
		return "done";
	}

	string List(NameValueCollection f)
	{
		int limit = int.TryParse(f["limit"], out int l) ? l : 100;
		StringBuilder sb = new StringBuilder();
		foreach (Entry e in best.Values.OrderByDescending(e => e.score).Take(limit))
			sb.Append(e.photo).Append('\n').Append(e.name).Append('\n').Append(e.score).Append('\n').Append(e.monet).Append('\n').Append(e.id).Append('\n');
		return sb.ToString();
	}
}
