/*
 * Runs one puzzle stage. Init looks up the close-up and stage objects and enters Room01. IFade
 * blocks input during the base fade, then IEventStart gives control back. Public tap handlers,
 * reached from scene objects, drive the puzzle: seeing into the drawer with a psi power shows the
 * card key, the card unlocks a keypad, entering 8-1-6 opens the lock, and tapping the clear card
 * ends the stage. Progress is shared through Session flags, and PlayerPrefs holds the psi points
 * and the recovery-item record.
 */
using System.Collections;

using UnityEngine;

// ====================================================================================

/// <summary> ステージ固有処理 </summary>
public class GameManager17 : BaseGameManager
{
	[SerializeField] private GameObject tutorial_start;//ステージ開始時テキスト

  //==============================================================================
  //アップ
  //==============================================================================
  private GameObject shelfplatebefore;
  private GameObject shelfplateafter;
  private GameObject cardkeypsi;
  private GameObject cardkey;
  private GameObject screenpsi;
  private GameObject locktenkey;
  private GameObject lockopen;
  private GameObject tenkey01;
  private GameObject tenkey02;
  private GameObject tenkey03;
  private GameObject tenkey04;
  private GameObject tenkey05;
  private GameObject tenkey06;
  private GameObject tenkey07;
  private GameObject tenkey08;
  private GameObject tenkey09;
  private GameObject tenkey00;
	private GameObject moviecheck;
	private GameObject canrecover;
  /// <summary>
  /// Next free slot in tenkeys; TenkeyCheck acts once it reaches 3, and a wrong code resets it to
  /// 0.
  /// </summary>
  private int tenkeyCnt;
  /// <summary>
  /// Set only in TapRecoverItem, to the active scene ID that gets saved.
  /// </summary>
  private int stagenum;
  private string[] tenkeys = new string[3];

  //==============================================================================

  [ContextMenu("Cache")]
  void Cache()
  {
    base.Cache();
  }

  // 初期化が必要な場合はここに書く
  protected override IEnumerator Init()
  {
	GetStageGroup.SetLocation("最深部");

    // The room is activated before the close-up objects are looked up below.
    GetStageGroup.ActiveStage("Room01");
    
    shelfplatebefore = UpScreenGroup.GetUpObject("ShelfPlateBeforeSt17");
    shelfplateafter = UpScreenGroup.GetUpObject("ShelfPlateAfterSt17");
    cardkeypsi = UpScreenGroup.GetUpObject("CardPsiSt17");
    cardkey = UpScreenGroup.GetUpObject("CardShelfSt17");
    screenpsi = UpScreenGroup.GetUpObject("ScreenHintPsiSt17");
    locktenkey = UpScreenGroup.GetUpObject("LockBtnSt17");
    lockopen = UpScreenGroup.GetUpObject("LockUnLockSt17");
    tenkey01 = UpScreenGroup.GetUpObject("Btn01Off");
    tenkey02 = UpScreenGroup.GetUpObject("Btn02Off");
    tenkey03 = UpScreenGroup.GetUpObject("Btn03Off");
    tenkey04 = UpScreenGroup.GetUpObject("Btn04Off");
    tenkey05 = UpScreenGroup.GetUpObject("Btn05Off");
    tenkey06 = UpScreenGroup.GetUpObject("Btn06Off");
    tenkey07 = UpScreenGroup.GetUpObject("Btn07Off");
    tenkey08 = UpScreenGroup.GetUpObject("Btn08Off");
    tenkey09 = UpScreenGroup.GetUpObject("Btn09Off");
		moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
		// Unlike the others, this object comes from StageGroup, not UpScreenGroup.
		canrecover = StageGroup.GetStageObject("回復St17");
		//回復アイテムを取得してたら消える
		if (PlayerPrefs.GetInt("回復アイテム") == 17)
		{
			// TapRecoverItem saves the active scene ID under this key, so a saved value of 17
			// hides the item on every later load of this stage.
			canrecover.SetActive(false);
		}
        yield return null;
  }

  // フェードイン後の処理
  protected override IEnumerator IFade()
  {
    //ハンバーガー非アクティブ
    GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
    // Set here and cleared in IEventStart, so it stays on for the whole base fade.
    GetStageGroup.IsObjColl = true;

    // The banners and the icon hide wait until the base fade coroutine has finished.
    yield return StartCoroutine( base.IFade() );

	// Each ad call is guarded because AdManager.Instance may be null.
	if (AdManager.Instance != null)
	{
		AdManager.Instance.BannerShow("上段バナー");
		AdManager.Instance.BannerShow("下段バナー");
	}

	//ついでにアイコン消す
	if (AdManager.Instance != null) AdManager.Instance.IconHide
			(
				// 全て消す
				new string[] {  }
			);

    yield return StartCoroutine(IEventStart());
  }

