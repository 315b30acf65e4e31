// Stand-in for Google Play Games: setup only; signing in goes through Social.localUser in the engine stand-in.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;
        private PlayGamesClientConfiguration Configuration { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            instance = new PlayGamesPlatform { Configuration = config };
        }

        /// <summary>
        /// Unlike the real Activate, this one does not make the platform Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            return instance ?? (instance = new PlayGamesPlatform());
        }
    }
}
