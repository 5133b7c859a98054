using SelbeRio.Data;
using UnityEngine;

namespace SelbeRio.Interface.Data
{
	/// <summary>
	/// The settings, kept in ProductConfig's SETTINGS_FILE_NAME; each change is saved at once.
	/// </summary>
	public class SaveDataManager : ISettings
	{
		private static SaveDataManager instance;

		internal JSONSaveFile saveFile;

		public event SettingsTypeDelegate SettingsChanged;

		private SaveDataManager()
		{
			// With the persistent data path chosen, SAVEFILE_FOLDER_NAME does not affect where the
			// file goes.
			saveFile = new JSONSaveFile(ProductConfig.getInstance().SAVEFILE_FOLDER_NAME, ProductConfig.getInstance().SETTINGS_FILE_NAME, true);
			// Keys not written read as 0: not owned, no key used, offline storage off, intro not played, chapter 0.
			if (saveFile.newSaveFile)
			{
				// Defaults go only into a new file: full volumes, and the screen's present size,
				// full-screen state and quality level.
				Resolution current = getActualCurrentResolution();
				saveFile["backgroundVolume"].AsFloat = 1f;
				saveFile["sfxVolume"].AsFloat = 1f;
				saveFile["voiceVolume"].AsFloat = 1f;
				saveFile["resolutionWidth"].AsInt = current.width;
				saveFile["resolutionHeight"].AsInt = current.height;
				saveFile["isFullScreen"].AsInt = Screen.fullScreen ? 1 : 0;
				saveFile["QualityLevel"].AsInt = QualitySettings.GetQualityLevel();
				// One flush for all defaults, and no SettingsChanged events.
				saveFile.flush();
			}
		}

		/// <summary>
		/// The first call opens or creates the file, so ProductConfig must already hold the folder
		/// and file names.
		/// </summary>
		public static SaveDataManager getInstance()
		{
			if (instance == null)
			{
				instance = new SaveDataManager();
			}
			return instance;
		}

		public bool OwnsFullVersion
		{
			// Only 1 counts as true, and an absent key reads 0.
			get { return saveFile["OwnsFullVersion"].AsInt == 1; }
			set { setInt("OwnsFullVersion", value ? 1 : 0, SettingsType.OWNS_FULL_VERSION); }
		}

		public bool UsedKeyToActivate
		{
			get { return saveFile["UsedKeyToActivate"].AsInt == 1; }
			set { setInt("UsedKeyToActivate", value ? 1 : 0, SettingsType.USED_KEY); }
		}

		public float backgroundVolume
		{
			get { return saveFile["backgroundVolume"].AsFloat; }
			set { setFloat("backgroundVolume", value, SettingsType.BACKGROUND_VOLUME); }
		}

		public float sfxVolume
		{
			get { return saveFile["sfxVolume"].AsFloat; }
			set { setFloat("sfxVolume", value, SettingsType.SFX_VOLUME); }
		}

		public float voiceVolume
		{
			get { return saveFile["voiceVolume"].AsFloat; }
			set { setFloat("voiceVolume", value, SettingsType.VOICE_VOLUME); }
		}

		public bool OfflineVideoStorage
		{
			get { return saveFile["OfflineVideoStorage"].AsInt == 1; }
			set { setInt("OfflineVideoStorage", value ? 1 : 0, SettingsType.OFFLINE_VIDEO); }
		}

		public bool playedIntro
		{
			get { return saveFile["playedIntro"].AsInt == 1; }
			set { setInt("playedIntro", value ? 1 : 0, SettingsType.PLAYED_INTRO); }
		}

		public Resolution resolution
		{
			get { return new Resolution { width = saveFile["resolutionWidth"].AsInt, height = saveFile["resolutionHeight"].AsInt }; }
			set
			{
				// Width is written without a flush. The height setter then flushes both and raises
				// a single RESOLUTION event, so listeners see width and height together.
				saveFile["resolutionWidth"].AsInt = value.width;
				setInt("resolutionHeight", value.height, SettingsType.RESOLUTION);
			}
		}

		public bool isFullScreen
		{
			get { return saveFile["isFullScreen"].AsInt == 1; }
			// Full-screen changes are also reported as RESOLUTION.
			set { setInt("isFullScreen", value ? 1 : 0, SettingsType.RESOLUTION); }
		}

		/// <summary>
		/// Not part of ISettings, so it is reachable only through SaveDataManager.
		/// </summary>
		public int QualityLevel
		{
			get { return saveFile["QualityLevel"].AsInt; }
			set { setInt("QualityLevel", value, SettingsType.QUALITY); }
		}

		public Resolution getActualCurrentResolution()
		{
			// The screen's size now, not the saved choice; the refresh rate is left 0.
			return new Resolution { width = Screen.width, height = Screen.height };
		}

		private void setInt(string key, int value, SettingsType type)
		{
			saveFile[key].AsInt = value;
			changed(type);
		}

		private void setFloat(string key, float value, SettingsType type)
		{
			saveFile[key].AsFloat = value;
			changed(type);
		}

		/// <summary>
		/// Flushes before notifying, so listeners find the file saved. Setting an unchanged value
		/// still writes the file and raises the event.
		/// </summary>
		private void changed(SettingsType type)
		{
			saveFile.flush();
			if (SettingsChanged != null)
			{
				SettingsChanged(type);
			}
		}
	}
}
