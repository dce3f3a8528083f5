/*
 * Describes the Unity Ads integration to the Traceback base class with fixed strings: an internal
 * name, a display name, a version and the paths of its native libraries. A private constructor and
 * a lazily filled static field keep it to one instance.
 */
using UnityEngine;
using Soomla;

namespace Soomla.Traceback.Integrations
{
	public class UnityAdsTracebackIntegration : NativeTracebackIntegration
	{
		
		private const string TAG = "SoomlaTraceback UnityAdsIntegration";
		
		private static UnityAdsTracebackIntegration instance;
		
		private UnityAdsTracebackIntegration()
		{
		}
			
		private static UnityAdsTracebackIntegration Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new UnityAdsTracebackIntegration();
				}
				
				return instance;
			}
		}
		
		public override string GetIntegrationName(){
			return "unityads";
		}
		
		public override string GetIntegrationDisplayName(){
			return "UnityAds";
		}
		
		public override string GetIntegrationVersion(){
			return "3.1.1";
		}
		
		public override string[] GetDependencies(){
			// Two paths: the iOS static library first, then the Android jar.
			return new string[]{"Plugins/iOS/SoomlaTraceback/libUnityAdsTracebackIntegration.a", "Plugins/Android/SoomlaTraceback/libs/UnityAdsTracebackIntegration.jar"};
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