  /// <summary> イベント開始 </summary>
  IEnumerator IEventStart()
  {
    //ハンバーガー起動 
    GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
    GetStageGroup.IsObjColl = false;
    
    yield return null;
  }

  /// <summary> ステージクリア時の 宝箱・ ... ボタンを非アクティブ化 </summary>
	IEnumerator IStageClear()
	{
		// The clear text finishes sending before the toolbar, close buttons and confetti are
		// changed.
		yield return StartCoroutine(  
			  GetStageTextSend( "ステージクリア", 0.02f, true, true )
		);

		//ハンバーガー非起動
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

		//ステージに戻るボタンを非アクティブ化
		GetTextWindow.IsCloseButtonActive = false;

		//テキスト中のアップ画面片付けボタン無効
		GetUpScreen.IsCloseButton = false;

		// 紙吹雪を出してステージクリア
		GetStageClear.EventStart();
	}

  /// <summary> 各テキスト部分 - tutorial_start ... setlang に吸収 </summary>
  protected override void SetText()
  {
  }

  /// <summary> ステージに入ったとき </summary>
  public override void OnStageMoveed()
  {
    base.OnStageMoveed();
  }

  /// <summary> アイテムアップ </summary>
  public override void ItemUpScreen(ItemBox itembox)
  {
    base.ItemUpScreen(itembox);
		// Only the card key item adds stage text; the base handles every other item.
		if (itembox.ItemName == "st17_item_card") { AddToStartStageTextSend("カードキーアップ"); }
	}

  //==============================================================================
  //クリック
  //==============================================================================

  public void TapUpShelfCenterSt17()
  {
    AudioController.Play("drawer");
    // Closing and then reopening the same name is how every handler here switches close-ups.
    GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St17");
    GetUpScreen.OnUpScreen("DrawerOpenRoom03St17", true);
    AddToStartStageTextSend("引き出しアップ");
  }

  /// <summary>
  /// Runs only until the drawer has been seen through. With the hand tool off and at least one
  /// point, PsiUse runs and selectpsi picks the result: 1 reveals the card and sets the flag, 2 or
  /// 3 starts the delayed miss text, and 0 does nothing.
  /// </summary>
  public void TapUpShelfOpenSt17()
  {
    //透視かチェック
    if (Session.GetBoolean("透視した", false) == false)
    {
      //手ではない
      if (GetPsi.handon != true)
      {
        if(PlayerPrefs.GetInt("Point", 0) > 0)
        {
          // selectpsi is read only after PsiUse, so the branch uses the power chosen for this tap.
          GetPsi.PsiUse();
          //透視だったら
          if (GetPsi.selectpsi == 1)
          {
            GetUpScreen.IsCloseButton = false;
            //答えを表示する
            cardkeypsi.SetActive(true);
            Session.SetBoolean("透視した", true);
            //答えを見たテキストをだす
            AddToStartStageTextSend("引き出し透視");
          }
					else
					{ 
						if (GetPsi.selectpsi != 0)
						{
      				//外れだったら
      				GetUpScreen.IsCloseButton = false;
      				StartCoroutine(ShelfPsiMiss());
						}
					}
				}
				else
				{
					// With zero points, the empty-gauge text still appears unless selectpsi is 0.
					if (GetPsi.selectpsi != 0) AddToStartCommonTextSend("超能力ゲージ0");
				}
        // Starts on every non-hand tap, even with zero points, so the close button comes back
        // after 2.5 s.
        StartCoroutine(Clairvoyance());
      }
    }
    else
    {
      // Once seen through, a later tap swaps the closed plate for the open one.
      shelfplatebefore.SetActive(false);
      shelfplateafter.SetActive(true);
		}

  }
  /// <summary>
  /// The 2.5 s wait outlasts the 1 s delay in the miss coroutines, so the close button comes back
  /// after their text has started.
  /// </summary>
  IEnumerator Clairvoyance()
  {
    yield return new WaitForSeconds(2.5f);
    //閉じれるようにする
    GetUpScreen.IsCloseButton = true;
  }

  /// <summary> 引き出し念力、引き出し電撃時のテキスト送り </summary>
  IEnumerator ShelfPsiMiss()
  {
    yield return new WaitForSeconds(1f);
    // Any selectpsi value other than 2 or 3 sends no text.
    if (GetPsi.selectpsi == 2)
    {
      //念力だったら
      AddToStartStageTextSend("引き出し念動力");
    }
    else if (GetPsi.selectpsi == 3)
    {
      //電撃だったら
      AddToStartStageTextSend("引き出し電気");
    }
  }
  /// <summary> カードキー画面のタップ関数 </summary>
  public void TapCardKeySt17()
  {
		// Gives the card item, whose name is also the Session key that TapUpRoom06DoorSt17 checks.
		GetItem.OnItemGet("st17_item_card", "ItemCardSt17", true);
    GetUpScreen.SelectUpScreenClose("ItemCardSt17");
    GetUpScreen.OnUpScreen("ItemCardSt17", true);
    // Both the plain card and the psi-revealed card are hidden, so the card cannot be taken twice
    // from either view.
    cardkey.SetActive(false);
    cardkeypsi.SetActive(false);
    AddToStartStageTextSend("カードキーゲット");
  }

