using UnityEngine;
using SelbeRio.Events;

namespace SelbeRio
{
	namespace Interface
	{
		/// <summary>
		/// Class that handles a button that opens the publisher's Play Store page
		/// </summary>
		public class PlayStoreButton : MonoBehaviour
		{
			/// <summary>
			/// Gets or add a MouseEventSystem, subsribes to the Mouse Event and waits for click on game object that has this script
			/// </summary>
			void Start()
			{
				// GetOrAddComponent makes sure a MouseEventSystem exists, so the button works
				// without one being added in the editor.
				gameObject.GetOrAddComponent<MouseEventSystem> ().MouseEvent += playButtonPress;
			}

			/// <summary>
			/// Opens the play store URL in the device browser
			/// </summary>
			/// <param name="target">Unused parameter</param>
			/// <param name="type">The state/event of the MouseClick</param>
			void playButtonPress(GameObject target, MouseEventType type)
			{
				// Only MouseDown opens the store. Other event types that reach this handler are
				// ignored.
				if (type == MouseEventType.MouseDown)
				{
					Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Studio");
				}
			}
			/// <summary>
			/// Unused function
			/// </summary>
			void Update()
			{
			}
		}
	}
}
