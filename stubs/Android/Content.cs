// Plain stand-in for Stan's Assets Android Native intents (SA.Android.Content): an intent names the screen it opens.
namespace SA.Android.Content
{
    public class AN_Intent
    {
        /// <summary>
        /// The screen the intent opens.
        /// </summary>
        internal readonly string mScreen;

        internal AN_Intent(string screen)
        {
            mScreen = screen;
        }
    }
}
