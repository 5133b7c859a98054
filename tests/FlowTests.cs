// App start, autoplay through the playlist, the end of a game, leaving a game and playlist look-ups:
// GlobalInit, Navigator, NavigationEventSystem, LoadingScreen, ActionList, FullscreenPlayer and VideoDownloader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prime31;
using SelbeRio.Data;
using SelbeRio.Interface;
using SelbeRio.Interface.Android;
using SelbeRio.Interface.CapitolInterface;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.InterfacePlayList;
using SelbeRio.Interface.Navigation;
using SelbeRio.Sound;
using UnityEngine;
using Xunit;

public class FlowTests : EngineTest
{
	/// <summary>
	/// Movies not stored locally are played from this address plus the movie name and .mp4, as the
	/// play lines asserted below show.
	/// </summary>
	const string Movies = "http://publisher.example/movies/";

	/// <summary>A settings file as an earlier run left it.</summary>
	static void Store(string json)
	{
		// The folder must be made first, since each test starts with the save folder deleted.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "settings.sav"), json);
	}

	static InterfaceAction Act(ActionType type, ActionSubType sub, string target)
	{
		return new InterfaceAction { type = type, subType = sub, target = target };
	}

	/// <summary>The saved playlist position: chapter, action.</summary>
	static (int, int) Saved
	{
		get
		{
			// Reads the settings file from disk, so the pair is what was saved rather than what is
			// held in memory.
			JSONSaveFile f = new JSONSaveFile("", "settings.sav", true);
			return (f["currentChapterIndex"].AsInt, f["currentActionIndex"].AsInt);
		}
	}
	static float Volume(string layer) { return SoundManager.getInstance().getLayerByName(layer).Volume; }

	/// <summary>
	/// Each line is searched from the end of the previous match, so the lines must be printed in
	/// this order; with lines A and B, a B printed only before A fails.
	/// </summary>
	void InOrder(params string[] lines)
	{
		int at = 0;
		foreach (string l in lines)
		{
			int i = Printed.IndexOf(l, at);
			Assert.True(i >= 0, "missing after " + at + ": " + l + "\n" + Printed);
			at = i + l.Length;
		}
	}

	/// <summary>Runs until the line is printed anew.</summary>
	bool Await(string line, float seconds)
	{
		// Only output printed after this call counts, so an earlier copy of the same line does not
		// end the wait.
		int mark = Printed.Length;
		return Host.RunUntil(() => Printed.IndexOf(line, mark) >= 0, seconds);
	}

	/// <summary>Menu reached and the first start's intro over.</summary>
	static void Menu()
	{
		StartApp();
		// An empty sceneToLoad is taken as the sign that no scene load is still pending.
		Assert.True(Host.RunUntil(() => Scene == "Interface" && Find("menu") != null && Navigator.getInstance().sceneToLoad == "", 10f));
		Host.Run(0.2f);
	}

	[Fact]
	public void AppStartsWithStoredSettingsThroughLogoDownloaderAndDrm()
	{
		Store("{\"QualityLevel\":1,\"backgroundVolume\":0.25,\"sfxVolume\":0.5,\"voiceVolume\":0.75,\"playedIntro\":1}");
		// The server answers the version check with this file, which leads to the printed "Server
		// has newer version!" checked below.
		File.WriteAllText(Path.Combine(ServerFiles, "flowers.txt"), "2.0.0.0");
		Load(Example.Scenes.First);
		Assert.True(Host.RunUntil(() => Scene == "VideoPlayer", 10f, true)); // the version check answers in real time
		Assert.NotNull(Find("loadingScreen(Clone)")); // kept across the load, closed once it is done
		Host.Frame();
		Assert.Null(Find("loadingScreen(Clone)"));
		Assert.Same(SaveDataManager.getInstance(), SettingsFactory.Settings);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		// The stored volumes reach the sound layers in the order background, sfx, voice.
		Assert.Equal(new[] { 0.25f, 0.5f, 0.75f }, new[] { Volume("BACKGROUND"), Volume("SFX"), Volume("VOICE") });
		Assert.True(RunUntilScene("Interface", 30f));
		InOrder("Server has newer version!", "[scene] VideoPlayer", "[movie] play " + Application.streamingAssetsPath + "/logo.mp4", "[movie] end ",
			"[scene] VideoDownloader", "[scene] DRM", "[scene] Interface");
		Assert.Equal(VideoDownloader.State.CHECKING, VideoDownloader.VideoState); // offline storage off: nothing fetched
	}

