using UnityEngine;

public static class gameManager {
	/// <summary>
	/// Coins a character costs; see the coin value below.
	/// </summary>
	public static int characterPrice = 100;
	public static int coinsCount = 10; // Coin count

	public static float waterSpeed = 1.25f;
	public static float characterJumpForce = 17;

	/// <summary>
	/// The colour arrays are indexed by cameraFollow.colorRandom (0 or 1) and need at least two
	/// entries; jellyCubeColor is indexed the same way.
	/// </summary>
	public static Color32[] podsColor = {new Color32(255, 255, 255, 255), new Color32(255, 0, 0, 255)};

	public static Color32[] fogColor = {new Color32 (149, 179, 188, 255), new Color32 (255, 153, 153, 255)};
	public static Color32[] cameraColor = {new Color32 (149, 179, 188, 255), new Color32 (255, 153, 153, 255)};

	public static Color32[] jellyCubeColor = {new Color32 (255, 91, 1, 255), new Color32 (255, 214, 1, 255), new Color32 (211, 47, 47, 255)};

	public static float[] pod2AnimationSpeed = {1.4f, 1.6f, 1.8f};
	/// <summary>
	/// spawnObjects draws pod1's speed with Range(0, 4) and pod2's with Range(0, 3), so the lengths
	/// must stay 4 and 3.
	/// </summary>
	public static float[] pod1AnimationSpeed = {1.4f, 1.6f, 1.8f, 2f};

	public static string gameName = "Tech Hack\nJelly Panda\nJumper "; // Change Game Name
	public static string rateUrl = "https://play.google.com/store/apps/details?id=com.example.game"; // Change Game Url
    // Google Play Services ID
	public static string leaderBoardId = "YOUR_LEADERBOARD_ID"; // Change Play Services Leaderboard ID

	public static string admobBannerID = "YOUR_ADMOB_BANNER_ID"; // Change Admod Banner Id
	public static string admobInterstitiaID = "YOUR_ADMOB_INTERSTITIAL_ID"; // Change Admod Interstitia Id
	public static string addmobBannerPosition = "bottom"; // Change Admod Banner Position "top" or "bottom"

	public static int showAdAfterDeathTimes = 5; // After how many death show Interstitia Ad 
}
