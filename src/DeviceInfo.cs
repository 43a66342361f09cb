/*
 * Works out screen density ratios and a tablet flag once, when the class is first used, and stores
 * them in PlayerPrefs. The static constructor runs GetDispInfo first, which queries Android
 * DisplayMetrics, maps densityDpi to ratios through GetAndroidRatio and measures the screen
 * diagonal in inches. It then reads the saved values back into the properties.
 */
using UnityEngine;

public class DeviceInfo
{
	static DeviceInfo()
	{
		GetDispInfo();

		if (PlayerPrefs.HasKey("Dpi"))
		{
			// Dpi stays 0 unless a density was saved by GetDispInfo or by an earlier run.
			Dpi = PlayerPrefs.GetInt("Dpi");
		}

		DpiRatio = PlayerPrefs.GetFloat("DpiRatio", 0.5f);
		WebDpiRatio = PlayerPrefs.GetFloat("WebDpiRatio", 0.5f);
		IsTablet = PlayerPrefs.GetString("istablet", "false") == "true";

		Debug.Log("Dpi->" + Dpi + "/DpiRatio->" + DpiRatio + "/WebDpiRatio->" + WebDpiRatio);
	}

	public static int Dpi { get; private set; }

	public static float DpiRatio { get; private set; }
	public static float WebDpiRatio { get; private set; }

	public static bool IsTablet { get; private set; }
	private static void GetDispInfo()
	{
		// When called from the static constructor, DpiRatio is still 0 here, so this guard does
		// not skip the query.
		if (DeviceInfo.DpiRatio > 0)
		{
			return;
		}

		// Fallback values, saved as they are if getMetrics or a field read throws
		// AndroidJavaException.
		DeviceInfo.DpiRatio = 0.5f;
		DeviceInfo.WebDpiRatio = 2f;
		DeviceInfo.IsTablet = false;

		using (AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics"))
		using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager"))
		using (AndroidJavaObject defaultDisplay = windowManager.Call<AndroidJavaObject>("getDefaultDisplay"))
		{
			try
			{
				defaultDisplay.Call("getMetrics", metrics);
				int densitydpi = metrics.Get<int>("densityDpi");

				GetAndroidRatio(densitydpi);

				PlayerPrefs.SetInt("Dpi", densitydpi);


				// Pixels divided by dpi give inches per side. For example, 1080x1920 at 420 dpi
				// gives 2.57 and 4.57 inches, a diagonal of about 5.24, which is under the 6.5
				// limit, so the device is not a tablet.
				int pWidth = metrics.Get<int>("widthPixels");       // 横解像度
				int pHeight = metrics.Get<int>("heightPixels");     // 縦解像度
				float dInch = metrics.Get<float>("xdpi");           // 横dpi
				float hInch = metrics.Get<float>("ydpi");           // 縦dpi

				// 各辺のインチの計算
				double pWInch = pWidth / dInch;
				double pHInch = pHeight / hInch;

				// 画面全体のインチを計算
				// 三平方の定理、√(a^2 + b^2) = c
				double size = System.Math.Sqrt(System.Math.Pow(pWInch, 2) + System.Math.Pow(pHInch, 2));

				// 6.5インチより大きければタブレットとみなす
				IsTablet = (size > 6.5f);

			}
			catch (AndroidJavaException e)
			{
				Debug.LogWarning("AdManager------>GetDispInfo Err");
				Debug.LogException(e);
			}

		}

		PlayerPrefs.SetFloat("DpiRatio", DpiRatio);
		PlayerPrefs.SetFloat("WebDpiRatio", WebDpiRatio);
		PlayerPrefs.SetString("istablet", IsTablet ? "true" : "false");

	}

	static void GetAndroidRatio(int densitydpi)
	{
		// For the listed buckets, WebDpiRatio is densityDpi/160 and DpiRatio is roughly its
		// inverse; for example, 480 gives 3.0 and 0.333. Any other density gets 1.0 for both.
		switch (densitydpi)
		{
			case 120:
				DpiRatio = 1.333f;
				WebDpiRatio = 0.75f;
				break;
			case 160:
				DpiRatio = 1.0f;
				WebDpiRatio = 1.0f;
				break;
			case 240:
				DpiRatio = 0.666f;
				WebDpiRatio = 1.5f;
				break;
			case 320:
				DpiRatio = 0.5f;
				WebDpiRatio = 2.0f;
				break;
			case 480:
				DpiRatio = 0.333f;
				WebDpiRatio = 3.0f;
				break;
			case 640:
				DpiRatio = 0.25f;
				WebDpiRatio = 4.0f;
				break;
			default:
				DpiRatio = 1.0f;
				WebDpiRatio = 1.0f;
				break;
		}
	}
}
