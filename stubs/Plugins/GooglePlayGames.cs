// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): only the
// members the game calls. For now nothing signs in and no callback runs (a later change gives it
// in-process behaviour).
using System;

namespace GooglePlayGames.BasicApi
{
    // The game only prints the status it receives.
    public enum CommonStatusCodes
    {
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        static PlayGamesPlatform s_instance;

        public static PlayGamesPlatform Instance
        {
            get { return s_instance ?? (s_instance = new PlayGamesPlatform()); }
        }

        public static void Activate()
        {
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
        {
        }
    }
}
