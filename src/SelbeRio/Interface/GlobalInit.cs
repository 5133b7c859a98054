/*
 * Runs startup after the first frame: registers the save data as the settings source, sets the
 * loading screen, applies the saved quality level and sound volumes, then starts a version check
 * whose callback opens the logo video whatever the result.
 */
using UnityEngine;
using System.Collections;
using SelbeRio.Interface.Video;
using SelbeRio.Interface.Navigation;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.Standalone;
using SelbeRio.Data;
using SelbeRio.Sound;

namespace SelbeRio.Interface 
{
	public class GlobalInit : MonoBehaviour
	{

		public GameObject loadingScreenPrefab;

		private void Awake()
		{
			FullscreenPlayer.isDebug = false;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			StartCoroutine(DoGlobalInit());
		}

		private IEnumerator DoGlobalInit()
		{
			// The setup runs after the first frame ends, so the Awake and Start of every object in
			// the scene have already run.
			yield return new WaitForEndOfFrame();

			SettingsFactory.setSettingsReference(SelbeRio.Interface.Data.SaveDataManager.getInstance());
			Navigator.getInstance().setLoadingScreenPrefab<LoadingScreen>(loadingScreenPrefab);

			if(QualitySettings.GetQualityLevel() != SaveDataManager.getInstance().QualityLevel)
			{
				QualitySettings.SetQualityLevel(SaveDataManager.getInstance().QualityLevel);
			}

			SoundLayer backgroundLayer = SoundManager.getInstance().getLayerByName("BACKGROUND");
			SoundLayer sfxLayer = SoundManager.getInstance().getLayerByName("SFX");
			SoundLayer voiceLayer = SoundManager.getInstance().getLayerByName("VOICE");
			
			backgroundLayer.Volume = SaveDataManager.getInstance().backgroundVolume;
			
			sfxLayer.Volume = SaveDataManager.getInstance().sfxVolume;
			
			voiceLayer.Volume = SaveDataManager.getInstance().voiceVolume;

			// The check object is not stored; its result reaches versionCheckDone through
			// VersionCheckComplete.
			new VersionCheck(new System.Version(ProductConfig.getInstance().VERSION_STRING), ProductConfig.getInstance().VERSION_FILE_NAME, this).VersionCheckComplete = versionCheckDone;
		}
		
		private void versionCheckDone(VersionCheckState state)
		{

			// Every state, failures included, is only logged and then startup continues to the
			// logo, so no result stops startup.
			switch(state)
			{
			case VersionCheckState.NEWER_ON_SERVER:
				Debug.Log("Server has newer version!");
				break;
			case VersionCheckState.OK:
				Debug.Log("Client has right version.");
				break;
			default:
				Debug.Log("Version check failed, move on!");
				break;
			}

			openLogo();
		}


		/// <summary>
		/// Configures logo.mp4 from streaming assets, then loads the VideoPlayer scene.
		/// </summary>
		private void openLogo()
		{

		    MovieConfig.Create ("logo.mp4", "VideoDownloader", "VideoDownloader", false, false,false,false,true,MovieConfig.MovieType.STREAMING_ASSETS);
			Navigator.getInstance().LoadLevel("VideoPlayer");

		}
	}
}
