namespace SelbeRio.Interface.CapitolInterface
{
	public enum CapElementType { LESSON, GAME }

	/// <summary>
	/// An element of the chapter screen: a lesson or a game, with its number.
	/// </summary>
	public interface IElement
	{
		CapElementType getElementType();
		int getElementID();
	}
}
