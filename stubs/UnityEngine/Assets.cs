// Stand-in of the engine's assets and renderers: nothing is drawn or played; each keeps the
// values the scripts set, so that the host can print what the screen would show.
using System;
using System.IO;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		internal byte[] png;
		/// <summary>The PNG bytes the texture was loaded from.</summary>
		public byte[] EncodeToPNG() { return png; }
	}

	public class Material
	{
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		Material _material;
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	/// <summary>Keeps the state last played.</summary>
	public class Animator : Component
	{
		public int state;
		public void Play(int stateNameHash) { state = stateNameHash; }
		public static int StringToHash(string name)
		{
			int h = 17;
			foreach (char c in name) h = unchecked(h * 31 + c);
			return h;
		}
	}

	public class AudioSource : Component
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public static class Resources
	{
		/// <summary>The file Resources/path.png beside the program, as a Texture2D; null when there is none.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file)) return null;
			return new Texture2D { name = path, png = File.ReadAllBytes(file) };
		}
	}
}

namespace TMPro
{
	public class TextMeshPro : UnityEngine.Component
	{
		public string text { get; set; } = "";
	}
}
