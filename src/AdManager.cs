using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Ad.WebView;
using Ad.Zucks;
using NendUnityPlugin.AD;

/// <summary>
/// 広告管理クラス
/// サーバー設定(bannermode, rectanglemode, iconadmode, interstitialmode)で選ばれた広告を
/// AdSettingの名前ごとに作り、表示・非表示する
/// </summary>
public class AdManager : Singleton<AdManager>
{
	[SerializeField]
	private AdSetting adsetting;

	private Dictionary<string, MonoBehaviour> banners = new Dictionary<string, MonoBehaviour>();
	private Dictionary<string, MonoBehaviour> rectangles = new Dictionary<string, MonoBehaviour>();
	private Dictionary<string, MonoBehaviour> icons = new Dictionary<string, MonoBehaviour>();
	private ZucksAdInterstitial interstitial;

	/// <summary>
	/// 広告表示の有無(サーバー設定 adenable)
	/// </summary>
	public static bool IsAd { get { return PlayerPrefs.GetString("adenable", "adon") == "adon"; } }

	/// <summary>
	/// trueなら次のアプリ復帰時の全画面広告を出さない(レビュー・メールでアプリを離れた時)
	/// </summary>
	public static bool IsExclusion { get; set; }

	void Awake()
	{
		if (CheckInstance())
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// 設定読み込み(LoadXmlのAwake)の後に広告を作る
	/// </summary>
	void Start()
	{
		var webview = adsetting.GetWebViewInfo;
		var zucks = adsetting.GetZucksInfo;

		switch (PlayerPrefs.GetString("bannermode"))
		{
			case "webview":
				webview.GetBannerInfo.ForEach(info => Entry(banners, info.name, info.automaticDisplay, Create<AdWebViewBanner>(info.name, ad => ad.BannerInit(info))));
				break;
			case "zucks":
				zucks.BannerList.ForEach(info => Entry(banners, info.name, false, Create<ZucksAdRelativeBanner>(info.name, ad => ad.Init(info))));
				break;
		}

		switch (PlayerPrefs.GetString("rectanglemode"))
		{
			case "webview":
				webview.GetRectangleInfo.ForEach(info => Entry(rectangles, info.name, info.automaticDisplay, Create<AdWebViewBanner>(info.name, ad => ad.RectangleInit(info))));
				break;
			case "zucks":
				zucks.RectangleList.ForEach(info => Entry(rectangles, info.name, false, Create<ZucksAdRelativeBanner>(info.name, ad => ad.Init(info))));
				break;
		}

		if (PlayerPrefs.GetString("iconadmode") == "webview")
		{
			webview.GetIconInfo.ForEach(info => Entry(icons, info.name, info.automaticDisplay, Create<AdWebViewIcon>(info.name, ad => ad.Init(info))));
		}

		if (PlayerPrefs.GetString("interstitialmode") == "zucks")
		{
			interstitial = Create<ZucksAdInterstitial>("インタースティシャル", ad => ad.Init(zucks.インターステイシャル));
		}
	}

	private T Create<T>(string name, System.Action<T> init) where T : MonoBehaviour
	{
		var obj = new GameObject(name);
		obj.transform.SetParent(transform, false);
		var ad = obj.AddComponent<T>();
		init(ad);
		return ad;
	}

	private void Entry(Dictionary<string, MonoBehaviour> placements, string name, bool automatic, MonoBehaviour ad)
	{
		placements[name] = ad;
		if (automatic && IsAd) Display(ad, true);
	}

	#region 表示切替
	private static void Display(MonoBehaviour ad, bool show)
	{
		if (ad is AdWebViewBanner)
		{
			if (show) ((AdWebViewBanner)ad).Show(); else ((AdWebViewBanner)ad).Hide();
		}
		else if (ad is AdWebViewIcon)
		{
			if (show) ((AdWebViewIcon)ad).Show(); else ((AdWebViewIcon)ad).Hide();
		}
		else if (ad is ZucksAdRelativeBanner)
		{
			if (show) ((ZucksAdRelativeBanner)ad).Show(); else ((ZucksAdRelativeBanner)ad).Hide();
		}
	}

	/// <summary>
	/// 名前の指定が無い(空を含む)時は全て
	/// </summary>
	private static void Display(Dictionary<string, MonoBehaviour> placements, string[] names, bool show)
	{
		if (show && !IsAd) return;
		foreach (var pair in placements)
		{
			if (names.Length == 0 || names.Any(name => string.IsNullOrEmpty(name) || name == pair.Key))
			{
				Display(pair.Value, show);
			}
		}
	}
	#endregion

	public void BannerShow(params string[] names) { Display(banners, names, true); }

	public void BannerHide(params string[] names) { Display(banners, names, false); }

	public void RectangleShow(params string[] names) { Display(rectangles, names, true); }

	public void RectangleHide(params string[] names) { Display(rectangles, names, false); }

	public void IconShow(params string[] names) { Display(icons, names, true); }

	public void IconHide(params string[] names) { Display(icons, names, false); }

	/// <summary>
	/// インタースティシャル広告(interstitialmode)
	/// </summary>
	public void InterstitialShow()
	{
		if (!IsAd) return;
		DebugEx.AdLog("AdManager->InterstitialShow");

		if (interstitial != null)
		{
			interstitial.Show();
		}
		else if (PlayerPrefs.GetString("interstitialmode") == "nend")
		{
			NendInterstitialShow();
		}
	}

	/// <summary>
	/// アプリ復帰時の全画面広告
	/// </summary>
	public void FullScreenAdShow()
	{
		if (IsExclusion)
		{
			IsExclusion = false;
			return;
		}
		InterstitialShow();
	}

	/// <summary>
	/// 区切りの良い画面で出す全画面広告
	/// </summary>
	public void GoodAdShow()
	{
		InterstitialShow();
	}

	/// <summary>
	/// 他のアプリ紹介
	/// </summary>
	public virtual void MoreAppShow()
	{
		InterstitialShow();
	}

	public void NendInterstitialShow()
	{
		if (!IsAd) return;
		NendAdInterstitial.Instance.Show(adsetting.GetNendInfo.GetInterstitialInfo.GetOSInfo.GetSpotID.ToString());
	}
}