	[Fact]
	public void OfflineStorageFetchesMissingMovies()
	{
		string[] names = { "c1l1", "c1l2", "c1l3", "c2l1", "c2l2" };
		string Local(string n) { return Path.Combine(Application.persistentDataPath, n + ".mp4"); }
		void Serve(string n, string body) { File.WriteAllText(Path.Combine(ServerFiles, n + ".mp4"), body); }
		// Restarts the session without deleting the save folder, unlike a new test, so movies
		// fetched by the previous start stay on disk.
		VideoDownloader.State Start()
		{
			Host.Reset();
			Host.BuildScene = Example.Scenes.Build;
			StartApp();
			return VideoDownloader.VideoState;
		}
		try
		{
			Store("{\"OfflineVideoStorage\":1,\"playedIntro\":1}");
			Assert.Equal(VideoDownloader.State.COULD_NOT_VERIFY, Start()); // server has none
			Assert.False(File.Exists(Local("c1l1")));

			foreach (string n in names.Take(4)) Serve(n, "movie " + n);
			// The first four are fetched and written even though the fifth is missing.
			Assert.Equal(VideoDownloader.State.ERROR, Start()); // the last one is missing
			Assert.Equal("movie c2l1", File.ReadAllText(Local("c2l1")));
			Assert.False(File.Exists(Local("c2l2")));

			Serve("c2l2", "movie c2l2");
			Serve("c1l1", "changed");
			Assert.Equal(VideoDownloader.State.DONE, Start());
			Assert.Equal("movie c2l2", File.ReadAllText(Local("c2l2")));
			Assert.Equal("movie c1l1", File.ReadAllText(Local("c1l1"))); // what is there is not fetched again

			// With every movie on disk, autoplay plays the local file rather than the Movies
			// address.
			Host.Click(Find("autoplay"));
			Host.Run(0.2f);
			Assert.Contains("[movie] play " + Local("c1l1"), Printed);
		}
		finally
		{
			// ServerFiles is shared by all tests, so the served movies must go whatever the
			// outcome.
			foreach (string n in names) File.Delete(Path.Combine(ServerFiles, n + ".mp4"));
		}
	}

	[Fact]
	public void AutoplayRunsThePlaylist()
	{
		Menu();
		Host.Click(Find("autoplay"));
		Assert.True(RunUntilScene("VideoPlayer", 1f));
		Host.Frame();
		Assert.Contains("[movie] play " + Movies + "c1l1.mp4", Printed);
		Assert.True(RunUntilScene("cap1game1", 5f), "the game after the lesson did not load");

		// Movie after movie plays in place; a JUMPER with GAME_DIFICULTY loads its scene; progress saved at both.
		Load("Interface");
		Host.Frame();
		// AddCapitol returns the index of the new chapter, which becomes the current one: a movie,
		// a second movie, a jumper to cap1game3, then a game.
		ActionList.currentChapterIndex = ActionList.AddCapitol(new List<InterfaceAction> {
			Act(ActionType.MOVIE, ActionSubType.PART, "c2l1"), Act(ActionType.MOVIE, ActionSubType.NORMAL, "c2l2"),
			Act(ActionType.JUMPER, ActionSubType.GAME_DIFICULTY, "cap1game3"), Act(ActionType.GAME, ActionSubType.NORMAL, "cap1game1") });
		// Split gives one more piece than there are matches; only one added load after the click
		// means both movies played within a single VideoPlayer scene.
		int loads = Printed.Split("[scene] VideoPlayer").Length;
		Host.Click(Find("autoplay"));
		Assert.True(Await("[movie] play " + Movies + "c2l2.mp4", 4f));
		Assert.Equal(loads + 1, Printed.Split("[scene] VideoPlayer").Length);
		// Progress is saved at the second movie, index 1, and again at the jumper, index 2.
		Assert.Equal((2, 1), Saved);
		Assert.True(RunUntilScene("cap1game3", 4f));
		Assert.Equal((2, 2), Saved);
	}

