/*
 * Describes web-view ad slots as lists of banners, rectangles and icons. Each entry has a display
 * flag, a type whose lowercase name serves as a string key, and a margin. Margin works out a
 * drawable width and height by subtracting its insets from the current screen size, so those
 * values follow the resolution at the time they are read.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AdSettings.WebView {
	[System.Serializable]
	/// <summary>
	/// WebView広告情報
	/// </summary>
	public class AdWebViewSettings {
		//! バナー広告
		[SerializeField]
		private List<BannerInfo> バナー;

		//! レクタングル広告
		[SerializeField]
		private List<BannerInfo> レクタングル;

		//! アイコン広告
		[SerializeField]
		private List<IconInfo> アイコン;

		/// <summary>
		/// バナー情報を取得
		/// </summary>
		/// <value>The banner info.</value>
		public List<BannerInfo> GetBannerInfo { get { return バナー; } }

		/// <summary>
		/// 長方形情報を取得
		/// </summary>
		/// <value>The recta info.</value>
		public List<BannerInfo> GetRectangleInfo { get { return レクタングル; } }

		/// <summary>
		/// アイコン情報を取得
		/// </summary>
		/// <value>The icon info.</value>
		public List<IconInfo> GetIconInfo { get { return アイコン; } }

		//! 座標
		public enum Gravity {
			TOP_CENTER,
			CENTER,
			BOTTOM_CENTER,
			CUSTOM
		}

		//! 種類
		public enum Type {
			/// <summary>
			/// TypeToString lowercases these names, so Normal yields "normal", UpScreen yields
			/// "upscreen" and Other10 yields "other10"; renaming a member changes that key.
			/// </summary>
			Normal,     //普通のサイズ
			UpScreen,   //大きめのサイズ
			Other1,     //下を編集して、色々なコード入力時に区別できるよう
			Other2,     //下を編集して、色々なコード入力時に区別できるよう
			Other3,     //下を編集して、色々なコード入力時に区別できるよう
			Other4,     //下を編集して、色々なコード入力時に区別できるよう
			Other5,     //下を編集して、色々なコード入力時に区別できるよう
			Other6,     //下を編集して、色々なコード入力時に区別できるよう
			Other7,     //下を編集して、色々なコード入力時に区別できるよう
			Other8,     //下を編集して、色々なコード入力時に区別できるよう
			Other9,     //下を編集して、色々なコード入力時に区別できるよう
			Other10,    //下を編集して、色々なコード入力時に区別できるよう
		}

		/// <summary>
		/// Margin is a value type: calling SetMargin through a field such as BannerInfo.margin
		/// edits that field, while calling it on a copy leaves the original untouched.
		/// </summary>
		[System.Serializable]
		//! マージン情報
		public struct Margin {
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public Margin(int left, int top, int right, int bottom) {
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}

			//! マージンを編集する
			public void SetMargin(int left, int top, int right, int bottom) {
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}

			//! 登録されているマージン情報を文字列で返す
			public override string ToString() {
				// Also reports Width and Height, so the text reflects the screen size at the
				// moment of the call.
				return string.Format("Margin：left={0},top={1},right={2},bottom={3}/Size：width={4},height={5}", Left, Top, Right, Bottom, Width, Height);
			}

			/// <summary>
			/// マージンに基づいた描画する横幅 画面幅 - 左右マージン 
			/// </summary>
			/// <value>The width.</value>
			public int Width { 
				get {
					// For example, a screen 1080 wide with Left 20 and Right 40 gives 1080 - 60 =
					// 1020; margins wider than the screen give a negative width.
					return Screen.width - (Left + Right);
				}
			}
			/// <summary>
			/// マージンに基づいた描画する高さ　画面高さ - 上下マージン
			/// </summary>
			/// <value>The height.</value>
			public int Height { 
				get {
					// Same rule vertically: a screen 1920 high with Top 100 and Bottom 0 gives
					// 1820.
					return Screen.height - (Top + Bottom);
				}
			}

		}

		[System.Serializable]
		/// <summary>
		/// バナー情報
		/// </summary>
		public class BannerInfo {
			//! エディター調整用
			public string name;

			//! 自動表示の有無
			public bool automaticDisplay = false;

			//! 座標
			public Gravity gravity =default(Gravity);

			//! 詳細設定
			public Type type = default(Type);

			//マージン
			public Margin margin =default(Margin);


			//! 文字情報で種類を取得する
			public string TypeToString{
				get {
					return type.ToString().ToLower();
				}
			}

		}

		[System.Serializable]
		/// <summary>
		/// アイコン情報
		/// </summary>
		public class IconInfo {
			//! エディター調整用
			public string name;

			//! 自動表示の有無
			public bool automaticDisplay = false;

			//! 詳細設定
			public Mode mode = default(Mode);

			//! 詳細設定
			public Type type = default(Type);

			//マージン
			public Margin margin =default(Margin);

			public enum Mode {
				Company,
				Other,
			}

			//! 文字情報で種類を取得する
			public string TypeToString{
				get {
					return type.ToString().ToLower();
				}
			}
		}
	}
}
