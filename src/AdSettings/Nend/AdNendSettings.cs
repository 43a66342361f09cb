/*
 * Holds nend settings: lists of banner, rectangle and icon placements plus one interstitial, each
 * with a test-mode flag. Every placement reaches its apiKey and spotID through AccountInfo, which
 * always hands back the Android OSInfo. EditorInit forces test mode to OFF on all placements.
 * OSInfo formats its IDs for the editor and puts a warning in their place when MultipleContains
 * flags a space, newline, tab, comma or period.
 */
using System;
using System.Collections.Generic;
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;
using UnityEngine;

namespace AdSettings.Nend {
	/// <summary>
	/// ネンド広告設定
	/// </summary>
	[System.Serializable]
	public class AdNendSettings {
		/// <summary>
		/// Declaration order gives OFF the value 0 and ON the value 1; Unity stores enums as
		/// integers, so reordering would change what saved assets mean.
		/// </summary>
		public enum TestMode { OFF, ON }

		/// <summary>
		/// バナーの表示サイズ
		/// </summary>
		public enum BannerSize {
			/// <summary>
			/// The names encode width by height, but the enum holds no numbers: SIZE_320x50 is
			/// ordinal 0 and SIZE_728x90 is ordinal 4, purely by position.
			/// </summary>
			SIZE_320x50,
			SIZE_320x100,
			SIZE_300x100,
			SIZE_300x250,
			SIZE_728x90
		}

		/// <summary>
		/// Per-side offsets shared by banners and icons; every side defaults to 0.
		/// </summary>
		[System.Serializable]
		public class Margin {
			public float left = 0;
			public float top = 0;
			public float right = 0;
			public float bottom = 0;
		}

		//! バナー広告
		[SerializeField]
		private List<AdBannerInfo> バナー = null;

		//! レクタングル広告
		[SerializeField]
		private List<AdBannerInfo> レクタングル = null;

		//! アイコン広告
		[SerializeField]
		private List<AdIconInfo> アイコン = null;

		//! インタースティシャル広告
		[SerializeField]
		private AdFullScreenInfo インタースティシャル = null;

		/// <summary>
		/// バナー情報を取得
		/// </summary>
		/// <value>The banner info.</value>
		public List<AdBannerInfo> GetBannerInfo { get { return バナー; } }

		/// <summary>
		/// 長方形情報を取得
		/// </summary>
		/// <value>The recta info.</value>
		public List<AdBannerInfo> GetRectanInfo { get { return レクタングル; } }

		/// <summary>
		/// アイコン情報を取得
		/// </summary>
		/// <value>The icon info.</value>
		public List<AdIconInfo> GetIconInfo { get { return アイコン; } }

		/// <summary>
		/// インタースティシャル情報を取得
		/// </summary>
		/// <value>The interstitial info.</value>
		public AdFullScreenInfo GetInterstitialInfo { get { return インタースティシャル; } }

		/// <summary>
		/// Resets banners, then rectangles, then icons, then the interstitial; each list and the
		/// interstitial must be non-null, and an empty list is skipped without effect.
		/// </summary>
		public void EditorInit() {
			バナー.ForEach( (info) => info.EditorInit() );
			レクタングル.ForEach( (info) => info.EditorInit() );
			アイコン.ForEach( (info) => info.EditorInit() );
			インタースティシャル.EditorInit();
		}




		//! OS情報
		[System.Serializable]
		public class OSInfo {
			//! apiKey
			[SerializeField]
			protected string apiKey = null;

			//! SpotID
			[SerializeField]
			protected int spotID = 0;

			//! apiKeyを取得する
			/*!
			  \return              apiKey
			*/
			public string GetApiKey { get { return apiKey; } }

			//! SpotIDを取得する
			/*!
			  \return              SpotID
			*/
			public int GetSpotID { get { return spotID; } }


			/// <summary>
			/// エディター用の表示を返す
			/// </summary>
			/// <returns>The show.</returns>
			public string DebugShow() {
				return _DebugShow("apiKey", apiKey);
			}

			/// <summary>
			/// エディター用の表示を返す
			/// </summary>
			/// <returns>The show spot I.</returns>
			public string DebugSpotID() {
				// The int is turned into decimal text before the same check; if the check passes,
				// a spotID of 12345 shows as "spotID：12345".
				return _DebugShow("spotID", spotID.ToString());
			}

			/// <summary>
			/// エディター用の表示を返す
			/// </summary>
			/// <returns>The AP show spot.</returns>
			/// <param name="label">Label.</param>
			/// <param name="id">Identifier.</param>
			private string _DebugShow(string label, string id) {
				string debugWord = string.Empty;
				//IDの表示
				if (MyExtention.MultipleContains (id, " ", "\n", "\t", ",", ".")) {
					// The warning replaces the whole line, so it does not show which label failed.
					debugWord = "有効ではない文字が含まれています";
				} else {
					// The label and the value are joined by a full-width colon; for example, label
					// apiKey with id abc gives "apiKey：abc".
					debugWord = string.Format("{0}：{1}", label, id);
				}

				return debugWord;
			}
		}



		//! アカウント情報
		[System.Serializable]
		public class AccountInfo {
                //! android情報
                [SerializeField]
                private OSInfo android = null;

                //! iOS情報
                [SerializeField]
                private OSInfo ios = null;

			//! OS情報を取得する
			/*!
			  \return              OS情報
			*/
			public OSInfo GetOSInfo { get { return android; } }
		}


		//! 広告情報
		[System.Serializable]
		public class AdBaseInfo {
			//! 呼び出しタグ
			[SerializeField]
			private string calltag = null;

			//! アカウント情報
			[SerializeField]
			private AccountInfo account = null;

			//! テストモードの有効/無効
			[SerializeField]
			protected TestMode testmode;


