/*
 * Passes movie playback settings from whoever starts a movie to the player through one static
 * slot. Create replaces the pending config, Exists tells whether one is waiting, and Consume hands
 * it over once and clears the slot. A second Create before Consume overwrites the first.
 */
namespace SelbeRio.Interface
{
    public class MovieConfig
    {
        public enum MovieType { NORMAL,STREAMING_ASSETS };

        public string targetMovie = string.Empty, targetScene = string.Empty, prevScene = string.Empty;
        public bool skipable = true, useLoadingScreen = false, isNonChapterVideo=false;
        public bool showControlUI;
        public bool showRestartAndContinue;
        public MovieType type;
        private MovieConfig()
        {

        }

        /// <summary>
        /// Every field is assigned on each call, so the parameter defaults, not the field
        /// initialisers, decide the result.
        /// </summary>
        public static void Create(string _targetMovie, string _targetScene="",string _prevScene="", bool _skipable=true, bool _useLoadingScreen=false,bool _showControlUI=false,bool _showRestartAndContinue=false,bool _isNonChapterVideo=false,MovieType _type=MovieType.NORMAL)
        {
            lastInstance = new MovieConfig();
            lastInstance.targetMovie = _targetMovie;
            lastInstance.targetScene = _targetScene;
            lastInstance.prevScene = _prevScene;
            lastInstance.useLoadingScreen = _useLoadingScreen;
            lastInstance.skipable = _skipable;
            lastInstance.showControlUI = _showControlUI;
            lastInstance.showRestartAndContinue = _showRestartAndContinue;
            lastInstance.isNonChapterVideo = _isNonChapterVideo;
            lastInstance.type = _type;
        }

        static MovieConfig lastInstance;

        /// <summary>
        /// Returns null when nothing is pending, so a second Consume after one Create yields null.
        /// </summary>
        public static MovieConfig Consume()
        {
            MovieConfig toReturn = lastInstance;
            lastInstance = null;
            return toReturn;
        }

        public static bool Exists()
        {
            return lastInstance != null;
        }

    }
}
