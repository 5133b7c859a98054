using UnityEngine;

namespace SelbeRio.Interface.Navigation
{
	/// <summary>
	/// On the loading screen prefab; the Navigator shows a copy while a scene loads.
	/// </summary>
	public class LoadingScreen : MonoBehaviour
	{
		public void Close()
		{
			Destroy(this.gameObject);
		}
	}
}