			//! 呼び出しタグを取得する
			/*!
			  \return              呼び出しタグ
			*/
			public string GetCallTag { get { return calltag; } }

			//! OS情報を取得する
			/*!
			  \return              OS情報
			*/
			public OSInfo GetOSInfo { get { return account.GetOSInfo; } }

			//! テストモードの有無を取得する
			/*!
			  \return              テストモードの有無
			*/
			public TestMode GetTestMode { get { return testmode; } }

			/// <summary>
			/// Virtual so a subclass can add to the reset; AdBannerInfo and AdIconInfo inherit it,
			/// which is how the list resets in AdNendSettings.EditorInit reach every entry.
			/// </summary>
			public virtual void EditorInit() {
				testmode = AdNendSettings.TestMode.OFF;
			}
		}

		//! バナー情報
		[System.Serializable]
		public class AdBannerInfo : AdBaseInfo {
			//! サイズ
			[SerializeField]
			private BannerSize size = default(BannerSize);

			//! 座標
			[SerializeField]
			private List<Gravity> gravitys;

			//! 自動更新の有無
			[SerializeField]
			private bool isautomatic = true;

			//! バナー背景色
			[SerializeField]
			private Color backgroundColor;

			//!マージン
			[SerializeField]
			private Margin margin = default(Margin);

            /// <summary>
            /// Seeds the gravity list with TOP_CENTER alone and sets the background to opaque
            /// black, where default(Color) would be transparent black.
            /// </summary>
            public AdBannerInfo() : base() {
				gravitys = new List<Gravity>() {
					Gravity.TOP_CENTER
				};
                backgroundColor = Color.black;
            }

			//! サイズを取得する
			/*!
			  \return              サイズ
			*/
			public BannerSize GetBannerSize { get { return size; } }

			//! 座標を取得する
			/*!
			  \return              座標
			*/
			public Gravity[] GetGravitys { get { return gravitys.ToArray(); } }

			/// <summary>
			/// ORs every gravity flag into one int through NendAdExtention.GetBitGravity; an empty
			/// list yields 0.
			/// </summary>
			public int GetBitGravity { get { return gravitys.ToArray().GetBitGravity(); } }

			//! 自動更新の有無を取得する
			/*!
			  \return              自動更新の有無(true:自動更新有効 false:自動更新無効)
			*/
			public bool GetAutomatic { get { return isautomatic; } }

			//! バナー背景色を取得する
			/*!
			  \return              バナー背景色
			*/
			public Color GetBackgroundColor { get { return backgroundColor; } }

			/// <summary>
			/// Returns the Margin instance itself, so changes made through it alter this entry.
			/// </summary>
			public Margin GetMargin { get { return margin; } }
		}

		//! アイコン情報
		[System.Serializable]
		public class AdIconInfo : AdBaseInfo {
			//! 自動更新の有無
			[SerializeField]
			private bool isautomatic;

			//! アイコン情報
			[SerializeField]
			private List<IconInfo> icons;


			//! 自動更新の有無を取得する
			/*!
			  \return              自動更新の有無(true:自動更新有効 false:自動更新無効)
			*/
			public bool GetAutomatic { get { return isautomatic; } }

			//! アイコン情報を取得する
			/*!
			  \return              アイコン情報
			*/
			public List<IconInfo> GetIcons { get { return icons; } }

			//! アイコン情報
			[System.Serializable]
			public class IconInfo {
				//! Tag
				[SerializeField]
				private int tag = default(int);

				//! マージン
				[SerializeField]
				private Margin margin = default(Margin);

				//! サイズ
				[SerializeField]
				private int size = 75;

				//! 余白の有無
				[SerializeField]
				private bool spaceEnabled = true;

				//! タイトル表示の有無
				[SerializeField]
				private bool titleVisible = true;

				//! タイトル色
				[SerializeField]
				private string titleColor = "#000000";



				//! Tagを取得する
				/*!
				  \return              Tag
				*/
				public int GetTag { get { return tag; } }


				//! サイズを取得する
				/*!
				  \return              サイズ
				*/
				public int GetSize { get { return size; } }

				//! 余白の有無を取得する
				/*!
				  \return              余白の有無(true:余白有効 false:余白無効)
				*/
				public bool GetSpaceEnabled { get { return spaceEnabled; } }

				//! タイトル表示の有無を取得する
				/*!
				  \return              タイトル表示の有無(true:表示 false:非表示)
				*/
				public bool GetTitleVisible { get { return titleVisible; } }

				//! タイトル色を取得する
				/*!
				  \return              タイトル色(カラーコード)
				*/
				public string GetTitleColor { get { return titleColor; } }


				//! マージンを取得する
				/*!
				  \return              マージン
				*/
				public Margin GetMargin { get { return margin; } }

				//! サイズを設定する
				public int SetSize { set { size = value; } }
			}
		}

		//! 広告情報
		[System.Serializable]
		public class AdFullScreenInfo {
			//! アカウント情報
			[SerializeField]
			private AccountInfo account = null;

			//! テストモードの有効/無効
			[SerializeField]
			protected TestMode testmode;

			//! OS情報を取得する
			/*!
			  \return              OS情報
			*/
			public OSInfo GetOSInfo { get { return account.GetOSInfo; } }

			//! テストモードの有無を取得する
			/*!
			  \return              テストモードの有無(true:テストモード有効 false:テストモード無効)
			*/
			public TestMode GetTestMode { get { return testmode; } }

			/// <summary>
			/// AdFullScreenInfo has no base class here, so it carries its own non-virtual copy of
			/// the reset.
			/// </summary>
			public void EditorInit() {
				testmode = AdNendSettings.TestMode.OFF;
			}
		}
	}
}
