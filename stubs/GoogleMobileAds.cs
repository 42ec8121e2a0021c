// Stand-in for Google Mobile Ads: not its code, only the members that src/ calls. Loading an ad
// marks it loaded; showing one prints which ad shows.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request) { }
		public void Show() => Console.WriteLine($"[ad] banner {adUnitId} shows at the {position.ToString().ToLower()}");
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

		public void LoadAd(AdRequest request) => loaded = true;
		public bool IsLoaded() => loaded;
		public void Show() => Console.WriteLine($"[ad] interstitial {adUnitId} shows");
	}
}
