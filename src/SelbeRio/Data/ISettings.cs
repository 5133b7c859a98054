/*
 * Declares the persistent user settings that the rest of the code reads through
 * SettingsFactory.Settings.
 */
using UnityEngine;

namespace SelbeRio.Data
{
	/// <summary>
	/// The user's settings; SettingsChanged tells which one changed.
	/// </summary>
	public interface ISettings
	{
		bool OwnsFullVersion { get; set; }
		bool UsedKeyToActivate { get; set; }
		float backgroundVolume { get; set; }
		float sfxVolume { get; set; }
		float voiceVolume { get; set; }
		/// <summary>
		/// When false, VideoDownloader downloads nothing and goes straight to DRM.
		/// </summary>
		bool OfflineVideoStorage { get; set; }
		bool playedIntro { get; set; }
		Resolution resolution { get; set; }
		bool isFullScreen { get; set; }

		Resolution getActualCurrentResolution();

		event SettingsTypeDelegate SettingsChanged;
	}
}
