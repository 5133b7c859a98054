// Scores and texts, and the settings file they and the menu rest on.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using SelbeRio.Interface;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.Scorekeeping;
using UnityEngine;
using Xunit;

public class DataTests : EngineTest
{
	/// <summary>
	/// Puts a ProductConfig object in the scene with a save folder and a settings file name; each
	/// test that reads or writes save files calls it before ScoreKeeper or SaveDataManager is
	/// created.
	/// </summary>
	static void Config()
	{
		ProductConfig config = new GameObject("CONFIG_DEBUG").AddComponent<ProductConfig>();
		config.SAVEFILE_FOLDER_NAME = "t4";
		config.SETTINGS_FILE_NAME = "settings.sav";
	}

	[Fact]
	public void ScoresPerProfile()
	{
		Config();
		string file = Path.Combine(Application.persistentDataPath, "ana_points.sav");
		// Creating the keeper for a profile writes its points file at once, and that file already
		// holds the profile name.
		ScoreKeeper.createInstance("ana", false, new DefaultSceneNameHandler());
		Assert.Contains("ana", File.ReadAllText(file));
		ScoreKeeper keeper = ScoreKeeper.getInstance();
		keeper.setScore("cap1game2", 5);
		keeper.setScore("cap1game2", 3);
		keeper.setScore("cap1game5", 7f);
		keeper.setScore("cap10game1", 9);
		Assert.Equal(0f, keeper.getScore("cap1game1"));
		// The arrays grow past the asked count up to the highest game stored: cap1 holds game2=3
		// and game5=7, so asking for 3 gives five values, while cap10game1 is not counted as a
		// cap1 score.
		Assert.Equal(new[] { 0f, 3, 0, 0, 7 }, keeper.getScoresForCap(1, 3));
		Assert.Equal(new[] { 9f, 0 }, keeper.getScoresForCap(10, 2));

		// Created again for the same profile with true, the keeper reads back the saved 3 and lets
		// a new score replace it only when it is higher: 2 is dropped, 4 is kept.
		ScoreKeeper.createInstance("ana", true, new DefaultSceneNameHandler());
		keeper = ScoreKeeper.getInstance();
		keeper.setScore("cap1game2", 2);
		Assert.Equal(3f, keeper.getScore("cap1game2"));
		keeper.setScore("cap1game2", 4);
		Assert.Equal(4f, keeper.getScore("cap1game2"));

		keeper.ClearSavedData();
		Assert.Equal(0f, keeper.getScore("cap1game2"));
		Assert.DoesNotContain("cap1", File.ReadAllText(file));
	}

	[Fact]
	public void TextsInBothLanguages()
	{
		Assert.IsType<RomanianLanguageProvider>(LanguageProvider.currentLanguage);
		string[] labels = { "NO_SPACE", "VIDEO_ERROR", "VIDEO_COULD_NOT_VERIFY", "VIDEO_CEHCK_NOT_RUN", "INVALID_KEY",
			"KEY_ERROR_OCCURED", "KEY_DEMO_OCCURED", "PLEASE_WAIT", "KEY_ERROR_CODE_0", "KEY_ERROR_CODE_1",
			"KEY_ERROR_CODE_2", "KEY_ERROR_CODE_3", "VIDEO_DOWNLOAD_CHECK", "VIDEO_DOWNLOADING" };
		foreach (ILanguageTable table in new ILanguageTable[] { LanguageProvider.currentLanguage, new EnglishLanguageProvider() })
		{
			foreach (string label in labels)
				Assert.NotEmpty(table.getText(label));
			Assert.Equal("", table.getText("NO_SUCH_LABEL"));
		}
		// The unknown label is looked up once in each of the two tables, and two warnings are
		// expected in all.
		Assert.Equal(2, Regex.Matches(Printed, "Warning: Invalid language label!").Count);
	}

	[Fact]
	public void SettingsFileKeepsChanges()
	{
		Config();
		SaveDataManager settings = SaveDataManager.getInstance();
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "settings.sav")));
		Assert.Equal(1f, settings.voiceVolume);
		Assert.Equal(1280, settings.resolution.width);
		List<SettingsType> changes = new List<SettingsType>();
		settings.SettingsChanged += changes.Add;
		settings.voiceVolume = 0.25f;
		settings.OfflineVideoStorage = true;
		settings.OwnsFullVersion = false;
		settings.resolution = new Resolution { width = 800, height = 600 };
		settings.QualityLevel = 1;
		ActionListSave.getInstance().currentChapterIndex = 2;
		ActionListSave.getInstance().applySettingsChange();
		// One event per property set, in call order; the chapter index saved through
		// ActionListSave raises none.
		Assert.Equal(new[] { SettingsType.VOICE_VOLUME, SettingsType.OFFLINE_VIDEO, SettingsType.OWNS_FULL_VERSION,
			SettingsType.RESOLUTION, SettingsType.QUALITY }, changes);

		// Reset and a new Config act as a restart, so the values below come back from the settings
		// file; sfxVolume, never set, keeps its default of 1.
		Host.Reset();
		Config();
		settings = SaveDataManager.getInstance();
		Assert.Equal(0.25f, settings.voiceVolume);
		Assert.Equal(1f, settings.sfxVolume);
		Assert.True(settings.OfflineVideoStorage);
		Assert.Equal(new Resolution { width = 800, height = 600 }, settings.resolution);
		Assert.Equal(1, settings.QualityLevel);
		Assert.Equal(2, ActionListSave.getInstance().currentChapterIndex);
	}
}
