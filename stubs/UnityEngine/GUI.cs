// Stand-in of the engine's immediate-mode GUI: run once for each of the frame's mouse events (a
// press, a release), then once to repaint; what the repaint draws is recorded (absolute rects,
// y down) so that the host can print and click it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FontStyle { Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleCenter, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState { public Color textColor; }
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
	}
	public class GUISkin : Object { }
	public enum EventType { MouseDown, MouseUp, Repaint }

	/// <summary>The event being handled, in GUI coordinates (y down), local to the window being drawn.</summary>
	public class Event
	{
		public static Event current;
		public EventType type;
		public Vector2 mousePosition;
		public int button;
	}

	public static class GUI
	{
		public struct Drawn
		{
			public string kind, text;
			public Rect rect;
		}
		public delegate void WindowFunction(int id);
		/// <summary>What the last frame drew.</summary>
		public static readonly List<Drawn> drawn = new List<Drawn>();
		static Vector2 offset;
		public static GUISkin skin { set { } }

		/// <summary>The frame's events, in the order the engine sends them.</summary>
		internal static IEnumerable<EventType> Events()
		{
			if (Input.GetMouseButtonDown(0)) yield return EventType.MouseDown;
			if (Input.GetMouseButtonUp(0)) yield return EventType.MouseUp;
			yield return EventType.Repaint;
		}
		internal static void BeginEvent(EventType type)
		{
			drawn.Clear();
			offset = Vector2.zero;
			Vector3 m = Input.mousePosition;
			Event.current = new Event { type = type, mousePosition = new Vector2(m.x, Screen.height - m.y) };
		}
		static void Record(string kind, string text, Rect r)
		{
			drawn.Add(new Drawn { kind = kind, text = text ?? "", rect = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height) });
		}
		/// <summary>True when the mouse is released in the rect.</summary>
		public static bool Button(Rect position, string text)
		{
			Record("button", text, position);
			return Event.current.type == EventType.MouseUp && position.Contains(Event.current.mousePosition);
		}
		public static void Label(Rect position, string text) { Record("label", text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", text, position); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", image ? image.name : "", position); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTexture(position, image); }
		/// <summary>Runs func with coordinates inside the window, and returns the rect.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("window", text, clientRect);
			Vector2 saved = offset;
			offset = new Vector2(offset.x + clientRect.x, offset.y + clientRect.y);
			Event.current.mousePosition = new Vector2(Event.current.mousePosition.x - clientRect.x, Event.current.mousePosition.y - clientRect.y);
			func(id);
			Event.current.mousePosition = new Vector2(Event.current.mousePosition.x + clientRect.x, Event.current.mousePosition.y + clientRect.y);
			offset = saved;
			return clientRect;
		}
	}
}
