/*
 * Fetches a settings XML from the server at startup and copies its ad and game values into
 * PlayerPrefs for other code to read, skipping the fetch when the last one was too recent. Awake
 * runs LoadingXml, which compares the current time with the last fetch time stored in PlayerPrefs,
 * saves the new time, then downloads and parses the document into the shared doc field.
 * SetAppliSettings and SetGameSettings read paths under settings from that field. When loading or
 * either read step throws, the matching Failed method logs the message and writes fallback values.
 */
using UnityEngine;
using System.Xml;
using System;
using System.IO;

/// <summary>
/// 外部XMLからデータを取得して広告出し分け、リンク先変更などを実装したサンプル
/// 14.03.11：ゲームオプション、その影響を受けるオブジェクトの更新を追加
/// </summary>
public class LoadXml : MonoBehaviour
{
	/// <summary>
	/// Minutes added to the current time before it is compared with the last fetch time; with the
	/// default -1, a fetch made less than a minute ago is skipped.
	/// </summary>
	public int updateRag = -1;
	
	private XmlDocument doc = new XmlDocument();

	private void Awake()
	{
		LoadingXml();
	}

	/// <summary>
	/// XMLファイルを読み込み
	/// </summary>
	private void LoadingXml()
	{
		string fileName = "init_and.php";

		string XmlFilePath = ServerExamination.BaseURL
			+ fileName
				+ "?version="
				+ "100";
		//ロード時間取得
		var dateNow = DateTime.Now;
		// A missing key falls back to a fixed early date, so a first run goes on to fetch.
		var dateOld = DateTime.Parse(PlayerPrefs.GetString("getSettingXmlTime", "01/01/2000 00:00:00"));

		// Fetched at 10:00:30 and checked at 10:01:00 gives 10:00:00 against 10:00:30, a negative
		// result, so the load is skipped; at 10:02 it proceeds.
		var resultDeffer = DateTime.Compare(DateTime.Now.AddMinutes (updateRag), dateOld);

		DebugEx.XMLLog ("XMLFilePath------------>" + XmlFilePath);
		//ロード時間
		if (resultDeffer < 0)
		{
			DebugEx.XMLLog ("LoadXml:dont update");
			return;
		}

		DebugEx.XMLLog ("LoadXml:start update");
		
		//新しい日付をセット
		PlayerPrefs.SetString("getSettingXmlTime", dateNow.ToString());

		// The fetch time is already saved at this point, so a failure inside this block still
		// delays the next attempt.
		try {			

			XmlReaderSettings readerSettings = new XmlReaderSettings();
			// A document that contains a DTD is rejected with an exception instead of being
			// processed.
			readerSettings.ProhibitDtd = true;
			using (XmlReader reader = XmlReader.Create(XmlFilePath, readerSettings))
			{
				doc.Load(reader);
			}

			// If SetAppliSettings throws, the inner game-settings call is skipped and only the app
			// fallback runs; any values written before the throw are kept.
			try {
				//AdEnable:ads表示のオンオフ 無料バナー:"adon" or "adoff"
				SetAppliSettings();		

				// 14.03.11:ゲームオプション画面の仕様を反映
				// 画面ロード解除>ゲーム終了>ゲーム起動
				// すればオプション項目に反映します
				try {
					SetGameSettings();
				} catch(IOException ex) {
					string message = "GameSetting Err!!!\n" + ex.Message;
					SetGameSettingsFailed(message);
				} catch (Exception ex) {
					string message = "GameSetting Err!!!\n" + ex.Message;
					SetGameSettingsFailed(message);
				}
			} catch(IOException ex) {
				string message = "AppliSetting Err!!!\n" + ex.Message;
				SetAppliSettingsFailed(message);
			} catch (Exception ex) {
				string message = "AppliSetting Err!!!\n" + ex.Message;
				SetAppliSettingsFailed(message);
			}

			SetGameSettings();
			
		} catch(IOException ex) {
			string message = "LoadXML Err!!!\n" + ex.Message;
			LoadFailed(message);
		} catch (Exception ex) {
			string message = "LoadXML Err!!!\n" + ex.Message;
			LoadFailed(message);
		}
	}

