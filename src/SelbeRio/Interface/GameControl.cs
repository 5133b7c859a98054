/*
 * Wires the continue and restart buttons shown after a game. Both set the navigation target to
 * CAPITOL, then load either the chapter interface or the same game scene again.
 */
using SelbeRio.Interface.Navigation;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.InterfacePlayList;
using SelbeRio.Interface;
using UnityEngine;
using SelbeRio.Events;
using SelbeRio.Sound;

namespace SelbeRio.Interface {
	public class GameControl : MonoBehaviour
	{
		public GameObject continueButton;		
		public GameObject restartButton;

		/// <summary>
		/// Static fields keep their values across scene loads; restart builds the scene name from
		/// them.
		/// </summary>
		public static int lastOutroGameIndex;
		public static int lastOutroCapIndex;



		public void Awake()
		{
			continueButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += doContinueClick;
			restartButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += doRestartClick;
		}
		
		
		private void doContinueClick(GameObject target, MouseEventType type)
		{
			if(type == MouseEventType.RELEASE_IN)
			{
				Navigator.getInstance().currentNavParam.targetType = 
					NavigationEventParams.NavigationTargetType.CAPITOL;
				Navigator.getInstance().LoadLevel("Interface_Capitol");
			}
		}
		
		private void doRestartClick(GameObject target, MouseEventType type)
		{
			if(type == MouseEventType.RELEASE_IN)
			{				
				
				Navigator.getInstance().currentNavParam.targetType = 
					NavigationEventParams.NavigationTargetType.CAPITOL;
				
				// For example, chapter index 2 and game index 3 give the scene name cap2game3.
				Navigator.getInstance().LoadLevel(("cap" + lastOutroCapIndex + "game" + lastOutroGameIndex));
			}
		}

	}
}
