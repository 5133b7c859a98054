// Stand-in for the Unity engine's modules the game uses: events, scenes, UI, event data, analytics
// and video. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		/// <summary>The scene changes at the end of the frame.</summary>
		public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
		internal static void RaiseLoaded(string name) { if (sceneLoaded != null) sceneLoaded(new Scene { name = name }, LoadSceneMode.Single); }
		internal static void ClearListeners() { sceneLoaded = null; }
	}
}

namespace UnityEngine.UI
{
	public class Selectable : Behaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour { }

	public class InputField : Selectable { public string text = string.Empty; }

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		float current;
		public float value
		{
			get { return current; }
			set { float v = Mathf.Clamp01(value); if (v == current) return; current = v; onValueChanged.Invoke(v); }
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
	}

	public class Dropdown : Selectable
	{
		public class OptionData { public string text; public OptionData(string text) { this.text = text; } }
		public class DropdownEvent : UnityEvent<int> { }
		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		int current;
		/// <summary>
		/// Any int is stored and reported here, with no check against the options; Unity's Dropdown
		/// clamps the value into the range of its options list.
		/// </summary>
		public int value { get { return current; } set { if (current == value) return; current = value; onValueChanged.Invoke(value); } }
		public void AddOptions(List<string> texts) { options.AddRange(texts.Select(t => new OptionData(t))); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			// Only prints the event name and its pairs to the console and always returns Ok;
			// Unity's Analytics sends the event and can return other results.
			Console.WriteLine("[analytics] " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Video
{
	/// <summary>Shows no picture: a movie "plays" for length seconds, then loopPointReached is raised.</summary>
	public class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);
		public event EventHandler loopPointReached;
		public string url;
		/// <summary>
		/// Fixed at three seconds whatever url is set; in Unity this is the length of the loaded
		/// clip.
		/// </summary>
		public double length { get { return 3.0; } }
		public bool isPlaying { get; private set; }
		float startTime;

		public void Play()
		{
			isPlaying = true;
			startTime = Time.time;
			Console.WriteLine("[movie] play " + url);
		}
		public void Stop() { isPlaying = false; }

		void Update()
		{
			if (!isPlaying || Time.time - startTime < length) return;
			isPlaying = false;
			Console.WriteLine("[movie] end " + url);
			if (loopPointReached != null) loopPointReached(this);
		}
	}
}
