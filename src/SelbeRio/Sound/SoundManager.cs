using System.Collections.Generic;
using UnityEngine;

namespace SelbeRio.Sound
{
	/// <summary>Holds the BACKGROUND, SFX and VOICE layers and plays their sounds.</summary>
	public class SoundManager
	{
		static SoundManager instance;

		Dictionary<string, SoundLayer> layers = new Dictionary<string, SoundLayer>();
		GameObject player;

		SoundManager()
		{
			// One layer per SoundType name; any other name throws KeyNotFoundException in
			// getLayerByName.
			foreach (string name in System.Enum.GetNames(typeof(SoundType)))
				layers[name] = new SoundLayer(name);
		}

		public static SoundManager getInstance()
		{
			if (instance == null)
				instance = new SoundManager();
			return instance;
		}

		/// <summary>Forgets the sounds added; the layers keep their volume.</summary>
		public static void reset()
		{
			foreach (SoundLayer layer in getInstance().layers.Values)
				layer.sounds.Clear();
		}

		public SoundClip addSound(AudioClip clip, SoundType type)
		{
			return addSound(clip, type.ToString());
		}

		public SoundClip addSound(AudioClip clip, string layerName)
		{
			SoundLayer layer = getLayerByName(layerName);
			SoundClip sound = new SoundClip(clip, layer);
			// Keyed by clip name: a second clip with the same name replaces the first.
			layer.sounds[clip.name] = sound;
			return sound;
		}

		public SoundLayer getLayerByName(string name)
		{
			return layers[name];
		}

		public AudibleSound Play(SoundClip sound)
		{
			// One holder object survives scene loads; each Play adds another AudioSource to it, at
			// the layer's current volume.
			if (player == null)
			{
				player = new GameObject("SoundManager");
				Object.DontDestroyOnLoad(player);
			}
			AudioSource source = player.AddComponent<AudioSource>();
			source.clip = sound.clip;
			source.volume = sound.layer.Volume;
			source.Play();
			AudibleSound playing = new AudibleSound(source);
			sound.layer.add(playing);
			return playing;
		}

		public void StopAll()
		{
			foreach (SoundLayer layer in layers.Values)
				layer.StopAll();
		}
	}
}
