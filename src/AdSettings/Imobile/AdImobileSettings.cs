/*
 * Holds i-mobile settings: partner and media IDs, lists of inline banner and rectangle placements,
 * and three full-screen placements (interstitial, text popup, wall). Each placement reads its spot
 * ID through an AccountInfo and keeps its own test-mode flag. EditorInit walks every placement and
 * writes OFF, so whatever test mode was serialized reads as OFF once the owning asset has been
 * enabled.
 */
using IMobileSdkAdsUnityPlugin;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdSettings.Imobile {
	/// <summary>
	/// i-Mobile広告設定
	/// </summary>
	[System.Serializable]
	public class AdImobileSettings {
		//! テストモード
		public enum TestMode
		{
			/// <summary>
			/// The values are explicit, so casting to int gives 0 for OFF and 1 for ON.
			/// </summary>
			OFF = 0,
			ON = 1
		}

		//! パブリッシャーID
		[SerializeField]
		private string パートナーID = null;

		//! メディアID
		[SerializeField]
		private string メディアID = null;

		//! バナー広告
		[SerializeField]
		private List<AdInlineInfo> バナー = null;

		//! レクタングル広告
		[SerializeField]
		private List<AdInlineInfo> レクタングル = null;

		//! インタースティシャル広告
		[SerializeField]
		private AdFullScreenInfo インタースティシャル = null;

		//! テキストポップアップ
		[SerializeField]
		private AdFullScreenInfo テキストポップアップ = null;

		//! ウォール広告
		[SerializeField]
		private AdFullScreenInfo ウォール = null;

		/// <summary>
		/// パートナーIDを取得する
		/// </summary>
		/// <value>partnerId.</value>
		public string GetPartnerID { get { return パートナーID; } }

		/// <summary>
		/// メディアIDを取得する
		/// </summary>
		/// <value>mediaId.</value>
		public string GetMediaID { get { return メディアID; } }

		/// <summary>
		/// バナー情報を取得
		/// </summary>
		/// <value>The banner info.</value>
		public List<AdInlineInfo> GetBannerInfo { get { return バナー; } }

		/// <summary>
		/// 長方形情報を取得
		/// </summary>
		/// <value>The recta info.</value>
		public List<AdInlineInfo> GetRectanInfo { get { return レクタングル; } }

		/// <summary>
		/// インタースティシャル情報を取得
		/// </summary>
		/// <value>The interstitial info.</value>
		public AdFullScreenInfo GetInterstitialInfo { get { return インタースティシャル; } }

		/// <summary>
		/// テキストポップアップ情報を取得
		/// </summary>
		/// <value>The text popup info.</value>
		public AdFullScreenInfo GetTextPopupInfo { get { return テキストポップアップ; } }

		/// <summary>
		/// ウォール情報を取得
		/// </summary>
		/// <value>The wall info.</value>
		public AdFullScreenInfo GetWallInfo { get { return ウォール; } }

		/// <summary>
		/// 初期化
		/// </summary>
		public void EditorInit()
		{
			// Each list and each full-screen entry must be non-null, because ForEach and
			// EditorInit are called on them directly; an empty list simply does nothing.
			バナー.ForEach( (info) => info.EditorInit() );
			レクタングル.ForEach( (info) => info.EditorInit() );
			インタースティシャル.EditorInit();
			テキストポップアップ.EditorInit();
			// The full-screen entries are reset in order after the lists, so a null interstitial
			// throws before the text popup and wall are reset.
			ウォール.EditorInit();
		}
			

		//! 広告基本情報
		[System.Serializable]
		public class AdBaseInfo
		{
			//! 呼び出しタグ
			[SerializeField]
			protected string 呼び出しタグ = null;

			//! アカウント情報
			[SerializeField]
			protected AccountInfo アカウント = null;

			//! テストモードの有効/無効
			[SerializeField]
			protected TestMode テストモード;


			//! 呼び出しタグ(MediaID)を取得する
			/*!
			  \return              呼び出しタグ(MediaID
			*/
			public string GetCallTag { get { return 呼び出しタグ; } }

			//! スポットIDを取得する
			/*!
			  \return              スポットID
			*/
			public string GetSpotID { get { return アカウント.GetSpotID; } }

			//! テストモードの有無を取得する
			/*!
			  \return              テストモードの有無(true:テストモード有効 false:テストモード無効)
			*/
			public TestMode GetTestMode { get { return テストモード; } }

			/// <summary>
			/// 初期化
			/// </summary>
			public virtual void EditorInit() {
				// Virtual so a derived placement can extend the reset; AdInlineInfo inherits it
				// unchanged, so banners and rectangles also end up OFF.
				テストモード = TestMode.OFF;
			}
		}

		//! アドインライン
		[System.Serializable]
		public class AdInlineInfo : AdBaseInfo
		{
			//! 枠内の水平方向表示位置
			[SerializeField]
			private IMobileSdkAdsUnityPlugin.AdAlignPosition 水平方向;

			//! 枠内の垂直方向表示位置
			[SerializeField]
			private IMobileSdkAdsUnityPlugin.AdValignPosition 垂直方向;


			//! 枠内の水平方向表示位置を取得する
			/*!
			  \return              枠内の水平方向表示位置
			*/
			public IMobileSdkAdsUnityPlugin.AdAlignPosition GetAdAlign { get { return 水平方向; } }

			//! 枠内の垂直方向表示位置を取得する
			/*!
			  \return              枠内の垂直方向表示位置
			*/
			public IMobileSdkAdsUnityPlugin.AdValignPosition GetAdValign { get { return 垂直方向; } }
		}

		//! アドフルスクリーン
		[System.Serializable]
		public class AdFullScreenInfo
		{
			//! アカウント情報
			[SerializeField]
			protected AccountInfo アカウント = null;

			//! テストモードの有効/無効
			[SerializeField]
			protected TestMode テストモード;


			//! スポットIDを取得する
			/*!
			  \return              スポットID
			*/
			public string GetSpotID { get { return アカウント.GetSpotID; } }

			//! テストモードの有無を取得する
			/*!
			  \return              テストモードの有無(true:テストモード有効 false:テストモード無効)
			*/
			public TestMode GetTestMode { get { return テストモード; } }

			/// <summary>
			/// 初期化
			/// </summary>
			public virtual void EditorInit() {
				// AdFullScreenInfo does not derive from AdBaseInfo, so it repeats this reset and
				// has no call tag.
				テストモード = TestMode.OFF;
			}
		}
			
	}
}
