// Stand-ins for the game's ad and analytics services, which are not rebuilt: the ad service shows
// no ad and calls back, the analytics service logs each event with its values.
using UnityEngine;

public class AdManager
{
	public static AdManager instance = new AdManager();

	public void ShowInterstitial(Action callback)
	{
		Debug.Log("Ads: no interstitial shown");
		callback();
	}
}

public static class AnalyticsManager
{
	public static void LogGamePlayed(int score, int kills, float duration, string mode)
		=> Debug.Log("Analytics: game played score=" + score + " kills=" + kills + " duration=" + duration + " mode=" + mode);

	public static void LogChallengeComplete(string challengeId) => Debug.Log("Analytics: challenge complete id=" + challengeId);
}
