using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SelbeRio.Interface.UI {
	/// <summary>
	/// Message dialog with an OK button, or YES/NO buttons that answer NO when the time runs out
	/// </summary>
	public class MessageBox : InterfaceCanvasElement {
		public enum MessageBoxType { OK, YES_NO_TIMEOUT }

		public enum MessageBoxButton { OK, YES, NO }

		/// <summary>
		/// Raised once with the answer; the subscribers are then cleared
		/// </summary>
		public event UnityAction<MessageBoxButton> MessageBoxButtonPressed;

		public Text text;
		public Button okButton;
		public Button yesButton;
		public Button noButton;

		void Start () {
			okButton.onClick.AddListener (() => answer (MessageBoxButton.OK));
			yesButton.onClick.AddListener (() => answer (MessageBoxButton.YES));
			noButton.onClick.AddListener (() => answer (MessageBoxButton.NO));
		}

		/// <summary>
		/// Shows the message; %T% in it stands for the seconds left
		/// </summary>
		public void Activate (MessageBoxType type, string text, int seconds = 0) {
			Activate ();
			StopAllCoroutines ();
			okButton.gameObject.SetActive (type == MessageBoxType.OK);
			yesButton.gameObject.SetActive (type == MessageBoxType.YES_NO_TIMEOUT);
			noButton.gameObject.SetActive (type == MessageBoxType.YES_NO_TIMEOUT);
			this.text.text = text.Replace ("%T%", seconds.ToString ());
			if (type == MessageBoxType.YES_NO_TIMEOUT) {
				StartCoroutine (countDown (text, seconds));
			}
		}

		IEnumerator countDown (string message, int seconds) {
			while (seconds > 0) {
				yield return new WaitForSeconds (1f);
				seconds--;
				text.text = message.Replace ("%T%", seconds.ToString ());
			}
			answer (MessageBoxButton.NO);
		}

		private void answer (MessageBoxButton button) {
			hide ();
			UnityAction<MessageBoxButton> handlers = MessageBoxButtonPressed;
			MessageBoxButtonPressed = null;
			if (handlers != null) {
				handlers (button);
			}
			dispatchClosed ();
		}

		/// <summary>
		/// Hides the box; nothing else turns the mouse capture back on after a message
		/// </summary>
		private void hide () {
			this.gameObject.SetActive (false);
			SelbeRio.Events.MouseEventProccessor.Instance.captureEvents = true;
		}

		public override void Activate () {
			SelbeRio.Events.MouseEventProccessor.Instance.captureEvents = false;
			this.gameObject.SetActive (true);
		}

		public override void closeMe () {
			hide ();
			dispatchClosed ();
		}
	}
}
