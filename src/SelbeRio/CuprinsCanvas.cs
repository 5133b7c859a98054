using UnityEngine;
using UnityEngine.UI;

namespace SelbeRio
{
	namespace Interface
	{
		namespace UI
		{
			/// <summary>
			/// A canvas element (usualy dialog), that the user can close
			/// </summary>
			public class CuprinsCanvas : InterfaceCanvasElement
			{
				/// <summary>
				/// Close button reference
				/// </summary>
				public Button closeButton;

				/// <summary>
				/// Registers the close button listener
				/// </summary>
				void Start () 
				{
					closeButton.onClick.AddListener (closeMe);
				}

				/// <summary>
				/// Close the canvas element and sends the event notification
				/// </summary>
				public override void closeMe ()
				{
					this.gameObject.SetActive (false);
					// Invoke looks the method up by name, so renaming dispatchClosed breaks it.
					// Listeners are notified 0.1 s after the canvas hides.
					Invoke ("dispatchClosed", 0.1f);
				}

				/// <summary>
				/// Activates the element and disables event caputering in the event system
				/// </summary>
				public override void Activate ()
				{
					// Mouse event capture is turned off while this canvas is shown.
					SelbeRio.Events.MouseEventProccessor.Instance.captureEvents = false;
					this.gameObject.SetActive (true);
				}
			}
		}
	}
}
