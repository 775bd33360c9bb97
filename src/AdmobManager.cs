/*
 * Loads and shows interstitial and rewarded video ads, adding one energy point to the
 * EnergyManager on this GameObject for each reward. Start wires the ad event handlers and requests
 * both ad types. Invoke timers re-request ads after a failure or a show. The ShowRewardVideoOnLoad
 * flag carries a show request from ShowRewardedVideo to the load and failure handlers.
 */
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobManager : MonoBehaviour {

    public static AdmobManager Instance;

    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    EnergyManager EnergyMngr;
    /// <summary>
    /// Set when a rewarded video was asked for before one had loaded; the load handlers use it to
    /// show the ad or the alert popup.
    /// </summary>
    bool ShowRewardVideoOnLoad;
    public GameObject VideoAdAlertPopup;

    void Awake() {
        Instance = this;

        // EnergyManager must be on this same GameObject, and it is looked up here, before Start
        // requests any ad.
        EnergyMngr = this.gameObject.GetComponent<EnergyManager>();
    }

    void Start () {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;

        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;

        this.rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;

        this.rewardBasedVideo.OnAdFailedToLoad += HandleOnRewardedAdFailedToLoad;

        RequestInterstitial();
        RequestRewardBasedVideo();
    }


    private void RequestInterstitial()
    {
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Cancelling first stops repeated failures from stacking timers, so at most one retry is
        // pending, five seconds out.
        CancelInvoke("RequestInterstitial");
        Invoke("RequestInterstitial", 5);
    }

    public void HandleOnRewardedAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

        // The alert appears only if the user asked for a video, and clearing the flag stops a
        // later successful load from showing the ad unprompted.
        if (ShowRewardVideoOnLoad)
        {
            Instantiate(VideoAdAlertPopup);
            ShowRewardVideoOnLoad = false;
        }


    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;

        Debug.Log("User rewarded with: " + amount.ToString() + " " + type);

        EnergyMngr.Energy += 1;

        CancelInvoke("RequestRewardBasedVideo");
        Invoke("RequestRewardBasedVideo", 3);
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        if (ShowRewardVideoOnLoad)
        {
            ShowRewardedVideo();
        }
    }

    public void ShowInterstitial()
    {
        // When no ad has loaded, any pending retry is dropped and a load starts at once, but this
        // call does not show an ad.
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
            CancelInvoke("RequestInterstitial");
            Invoke("RequestInterstitial", 5);
        }
        else
        {
            CancelInvoke("RequestInterstitial");
            RequestInterstitial();
        }
    }

    private void RequestRewardBasedVideo()
    {
        string adUnitId = "ca-app-pub-0000000000000000/1111111111";

        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void ShowRewardedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
            ShowRewardVideoOnLoad = false;
        }
        else
        {
            // A show is already waiting on the load, so a second tap does not start another
            // request.
            if (ShowRewardVideoOnLoad == true)
                return;
            CancelInvoke("RequestRewardBasedVideo");
            this.RequestRewardBasedVideo();
            ShowRewardVideoOnLoad = true;
        }
    }
}
