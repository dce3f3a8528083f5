// Stand-in for the Traceback SDK's base class of native integrations
// (Soomla.Traceback.Integrations): the SDK itself is not rebuilt.
namespace Soomla.Traceback.Integrations
{
	public abstract class NativeTracebackIntegration
	{
		protected NativeTracebackIntegration() { }

		public abstract string GetIntegrationName();
		public abstract string GetIntegrationDisplayName();
		public abstract string GetIntegrationVersion();
		public abstract string[] GetDependencies();
		public abstract string GetiOSClassName();
		public abstract string GetAndroidClassName();
	}
}
