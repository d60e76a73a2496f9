// Plain stand-in for Stan's Assets Android Native activities (SA.Android.App): a started activity returns at once.
using System;
using SA.Android.Content;

namespace SA.Android.App
{
    public class AN_MainActivity
    {
        public static readonly AN_MainActivity Instance = new AN_MainActivity();

        private AN_MainActivity()
        {
        }
    }

    public class AN_ProxyActivity
    {
        private bool mIsFinished;

        /// <summary>
        /// The started screen is shown (AndroidStandIn.Shown) and returns at once with its result.
        /// </summary>
        public void StartActivityForResult(AN_Intent intent, Action<AN_IntentResult> callback)
        {
            if (mIsFinished)
                throw new InvalidOperationException("AN_ProxyActivity: the activity has finished.");
            AndroidStandIn.Show(intent.mScreen);
            callback(new AN_IntentResult());
        }

        public void Finish()
        {
            mIsFinished = true;
        }
    }

    /// <summary>
    /// What a started activity returns; src reads nothing from it.
    /// </summary>
    public class AN_IntentResult
    {
        internal AN_IntentResult()
        {
        }
    }
}
