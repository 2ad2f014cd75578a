// Stand-in of the engine's platform services: saved preferences, the application, the log, web
// requests and the Java bridge of the Android build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Kept in a file in the user's config folder, so that it survives a restart.</summary>
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "ballchain", "playerprefs.txt");
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int eq = line.LastIndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
					}
				return values;
			}
		}
		/// <summary>Drops what is in memory and not saved; the next read loads the file again.</summary>
		public static void Reload() { values = null; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum SystemLanguage { English, German, Russian, Spanish, Unknown }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "game";
		public static bool isEditor { get { return false; } }
		/// <summary>From the process locale (LANG): ru, en, de and es; anything else is Unknown.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				if (lang.StartsWith("ru")) return SystemLanguage.Russian;
				if (lang.StartsWith("en")) return SystemLanguage.English;
				if (lang.StartsWith("de")) return SystemLanguage.German;
				if (lang.StartsWith("es")) return SystemLanguage.Spanish;
				return SystemLanguage.Unknown;
			}
		}
		public static void Quit() { Engine.quit = true; }
		/// <summary>Prints the script that the web page would run.</summary>
		public static void ExternalEval(string script) { Debug.Log("ExternalEval: " + script); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.output.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>
	/// A real HTTP request, done when made: GET, or a form POST. Only addresses that start with one
	/// of the run's permitted prefixes are contacted; any other fails at once.
	/// </summary>
	public sealed class WWW
	{
		public static readonly List<string> permitted = new List<string>();
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		readonly string url;
		byte[] bytes;
		public string text { get; } = "";
		public string error { get; }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (!permitted.Exists(p => url.StartsWith(p))) { error = "address not permitted in this run: " + url; return; }
			try
			{
				HttpRequestMessage request = form == null ? new HttpRequestMessage(HttpMethod.Get, url)
					: new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
				HttpResponseMessage response = client.Send(request);
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (response.IsSuccessStatusCode) text = System.Text.Encoding.UTF8.GetString(bytes);
				else { error = (int)response.StatusCode + " " + response.ReasonPhrase; bytes = null; }
			}
			catch (Exception e) { error = e.Message; }
		}
		/// <summary>The downloaded image, or a placeholder when the download failed.</summary>
		public Texture2D texture { get { return new Texture2D { name = url, png = bytes }; } }
	}

	/// <summary>The Java side of the Android build: prints each call; the player's answer comes back through the host.</summary>
	public class AndroidJavaObject
	{
		static string objectName, openTag;
		public void Call(string methodName, params object[] args)
		{
			Debug.Log("java: " + methodName + "(" + string.Join(", ", Array.ConvertAll(args, a => "\"" + a + "\"")) + ")");
			if (methodName == "setObjectName") objectName = (string)args[0];
			else if (methodName.StartsWith("dialogBox")) openTag = (string)args[args.Length - 1];
		}
		/// <summary>The player's answer to the open dialog (positive, negative or neutral), sent by name as the Java side does; it closes the dialog.</summary>
		public static void Answer(string answer)
		{
			if (openTag == null) { Debug.Log("java: no dialog is open"); return; }
			string tag = openTag; openTag = null;
			string method = "pressed" + char.ToUpper(answer[0]) + answer.Substring(1);
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.name == objectName)
					foreach (Component c in go.components.ToArray())
						c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, new[] { typeof(string) }, null)?.Invoke(c, new object[] { tag });
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		public T CallStatic<T>(string methodName, params object[] args) where T : AndroidJavaObject, new()
		{
			Debug.Log("java: " + methodName + "()");
			return new T();
		}
	}
}
