/*
 * Holds the global language table, initialised to a RomanianLanguageProvider.
 */
namespace SelbeRio.Interface
{
    public class LanguageProvider
    {
        public static ILanguageTable currentLanguage;

        static LanguageProvider()
        {
            currentLanguage = new RomanianLanguageProvider();
        }
    }
}
