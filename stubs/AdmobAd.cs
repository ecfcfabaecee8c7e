//Stand-in for the AdMob ad plug-in: no ads are shown here; it only records that the banner was hidden
public class AdmobAd {
	static AdmobAd instance;
	public bool bannerHidden;

	public static AdmobAd Instance() {
		if (instance == null) instance = new AdmobAd();
		return instance;
	}

	public void HideBannerAd() { bannerHidden = true; }
}
