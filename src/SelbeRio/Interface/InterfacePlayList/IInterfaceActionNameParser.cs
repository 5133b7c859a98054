using SelbeRio.Interface.CapitolInterface;

namespace SelbeRio.Interface.InterfacePlayList
{
	public interface IInterfaceActionNameParser
	{
		/// <summary>
		/// Builds the IElement for one playlist action.
		/// </summary>
		IElement parse(InterfaceAction action);
	}
}
