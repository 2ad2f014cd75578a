// Stand-in of the ads plugin: banners and interstitials answer as loaded and shown, print what
// they do and fire the events the scripts listen to. It never raises a purchase request itself.
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER }
public enum GADInAppResolution { RESOLUTION_SUCCESS }

public class GoogleMobileAdBanner
{
	bool shown;
	public int id { get; internal set; }
	internal TextAnchor anchor;
	public void Hide() { if (shown) Debug.Log("ads: banner " + id + " hidden"); shown = false; }
	public void Show() { if (!shown) Debug.Log("ads: banner " + id + " shown at " + anchor); shown = true; }
	public void Refresh() { Debug.Log("ads: banner " + id + " refreshed"); }
	public void SetBannerPosition(TextAnchor anchor) { this.anchor = anchor; }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	int banners;
	bool interstitialLoaded;
	public void Init(string adUnitId) { Debug.Log("ads: init " + adUnitId); }
	public void SetInterstisialsUnitID(string adUnitId) { }
	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return new GoogleMobileAdBanner { id = ++banners, anchor = anchor }; }
	public GoogleMobileAdBanner CreateAdBanner(int x, int y, GADBannerSize size) { return new GoogleMobileAdBanner { id = ++banners }; }
	public void DestroyBanner(int id) { Debug.Log("ads: banner " + id + " destroyed"); }
	public void LoadInterstitialAd()
	{
		Debug.Log("ads: interstitial loaded");
		interstitialLoaded = true;
		dispatch("on_interstitial_ad_loaded");
	}
	public void ShowInterstitialAd()
	{
		if (!interstitialLoaded) return;
		Debug.Log("ads: interstitial shown");
		interstitialLoaded = false;
		dispatch("on_interstitial_ad_opened");
	}
	/// <summary>Loads and shows as soon as it is loaded.</summary>
	public void StartInterstitialAd() { LoadInterstitialAd(); ShowInterstitialAd(); }
	public void RecordInAppResolution(GADInAppResolution resolution) { Debug.Log("ads: in-app resolution " + resolution); }
	/// <summary>Only a test's own call raises a purchase request.</summary>
	public void RaisePurchaseRequest(string productId) { dispatch("on_ad_purchase_request", productId); }
}
