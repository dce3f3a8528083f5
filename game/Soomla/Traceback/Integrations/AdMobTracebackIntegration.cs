using System;

namespace Soomla.Traceback.Integrations {
	/// <summary>
	/// This class represents the Traceback integration with AdMob.
	/// It was created as a singleton in order to enable using it as an event handler
	/// (eg. when using AdMob's OnAdClosed which expects an EventHandler).
	/// </summary>
	public class AdMobTracebackIntegration : NativeTracebackIntegration {
		
		private const string TAG = "SoomlaTraceback AdMobIntegration";

		private static AdMobTracebackIntegration instance;

		private AdMobTracebackIntegration() {}
		
		/// <summary>
		/// Created on first access and reused afterwards. The constructor is private, so this
		/// getter is the only place an instance is built.
		/// </summary>
		private static AdMobTracebackIntegration Instance {
			get {
				if (instance == null) {
					instance = new AdMobTracebackIntegration();
				}
				
				return instance;
			}
		}
		
		/// <returns>a unique name for the integration.</returns>
		public override string GetIntegrationName(){
			// This is the integration's unique key. It is kept separate from the display name
			// below, so changing that label leaves this key untouched.
			return "admob";
		}

		/// <returns>name to be displayed on Traceback's UI.</returns>
		public override string GetIntegrationDisplayName(){
			return "AdMob";
		}

		/// <returns>Integration version.</returns>
		public override string GetIntegrationVersion(){
			return "2.1.2";
		}

		/// <returns>cross-platform dependencies needed for the integration code.</returns>
		public override string[] GetDependencies() {
			// Lists the native libraries this integration needs, with one path per platform: the
			// iOS static library, then the Android jar.
			return new string[] {
				"Plugins/iOS/SoomlaTraceback/libAdMobTracebackIntegration.a",
				"Plugins/Android/SoomlaTraceback/libs/AdMobTracebackIntegration.jar",
			};
		}

		/// <returns>the native class's name that inherits from IIntegration
		///	.BaseIntegration.</returns>
		public override string GetiOSClassName() {
			return "";
		}

		/// <returns>the android class's name that inherits from IIntegration.
		/// BaseIntegration.</returns>
		public override string GetAndroidClassName() {
			return "";
		}

	}
}
