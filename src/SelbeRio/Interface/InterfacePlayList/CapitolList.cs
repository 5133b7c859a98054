using System.Collections.Generic;

namespace SelbeRio.Interface.InterfacePlayList
{
	/// <summary>
	/// The actions of one chapter, as set in ProductConfig.
	/// </summary>
	[System.Serializable]
	public class CapitolList
	{
		public List<InterfaceAction> elements = new List<InterfaceAction>();
	}
}
