/*
 * Stores FIVE ad settings for Android and iOS: each platform has an app ID plus one interstitial
 * slot with a test flag and an orientation format. The editor helpers turn each ID into a labelled
 * display string, or into a warning when MultipleContains flags a space, newline, tab, comma or
 * period.
 */
using UnityEngine;

namespace AdSettings.Five {
	[System.Serializable]
	//広告設定情報
	public class AdFiveSettings {
		//広告エディター用フォールドアウト
		[HideInInspector] public bool isfoldout = false;
		//Android用広告情報
		[SerializeField]
		private IDInfo android = null;
		//iOs用広告情報
		[SerializeField]
		private IDInfo ios = null;

		public IDInfo GetAndroid { get { return android; } }
		public IDInfo GetiOS { get { return ios; } }

		//アプリ情報
		[System.Serializable]
		public class IDInfo {
			[SerializeField]
			private string appid = null;           //アプリのID
			[SerializeField]
			private AdInfo インタースティシャル;            //インタースティシャル広告情報

			public string GetAppID { get { return appid; } }
			public AdInfo GetInterInfo { get { return インタースティシャル; } }
			/// <summary>
			/// エディター用の表示を返す
			/// </summary>
			/// <returns>The show.</returns>
			public string DebugAppID() {
				string debugWord = string.Empty;
				//アプリIDの表示
				if (MyExtention.MultipleContains (appid.ToString (), " ", "\n", "\t", ",", ".")) {
					debugWord =  "有効ではない文字が含まれています";
				} else {
					debugWord = PublicMethod.StringBuild("AppID：", appid);
				}

				return debugWord;
			}

			//広告情報
			[System.Serializable]
			public class AdInfo {
				[SerializeField]
				private string slotid = null;    //スロットID
				[SerializeField]
				private bool istestmode = false; //テストモード
				[SerializeField]
				private FiveAdFormat 向き = FiveAdFormat.INTERSTITIAL_PORTRAIT; //向き

				public string GetSlotID { get { return slotid; } }
				public bool IsTestMode { get { return istestmode; } }
				public FiveAdFormat GetDeviceOrientation { get { return 向き; } } //向き

				/// <summary>
				/// エディター用の表示を返す
				/// </summary>
				/// <returns>The show.</returns>
				public string DebugSlotID() {
					string debugWord = string.Empty;
					//スロットIDの表示
					if (MyExtention.MultipleContains (slotid.ToString (), " ", "\n", "\t", ",", ".")) {
						debugWord =  "有効ではない文字が含まれています";
					} else {
						debugWord = PublicMethod.StringBuild("SlotID：", slotid);
					}

					return debugWord;
				}

			}

		}

	}

}
