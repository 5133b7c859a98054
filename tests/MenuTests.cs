// The main menu, the settings dialog and the contents dialog: MainInterface with its dialogs, from the app's start.
using System.Linq;
using System.Text.RegularExpressions;
using Prime31;
using SelbeRio.Events;
using SelbeRio.Interface;
using SelbeRio.Interface.Android;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.InterfacePlayList;
using SelbeRio.Sound;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from EngineTest's constructor, so it runs against a fresh host with an empty
/// save folder, and Menu() drives it to the main menu.
/// </summary>
public class MenuTests : EngineTest
{
	/// <summary>
	/// The tests count "play " lines with this URL in the captured console to tell how many times
	/// the intro ran.
	/// </summary>
	const string Intro = "http://publisher.example/movies/intro.mp4";

	/// <summary>
	/// MessageBox.Activate turns this off and its hide turns it back on, so reading it tells
	/// whether a dialog still holds the mouse.
	/// </summary>
	static bool Capture { get { return MouseEventProccessor.Instance.captureEvents; } }
	/// <summary>
	/// This uses activeInHierarchy, so an object also counts as hidden when any of its parents is
	/// inactive.
	/// </summary>
	static bool Shown(string name) { return Find(name).activeInHierarchy; }
	/// <summary>
	/// Messages are compared with the label's text in the current language, not with fixed strings.
	/// </summary>
	static string T(string label) { return LanguageProvider.currentLanguage.getText(label); }
	static float Volume(string layer) { return SoundManager.getInstance().getLayerByName(layer).Volume; }
	static string Message { get { return Find<Text>("messageText").text; } }

	/// <summary>The app's start; on a first start the intro plays before the menu settles.</summary>
	void Menu()
	{
		StartApp();
		// Waiting for both the movie's end line and the Interface scene keeps the checks from
		// running while the intro still plays.
		Assert.True(Host.RunUntil(() => Printed.Contains("[movie] end " + Intro) && Scene == "Interface", 10f), "the intro did not end: " + Scene);
		Host.Run(0.2f);
	}

	/// <summary>Opens a dialog from its menu button; mouse capture is off while it shows.</summary>
	static void Open(string button, string dialog)
	{
		// The dialog must show within this same call for the asserts that follow to hold.
		Host.Click(Find(button));
		Assert.True(Shown(dialog), dialog + " did not open");
		Assert.False(Capture);
	}

	[Fact]
	public void FirstStartIntroOnceThenMenu()
	{
		Menu();
		// Regex.Matches counts every occurrence in the captured output, and Single requires
		// exactly one.
		Assert.Single(Regex.Matches(Printed, "play " + Intro));
		Assert.True(SaveDataManager.getInstance().playedIntro);
		Assert.True(Shown("buyButton"));
		Assert.True(Shown("chapter1") && !Shown("chapter2"));

		Open("settingsButton", "settings");
		Host.Click(Find("settingsClose"));
		Assert.False(Shown("settings"));
		// Capture is checked after a short run rather than right after the click, since the dialog
		// may give it back a little later.
		Host.Run(0.1f);
		Assert.True(Capture);
		Open("buyButton", "buyBox");
		Host.Click(Find("buyClose"));
		Host.Run(0.1f);
		Assert.True(Capture);
		Assert.False(Shown("buyBox"));

		// The next start, from what was saved: no intro, the saved chapter lit.
		ActionListSave.getInstance().currentChapterIndex = 1;
		ActionListSave.getInstance().applySettingsChange();
		// Unlike the constructor, this restart does not delete persistentDataPath, so the next
		// start reads what was saved.
		Host.Reset();
		StartApp();
		Host.Run(1f);
		Assert.Equal("Interface", Scene);
		// The captured output spans both starts, so an intro on the second start would make two
		// matches.
		Assert.Single(Regex.Matches(Printed, "play " + Intro));
		Assert.True(Shown("chapter2") && !Shown("chapter1"));
	}

	[Fact]
	public void DownloadFailuresShownAndTrialEndOpensBuyBox()
	{
		Menu();
		SaveDataManager.getInstance().OfflineVideoStorage = true;
		var states = new[] { (VideoDownloader.State.NO_SPACE, "NO_SPACE"), (VideoDownloader.State.ERROR, "VIDEO_ERROR"),
			(VideoDownloader.State.COULD_NOT_VERIFY, "VIDEO_COULD_NOT_VERIFY"), (VideoDownloader.State.CHECKING, "VIDEO_CEHCK_NOT_RUN") };
		foreach (var (state, label) in states)
		{
			VideoDownloader.VideoState = state;
			// Each reload must bring up the message box for the state just set, with its OK
			// button.
			Load("Interface");
			Host.Frame();
			Assert.True(Shown("messageBox") && Shown("ok"));
			Assert.Equal(T(label), Message);
			Assert.False(Capture);
		}
		// A single OK after four loads must hide the box and bring capture back.
		Host.Click(Find("ok"));
		Assert.False(Shown("messageBox"));
		Assert.True(Capture);
		VideoDownloader.VideoState = VideoDownloader.State.DONE;
		Load("Interface");
		Host.Frame();
		Assert.False(Shown("messageBox"));

		// The chapter ends unpaid: back to the menu, where the buy box replaces the failure message.
		VideoDownloader.VideoState = VideoDownloader.State.ERROR;
		ActionList.currentChapter.currentIndex = 5;
		ActionList.currentChapter.ProccessAction();
		Host.Run(0.1f);
		Assert.True(Shown("buyBox"));
		Assert.False(Shown("messageBox"));
		// Both must be false: the buy box holds the mouse, and the trial-end flag is no longer
		// set.
		Assert.False(Capture || ActionList.trialEnd);
	}

