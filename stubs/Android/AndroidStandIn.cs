// Test-only view of the Android stand-in: what the device would have shown, each also a line on the console; it has
// no counterpart in the plug-in.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Android
{
    public static class AndroidStandIn
    {
        private static readonly List<string> sShown = new List<string>();

        static AndroidStandIn()
        {
            EngineHost.ResetDone += () => sShown.Clear();
        }

        /// <summary>
        /// FOR TESTS ONLY: the screens and pop-ups shown since the last reset, in order: "SignIn" (the account
        /// sheet), "Welcome" (the games pop-up), "Leaderboards".
        /// </summary>
        public static IReadOnlyList<string> Shown
        {
            get { return sShown; }
        }

        internal static void Show(string _screen)
        {
            sShown.Add(_screen);
            Debug.Log("Google: " + _screen + " shown.");
        }
    }
}
