/*
 * Callbacks for a popup being clicked or its cancel button being pressed.
 */
namespace IgaworksUnityAOS
{
    internal interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();
        void onCancelPopupBtnClick();
    }
}
