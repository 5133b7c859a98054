using System.IO;
using SelbeRio.Data;
using SelbeRio.Interface.InterfacePlayList;
using SelbeRio.Interface.Navigation;
using UnityEngine;
using UnityEngine.Video;

namespace SelbeRio.Interface.Video
{
	/// <summary>
	/// Plays the queued MovieConfig, then goes where it says.
	/// </summary>
	public class FullscreenPlayer : MonoBehaviour
	{
		public static bool isDebug;

		public VideoPlayer player;
		/// <summary>
		/// Holds GameControl's restart and continue buttons.
		/// </summary>
		public GameObject restartAndContinue;

		private MovieConfig config;

		void Start()
		{
			player.loopPointReached += movieEnded;
			GetConfig();
		}

		public void GetConfig()
		{
			config = MovieConfig.Consume();
			// Nothing queued: back to the Interface scene.
			if (config == null)
			{
				Navigator.getInstance().LoadLevel("Interface");
				return;
			}

			// StreamingAssets movies come from the build; others use the saved copy if offline
			// storage is on and it exists, else the stream.
			string downloaded = Path.Combine(Application.persistentDataPath, config.targetMovie);
			if (config.type == MovieConfig.MovieType.STREAMING_ASSETS)
			{
				player.url = Application.streamingAssetsPath + "/" + config.targetMovie;
			}
			else if (SettingsFactory.Settings.OfflineVideoStorage && File.Exists(downloaded))
			{
				player.url = downloaded;
			}
			else
			{
				player.url = ProductConfig.getInstance().STREAMING_URL_BASE + config.targetMovie;
			}
			if (isDebug)
			{
				Debug.Log("Playing " + player.url);
			}
			player.Play();
		}

		void Update()
		{
			if (config != null && config.skipable && Input.GetKeyDown(KeyCode.Escape))
			{
				player.Stop();
				movieEnded(player);
			}
		}

		private void movieEnded(VideoPlayer source)
		{
			MovieConfig ended = config;
			// Cleared first so Update ignores Escape once the movie has ended.
			config = null;
			// Buttons win over targetScene, which wins over the chapter's next action.
			if (ended.showRestartAndContinue)
			{
				restartAndContinue.SetActive(true);
			}
			else if (ended.targetScene != string.Empty)
			{
				Navigator.getInstance().LoadLevel(ended.targetScene);
			}
			else if (!ended.isNonChapterVideo)
			{
				ActionList.currentChapter.ProccessAction();
			}
		}
	}
}
