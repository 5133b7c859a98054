/*
 * Swaps between the normal and hover sprites and sets the hand cursor as the mouse enters and
 * leaves, for objects drawn by a SpriteRenderer.
 */
using UnityEngine;
using SelbeRio.Events;
using UnityEngine.UI;

namespace SelbeRio.Interface
{
	public class InterfaceButton : MonoBehaviour
	{


		public Texture2D handCursor;

		public Sprite normalState;
		
		public Sprite overState;
		
		[System.NonSerialized]
		private MouseEventSystem mEventSystem;
		
		protected void Awake()
		{
			// Objects with a UI Image are skipped entirely; any other object gets a
			// MouseEventSystem, and mouse move capture is switched on for the shared
			// MouseEventProccessor.
			if(this.gameObject.GetComponent<Image>() == null)
			{

				mEventSystem = this.gameObject.GetOrAddComponent<MouseEventSystem>();
 
				MouseEventProccessor.Instance.captureMouseMouveEvents = true;
				
				mEventSystem.MouseEvent += HandleMouseEvent;
			}
		}
		
		private void HandleMouseEvent(GameObject target, MouseEventType type)
		{
			if (type == MouseEventType.ENTER)
			{
				GetComponent<SpriteRenderer>().sprite = overState;
				Cursor.SetCursor(handCursor, Vector2.zero, CursorMode.Auto);
			}
			else if (type == MouseEventType.EXIT)
			{
				GetComponent<SpriteRenderer>().sprite = normalState;
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			}
		}
	}

}
