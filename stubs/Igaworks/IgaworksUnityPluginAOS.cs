// Plain stand-in for the IGAWorks Unity plug-in's Adbrix analytics: the one call src makes.
namespace IgaworksUnityAOS
{
    // Inside this namespace, IgaworksUnityAOS.X would bind to the nested namespace
    // IgaworksUnityAOS.IgaworksUnityAOS declared in src, so nothing here is written with that prefix.
    public class IgaworksUnityPluginAOS
    {
        public static class Adbrix
        {
            /// <summary>
            /// Reports that the player met something for the first time. Analytics has no service to
            /// reach here, so the report goes nowhere and changes nothing in the game.
            /// </summary>
            public static void firstTimeExperience(string name)
            {
                // Nothing to send to: there is no analytics back end in this build.
            }
        }
    }
}
