using System.Collections.Generic;
using UnityEngine;

namespace SelbeRio.Sound
{
	/// <summary>A named group of sounds sharing one volume.</summary>
	public class SoundLayer
	{
		public readonly string name;

		float volume = 1f;
		internal Dictionary<string, SoundClip> sounds = new Dictionary<string, SoundClip>();
		List<AudibleSound> playing = new List<AudibleSound>();

		public SoundLayer(string name)
		{
			this.name = name;
		}

		/// <summary>Applied to what the layer plays, also to its sounds still playing.</summary>
		public float Volume
		{
			get { return volume; }
			set
			{
				volume = value;
				clean();
				foreach (AudibleSound sound in playing)
					sound.source.volume = value;
			}
		}

		/// <summary>The sound added from the clip of that name; throws KeyNotFoundException when there is none.</summary>
		public SoundClip getSoundByName(string name)
		{
			return sounds[name];
		}

		internal void add(AudibleSound sound)
		{
			clean();
			playing.Add(sound);
		}

		internal void StopAll()
		{
			foreach (AudibleSound sound in playing)
				sound.Stop();
		}

		/// <summary>Drops the sounds that ended, with their AudioSource.</summary>
		void clean()
		{
			for (int i = playing.Count - 1; i >= 0; i--)
			{
				AudioSource source = playing[i].source;
				if (source != null && source.isPlaying)
					continue;
				if (source != null)
					Object.Destroy(source);
				playing.RemoveAt(i);
			}
		}
	}
}
