// Plain stand-in for Stan's Assets Android Native Google Play games (SA.Android.GMS.Games): leaderboards show nothing.
using System;
using SA.Android.App;
using SA.Android.Content;
using SA.Android.GMS.Auth;

namespace SA.Android.GMS.Games
{
    public static class AN_Games
    {
        public static AN_LeaderboardsClient GetLeaderboardsClient()
        {
            return new AN_LeaderboardsClient();
        }

        public static AN_GamesClient GetGamesClient()
        {
            return new AN_GamesClient();
        }
    }

    public class AN_LeaderboardsClient
    {
        internal AN_LeaderboardsClient()
        {
        }

        /// <summary>
        /// Answers at once: an intent for the leaderboards screen once an account has signed in,
        /// a failure before.
        /// </summary>
        public void GetAllLeaderboardsIntent(Action<AN_LeaderboardsIntentResult> callback)
        {
            bool signedIn = AN_GoogleSignIn.GetLastSignedInAccount() != null;
            callback(new AN_LeaderboardsIntentResult(signedIn ? new AN_Intent("Leaderboards") : null));
        }
    }

    public class AN_LeaderboardsIntentResult
    {
        public bool IsSucceeded { get; private set; }

        public AN_Intent Intent { get; private set; }

        internal AN_LeaderboardsIntentResult(AN_Intent intent)
        {
            Intent = intent;
            IsSucceeded = intent != null;
        }
    }

    /// <summary>
    /// Where the games pop-ups show; nothing is drawn here.
    /// </summary>
    public class AN_GamesClient
    {
        /// <summary>
        /// With a view for its pop-ups, the games service greets a signed-in player with its welcome pop-up.
        /// </summary>
        public void SetViewForPopups(AN_MainActivity view)
        {
            if (view != null && AN_GoogleSignIn.GetLastSignedInAccount() != null)
                AndroidStandIn.Show("Welcome");
        }

        public void SetGravityForPopups(int gravity)
        {
        }
    }

    /// <summary>
    /// Android's android.view.Gravity values.
    /// </summary>
    public static class AN_Gravity
    {
        public const int CENTER_HORIZONTAL = 0x01;
        public const int TOP = 0x30;
    }
}
