/*
 * Creates the bottom banner view in Awake from whatever ad unit id is set by then.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobManager : MonoBehaviour {

	public string bannerAdUnitId;
	public BannerView bottomBannerView;

	void Awake() {
		bottomBannerView = new BannerView(bannerAdUnitId);
	}
}
