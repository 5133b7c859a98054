namespace SelbeRio.Interface.Scorekeeping
{
	/// <summary>
	/// Builds a game's scene name from chapter and game numbers, and parses it back.
	/// </summary>
	public interface ISceneNameHandler
	{
		string contruct(int cap, int game);
		int[] parse(string name);
	}
}
