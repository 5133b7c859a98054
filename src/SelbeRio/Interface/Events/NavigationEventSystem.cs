using SelbeRio.Interface.Navigation;

namespace SelbeRio.Interface.Events
{
	/// <summary>
	/// Carries navigation requests to the Navigator; reset() on a scene change drops the other listeners.
	/// </summary>
	public class NavigationEventSystem
	{
		public delegate void NavigationEventDelegate(NavigationEventParams navParams);

		public event NavigationEventDelegate NavigationStart;

		private static NavigationEventSystem instance;

		public static NavigationEventSystem getInstance()
		{
			if (instance == null)
			{
				instance = new NavigationEventSystem();
				instance.NavigationStart += Navigator.getInstance().navigationStart;
			}
			return instance;
		}

		public static void reset()
		{
			instance = null;
		}

		public void dispatchNavivigationStartEvent(NavigationEventParams navParams)
		{
			NavigationStart(navParams);
		}
	}
}
