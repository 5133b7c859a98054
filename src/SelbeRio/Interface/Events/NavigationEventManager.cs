/*
 * Exposes the most recently awakened instance statically and resets NavigationEventSystem when it
 * is destroyed.
 */
using UnityEngine;

namespace SelbeRio.Interface.Events
{
	public class NavigationEventManager : MonoBehaviour {

		public static NavigationEventManager Instance;


		void Awake()
		{
			Instance = this;
		}

		void OnDestroy()
		{
			NavigationEventSystem.reset();
		}
	}
}
