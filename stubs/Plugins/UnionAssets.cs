// Stand-in of the store plugins' event base (UnionAssets.FLE): listeners by event name,
// dispatched with a CEvent whose data the sender gives.
using System.Collections.Generic;

namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction();
	public delegate void DataEventHandlerFunction(CEvent e);

	public class CEvent
	{
		public CEvent(object data) { this.data = data; }
		public object data { get; private set; }
	}

	public class EventDispatcher
	{
		readonly List<KeyValuePair<string, object>> listeners = new List<KeyValuePair<string, object>>();
		public void addEventListener(string eventName, EventHandlerFunction handler) { listeners.Add(new KeyValuePair<string, object>(eventName, handler)); }
		public void addEventListener(string eventName, DataEventHandlerFunction handler) { listeners.Add(new KeyValuePair<string, object>(eventName, handler)); }
		public void removeEventListener(string eventName, EventHandlerFunction handler) { listeners.Remove(new KeyValuePair<string, object>(eventName, handler)); }
		public void removeEventListener(string eventName, DataEventHandlerFunction handler) { listeners.Remove(new KeyValuePair<string, object>(eventName, handler)); }
		protected void dispatch(string eventName, object data = null)
		{
			foreach (KeyValuePair<string, object> l in listeners.ToArray())
			{
				if (l.Key != eventName) continue;
				if (l.Value is EventHandlerFunction f) f();
				else ((DataEventHandlerFunction)l.Value)(new CEvent(data));
			}
		}
	}
}

/// <summary>One instance per type, made on first use.</summary>
public abstract class SA_Singleton<T> : UnionAssets.FLE.EventDispatcher where T : SA_Singleton<T>, new()
{
	static T _instance;
	public static T instance { get { return _instance ?? (_instance = new T()); } }
	public static bool IsDestroyed { get { return _instance == null; } }
}
