/*
 * Describes the Vungle integration to its NativeTracebackIntegration base by returning fixed
 * names, a version string and the paths of its iOS and Android native libraries. A single instance
 * is created lazily through a private static property and a private constructor.
 */
using Soomla.Traceback;

namespace Soomla.Traceback.Integrations
{
    public class VungleTracebackIntegration : NativeTracebackIntegration
    {
        private const string TAG = "SoomlaTraceback VungleIntegration";
        
        private static VungleTracebackIntegration instance = null;
        
        /// <summary>
        /// Private, so objects can only be created from inside this class, as the Instance property
        /// does.
        /// </summary>
        private VungleTracebackIntegration()
            : base()
        {
        }

        private static VungleTracebackIntegration Instance
        {
            get
            {
                // The first read creates the object, and every later read returns that same one.
                if (instance == null)
                {
                    instance = new VungleTracebackIntegration();
                }
                
                return instance;
            }
        }

        public override string GetIntegrationName()
        {
            return "vungle";
        }

        public override string GetIntegrationDisplayName()
        {
            return "Vungle";
        }

        public override string GetIntegrationVersion()
        {
            return "3.2.1";
        }

        public override string[] GetDependencies()
        {
            // One static library path for iOS and one jar path for Android.
            return new string[] {
                "Plugins/iOS/SoomlaTraceback/libVungleTracebackIntegration.a",
                "Plugins/Android/SoomlaTraceback/libs/VungleTracebackIntegration.jar"
            };
        }

        public override string GetiOSClassName()
        {
            return "";
        }

        public override string GetAndroidClassName()
        {
            return "";
        }
    }
}
