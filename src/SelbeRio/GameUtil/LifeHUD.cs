using UnityEngine;

namespace SelbeRio.GameUtil
{
	public class LifeHUD : MonoBehaviour
	{
		public GameObject[] lifes;

		int lost;

		/// <summary>Hides the last shown life icon; returns the lives left.</summary>
		public int decreaseLifes()
		{
			if (lost < lifes.Length)
				lifes[lifes.Length - ++lost].SetActive(false);
			return lifes.Length - lost;
		}
	}
}
