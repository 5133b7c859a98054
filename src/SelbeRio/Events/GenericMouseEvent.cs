/*
 * Forwards Unity's mouse messages as typed events. Each subclass chooses the target that listeners
 * receive.
 */
using UnityEngine;

namespace SelbeRio.Events
{
	/// <summary>Turns the engine's OnMouse* messages into MouseEvent(target, type).</summary>
	public abstract class GenericMouseEvent<T> : MonoBehaviour
	{
		public delegate void MouseDelegate(T target, MouseEventType type);

		public event MouseDelegate MouseEvent;

		protected abstract T getTarget();

		void dispatch(MouseEventType type)
		{
			MouseEventProccessor proccessor = MouseEventProccessor.Instance;
			// Nothing is raised without subscribers or while captureEvents is off. ENTER and EXIT
			// also need captureMouseMouveEvents, which starts false.
			if (MouseEvent == null || !proccessor.captureEvents)
				return;
			if ((type == MouseEventType.ENTER || type == MouseEventType.EXIT) && !proccessor.captureMouseMouveEvents)
				return;
			MouseEvent(getTarget(), type);
		}

		protected void OnMouseDown() { dispatch(MouseEventType.LEFT_BUTTON_PRESSED); }
		protected void OnMouseUp() { dispatch(MouseEventType.Up); }
		protected void OnMouseUpAsButton() { dispatch(MouseEventType.RELEASE_IN); }
		protected void OnMouseEnter() { dispatch(MouseEventType.ENTER); }
		protected void OnMouseExit() { dispatch(MouseEventType.EXIT); }
	}
}
