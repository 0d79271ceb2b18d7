/*
 * Creates and configures one AdsManager from the assigned ADIDS data when the scene has none, then
 * destroys its own GameObject. The manager's object and component start disabled while every
 * setting is copied from _ADIDS, are then enabled, and DOAwake and DOStart are called directly.
 */
using UnityEngine;

namespace TalroDor.Ads
{
    /// <summary>
    /// Class for initializing the ad system.
    /// </summary>
    public class AdsInit : MonoBehaviour
    {
        public ADIDS _ADIDS;

        public void SetADIDS(ADIDS t)
        {
            _ADIDS = t;
        }

        private void Awake()
        {
            if(FindObjectOfType<AdsManager>() == null)
            {
                GameObject Manager = new GameObject();
                // The object stays inactive while fields are copied, so Unity does not run the new
                // component's Awake before adIds and the network lists are set.
                Manager.SetActive(false);
                var admanager = Manager.AddComponent<AdsManager>();
                admanager.enabled = false;
                Manager.name = "_AdsManager";
                admanager.adIds = _ADIDS;
                admanager.randomize = _ADIDS.RandomizeNetworks;
                admanager.bannerNetworks = _ADIDS.bannerNetworks;
                admanager.interstitialNetworks = _ADIDS.interstitialNetworks;
                admanager.videoNetworks = _ADIDS.videoNetworks;
                admanager.rewardedVideoNetworks = _ADIDS.rewardedVideoNetworks;
                admanager.interstitialNetworkToShowAtRun = _ADIDS.interstitialNetworkToShowAtRun;
                admanager.showInterstitialFirstRun = _ADIDS.showInterstitialFirstRun;
                admanager.showBannerAtRun = _ADIDS.showBannerAtRun;
                admanager.enabled = true;
                Manager.SetActive(true);
                admanager.DOAwake(); 
                admanager.DOStart();
            }
            // This runs whether or not a manager was created, so every AdsInit removes itself
            // after Awake.
            Destroy(this.gameObject);
        }

    }
}
