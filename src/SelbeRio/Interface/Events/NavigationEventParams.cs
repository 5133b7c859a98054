/*
 * Carries the phase of a navigation event, the kind of target and an optional target name that
 * defaults to empty.
 */
namespace SelbeRio.Interface.Events
{
	public class NavigationEventParams{

		public enum EventType{
			START, COMPLETE
		}

		public enum NavigationTargetType
		{
			CAPITOL, GAME,GAME_DIFICULTY,MOVIE,MAIN
		}
		
		public EventType type;
		public string navigationTarget;
		public NavigationTargetType targetType;

		/// <summary>
		/// Targets identified by kind alone can leave out navigationTarget.
		/// </summary>
		public NavigationEventParams(EventType type, NavigationTargetType targetType, string navigationTarget = ""){
			this.type = type;
			this.navigationTarget = navigationTarget;
			this.targetType = targetType;
		}
	}
}
