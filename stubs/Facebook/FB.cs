// Stand-in for the Facebook SDK (Facebook.Unity): Init marks it initialised and calls back at once.
namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		/// <summary>Logs the app activation event; the stand-in sends nothing.</summary>
		public static void ActivateApp()
		{
		}

		/// <summary>Test hook: back to not initialised.</summary>
		public static void ResetStandIn()
		{
			IsInitialized = false;
		}
	}
}
