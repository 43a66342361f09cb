using UnityEngine;

#if UNITY_5
using UnityEngine.Advertisements;
#endif

/// <summary>
/// アップリオリ広告管理クラス
/// </summary>
public class AppliAd : AdManager
{
	/// <summary>
	/// アップリオリ終了時表示処理
	/// </summary>
	public override void MoreAppShow ()
	{
		DebugEx.AdLog ("AdManager->MoreAppShow");

		NendInterstitialShow ();
	}
}
