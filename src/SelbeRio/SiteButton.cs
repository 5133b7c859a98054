using UnityEngine;
using SelbeRio.Events;

namespace SelbeRio
{
	namespace Interface
	{
		/// <summary>
		/// Site button: the obj which has this script and is clicked will open the defined site in external web browser
		/// </summary>
		public class SiteButton : MonoBehaviour
		{
			/// <summary>
			/// URL of website
			/// </summary>
			public string url = "http://publisher.example";

			/// <summary>
			/// Subscribes to event
			/// </summary>
			void Start ()
			{
				// This creates the MouseEventSystem when it is missing, so the click source need
				// not be set up by hand.
				gameObject.GetOrAddComponent<MouseEventSystem> ().MouseEvent += SiteButton_MouseEvent;
			}

			/// <summary>
			/// Determines if the mouse is down. If so opens the browser
			/// </summary>
			/// <param name="target">Target gameobject. Not used.</param>
			/// <param name="type">Type of mouse event.</param>
			void SiteButton_MouseEvent (GameObject target, MouseEventType type)
			{
				if (type == MouseEventType.MouseDown) {
					// url holds the inspector value. The default in code applies only to newly
					// added components.
					Application.OpenURL (url);
				}
			}
		}
	}
}
