using UnityEngine;

// Runs in the editor too, so the button draws without play mode.
[ExecuteInEditMode]
/// <summary>
/// The AdmobTestUI script is obselete.
/// </summary>
public class AdmobTestUI : MonoBehaviour {
	/// <summary>
	/// if to show the ad.
	/// </summary>
	public bool showAd;
	/// <summary>
	/// The interstitial ad.
	/// </summary>
	private com.microeyes.admob.InterstitialAd l_interAd;
	/// <summary>
	/// The rect for placing the test ad button.
	/// </summary>
	private Rect m_rect3 = new Rect();
	/// <summary>
	/// Started is called on the frame when a script is enabled just before any of 
	/// the Update methods is called the first time.
	/// </summary>
	void Start () {
		//button pos and size
		m_rect3.x = 30f;
		m_rect3.y = 200f;
		// Button size follows screen size, a quarter of the width and 15 percent of the height.
		m_rect3.width = Screen.width*0.25f;
		m_rect3.height = Screen.height*0.15f;
	}
	
	/// <summary>
	/// Unitys Update funciton (deal with it).
	/// </summary>
	void Update () {
		//checking if the ad is to be shown
		if(showAd){
			//init the ad and load it
			l_interAd = com.microeyes.admob.AdmobManager.PrepareInterstitialAd("Interstitial_1");
			// Same setup as LoadLevel under the same name Interstitial_1.
			l_interAd.AdUnitId = "ca-app-pub-0000000000000000/0000000000";
			l_interAd.Create();  
			l_interAd = com.microeyes.admob.AdmobManager.Get<com.microeyes.admob.InterstitialAd>("Interstitial_1");
			l_interAd.Load();
			// Cleared so the ad is created once per request.
			showAd = false;
		}
	}
	/// <summary>
	/// Unitys On GUI function (deal with it).
	/// </summary>
	void OnGUI(){
		//draw the button
	    if (GUI.Button(m_rect3, "Show Interstitial Ad"))
	    {
			//show this instean of the big banner ad
	        l_interAd = com.microeyes.admob.AdmobManager.Get<com.microeyes.admob.InterstitialAd>("Interstitial_1");
	        // Shows whatever ad is registered under Interstitial_1; nothing here checks it has
	        // loaded.
	        l_interAd.Show();
	    }
	}
}
