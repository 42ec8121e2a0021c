/*
 * Handles the menu-side services: Google Play sign-in, AdMob banner and interstitial, the
 * leaderboard, the rate link, the sound and music toggles and retry. The playServicesLogin
 * preference gates sign-in and the leaderboard: 0 allows them, and 1 is written after a failed
 * sign-in until OnApplicationPause resets it to 0. The public methods only write preferences.
 * Update reads them each frame to mute the audio sources, swap button sprites and show the
 * interstitial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

using GoogleMobileAds.Api;

using GooglePlayGames;

//Admob
public class UI : MonoBehaviour {
	public Sprite[] soundSprites;
	public Sprite[] musicSprites;
	public Button soundBtn;
	public Button musicBtn;

	private BannerView bannerView;
	private InterstitialAd interstitial;

	void Start () {
		if(PlayerPrefs.GetInt("playServicesLogin") == 0)
		{
			PlayGamesPlatform.Activate();
		}
		if(PlayerPrefs.GetInt("playServicesLogin") == 0)
		{
			// Runs only while the flag is 0, so after a failed attempt later Start calls skip
			// sign-in until a pause clears the flag.
			Social.localUser.Authenticate((bool success) => {
				if(success == false)
				{
					PlayerPrefs.SetInt("playServicesLogin", 1);
					PlayerPrefs.Save();
				}
				else if(success == true)
				{
					PlayerPrefs.SetInt("playServicesLogin", 0);
					PlayerPrefs.Save();
				}
			});
		}
		GameObject.Find("characterPrice").GetComponent<Text>().text = gameManager.characterPrice.ToString();
		
		GameObject.Find("logoText").GetComponent<Text>().text = gameManager.gameName;

		RequestBanner();
		bannerView.Show();
		RequestInterstitial();
	}
	
	// Update is called once per frame
	void Update () {
		if(PlayerPrefs.GetInt("showAd") >= gameManager.showAdAfterDeathTimes)
		{
			// The counter is reset even when the ad has not loaded, so that ad is skipped rather
			// than deferred. With showAdAfterDeathTimes at 5, the fifth counted retry triggers
			// this.
			if(interstitial.IsLoaded()){
				interstitial.Show();
			}
			PlayerPrefs.SetInt("showAd", 0);
			PlayerPrefs.Save();
		}
		
		if(PlayerPrefs.GetInt("music") == 0)
		{
			Camera.main.GetComponent<AudioSource>().mute = false;
			musicBtn.GetComponent<Image>().sprite = musicSprites[0];
		}
		else
		{
			Camera.main.GetComponent<AudioSource>().mute = true;
			musicBtn.GetComponent<Image>().sprite = musicSprites[1];
		}
		
		if(PlayerPrefs.GetInt("sound") == 0)
		{
			// The water object's AudioSource plays the jump, landing, coin and death effects, so
			// muting it silences all of them.
			GameObject.Find("water").GetComponent<AudioSource>().mute = false;
			soundBtn.GetComponent<Image>().sprite = soundSprites[0];
		}
		else
		{
			GameObject.Find("water").GetComponent<AudioSource>().mute = true;
			soundBtn.GetComponent<Image>().sprite = soundSprites[1];
		}
	}
	
	public void rate ()
	{
		Application.OpenURL(gameManager.rateUrl);
	}
	
	public void leader ()
	{
		if(PlayerPrefs.GetInt("playServicesLogin") == 0)
		{
			// The callback ignores the result, so the leaderboard opens even if the report fails.
			Social.ReportScore(PlayerPrefs.GetInt("highScore"), gameManager.leaderBoardId, (bool success) => {
			});
			Social.ShowLeaderboardUI();
		}
	}
	
	public void sound ()
	{
		if(PlayerPrefs.GetInt("sound") == 0)
		{
			PlayerPrefs.SetInt("sound", 1);
		}
		else
		{
			PlayerPrefs.SetInt("sound", 0);
		}
		PlayerPrefs.Save();
	}
	
	public void music ()
	{
		if(PlayerPrefs.GetInt("music") == 0)
		{
			PlayerPrefs.SetInt("music", 1);
		}
		else
		{
			PlayerPrefs.SetInt("music", 0);
		}
		PlayerPrefs.Save();
	}
	
	public void retry ()
	{
		// Each retry counts one death toward the interstitial threshold checked in Update.
		PlayerPrefs.SetInt("showAd", PlayerPrefs.GetInt("showAd") + 1);
		PlayerPrefs.Save ();
		SceneManager.LoadScene("game");
	}
	
	//Admob
	private void RequestBanner()
	{
		
		string adUnitId = gameManager.admobBannerID;
		
		// Create a 320x50 banner at the configured position.
		if(gameManager.addmobBannerPosition == "top")
		{
			bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top); 
		}
		else if(gameManager.addmobBannerPosition == "bottom")
		{
			bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom); 
		}
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the banner with the request.
		bannerView.LoadAd(request);
	}
	
	private void RequestInterstitial()
	{
		string adUnitId = gameManager.admobInterstitiaID;
		
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	void OnApplicationPause()
	{
		PlayerPrefs.SetInt("playServicesLogin", 0);
		PlayerPrefs.Save();
	}
}
