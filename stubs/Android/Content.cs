// Plain stand-in for Stan's Assets Android Native intents (SA.Android.Content): an intent is an opaque handle here.
namespace SA.Android.Content
{
    public class AN_Intent
    {
        internal AN_Intent()
        {
        }
    }
}
