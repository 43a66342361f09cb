/*
 * Keeps an app ID fixed at construction and read through AppID, plus a public set of ad formats
 * and a public test flag that starts true.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FIVE広告設定
/// </summary>
[System.Serializable]
public class FiveAdConfig {
	/// <summary>
	/// アプリID
	/// </summary>
	[SerializeField] private string appId;

	/// <summary>
	/// 利用する広告フォーマット
	/// </summary>
	public HashSet<FiveAdFormat> formats = new HashSet<FiveAdFormat>();
	/// <summary>
	/// テストモードの有無
	/// </summary>
	public bool isTest = true;

	/// <summary>
	/// インスタンスを初期化する
	/// </summary>
	public FiveAdConfig(string appId) {
		this.appId = appId;
	}

	/// <summary>
	/// appidを取得する
	/// </summary>
	/// <value>The app I.</value>
	public string AppID {
		get { return appId; }
	}
}
