// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and social service that is not
// rebuilt: Init marks it initialised and calls back, ActivateApp logs one activation.
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		// Settable so that a test can start from an SDK that was never initialised.
		public static bool IsInitialized { get; set; }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void ActivateApp() => Debug.Log("FB: app activated");
	}
}