	/// <summary>A chapter of one movie, played from the menu up to its end.</summary>
	void PlayChapterEnd()
	{
		ActionList.AddCapitol(new List<InterfaceAction> { Act(ActionType.MOVIE, ActionSubType.PART, "c2l1") });
		// The second AddCapitol returns its own index, so subtracting one makes the c2l1 chapter
		// current, with the c1l3 chapter next.
		ActionList.currentChapterIndex = ActionList.AddCapitol(new List<InterfaceAction> { Act(ActionType.MOVIE, ActionSubType.PART, "c1l3") }) - 1;
		ActionList.currentChapter.currentIndex = 0;
		Host.Click(Find("autoplay"));
		Assert.True(Await("[movie] end " + Movies + "c2l1.mp4", 5f));
	}

	[Fact]
	public void ChapterEndNeedsOwnershipAndLastChapterResets()
	{
		Menu();
		PlayChapterEnd();
		Assert.True(RunUntilScene("Interface", 2f));
		Host.Run(0.2f);
		// Without the full version the chapter's end shows the buy box, resets progress and does
		// not go on to c1l3.
		Assert.True(Find("buyBox").activeSelf, "trial end without the buy box");
		Assert.Equal((0, 0), Saved);
		Assert.DoesNotContain("c1l3.mp4", Printed);

		Host.Reset();
		Host.BuildScene = Example.Scenes.Build;
		// Marked before StartApp so the purchase is known as the app starts and OwnsFullVersion is
		// true.
		GoogleIAB.markPurchasedForTest("full_version");
		StartApp();
		Assert.True(SaveDataManager.getInstance().OwnsFullVersion);
		PlayChapterEnd();
		Assert.True(Await("[movie] end " + Movies + "c1l3.mp4", 4f), "the next chapter did not play");
		Assert.True(RunUntilScene("Interface", 2f)); // end of the last chapter: progress reset
		Assert.Equal((0, 0), Saved);
		Host.Run(0.2f);
		Assert.False(Find("buyBox").activeSelf);
	}

	[Fact]
	public void EndOfGamePlaysOutroThenRestartOrContinue()
	{
		Menu();
		Host.Click(Find("autoplay"));
		Assert.True(RunUntilScene("cap1game1", 5f));
		MainGameScript game = Find<MainGameScript>("game");
		// The second die is refused, so one gameOver event with state 1 is sent and the refusal is
		// printed.
		game.die(1);
		game.die(0);
		Assert.Single(Printed.Split('\n'), l => l.StartsWith("[analytics] gameOver game=cap1game1, state=1"));
		Assert.Contains("Cannot call die more than 1 time", Printed);
		Assert.True(Host.RunUntil(() => Find("outroButtons")?.activeSelf == true, 5f), "no restart/continue after the outro");
		// State 1 plays the c1o1g outro; the next lesson is only saved as the position, not
		// played.
		Assert.Contains("[movie] end " + Movies + "c1o1g.mp4", Printed);
		Assert.DoesNotContain("c1l2.mp4", Printed);
		Assert.Equal((0, 2), Saved); // the playlist went on to the next lesson

		Host.Click(Find("restart"));
		Assert.True(RunUntilScene("cap1game1", 1f));
		Find<MainGameScript>("game").die(0);
		Assert.True(Host.RunUntil(() => Find("outroButtons")?.activeSelf == true, 5f));
		// After a restart, die(0) plays the c1o1b outro instead.
		Assert.Contains("[movie] end " + Movies + "c1o1b.mp4", Printed);
		Host.Click(Find("continue"));
		// Continue leads to the chapter screen, where autoplay resumes at the saved lesson c1l2.
		Assert.True(RunUntilScene("Interface_Capitol", 1f));
		Host.Run(0.2f);
		Host.Click(Find("autoplay"));
		Host.Run(0.2f);
		Assert.Contains("[movie] play " + Movies + "c1l2.mp4", Printed);
	}

