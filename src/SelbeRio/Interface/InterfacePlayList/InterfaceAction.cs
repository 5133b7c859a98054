using SelbeRio.Interface.CapitolInterface;

namespace SelbeRio.Interface.InterfacePlayList
{
	public enum ActionType { NONE, MOVIE, GAME, JUMPER }

	public enum ActionSubType { NORMAL, PART, NON_VISUAL, GAME_DIFICULTY }

	/// <summary>
	/// One step of a chapter's playlist: a movie or a game scene named by target.
	/// </summary>
	[System.Serializable]
	public class InterfaceAction
	{
		public static IInterfaceActionNameParser nameParser = new InterfaceActionNameParser();

		public ActionType type;
		public ActionSubType subType;
		public string target;

		public IElement parseName()
		{
			return nameParser.parse(this);
		}

		public override string ToString()
		{
			return type + " " + subType + " " + target;
		}
	}
}