  /// <summary> 048プレート画面のタップ関数 </summary>
  public void TapScreenRoom04St17()
  {
    //048のアップを出す
    GetUpScreen.OnUpScreen("ScreenRoom04St17",true);
    //透視してたら
    if (Session.GetBoolean("スクリーン透視", false) == false)
    {
      // Shows different text depending on whether the screen has already been seen through.
      AddToStartStageTextSend("スクリーンアップ");
    }
    else
    {
      AddToStartStageTextSend("スクリーン透視");
    }
  }

  /// <summary>
  /// Works like TapUpShelfOpenSt17 with the screen objects, but once the flag is set a tap does
  /// nothing.
  /// </summary>
  public void TapUpScreenRoom04St17()
  {
    if (Session.GetBoolean("スクリーン透視", false) == false)
    {
      //手ではない
      if (GetPsi.handon != true)
      {
        if (PlayerPrefs.GetInt("Point", 0) > 0)
        {
          GetPsi.PsiUse();
          //透視だったら
          if (GetPsi.selectpsi == 1)
          {
            GetUpScreen.IsCloseButton = false;
            //答えを表示する
            screenpsi.SetActive(true);
            Session.SetBoolean("スクリーン透視", true);
            //答えを見たテキストをだす
            AddToStartStageTextSend("スクリーン透視");
          }
					else
					{ 
						if (GetPsi.selectpsi != 0)
						{
      				//外れだったら
      				GetUpScreen.IsCloseButton = false;
      				StartCoroutine(ScreenPsiMiss());
						}
					}
        }
        else
        {
					if (GetPsi.selectpsi != 0) AddToStartCommonTextSend("超能力ゲージ0");
				}
        StartCoroutine(Clairvoyance());
      }
    }
  }

  //極秘ファイル用のテキスト
  IEnumerator ScreenPsiMiss()
  {
    yield return new WaitForSeconds(1f);
    //念力 or 電撃だったら
    if (GetPsi.selectpsi == 2)
    {
      AddToStartStageTextSend("スクリーン念動力");
    }
    else if (GetPsi.selectpsi == 3)
    {
      AddToStartStageTextSend("スクリーン電気");
    }
  }

  /// <summary> 008プレートの張り紙アップ画面のタップ関数 </summary>
  public void TapPaperRoom05St17()
  {
    GetUpScreen.OnUpScreen("PaperRoom05St17",true);
  }

  public void TapUpPaperSt17()
  {
    GetUpScreen.SelectUpScreenClose("PaperMemoUpSt17");
    GetUpScreen.OnUpScreen("PaperMemoUpSt17",true);
    AddToStartStageTextSend("張り紙");
  }

  public void TapRoom06DoorSt17()
  {
    GetUpScreen.OnUpScreen("LockSt17",true);
  }
  public void TapUpRoom06DoorSt17()
  {
    //カードキーがあったら
    if (Session.GetBoolean("st17_item_card", false) == true)
    {
      // Uses up the card, then shows the keypad button on the lock.
      GetItem.ItemUsed("st17_item_card");
      locktenkey.SetActive(true);
    }
  }
  public void TapTenkeySt17()
  {
    GetUpScreen.SelectUpScreenClose("TenkeySt17");
    GetUpScreen.OnUpScreen("TenkeySt17",true);
    AddToStartCommonTextSend("入力装置");
  }
  public void TapTenkey01()
  {
    // Each digit handler hides its own key, so within one attempt each digit can be pressed once,
    // then records the digit and checks.
    AudioController.Play("btn");
    tenkey01.SetActive(false);
    // Writes the digit into the next slot before the count goes up; TenkeyCheck runs only when
    // three digits are stored.
    tenkeys[tenkeyCnt] = "1";
    tenkeyCnt += 1;
    TenkeyCheck();
  }
  public void TapTenkey02()
  {
    AudioController.Play("btn");
    tenkey02.SetActive(false);
    tenkeys[tenkeyCnt] = "2";
    tenkeyCnt += 1;
    TenkeyCheck();
  }
  public void TapTenkey03()
  {
    AudioController.Play("btn");
    tenkey03.SetActive(false);
    tenkeys[tenkeyCnt] = "3";
    tenkeyCnt += 1;
    TenkeyCheck();
  }
  public void TapTenkey04()
  {
    AudioController.Play("btn");
    tenkey04.SetActive(false);
    tenkeys[tenkeyCnt] = "4";
    tenkeyCnt += 1;
    TenkeyCheck();
  }
  public void TapTenkey05()
  {
    AudioController.Play("btn");
    tenkey05.SetActive(false);
    tenkeys[tenkeyCnt] = "5";
    tenkeyCnt += 1;
    TenkeyCheck();
  }
  public void TapTenkey06()
  {
    AudioController.Play("btn");
    tenkey06.SetActive(false);
    tenkeys[tenkeyCnt] = "6";
    tenkeyCnt += 1;
    TenkeyCheck();
  }
  public void TapTenkey07()
  {
    AudioController.Play("btn");
    tenkey07.SetActive(false);
    tenkeys[tenkeyCnt] = "7";
    tenkeyCnt += 1;
    TenkeyCheck();
  }
  public void TapTenkey08()
  {
    AudioController.Play("btn");
    tenkey08.SetActive(false);
    tenkeys[tenkeyCnt] = "8";
    tenkeyCnt += 1;
    TenkeyCheck();
  }
  public void TapTenkey09()
  {
    AudioController.Play("btn");
    tenkey09.SetActive(false);
    tenkeys[tenkeyCnt] = "9";
    tenkeyCnt += 1;
    TenkeyCheck();
  }

