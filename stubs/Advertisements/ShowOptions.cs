// Plain stand-in for Unity Ads' (legacy) ShowOptions: the callback that gets the outcome of a shown ad.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
