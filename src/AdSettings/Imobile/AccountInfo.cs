/*
 * Holds a spot ID for Android and one for iOS; GetSpotID always returns the Android value,
 * whatever platform is running.
 */
using System;
using UnityEngine;

namespace AdSettings.Imobile {
	/// <summary>
	/// アカウント情報
	/// </summary>
	[System.Serializable]
	public class AccountInfo {
		//! スポットID
		//! @note 未使用のios
		[SerializeField]
		private string android = null;
		[SerializeField]
		private string ios = null;

		/// <summary>
		/// スポットIDを取得する
		/// </summary>
		/// <value>spotId.</value>
		public string GetSpotID { get { return android; } }
	}
}
