using UnityEngine;

public class shownative : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs the static ad view created before this scene's Start runs.
		GoogleMobileAdsDemoScript.nativeExpressAdView.Show ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
