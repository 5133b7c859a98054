using UnityEngine;

namespace SelbeRio.Common
{
	/// <summary>On the camera: keeps its aspect matched to the resolution.</summary>
	public class EDUCam : MonoBehaviour
	{
		public static EDUCam Instance;

		void Awake()
		{
			Instance = this;
		}

		public void updateAspect(int width, int height)
		{
			GetComponent<Camera>().aspect = (float)width / height;
		}
	}
}
