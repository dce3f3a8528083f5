/*
 * Describes the MoPub integration to the native traceback layer through fixed overrides: its name,
 * display name, version string and the iOS and Android library paths it depends on.
 */
using Soomla.Traceback;

namespace Soomla.Traceback.Integrations {
	public class MoPubTracebackIntegration : NativeTracebackIntegration {

		/* Private Members */
		private const string TAG = "SoomlaTraceback MoPubIntegration";
		
		private static MoPubTracebackIntegration instance = null;
		
		/** Singleton MoPub Integration **/
		private MoPubTracebackIntegration() {}

		private static MoPubTracebackIntegration Instance {
			get {
				// The instance is created on first access and reused after that.
				if (instance == null) {
					instance = new MoPubTracebackIntegration();
				}
				return instance;
			}
		}

		public override string GetIntegrationName () {
			return "mopub";
		}

		public override string GetIntegrationDisplayName () {
			return "MoPub";
		}

		public override string GetIntegrationVersion () {
			return "2.1.1";
		}

		public override string[] GetDependencies () {
			// Each call builds a new array, so a caller that changes it does not affect later
			// calls.
			return new string[]{
				"Plugins/iOS/SoomlaTraceback/libMoPubTracebackIntegration.a",
				"Plugins/Android/SoomlaTraceback/libs/MoPubTracebackIntegration.jar"
			};
		}

		public override string GetiOSClassName () {
			return "";
		}

		public override string GetAndroidClassName () {
			return "";
		}
	}
	
}
