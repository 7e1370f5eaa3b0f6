// Stand-in for Unity Ads (UnityEngine.Advertisements): ads are ready once initialised; Show plays one to its end at once and draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static readonly List<string> shownPlacements = new List<string>();

		public static bool isSupported
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		public static bool isInitialized { get; private set; }

		/// <summary>Test-side: the placement of each ad shown, in order (null for the default placement).</summary>
		public static List<string> ShownPlacements
		{
			get { return shownPlacements; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady()
		{
			return isInitialized;
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized;
		}

		public static void Show(ShowOptions showOptions)
		{
			Show(null, showOptions);
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = ShowResult.Failed;
			if (IsReady(placementId))
			{
				shownPlacements.Add(placementId);
				result = ShowResult.Finished;
			}
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(result);
			}
		}

		/// <summary>Test hook: back to not initialised, nothing shown.</summary>
		public static void ResetStandIn()
		{
			isInitialized = false;
			shownPlacements.Clear();
		}
	}
}
