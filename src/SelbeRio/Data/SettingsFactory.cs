/*
 * Holds one process-wide ISettings, which stays null until setSettingsReference is called.
 */
namespace SelbeRio.Data
{
	public static class SettingsFactory
	{
		public static ISettings Settings { get; private set; }

		public static void setSettingsReference(ISettings settings)
		{
			Settings = settings;
		}
	}
}
