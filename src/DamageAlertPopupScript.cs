/*
 * Popup buttons either load the weapon scene, or show the native ad again and destroy the popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DamageAlertPopupScript : MonoBehaviour
{
	public void GoToArsenal()
	{
		SceneManager.LoadScene("WeaponScreen");
	}
	
	public void DisposePopup()
	{
	GoogleMobileAdsDemoScript.nativeExpressAdView.Show();
		Destroy(this.gameObject);
	}
}