	//Xmlパース成功時
	//アプリ基本情報アップデート
	private void SetAppliSettings()
	{
		string value = string.Empty;

		// Each value is saved under its own PlayerPrefs key, and some names change on the way,
		// such as actadrate to actadRate, so readers must use the stored names.
		value = MyExtention.StringParse(doc, "settings/adenable");
		PlayerPrefs.SetString("adenable", value);

		//BannerAd Xml
		value = MyExtention.StringParse (doc, "settings/bannermode");
		PlayerPrefs.SetString ("bannermode", value);

		//RectangleAd
		value = MyExtention.StringParse (doc, "settings/rectanglemode");
		PlayerPrefs.SetString ("rectanglemode", value);

		value = MyExtention.StringParse (doc, "settings/iconadmode");
		PlayerPrefs.SetString ("iconadmode", value);

		//WallpaperAd
		value = MyExtention.StringParse (doc, "settings/wallmode");
		PlayerPrefs.SetString ("wallmode", value);

		//InterstitialAd
		value = MyExtention.StringParse (doc, "settings/interstitialmode");
		PlayerPrefs.SetString ("interstitialmode", value);

		int rate = 0;
			
		//ActAd
		//連打した時に起動する確率
		rate = MyExtention.IntParse(doc, "settings/actadrate");
		PlayerPrefs.SetInt("actadRate", rate);
			
		//ActAdリンク先
		value = MyExtention.StringParse(doc, "settings/actadpackage");
		PlayerPrefs.SetString("actadPackage", value);
	}

	/// <summary>
	/// ゲーム基本情報アップデート
	/// </summary>
	//Xmlパース成功時
	//ゲーム基本情報アップデート
	private void SetGameSettings()
	{
		string value = string.Empty;

		//レビューリンク先
		value = MyExtention.StringParse (doc, "settings/game/reviewurl");
		PlayerPrefs.SetString("reviewurl", value);	
		
		//ツールボタンX位置value set and save
		float toolPos = MyExtention.SingleParse(doc, "settings/game/toolpos");
		PlayerPrefs.SetFloat("toolpos", toolPos);
		
		//クリア演出のオンオフ
		value = MyExtention.StringParse(doc, "settings/game/clearanima");
		PlayerPrefs.SetString("clearanima", value);

		//フェードタイムを管理する文字列 
		value = MyExtention.StringParse(doc, "settings/game/fadetime");
		PlayerPrefs.SetString("fadetime", value);

		//ロード時のフェードタイムを管理する文字列
		value = MyExtention.StringParse(doc, "settings/game/firstfadetime");
		PlayerPrefs.SetString("firstfadetime", value);
	}
	
	//Xmlパース失敗時
	private void LoadFailed(string err)
	{
		// Both fallback calls get no message, so only this one error is logged.
		if(!String.IsNullOrEmpty(err))	Debug.LogError(err);

		SetAppliSettingsFailed();
		SetGameSettingsFailed();
	}

	//Xmlパース失敗時
	//アプリ基本情報初期化
	private void SetAppliSettingsFailed(string err = "")
	{
		if(!String.IsNullOrEmpty(err))	Debug.LogError(err);	

		// Each app key is written only when it is absent, so values from an earlier successful
		// fetch survive a later failure.
		if(!PlayerPrefs.HasKey("actadRate")){
			PlayerPrefs.SetInt("actadRate", 0);
		}
		if(!PlayerPrefs.HasKey("adenable")){
			PlayerPrefs.SetString("adenable", "adon");
			
		}
		if(!PlayerPrefs.HasKey("bannermode")){
			PlayerPrefs.SetString("bannermode", "nend");
		}
		if(!PlayerPrefs.HasKey("rectanglemode")){
			PlayerPrefs.SetString("rectanglemode", "nend");
		}
		if(!PlayerPrefs.HasKey("iconadmode")){
			PlayerPrefs.SetString("iconadmode", "nend");
		}
		if(!PlayerPrefs.HasKey("wallmode")){
			PlayerPrefs.SetString("wallmode", "appp");
		}
		if(!PlayerPrefs.HasKey("interstitialmode")){
			PlayerPrefs.SetString("interstitialmode", "nend");
		}
		if(!PlayerPrefs.HasKey("actadPackage")){
			PlayerPrefs.SetString("actadPackage", "com.app.supp.aaaaaa");
		}
		if(!PlayerPrefs.HasKey("actadRate")){
			PlayerPrefs.SetInt("actadRate", 10);
		}
		
	}
	
	//Xmlパース失敗時
	//ゲーム基本情報初期化
	private void SetGameSettingsFailed(string err = "")
	{
		if(!String.IsNullOrEmpty(err))	Debug.LogError(err);	
		
		string reviewURL = string.Empty;
		reviewURL = "https://review.example/app";
		// Only the review URL keeps an earlier value; the layout and fade settings below are
		// overwritten with defaults on each call.
		if(!PlayerPrefs.HasKey("reviewurl")){
			PlayerPrefs.SetString("reviewurl", reviewURL);
		}
		//ツールボタンX位置
		PlayerPrefs.SetFloat("toolpos", 3.0f);
		//クリア演出オフ　
		PlayerPrefs.SetString("clearanima", "off");

		//ロード時のフェードタイム
		PlayerPrefs.SetString("firstfadetime", "1,1.5");

		//フェードタイムを管理する文字列 
		PlayerPrefs.SetString("fadetime", "1,1.5");

	}
	
}
