// Stand-in for the ad service's banner (GoogleMobileAds.Api): prints and remembers whether it is
// shown; no ad is fetched.
namespace GoogleMobileAds.Api {
	public class BannerView {
		public string adUnitId { get; }
		public bool isShown { get; private set; }

		public BannerView(string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void Show() {
			isShown = true;
			System.Console.WriteLine("[ad] banner shown");
		}

		public void Hide() {
			isShown = false;
			System.Console.WriteLine("[ad] banner hidden");
		}
	}
}
