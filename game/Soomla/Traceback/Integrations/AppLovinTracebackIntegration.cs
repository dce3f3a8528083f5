/*
 * Describes the AppLovin integration to its base class with a fixed name, display name, version
 * and two native library paths, and keeps a single lazily created instance behind a private
 * constructor.
 */
using UnityEngine;

using Soomla.Traceback.Integrations;

namespace Soomla.Traceback.Integrations
{
	/// <summary>
	/// AppLovin integration.
	/// </summary>
	public class AppLovinTracebackIntegration : NativeTracebackIntegration {
		
		private const string TAG = "SoomlaTraceback AppLovinIntegration";

        // Singleton instance

        private static AppLovinTracebackIntegration instance;

        /// <summary>
        /// Private, so an instance can only come from the Instance getter.
        /// </summary>
        private AppLovinTracebackIntegration() { }

        private static AppLovinTracebackIntegration Instance
        {
            get
            {
                // The instance is built on the first read, and later reads return that same
                // object.
                if (instance == null)
                {
                    instance = new AppLovinTracebackIntegration();
                }
                return instance;
            }
        }
		
		// Brief

        public override string GetIntegrationName()
        {
			// Lowercase identifier, kept apart from the capitalized display name returned below.
			return "applovin";
        }

        public override string GetIntegrationDisplayName()
        {
            return "AppLovin";
        }

        public override string GetIntegrationVersion()
        {
            return "2.1.1";
        }

        // Platform

		public override string[] GetDependencies() {
			// The first entry is the iOS static library and the second is the Android jar.
			return new string[] {
                "Plugins/iOS/SoomlaTraceback/libAppLovinTracebackIntegration.a",
				"Plugins/Android/SoomlaTraceback/libs/AppLovinTracebackIntegration.jar"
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