  //答え 8→1→6
  public void TenkeyCheck()
  {
    // With fewer than three digits nothing happens; the keys stay hidden and input goes on.
    if (tenkeyCnt == 3)
    {
      // Order matters: pressing 8, then 1, then 6 matches, while 6, 1, 8 fails.
      if (tenkeys[0] == "8" && tenkeys[1] == "1" && tenkeys[2] == "6")
      {
        AudioController.Play("open");
        // Turns off every key's collider so no more digits can be entered after the lock opens.
        tenkey01.GetComponent<Collider2D>().enabled = false;
        tenkey02.GetComponent<Collider2D>().enabled = false;
        tenkey03.GetComponent<Collider2D>().enabled = false;
        tenkey04.GetComponent<Collider2D>().enabled = false;
        tenkey05.GetComponent<Collider2D>().enabled = false;
        tenkey06.GetComponent<Collider2D>().enabled = false;
        tenkey07.GetComponent<Collider2D>().enabled = false;
        tenkey08.GetComponent<Collider2D>().enabled = false;
        tenkey09.GetComponent<Collider2D>().enabled = false;
        lockopen.SetActive(true);
        locktenkey.SetActive(false);
        StartCoroutine(TenkeyOk());
        AddToStartCommonTextSend("入力正解");
      }
      else
      {
        // On a wrong code such as 1-2-3, all keys are shown again and the count resets, so the
        // next attempt starts at slot 0.
        AudioController.Play("ng");
        tenkey01.SetActive(true);
        tenkey02.SetActive(true);
        tenkey03.SetActive(true);
        tenkey04.SetActive(true);
        tenkey05.SetActive(true);
        tenkey06.SetActive(true);
        tenkey07.SetActive(true);
        tenkey08.SetActive(true);
        tenkey09.SetActive(true);
        tenkeyCnt = 0;
        AddToStartCommonTextSend("入力不正解");
      }
    }
  }
  /// <summary>
  /// The one-second delay lets the open sound play before the lock close-up is reopened with the
  /// unlocked lock shown.
  /// </summary>
  IEnumerator TenkeyOk()
  {
    yield return new WaitForSeconds(1f);
    GetUpScreen.SelectUpScreenClose("LockSt17");
    GetUpScreen.OnUpScreen("LockSt17",true);
  }

  /// <summary> カードアップにタップした時の処理 </summary>
  public void TapClearCard()
  {
    GetUpScreen.SelectUpScreenClose("ClearItemSt17");
    GetUpScreen.OnUpScreen("ClearItemSt17", true);
    // The clear coroutine starts after the clear-item close-up opens; it sends the clear text
    // first and then ends the stage.
    StartCoroutine(IStageClear());
  }

	/// <summary> 回復アイテム上げるとこ </summary>
	public void TapEnergyChageButton()
	{
		// Opens the prompt that checks for the movie ad; TapChageNo hides it again.
		moviecheck.SetActive(true);
	}
	public void TapChageNo()
	{
		moviecheck.SetActive(false);
	}
	public void TapRecoverItem()
	{
    // Grants the drink through the psi system and removes the item from the stage.
    GetPsi.EnergyDrinkGet();
		//写真を消してしまう
    canrecover.SetActive(false);
		AddToStartCommonTextSend("回復アイテム");
    //回復取得時の処理
    stagenum = SceneMerge.GetActiveSceneID();
    // The saved value is the scene ID, and Init compares it with 17 on the next load.
    PlayerPrefs.SetInt("回復アイテム", stagenum);
  }
}
