using System;
using SelbeRio.Interface.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SelbeRio.Interface.Navigation
{
	/// <summary>
	/// Loads scenes, one at a time, behind the loading screen.
	/// </summary>
	public class Navigator
	{
		private static Navigator instance;

		/// <summary>
		/// True from LoadLevel until the next sceneLoaded; LoadLevel and navigationStart are
		/// ignored meanwhile.
		/// </summary>
		public bool isLoading;
		public string sceneToLoad = string.Empty;
		public NavigationEventParams currentNavParam = new NavigationEventParams(NavigationEventParams.EventType.COMPLETE, NavigationEventParams.NavigationTargetType.MAIN);

		private Func<LoadingScreen> createLoadingScreen;
		private LoadingScreen loadingScreen;

		public static Navigator getInstance()
		{
			if (instance == null)
			{
				instance = new Navigator();
			}
			return instance;
		}

		public void setLoadingScreenPrefab<T>(GameObject prefab) where T : LoadingScreen
		{
			// T must sit on the prefab's root, since GetComponent on the instance looks only
			// there.
			createLoadingScreen = () => UnityEngine.Object.Instantiate(prefab).GetComponent<T>();
		}

		public void LoadLevel(string scene)
		{
			// A request made during a load is dropped, not queued.
			if (isLoading)
			{
				return;
			}
			isLoading = true;
			sceneToLoad = scene;
			if (createLoadingScreen != null)
			{
				loadingScreen = createLoadingScreen();
				// The screen outlives the scene change it covers; sceneLoaded closes it.
				UnityEngine.Object.DontDestroyOnLoad(loadingScreen.gameObject);
			}
			// Subscribed before LoadScene, so the load's sceneLoaded is not missed.
			SceneManager.sceneLoaded += sceneLoaded;
			SceneManager.LoadScene(scene);
		}

		internal void navigationStart(NavigationEventParams navParams)
		{
			if (isLoading)
			{
				return;
			}
			// Kept only when the navigation is accepted.
			currentNavParam = navParams;
			switch (navParams.targetType)
			{
			case NavigationEventParams.NavigationTargetType.MOVIE:
				// On mobile, movies play in AndroidVideoPlayer instead.
				LoadLevel(Application.isMobilePlatform ? "AndroidVideoPlayer" : "VideoPlayer");
				break;
			case NavigationEventParams.NavigationTargetType.CAPITOL:
				LoadLevel("Interface_Capitol");
				break;
			case NavigationEventParams.NavigationTargetType.MAIN:
				LoadLevel("Interface");
				break;
			default:
				// Any other target type uses navigationTarget as the scene name.
				LoadLevel(navParams.navigationTarget);
				break;
			}
		}

		private void sceneLoaded(Scene scene, LoadSceneMode mode)
		{
			// Unsubscribes first, so the first scene loaded after LoadLevel ends the load once.
			SceneManager.sceneLoaded -= sceneLoaded;
			isLoading = false;
			sceneToLoad = string.Empty;
			if (loadingScreen != null)
			{
				loadingScreen.Close();
				loadingScreen = null;
			}
		}
	}
}
