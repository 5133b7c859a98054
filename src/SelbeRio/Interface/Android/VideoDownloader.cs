/*
 * Runs once when its scene starts. With offline storage on, a coroutine walks every chapter's
 * actions and fetches each movie not yet saved as target.mp4 in persistentDataPath. It records the
 * outcome in the static VideoState before loading DRM, so both paths end in DRM.
 */
using System.Collections;
using System.IO;
using SelbeRio.Data;
using SelbeRio.Interface.InterfacePlayList;
using SelbeRio.Interface.Navigation;
using UnityEngine;
using UnityEngine.UI;

namespace SelbeRio.Interface.Android
{
	/// <summary>
	/// With offline storage on, downloads the chapters' movies missing locally, then goes on to "DRM".
	/// </summary>
	public class VideoDownloader : MonoBehaviour
	{
		public enum State { CHECKING, NO_SPACE, ERROR, COULD_NOT_VERIFY, DONE }

		public static State VideoState = State.CHECKING;

		public Text statusText;

		void Start()
		{
			if (!SettingsFactory.Settings.OfflineVideoStorage)
			{
				Navigator.getInstance().LoadLevel("DRM");
				return;
			}
			statusText.text = LanguageProvider.currentLanguage.getText("VIDEO_DOWNLOAD_CHECK");
			StartCoroutine(download());
		}

		private IEnumerator download()
		{
			bool reached = false;
			foreach (ActionList chapter in ActionList.chapters)
			{
				InterfaceAction action;
				// Walks each chapter's actions by index until getActionAt returns null.
				for (int i = 0; (action = chapter.getActionAt(i)) != null; i++)
				{
					string path = Path.Combine(Application.persistentDataPath, action.target + ".mp4");
					// Games and movies already on disk are skipped, so a later run fetches only
					// what is still missing.
					if (action.type != ActionType.MOVIE || File.Exists(path))
					{
						continue;
					}
					statusText.text = LanguageProvider.currentLanguage.getText("VIDEO_DOWNLOADING");
					WWW www = new WWW(ProductConfig.getInstance().DOWNLOAD_URL_BASE + action.target + ".mp4");
					yield return www;
					if (!string.IsNullOrEmpty(www.error))
					{
						// If the very first fetch fails, the result is COULD_NOT_VERIFY. A failure
						// after at least one success gives ERROR.
						finish(reached ? State.ERROR : State.COULD_NOT_VERIFY);
						yield break;
					}
					reached = true;
					try
					{
						File.WriteAllBytes(path, www.bytes);
					}
					catch (IOException e)
					{
						// A partly written file would pass as downloaded next time.
						File.Delete(path);
						// Disk full: ERROR_DISK_FULL (0x70) on Windows, ENOSPC (28) elsewhere.
						finish((e.HResult & 0xFFFF) == 0x70 || e.HResult == 28 ? State.NO_SPACE : State.ERROR);
						yield break;
					}
				}
			}
			finish(State.DONE);
		}

		private void finish(State state)
		{
			VideoState = state;
			Navigator.getInstance().LoadLevel("DRM");
		}
	}
}
