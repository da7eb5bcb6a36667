// Stand-ins for the ad services (Supersonic rewarded video, AdMob interstitials, the house ad) and
// for Google Analytics: no ad is ever available here. Calls and hits are only logged; no video
// plays and no reward is given.
using UnityEngine;

public static class Supersonic
{
	public static void init() { Debug.Log("Supersonic: init"); }
	public static void initRewardedVideo(string appKey, string userId) { Debug.Log("Supersonic: rewarded video for " + userId); }
	public static void showRewardedVideo() { Debug.Log("Supersonic: no rewarded video available"); }
}

public class AdmobAd
{
	static readonly AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() { return instance; }
	public void Init(string adUnitId) { Debug.Log("AdMob: init " + adUnitId); }
	public void LoadInterstitialAd() { Debug.Log("AdMob: no interstitial available"); }
}

public class houseadnew : MonoBehaviour
{
	public void Clicky() { Debug.Log("House ad: no ad available (" + name + ")"); }
}

public class Analytics
{
	public static readonly Analytics gua = new Analytics();
	public void sendEventHit(string category, string action, string label, int value) { Debug.Log("Analytics: " + category + " / " + action); }
}
