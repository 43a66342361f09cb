/*
 * Holds Zucks settings: banner and rectangle lists whose entries carry a position, a size and
 * media ID strings for each platform, plus one interstitial with a MediaID object per platform.
 * MediaID builds the editor display text for its ID and shows a warning when MultipleContains
 * flags a space, newline, tab, comma or period.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AdSettings.Zucks {
	[System.Serializable]
	//広告設定情報
	public class AdZucksSettings {
		//! バナー広告
		[SerializeField]
		private List<BannerInfo> バナー = null;

		//! レクタングル広告
		[SerializeField]
		private List<BannerInfo> レクタングル = null;

		//! インタースティシャル広告
		public InterInfo インターステイシャル;

		/// <summary>
		/// バナー情報を取得
		/// </summary>
		/// <value>The banner info.</value>
		public List<BannerInfo> BannerList { get { return バナー; } }

		/// <summary>
		/// 長方形情報を取得
		/// </summary>
		/// <value>The recta info.</value>
		public List<BannerInfo> RectangleList { get { return レクタングル; } }

		//! メディアID情報
		[System.Serializable]
		public class MediaID {
			//! メディアID
			public string メディアID;

			/// <summary>
			/// エディター用の表示を返す
			/// </summary>
			/// <returns>The show.</returns>
			public string InfoAppID() {
				string debugWord = string.Empty;
				//メディアIDの表示
				if (MyExtention.MultipleContains (メディアID.ToString (), " ", "\n", "\t", ",", ".")) {
					debugWord =  "有効ではない文字が含まれています";
				} else {
					// On success, StringBuild joins the label and the ID, the same helper the FIVE
					// settings use.
					debugWord = PublicMethod.StringBuild("メディアID：", メディアID);
				}

				return debugWord;
			}
		}

		//! バナー情報
		[System.Serializable]
		public class BannerInfo {
			//! エディター調整用
			public string name;

			//! 表示位置
			public enum PointType {
				TOP_CENTER,
				CENTER,
				BOTTOM_CENTER,
			}

			//! 広告枠のサイズ
			public enum SizeType {
				/// <summary>
				/// Only two sizes exist, and the enum holds no numbers, so SIZE_320x50 is ordinal 0
				/// and SIZE_300x250 is ordinal 1.
				/// </summary>
				SIZE_320x50,
				SIZE_300x250,
			}

			//! 表示位置
			[SerializeField]
			private PointType 位置 = default(PointType);

			//! 広告枠のサイズ
			[SerializeField]
			private SizeType サイズ = default(SizeType);

			//! android用のメディアID
			public string android;

			//! ios用のメディアID
			public string ios;

			//! 表示位置を取得する
			/*!
			  \return              表示位置
			*/
			public PointType Point { get { return 位置; } }

			//! 広告枠のサイズを取得する
			/*!
			  \return              広告枠のサイズ
			*/
			public SizeType Size { get { return サイズ; } }
		}

		//! インタースティシャル情報
		[System.Serializable]
		public class InterInfo {
			//! android用のメディアID
			public MediaID android;

			//! ios用のメディアID
			public MediaID ios;
		}
	}
}
