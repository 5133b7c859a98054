using UnityEngine;

namespace SelbeRio.Sound
{
	/// <summary>
	/// Pairs a clip with the layer whose volume it plays at.
	/// </summary>
	public class SoundClip
	{
		public readonly AudioClip clip;
		public readonly SoundLayer layer;

		public SoundClip(AudioClip clip, SoundLayer layer)
		{
			this.clip = clip;
			this.layer = layer;
		}
	}
}
