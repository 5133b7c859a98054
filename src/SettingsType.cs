using UnityEngine;

/// <summary>
/// A type of scene settings
/// </summary>
public enum SettingsType
{
	/// <summary>
	/// A default resolution for the scene
	/// </summary>
	RESOLUTION, 
	/// <summary>
	/// The default volume for the background sound
	/// </summary>
	BACKGROUND_VOLUME, 
	/// <summary>
	/// The default volume for sound effects
	/// </summary>
	SFX_VOLUME, 
	/// <summary>
	/// The default volume for voices in the scene
	/// e.g. the presenter
	/// </summary>
	VOICE_VOLUME,
	/// <summary>
	/// The default volume for the games or other scenes on different scenes
	/// </summary>
	MOVIE_VOLUME,
	/// <summary>
	/// Quality of the scene
	/// </summary>
	QUALITY,
	/// <summary>
	/// Whether the global intro should be played
	/// </summary>
	PLAYED_INTRO,
	/// <summary>
	/// Whether the server is offline and the video with the offline message should be shown
	/// </summary>
	OFFLINE_VIDEO,
	/// <summary>
	/// The answer to the ggs-question whether to save the login data
	/// </summary>
	GGS_ASK_STATE,
	/// <summary>
	/// The answer to the ggs-question whether to use auto-login
	/// </summary>
	GGS_AUTO_LOGIN,
	/// <summary>
	/// Whether the player has bought the full version of the game or not
	/// </summary>
	OWNS_FULL_VERSION,
	/// <summary>
	/// The last used product key
	/// </summary>
	USED_KEY,
	/// <summary>
	/// Whether the game should ask for an update from now on
	/// </summary>
	PROMPT_FOR_UPDATE,
	/// <summary>
	/// The game version
	/// </summary>
	VERSION
}

/// <summary>
/// The delegate that has to be implemented by the specific
/// method that can handle a settings change
/// </summary>
/// <param name="type"></param>
public delegate void SettingsTypeDelegate(SettingsType type);
