/*
 * Runs one puzzle stage: Init looks up stage and close-up objects by name, IFade hands control to
 * the player after the base fade, and the public Tap methods give items, open close-up screens and
 * queue stage text. Progress lives in Session booleans (the lock flag, the clairvoyance flag and
 * held item names), while the recovery pickup is kept in PlayerPrefs across runs. Three coloured
 * dials count 45-degree turns in shared counters that LockCheck compares to a fixed combination.
 * Once the can has been seen through with psi, tapping it while holding the combined part clears
 * the stage.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameManager21 : BaseGameManager {

	//----asset----//

	[SerializeField] GameObject tutorial_start;

	//---inspector-assign---//

	//---instance---//
	private GameObject itemcan, itemparts01;
	private GameObject parts01obj, parts02obj;
	private GameObject canpsi;
	private GameObject pinklock,greenlock,bluelock,pinkbtn,greenbtn,bluebtn;
	private GameObject moviecheck, canrecover;
	/// <summary>
	/// Start and end Z angles of each dial's latest turn tween, rewritten on every tap.
	/// </summary>
	private float pinkfrom,pinkto,greenfrom,greento,bluefrom,blueto;
	/// <summary>
	/// Turns per dial, wrapped to 0..7 so eight turns (360 degrees) return to 0; only LockCheck
	/// reads them.
	/// </summary>
	private int pinkcnt,greencnt,bluecnt;
	private int stagenum;

	// ----------------------- Unity lifecycle -----------------
	[ContextMenu ("Cache")]
	void Cache() {
		base.Cache ();
	}

	// -------------------------- Init -------------------------
	protected override IEnumerator Init() {
		// Location, Stage
		GetStageGroup.SetLocation( "最深部" );
		GetStageGroup.ActiveStage( "Room01" );
		itemcan = StageGroup.GetStageObject( "缶St21" );
		itemparts01 = StageGroup.GetStageObject( "パーツSt21" );
		parts01obj = UpScreenGroup.GetUpObject( "Part02ObjSt21" );
		parts02obj = UpScreenGroup.GetUpObject( "Part01ObjSt21" );
		canpsi = UpScreenGroup.GetUpObject( "ItemCanInPsiSt21" );
		pinklock = UpScreenGroup.GetUpObject( "PinkLockSt21" );
		greenlock = UpScreenGroup.GetUpObject( "GreenLockSt21" );
		bluelock = UpScreenGroup.GetUpObject( "BlueLockSt21" );
		pinkbtn = UpScreenGroup.GetUpObject( "PinkLockBaseSt21" );
		greenbtn = UpScreenGroup.GetUpObject( "GreenLockBaseSt21" );
		bluebtn = UpScreenGroup.GetUpObject( "BlueLockBaseSt21" );
		moviecheck = UpScreenGroup.GetUpObject ("MovieAdCheck");
		canrecover = StageGroup.GetStageObject( "回復St21" );

		// The recovery pickup stays hidden when the saved value is 21; TapRecoverItem writes the
		// active scene ID to this key.
		if (PlayerPrefs.GetInt ("回復アイテム", 0) == 21) {
			canrecover.SetActive (false);
		}
		yield return null;
	}

	// --------------------- player input effect -------------
	protected override IEnumerator IFade() {
		// The bottom toolbar is off and IsObjColl is true while the base fade runs; IEventStart
		// reverses both afterwards.
		GetUI.GetToolBar.IsToolBarInActive( ToolBar.Type.Bottom );
		GetStageGroup.IsObjColl = true;

		yield return StartCoroutine( base.IFade() );

		if( AdManager.Instance != null ) {
			AdManager.Instance.BannerShow( "上段バナー" );
			AdManager.Instance.BannerShow( "下段バナー" );
		}

		if( AdManager.Instance != null ) {
			AdManager.Instance.IconHide ();
		}
		// Runs only after the base fade and the banner calls have finished.
		yield return StartCoroutine (IEventStart ());
	}
		

	private IEnumerator IEventStart() {
		GetUI.GetToolBar.IsToolBarActive( ToolBar.Type.Bottom );
		GetStageGroup.IsObjColl = false;
		yield return null;
	}
	// --------------------- player input effect -------------

	private IEnumerator IStageClear() {
		// Waits for the clear text to finish, then turns off the toolbar and both close buttons
		// before the clear event starts.
		yield return StartCoroutine( GetStageTextSend( "ステージクリア", 0.02f, true, true ) );
		GetUI.GetToolBar.IsToolBarInActive( ToolBar.Type.Bottom );
		GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton = false;
		GetStageClear.EventStart();
	}
	// --------------------- player input effect -------------
	protected override void SetText() {
	}
	// --------------------- Player Move ---------------------
	public override void OnStageMoveed(){
		base.OnStageMoveed();
	}

	// --------------------- Item ---------------------
	public override void ItemUpScreen( ItemBox itembox ) {
		base.ItemUpScreen( itembox );
		// Each item name is tested on its own, so a matching name queues exactly one line of text
		// after the base close-up.
		if (itembox.ItemName == "st21_item_can" ) {
			AddToStartStageTextSend( "缶アップ" );
		}

		if (itembox.ItemName == "st21_item_parts" ) {
			AddToStartStageTextSend( "パーツ合成アップ" );
		}

		if (itembox.ItemName == "st21_item_parts_1" ) {
			AddToStartStageTextSend( "パーツ先アップ" );
		}

		if (itembox.ItemName == "st21_item_parts_2" ) {
			AddToStartStageTextSend( "パーツ持ち手アップ" );
		}
	}

	public void TapBenchRoom02St21(){
		GetUpScreen.OnUpScreen("Room02BenchSt21",true);
	}

	public void TapPart01ItemSt21(){
		GetItem.OnItemGet("st21_item_parts_2","ItemParts02St21",true);
		GetUpScreen.SelectUpScreenClose("ItemParts02St21");
		GetUpScreen.OnUpScreen("ItemParts02St21",true);
		// Hides both scene copies of the picked-up part so it cannot be taken twice.
		itemparts01.SetActive (false);
		parts01obj.SetActive (false);
		AddToStartStageTextSend( "パーツ持ち手ゲット");
	}

	public void TapCanobjSt21(){
		GetItem.OnItemGet("st21_item_can","ItemCanFrontSt21",true);
		GetUpScreen.SelectUpScreenClose("ItemCanFrontSt21");
		GetUpScreen.OnUpScreen("ItemCanFrontSt21",true);
		itemcan.SetActive (false);
		AddToStartStageTextSend( "缶ゲット");
	}

	public void TapUpCanSt21(){
		// Until the can has been seen through, a tap uses the selected psi power; after that it
		// checks for the combined part.
		if (Session.GetBoolean ("透視した", false) == false) {
			if (GetPsi.handon == false) {
				// Power 0 needs no points; any other power needs a Point value above 0.
				if (PlayerPrefs.GetInt ("Point", 0) > 0 || GetPsi.selectpsi == 0) {
					GetPsi.PsiUse ();

					// Only power 1 reveals the can and sets the flag that unlocks the second
					// branch.
					if (GetPsi.selectpsi == 1) {
						GetUpScreen.IsCloseButton = false;
						canpsi.SetActive (true);
						Session.SetBoolean ("透視した", true);
						AddToStartStageTextSend( "缶透視");
					} else if (GetPsi.selectpsi != 0) {
						GetUpScreen.IsCloseButton = false;
						StartCoroutine (PsiMiss01 ());
					} else {
						GetUpScreen.SelectUpScreenClose ("ItemCanBackSt21");
						GetUpScreen.OnUpScreen ("ItemCanBackSt21", true);
						AddToStartStageTextSend( "缶裏");
					}
				} else if (GetPsi.selectpsi != 0) {
					AddToStartCommonTextSend ("超能力ゲージ0");
				}
				// Starts whenever the hand is off, whichever branch ran, giving the close button
				// back after 2.5 seconds.
				StartCoroutine (Clairvoyance ());
			} 
		} else {
			
			// The stage clears only if the combined part from TapUpParts01 or TapUpParts02 is
			// held.
			if (Session.GetBoolean ("st21_item_parts", false) == true) {
				GetItem.ItemUsed( "st21_item_parts" );
				GetUpScreen.SelectUpScreenClose("ClearItemSt21");
				GetUpScreen.OnUpScreen("ClearItemSt21",true);
				StartCoroutine (IStageClear ());
			} else {
				GetUpScreen.SelectUpScreenClose("ItemCanBackSt21");
				GetUpScreen.OnUpScreen("ItemCanBackSt21",true);
				AddToStartStageTextSend( "缶裏");
			}
		}
	}

	IEnumerator Clairvoyance(){
		yield return new WaitForSeconds (2.5f);
		GetUpScreen.IsCloseButton = true;
	}

	IEnumerator PsiMiss01(){
		yield return new WaitForSeconds (1f);
		// Text exists only for powers 2 and 3; any other value shows nothing.
		if (GetPsi.selectpsi == 2) {
			AddToStartStageTextSend( "缶念動力");
		}else if (GetPsi.selectpsi == 3) {
			AddToStartStageTextSend( "缶電気");
		}
	}

	public void TapCanBackSt21(){
		GetUpScreen.SelectUpScreenClose("CanBackMarktSt21");
		GetUpScreen.OnUpScreen("CanBackMarktSt21",true);
		AddToStartStageTextSend( "缶裏アップ" );
	}

	public void TapWallShelfRoom08St21(){
		GetUpScreen.OnUpScreen("ShelfRoom08St21",true);

		// After the lock is solved the shelf gets the common line rather than the stage line.
		if (Session.GetBoolean ("ロックOK", false) == true) {
			AddToStartCommonTextSend("ドア横壁");
		} else {
			AddToStartStageTextSend("玄関横棚");
		}
	}

	public void TapUpWallShelfOpenRoom08St21(){
		AudioController.Play ("shelf");
		GetUpScreen.SelectUpScreenClose("ShelfRoom08St21");
		GetUpScreen.OnUpScreen("ShelfRoom08St21",true);
	}

	public void TapUpWallShelfRoom08St21(){
		// Until LockCheck sets the lock flag, tapping the shelf opens the dial close-up instead of
		// the open shelf.
		if (Session.GetBoolean ("ロックOK", false) == true) {
			AudioController.Play ("shelf");
			GetUpScreen.SelectUpScreenClose("ShelfOpenRoom08St21");
			GetUpScreen.OnUpScreen("ShelfOpenRoom08St21",true);
		} else {
			GetUpScreen.SelectUpScreenClose("LockSt21");
			GetUpScreen.OnUpScreen("LockSt21",true);
			AddToStartCommonTextSend("入力装置");
		}
	}

	public void TapLockPink(){
		// All three dials stop taking taps until LockCheck finishes, so a turn cannot start
		// mid-tween or during the check.
		pinkbtn.GetComponent<Collider2D>().enabled = false;
		greenbtn.GetComponent<Collider2D>().enabled = false;
		bluebtn.GetComponent<Collider2D>().enabled = false;
		// Starting from the current angle makes each tap add 45 degrees to where the dial already
		// points.
		pinkfrom = pinklock.transform.localEulerAngles.z;
		pinkto = pinkfrom + 45f;
		pinklock.GetComponent<TweenRotation>().from = new Vector3(0, 0, pinkfrom);
		pinklock.GetComponent<TweenRotation>().to = new Vector3(0, 0, pinkto);
		pinklock.GetComponent<TweenRotation>().ResetToBeginning();
		pinklock.GetComponent<TweenRotation>().PlayForward();
		pinkcnt += 1;

		// Keeps the count in 0..7, matching the dial's eight positions.
		if (pinkcnt == 8) {pinkcnt = 0;}

		StartCoroutine (LockCheck ());
	}

	public void TapLockGreen(){
		pinkbtn.GetComponent<Collider2D>().enabled = false;
		greenbtn.GetComponent<Collider2D>().enabled = false;
		bluebtn.GetComponent<Collider2D>().enabled = false;
		greenfrom = greenlock.transform.localEulerAngles.z;
		greento = greenfrom + 45f;
		greenlock.GetComponent<TweenRotation>().from = new Vector3(0, 0, greenfrom);
		greenlock.GetComponent<TweenRotation>().to = new Vector3(0, 0, greento);
		greenlock.GetComponent<TweenRotation>().ResetToBeginning();
		greenlock.GetComponent<TweenRotation>().PlayForward();
		greencnt += 1;

		if (greencnt == 8) {greencnt = 0;}

		StartCoroutine (LockCheck ());
	}

	public void TapLockBlue(){
		pinkbtn.GetComponent<Collider2D>().enabled = false;
		greenbtn.GetComponent<Collider2D>().enabled = false;
		bluebtn.GetComponent<Collider2D>().enabled = false;
		bluefrom = bluelock.transform.localEulerAngles.z;
		blueto = bluefrom + 45f;
		bluelock.GetComponent<TweenRotation>().from = new Vector3(0, 0, bluefrom);
		bluelock.GetComponent<TweenRotation>().to = new Vector3(0, 0, blueto);
		bluelock.GetComponent<TweenRotation>().ResetToBeginning();
		bluelock.GetComponent<TweenRotation>().PlayForward();
		bluecnt += 1;

		if (bluecnt == 8) {bluecnt = 0;}

		StartCoroutine (LockCheck ());
	}

	IEnumerator LockCheck(){
		// Waits for the 0.5-second check delay, then compares the counts.
		yield return new WaitForSeconds (0.5f);
		// Example: six pink, two green and two blue taps from the start (or fourteen pink, since
		// 14 wraps to 6) match; anything else plays the fail sound and re-enables the dials.
		if (pinkcnt == 6 && greencnt == 2 && bluecnt == 2) {
			AudioController.Play("oepn");
			Session.SetBoolean ("ロックOK", true);
			StartCoroutine (OpenDeskLeft ());
		} else {
			AudioController.Play("ng");
			// The dials stay disabled after a correct answer, which freezes the lock in its solved
			// state.
			pinkbtn.GetComponent<Collider2D>().enabled = true;
			greenbtn.GetComponent<Collider2D>().enabled = true;
			bluebtn.GetComponent<Collider2D>().enabled = true;
		}
	}

	IEnumerator OpenDeskLeft(){
		// Delays the shelf opening by one second after the unlock sound.
		yield return new WaitForSeconds (1f);
		AudioController.Play("shelf");
		GetUpScreen.SelectUpScreenClose("ShelfOpenRoom08St21");
		GetUpScreen.OnUpScreen("ShelfOpenRoom08St21",true);
		AddToStartCommonTextSend("入力正解");
	}

	public void TapItemParts02St21(){
		GetItem.OnItemGet("st21_item_parts_1","ItemParts01St21",true);
		GetUpScreen.SelectUpScreenClose("ItemParts01St21");
		GetUpScreen.OnUpScreen("ItemParts01St21",true);
		parts02obj.SetActive (false);
		AddToStartStageTextSend( "パーツ先ゲット");
	}

	public void TapUpParts01(){
		// Combines only when the other half is already held; both halves are used up and replaced
		// by the combined part.
		if (Session.GetBoolean ("st21_item_parts_1", false) == true) {
			GetItem.ItemUsed( "st21_item_parts_2" );
			GetItem.ItemUsed( "st21_item_parts_1" );
			GetItem.OnItemGet("st21_item_parts","ItemParts03St21",true);
			GetUpScreen.SelectUpScreenClose("ItemParts03St21");
			GetUpScreen.OnUpScreen("ItemParts03St21",true);
			AddToStartStageTextSend("パーツ合成" );
		}
	}

	public void TapUpParts02(){
		// Mirror of TapUpParts01, tapped from the other half's close-up.
		if (Session.GetBoolean ("st21_item_parts_2", false) == true) {
			GetItem.ItemUsed( "st21_item_parts_2" );
			GetItem.ItemUsed( "st21_item_parts_1" );
			GetItem.OnItemGet("st21_item_parts","ItemParts03St21",true);
			GetUpScreen.SelectUpScreenClose("ItemParts03St21");
			GetUpScreen.OnUpScreen("ItemParts03St21",true);
			AddToStartStageTextSend("パーツ合成" );
		}
	}
	public void TapEnergyChageButton(){
		// Shows the confirmation object; TapChageNo hides it again.
		moviecheck.SetActive (true);
	}
	public void TapChageNo(){
		moviecheck.SetActive (false);
	}
	public void TapRecoverItem(){
		GetPsi.EnergyDrinkGet ();
		canrecover.SetActive (false);
		AddToStartCommonTextSend("回復アイテム");
		// Stores this scene's ID so Init can hide the pickup on later loads.
		stagenum = SceneMerge.GetActiveSceneID();
		PlayerPrefs.SetInt("回復アイテム",stagenum);
	}
}
