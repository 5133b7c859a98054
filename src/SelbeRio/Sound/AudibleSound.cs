using UnityEngine;

namespace SelbeRio.Sound
{
	/// <summary>A sound being played, by its own AudioSource.</summary>
	public class AudibleSound
	{
		public readonly AudioSource source;

		public AudibleSound(AudioSource source)
		{
			this.source = source;
		}

		public void Stop()
		{
			if (source != null)
				source.Stop();
		}
	}
}
