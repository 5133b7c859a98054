/*
 * Leaves a game for the chapter screen on mouse release or on Escape, stepping the action list
 * back first.
 */
using SelbeRio.Events;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.InterfacePlayList;
using UnityEngine;
using SelbeRio.Interface.Navigation;
using SelbeRio.Sound;

namespace SelbeRio.Interface {
	public class GameCloseButton : MonoBehaviour
	{
		protected bool canExit = true;

		public void Start ()
		{
			this.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += handleCloseGame;	
			
		}
		
		protected void handleCloseGame(GameObject target,MouseEventType type)
		{
			if(type == MouseEventType.RELEASE_IN)
			{
				doExit();				
			}

		}

		protected virtual void doExit ()
		{
			// canExit lets the exit run only once, and nothing happens while Navigator is loading
			// a level.
			if (canExit) {

				if(Navigator.getInstance().isLoading)
				{
					return;
				}
				canExit =false;

				// The index steps back one, then further past any actions of type NONE, so
				// currentIndex ends on the nearest earlier action of another type.
				ActionList.currentChapter.currentIndex --;
				
				
				while(ActionList.currentChapter.CurrentAction.type == ActionType.NONE){			
					ActionList.currentChapter.currentIndex --;
				}
				
				NavigationEventSystem.getInstance ().
					dispatchNavivigationStartEvent (new NavigationEventParams (
						NavigationEventParams.EventType.START,
						NavigationEventParams.NavigationTargetType.CAPITOL));
				
			}

		}

		protected void Update()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				doExit();			
			}
		}
	}

}
