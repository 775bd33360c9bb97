/*
 * Main menu button handlers. Opening a popup hides the shared native ad view, and the popups'
 * close handlers show it again. The weapon button closes the bottom menu animation and loads the
 * weapon scene after a short delay. The link buttons open external pages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainMenuController : MonoBehaviour
{
	public Animator BottomMenuAC;
	public GameObject SettingsPopup;
	public GameObject StorePopup;
	public GameObject BackBtn;
	
	void Start()
	{
		BottomMenuAC.SetBool("IsOpen",true);
		BackBtn.SetActive(false);
	}
	
	public void OpenSettingsPopup()
	{
	GoogleMobileAdsDemoScript.nativeExpressAdView.Hide();
		Instantiate(SettingsPopup);
	}
	
	public void RemoveCoinTest()
	{
		// The object tagged MainScripts is looked up on every call, so this fails with an
		// exception if no such object exists or it has no EnergyManager.
		GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>().Energy--;
	}
	
	public void OpenStorePopup()
	{
	GoogleMobileAdsDemoScript.nativeExpressAdView.Hide();
		Instantiate(StorePopup);
	}
	
	public void WeaponScreenBtnClicked()
	{
		BottomMenuAC.SetBool("IsOpen",false);
		// The 0.5 second wait gives the bottom menu's closing animation time to play before the
		// scene is replaced.
		StartCoroutine (GoToWeaponScreen(0.5f));
	}
	
	private IEnumerator GoToWeaponScreen(float time)
	{
		yield return new WaitForSeconds(time);
		SceneManager.LoadScene("WeaponScreen");
	}
	
	///Social Links
	
	public void Facebook()
	{
		Application.OpenURL("https://www.facebook.com/example-game-page");
	}
	
	public void Twitter()
	{
				Application.OpenURL("https://twitter.com/examplegame");

	}
	
	public void MoreGame()
	{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");

	}
	
	public void WatchVideoClicked()
	{
		// The ad view is hidden first so it does not sit over the rewarded video.
		GoogleMobileAdsDemoScript.nativeExpressAdView.Hide();
		AdmobManager.Instance.ShowRewardedVideo();
	}
}
