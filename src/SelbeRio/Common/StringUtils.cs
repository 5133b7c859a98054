using UnityEngine;

namespace SelbeRio.Common
{
	public static class StringUtils
	{
		/// <summary>"1280x720" to a Resolution of that width and height.</summary>
		public static Resolution stringToResolution(string text)
		{
			string[] parts = text.Split('x');
			Resolution resolution = new Resolution();
			resolution.width = int.Parse(parts[0]);
			resolution.height = int.Parse(parts[1]);
			return resolution;
		}
	}
}
