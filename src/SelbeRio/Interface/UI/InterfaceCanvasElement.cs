/*
 * Abstract base for UI elements on a Canvas; subclasses implement Activate and closeMe, and call
 * dispatchClosed to notify ElementClosed listeners.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Interface.UI {

	public abstract class InterfaceCanvasElement : MonoBehaviour {
		protected Canvas canvas;

		public abstract void Activate ();

		public abstract void closeMe ();

		public event UnityAction<InterfaceCanvasElement> ElementClosed;

		protected virtual void dispatchClosed () {
			if (ElementClosed != null) {
				ElementClosed (this);
			}
		}

		/// <summary>
		/// Overrides must call base.Awake, or canvas stays null.
		/// </summary>
		protected virtual void Awake () {
			canvas = GetComponent<Canvas> ();
		}
	}
}