	[Fact]
	public void LeavingAGameStepsBackPastNoneOnce()
	{
		Menu();
		ActionList.currentChapterIndex = ActionList.AddCapitol(new List<InterfaceAction> {
			Act(ActionType.MOVIE, ActionSubType.PART, "c1l1"), Act(ActionType.NONE, ActionSubType.NORMAL, ""),
			Act(ActionType.NONE, ActionSubType.NORMAL, ""), Act(ActionType.GAME, ActionSubType.NORMAL, "cap1game2") });
		ActionList chapter = ActionList.currentChapter;
		// The GAME element with id 2 is the cap1game2 action, at index 3.
		chapter.setCurrentActionFromElement(new VirtualElement(CapElementType.GAME, 2));
		Navigator.getInstance().LoadLevel("cap1game2");
		Navigator.getInstance().LoadLevel("cap1game3"); // refused: a load is running
		Host.Frame();
		// Only the first request took effect, after one frame.
		Assert.Equal("cap1game2", Scene);
		Host.Frame();

		Navigator.getInstance().LoadLevel("cap1game1");
		Host.Press(KeyCode.Escape); // refused while the load runs
		Assert.Equal("cap1game1", Scene);
		// Loading cap1game1 directly leaves the playlist at index 3.
		Assert.Equal(3, chapter.currentIndex);
		Host.Frame();

		NavigationEventSystem events = NavigationEventSystem.getInstance();
		Host.Click(Find("close"));
		// Close steps back from index 3 over the two NONE actions to the movie at index 0 and
		// loads the chapter screen.
		Assert.Equal(0, chapter.currentIndex);
		Assert.Equal("Interface_Capitol", Scene);
		Host.Run(0.5f);
		// Only one load of the chapter screen is printed.
		Assert.Single(Printed.Split('\n'), l => l.StartsWith("[scene] Interface_Capitol"));
		Assert.NotSame(events, NavigationEventSystem.getInstance()); // reset when its scene went
		// A START to MAIN sent to the new instance leads back to the menu.
		NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(new NavigationEventParams(
			NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.MAIN));
		Assert.True(RunUntilScene("Interface", 1f));
	}

	[Fact]
	public void PlaylistFindsActionsOfElements()
	{
		InterfaceAction lesson = Act(ActionType.MOVIE, ActionSubType.PART, "c1l12"), game = Act(ActionType.GAME, ActionSubType.NORMAL, "cap1game3");
		// A PART movie named c1l12 parses as lesson 12, the NORMAL movie c1o3g as a game with id
		// -1, and a NON_VISUAL game as nothing.
		IElement e = lesson.parseName();
		Assert.Equal((CapElementType.LESSON, 12), (e.getElementType(), e.getElementID()));
		e = Act(ActionType.MOVIE, ActionSubType.NORMAL, "c1o3g").parseName();
		Assert.Equal((CapElementType.GAME, -1), (e.getElementType(), e.getElementID()));
		Assert.Null(Act(ActionType.GAME, ActionSubType.NON_VISUAL, "cap1game4").parseName());

		ActionList list = ActionList.chapters[ActionList.AddCapitol(new List<InterfaceAction> {
			Act(ActionType.NONE, ActionSubType.NORMAL, ""), Act(ActionType.GAME, ActionSubType.NON_VISUAL, "cap1game3"), lesson, game })];
		// The earlier NON_VISUAL action for the same scene is passed over and the visible GAME
		// action is returned.
		Assert.Same(game, list.getActionFromElement(new VirtualElement(CapElementType.GAME, 3)));
		list.setCurrentActionFromElement(new VirtualElement(CapElementType.LESSON, 12));
		Assert.Equal(2, list.currentIndex);
		// An element with no action in the list throws a plain Exception.
		Assert.Throws<Exception>(() => list.getActionFromElement(new VirtualElement(CapElementType.LESSON, 3)));
	}
}
