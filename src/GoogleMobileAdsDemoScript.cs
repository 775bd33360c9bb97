using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	// Shown and hidden by the main menu and its popups.
	public static NativeExpressAdView nativeExpressAdView;
	
	void Awake()
	{
		// Made here rather than in Start, since shownative shows it in its own Start.
		nativeExpressAdView = new NativeExpressAdView("ca-app-pub-0000000000000000/2222222222", new AdSize(320, 150), AdPosition.Bottom);
		nativeExpressAdView.LoadAd(new AdRequest.Builder().Build());
	}
}
