// Plain stand-in for Stan's Assets Android Native Google sign-in (SA.Android.GMS.Auth): signs in a local stand-in account.
using System;
using UnityEngine;

namespace SA.Android.GMS.Auth
{
    public static class AN_GoogleSignIn
    {
        private static AN_GoogleSignInAccount sLastSignedInAccount;

        static AN_GoogleSignIn()
        {
            // A reset starts the device over: nobody has signed in yet.
            EngineHost.ResetDone += () => sLastSignedInAccount = null;
        }

        /// <summary>
        /// The account of the last successful sign-in, or null before any.
        /// </summary>
        public static AN_GoogleSignInAccount GetLastSignedInAccount()
        {
            return sLastSignedInAccount;
        }

        public static AN_GoogleSignInClient GetClient(AN_GoogleSignInOptions options)
        {
            return new AN_GoogleSignInClient();
        }

        internal static void SignedIn(AN_GoogleSignInAccount account)
        {
            sLastSignedInAccount = account;
        }
    }

    /// <summary>
    /// What the sign-in asks for; the local stand-in account answers the same whatever is asked.
    /// </summary>
    public class AN_GoogleSignInOptions
    {
        public const int DEFAULT_GAMES_SIGN_IN = 1;

        public class Builder
        {
            public Builder(int signInType)
            {
            }

            public void RequestId()
            {
            }

            public void RequestEmail()
            {
            }

            public void RequestProfile()
            {
            }

            public AN_GoogleSignInOptions Build()
            {
                return new AN_GoogleSignInOptions();
            }
        }
    }

    public class AN_GoogleSignInClient
    {
        /// <summary>
        /// Shows the sign-in sheet and succeeds at once for the local stand-in account, which then is the last
        /// signed-in account.
        /// </summary>
        public void SignIn(Action<AN_GoogleSignInResult> callback)
        {
            AndroidStandIn.Show("SignIn");
            AN_GoogleSignInAccount account = new AN_GoogleSignInAccount();
            AN_GoogleSignIn.SignedIn(account);
            callback(new AN_GoogleSignInResult(account));
        }
    }

    public class AN_GoogleSignInResult
    {
        public bool IsSucceeded { get; private set; }

        public AN_GoogleSignInAccount Account { get; private set; }

        internal AN_GoogleSignInResult(AN_GoogleSignInAccount account)
        {
            Account = account;
            IsSucceeded = account != null;
        }
    }

    /// <summary>
    /// The local stand-in account; src reads nothing from it.
    /// </summary>
    public class AN_GoogleSignInAccount
    {
        internal AN_GoogleSignInAccount()
        {
        }
    }
}
