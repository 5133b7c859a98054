using UnityEngine;

namespace SelbeRio.Visual
{
	/// <summary>Tween durations for a steady speed: time seconds for every distance units moved.</summary>
	public class TimeCalculator
	{
		int distance;
		float time;

		public TimeCalculator(int distance, float time)
		{
			this.distance = distance;
			this.time = time;
		}

		public float calcTime(Vector3 from, Vector3 to)
		{
			return Vector3.Distance(from, to) / distance * time;
		}
	}
}
