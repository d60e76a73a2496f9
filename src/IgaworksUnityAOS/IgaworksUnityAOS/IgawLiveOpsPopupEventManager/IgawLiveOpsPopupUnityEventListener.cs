/*
 * Declares the same two popup callbacks, click and cancel, again under a nested namespace.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
namespace IgaworksUnityAOS.IgaworksUnityAOS.IgawLiveOpsPopupEventManager
{
    internal interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();
        void onCancelPopupBtnClick();
    }
}
