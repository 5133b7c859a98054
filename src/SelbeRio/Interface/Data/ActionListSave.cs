namespace SelbeRio.Interface.Data
{
	/// <summary>
	/// The playlist position, kept in the settings file; applySettingsChange saves it.
	/// </summary>
	public class ActionListSave
	{
		private static ActionListSave instance;

		public int currentChapterIndex;
		public int currentActionIndex;

		private ActionListSave()
		{
			// Missing keys read 0, so a new file starts at chapter 0, action 0.
			currentChapterIndex = SaveDataManager.getInstance().saveFile["currentChapterIndex"].AsInt;
			currentActionIndex = SaveDataManager.getInstance().saveFile["currentActionIndex"].AsInt;
		}

		public static ActionListSave getInstance()
		{
			if (instance == null)
			{
				instance = new ActionListSave();
			}
			return instance;
		}

		/// <summary>
		/// Field changes stay in memory until this call, which writes both indexes, flushes and
		/// raises no SettingsChanged.
		/// </summary>
		public void applySettingsChange()
		{
			SaveDataManager.getInstance().saveFile["currentChapterIndex"].AsInt = currentChapterIndex;
			SaveDataManager.getInstance().saveFile["currentActionIndex"].AsInt = currentActionIndex;
			SaveDataManager.getInstance().saveFile.flush();
		}
	}
}