	[Fact]
	public void PurchaseReloadsOwned()
	{
		Menu();
		GoogleIAB.markPurchasedForTest(ProductConfig.getInstance().IAP_ITEM_NAME);
		Open("buyButton", "buyBox");
		Host.Click(Find("buy"));
		Assert.True(RunUntilScene("DRM", 2f));
		Assert.True(SaveDataManager.getInstance().OwnsFullVersion);
		Assert.True(RunUntilScene("Interface"));
		Host.Frame();
		Assert.False(Shown("buyButton"));
	}

	[Fact]
	public void SettingsVolumesStorageAndResolution()
	{
		Menu();
		Open("settingsButton", "settings");
		Find<Slider>("backgroundVolume").value = 0.5f;
		Find<Slider>("sfxVolume").value = 0.4f;
		Find<Slider>("voiceVolume").value = 0.3f;
		// A slider's value must reach its layer at once, with no frame run in between.
		Assert.Equal(new[] { 0.5f, 0.4f, 0.3f }, new[] { "BACKGROUND", "SFX", "VOICE" }.Select(Volume));
		Assert.Equal(0.3f, SaveDataManager.getInstance().voiceVolume);

		// Offline storage on while the download has not run: closing says so.
		Find<Toggle>("offlineStorage").isOn = true;
		Assert.True(SaveDataManager.getInstance().OfflineVideoStorage);
		Host.Click(Find("settingsClose"));
		Host.Run(0.1f);
		Assert.Equal(T("VIDEO_CEHCK_NOT_RUN"), Message);
		Host.Click(Find("ok"));

		// A new resolution: asked with a 15 s countdown (the menu waits meanwhile); YES keeps and saves it.
		Open("settingsButton", "settings");
		Dropdown resolution = Find<Dropdown>("resolution");
		// The asserts below show that index 2 gives 1024x768, while indices 0 and 1 give widths
		// 1280 and 1920.
		resolution.value = 2;
		Host.Run(0.2f);
		Assert.False(Shown("settings") || Capture);
		Assert.True(Shown("yes") && Shown("no") && !Shown("ok"));
		// The spaces around 15 match the %T% replacement and keep a value such as 150 or 115 from
		// passing.
		Assert.Contains(" 15 ", Message);
		Assert.Equal((1024, 768), (Screen.width, Screen.height));
		// Here 4/3 comes from updateAspect with 1024 and 768.
		Assert.Equal(4f / 3f, Find<Camera>("camera").aspect);
		Host.Click(Find("yes"));
		Assert.False(Shown("messageBox"));
		Assert.True(Capture);
		Assert.Equal(768, SaveDataManager.getInstance().resolution.height);

		// NO goes back; so does the countdown at zero.
		Open("settingsButton", "settings");
		resolution.value = 0;
		Host.Run(0.2f);
		Assert.Equal(1280, Screen.width);
		Host.Click(Find("no"));
		Assert.Equal((1024, 768), (Screen.width, Screen.height));
		Open("settingsButton", "settings");
		resolution.value = 1;
		Host.Frame();
		// The countdown drops by one each second, so after 14.5 s of 15 one second is left; the
		// next second reaches zero and MessageBox answers NO.
		Host.Run(14.5f);
		Assert.Equal(1920, Screen.width);
		Assert.Contains(" 1 ", Message);
		Host.Run(1f);
		Assert.Equal((1024, 768), (Screen.width, Screen.height));
		Assert.Equal(4f / 3f, Find<Camera>("camera").aspect);
		Assert.False(Shown("messageBox"));
		// The saved width stays at the 1024 kept by YES, since neither NO nor the timeout saved
		// 1280 or 1920.
		Assert.Equal(1024, SaveDataManager.getInstance().resolution.width);
	}

	[Fact]
	public void ContentsCloseHeardLater()
	{
		Menu();
		Open("cuprinsButton", "cuprins");
		Host.Click(Find("cuprinsClose"));
		Assert.False(Shown("cuprins"));
		Host.Run(0.05f);
		// Capture is still off 0.05 s after closing and is back on by 0.2 s, so the contents
		// dialog returns capture later than its close.
		Assert.False(Capture);
		Host.Run(0.15f);
		Assert.True(Capture);
	}
}
