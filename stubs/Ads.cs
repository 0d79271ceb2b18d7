// Stand-in for the ad service (TalroDor.Ads' AdsManager and its ADIDS settings): it holds the
// settings that AdsInit copies in and shows no ad.
using UnityEngine;

namespace TalroDor.Ads
{
	public class ADIDS
	{
		public bool RandomizeNetworks;
		public string[] bannerNetworks = new string[0];
		public string[] interstitialNetworks = new string[0];
		public string[] videoNetworks = new string[0];
		public string[] rewardedVideoNetworks = new string[0];
		public string interstitialNetworkToShowAtRun = "";
		public bool showInterstitialFirstRun;
		public bool showBannerAtRun;
	}

	public class AdsManager : MonoBehaviour
	{
		public ADIDS adIds;
		public bool randomize;
		public string[] bannerNetworks, interstitialNetworks, videoNetworks, rewardedVideoNetworks;
		public string interstitialNetworkToShowAtRun;
		public bool showInterstitialFirstRun, showBannerAtRun;

		public void DOAwake() => Debug.Log("AdsManager: ad service stand-in, no ad is shown");
		public void DOStart() { }
	}
}
