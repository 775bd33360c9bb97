/*
 * Fills a store popup with the localized titles and prices of six gem products held by the
 * purchase manager. Buy buttons pass their product id to that manager. The popup either closes, or
 * replaces itself with an exchange popup. Awake reads the products as soon as the popup is
 * instantiated, so the purchase manager instance must already be set up by then.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePopupController : MonoBehaviour
{
	public Text BlueHeader;
	public Text BluePrice;
	public Text RedHeader;
	public Text RedPrice;
	public Text GreenHeader;
	public Text GreenPrice;
	public Text PinkHeader;
	public Text PinkPrice;
	public Text YellowHeader;
	public Text YellowPrice;
	public Text PurpleHeader;
	public Text PurplePrice;
	
	public GameObject Exchange;
	
	void Awake()
	{
		// The title is cut before its first "(", which drops a bracketed suffix. For example,
		// "Blue Gem (My Game)" becomes "Blue Gem " with the trailing space kept. A title with no
		// "(" is shown whole. The same pattern repeats for each gem below.
		string localString = IAPManager.Instance.GetProductWithId(Gems.BLUE_GEM).metadata.localizedTitle;
		BlueHeader.text = localString.IndexOf("(") == -1 ? localString : localString.Substring(0,localString.IndexOf("("));
		BluePrice.text = IAPManager.Instance.GetProductWithId(Gems.BLUE_GEM).metadata.localizedPriceString;
		
		localString = IAPManager.Instance.GetProductWithId(Gems.RED_GEM).metadata.localizedTitle;
		RedHeader.text = localString.IndexOf("(") == -1 ? localString : localString.Substring(0,localString.IndexOf("("));
		RedPrice.text = IAPManager.Instance.GetProductWithId(Gems.RED_GEM).metadata.localizedPriceString;
		
		localString = IAPManager.Instance.GetProductWithId(Gems.GREEN_GEM).metadata.localizedTitle;
		GreenHeader.text = localString.IndexOf("(") == -1 ? localString : localString.Substring(0,localString.IndexOf("("));
		GreenPrice.text = IAPManager.Instance.GetProductWithId(Gems.GREEN_GEM).metadata.localizedPriceString;
		
		localString = IAPManager.Instance.GetProductWithId(Gems.PINK_GEM).metadata.localizedTitle;
		PinkHeader.text = localString.IndexOf("(") == -1 ? localString : localString.Substring(0,localString.IndexOf("("));
		PinkPrice.text = IAPManager.Instance.GetProductWithId(Gems.PINK_GEM).metadata.localizedPriceString;
		
		localString = IAPManager.Instance.GetProductWithId(Gems.YELLOW_GEM).metadata.localizedTitle;
		YellowHeader.text = localString.IndexOf("(") == -1 ? localString : localString.Substring(0,localString.IndexOf("("));
		YellowPrice.text = IAPManager.Instance.GetProductWithId(Gems.YELLOW_GEM).metadata.localizedPriceString;
		
		localString = IAPManager.Instance.GetProductWithId(Gems.PURPLE_GEM).metadata.localizedTitle;
		PurpleHeader.text = localString.IndexOf("(") == -1 ? localString : localString.Substring(0,localString.IndexOf("("));
		PurplePrice.text = IAPManager.Instance.GetProductWithId(Gems.PURPLE_GEM).metadata.localizedPriceString;
		
	}
	public void DisposePopup()
	{
		// Shows the ad view again, which the main menu hid when it opened this popup.
		GoogleMobileAdsDemoScript.nativeExpressAdView.Show();
		Destroy(this.gameObject);
	}
	
	public void BuyAttempt(string id)
	{
		// The id comes from the button's configured argument and is passed on unchanged.
		IAPManager.Instance.OnPurchaseClicked(id);
	}
	
	public void GoExchange()
	{
		// Replaces this popup with the exchange popup; the ad view is not shown here, so it stays
		// hidden.
		Instantiate(Exchange);
		Destroy(this.gameObject);
	}
}
