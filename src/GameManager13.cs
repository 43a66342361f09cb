/*
 * Runs one puzzle stage of the game. Init looks up the scene's objects by name and caches them in
 * fields, and the public Tap handlers (bound elsewhere) open close-up screens, give items and move
 * the puzzle state along. Four digit dials each keep a counter that wraps within 0–9. Every change
 * redraws that dial and calls TenkeyCheck, which on the right combination locks the dials, opens
 * the box cover and sets a Session flag that later shelf taps read. The bear puzzle chains flags:
 * cutting the foot sets knifeflg, a successful clairvoyance sets a Session flag, and only then can
 * the head be cut. Init must finish before any handler runs, because the fields stay null until it
 * does.
 */
using UnityEngine;
using System.Collections;

public class GameManager13 : BaseGameManager
{
	[SerializeField]
	private GameObject tutorial_start = null;

	/// <summary>
	/// Item and scene objects taken from the up-screen group in Init; the handlers below switch
	/// them on or off directly.
	/// </summary>
	GameObject itembear;
	GameObject itemknife;
	GameObject boxcoveropen;
	GameObject headcotton;
	GameObject footcotton;
	GameObject bearhead;
	GameObject itemcard;
	/// <summary>
	/// Up and down arrow buttons for each of the four dials; TenkeyCheck disables their Collider2D
	/// components once the code is solved.
	/// </summary>
	GameObject tenkey01up;
	GameObject tenkey01down;
	GameObject tenkey02up;
	GameObject tenkey02down;
	GameObject tenkey03up;
	GameObject tenkey03down;
	GameObject tenkey04up;
	GameObject tenkey04down;

	/// <summary>
	/// Ten digit objects per dial, indexed by the digit in the name; each DialChange method leaves
	/// exactly the one matching its counter active.
	/// </summary>
	GameObject tenkey01_01;
	GameObject tenkey01_02;
	GameObject tenkey01_03;
	GameObject tenkey01_04;
	GameObject tenkey01_05;
	GameObject tenkey01_06;
	GameObject tenkey01_07;
	GameObject tenkey01_08;
	GameObject tenkey01_09;
	GameObject tenkey01_00;

	GameObject tenkey02_01;
	GameObject tenkey02_02;
	GameObject tenkey02_03;
	GameObject tenkey02_04;
	GameObject tenkey02_05;
	GameObject tenkey02_06;
	GameObject tenkey02_07;
	GameObject tenkey02_08;
	GameObject tenkey02_09;
	GameObject tenkey02_00;

	GameObject tenkey03_01;
	GameObject tenkey03_02;
	GameObject tenkey03_03;
	GameObject tenkey03_04;
	GameObject tenkey03_05;
	GameObject tenkey03_06;
	GameObject tenkey03_07;
	GameObject tenkey03_08;
	GameObject tenkey03_09;
	GameObject tenkey03_00;

	GameObject tenkey04_01;
	GameObject tenkey04_02;
	GameObject tenkey04_03;
	GameObject tenkey04_04;
	GameObject tenkey04_05;
	GameObject tenkey04_06;
	GameObject tenkey04_07;
	GameObject tenkey04_08;
	GameObject tenkey04_09;
	GameObject tenkey04_00;

	GameObject moviecheck;

	GameObject canrecover;

	/// <summary>
	/// Dial values kept within 0..9 by the tap handlers. They start at 0 because int fields default
	/// to zero.
	/// </summary>
	int tenkey01Cnt;
	int tenkey02Cnt;
	int tenkey03Cnt;
	int tenkey04Cnt;

	/// <summary>
	/// Tracks whether boxcoveropen is shown, so that after solving each shelf tap flips the cover
	/// to the other state.
	/// </summary>
	bool boxcoverflg;
	/// <summary>
	/// Set once the bear's foot has been cut; TapUpBearSt13 returns early until it is true.
	/// </summary>
	bool knifeflg;

	/// <summary>
	/// Holds the scene ID that TapRecoverItem last wrote to PlayerPrefs.
	/// </summary>
	int stagenum;



	/// <summary>
	/// ContextMenu makes this callable from the component's Inspector menu. The new modifier hides
	/// the base method and only forwards to it.
	/// </summary>
	[ContextMenu("Cache")]
	private new void Cache()
	{
		base.Cache ();
	}

	/// <summary>
	/// Every lookup here runs before the first yield, so all fields are assigned as soon as the
	/// coroutine starts. The final yield only delays completion by one frame.
	/// </summary>
	protected override IEnumerator Init()
	{
		GetStageGroup.SetLocation("最深部");

		GetStageGroup.ActiveStage("Room01");

		itembear = UpScreenGroup.GetUpObject("BearObjSt13");

		itemknife = UpScreenGroup.GetUpObject("KnifeObjSt13");

		boxcoveropen = UpScreenGroup.GetUpObject("BoxOpenSt13");

		headcotton = UpScreenGroup.GetUpObject("HeadCottonSt13");

		footcotton = UpScreenGroup.GetUpObject("FoodCottonSt13");

		bearhead = UpScreenGroup.GetUpObject("HeadSt13");

		itemcard = UpScreenGroup.GetUpObject("PsiCardSt13");

		tenkey01up = UpScreenGroup.GetUpObject("Btn01Up");
		tenkey01down = UpScreenGroup.GetUpObject("Btn01Under");
		tenkey02up = UpScreenGroup.GetUpObject("Btn02Up");
		tenkey02down = UpScreenGroup.GetUpObject("Btn02Under");
		tenkey03up = UpScreenGroup.GetUpObject("Btn03Up");
		tenkey03down = UpScreenGroup.GetUpObject("Btn03Under");
		tenkey04up = UpScreenGroup.GetUpObject("Btn04Up");
		tenkey04down = UpScreenGroup.GetUpObject("Btn04Under");


		tenkey01_01 = UpScreenGroup.GetUpObject("Tenkey01_01");
		tenkey01_02 = UpScreenGroup.GetUpObject("Tenkey01_02");
		tenkey01_03 = UpScreenGroup.GetUpObject("Tenkey01_03");
		tenkey01_04 = UpScreenGroup.GetUpObject("Tenkey01_04");
		tenkey01_05 = UpScreenGroup.GetUpObject("Tenkey01_05");
		tenkey01_06 = UpScreenGroup.GetUpObject("Tenkey01_06");
		tenkey01_07 = UpScreenGroup.GetUpObject("Tenkey01_07");
		tenkey01_08 = UpScreenGroup.GetUpObject("Tenkey01_08");
		tenkey01_09 = UpScreenGroup.GetUpObject("Tenkey01_09");
		tenkey01_00 = UpScreenGroup.GetUpObject("Tenkey01_00");

		tenkey02_01 = UpScreenGroup.GetUpObject("Tenkey02_01");
		tenkey02_02 = UpScreenGroup.GetUpObject("Tenkey02_02");
		tenkey02_03 = UpScreenGroup.GetUpObject("Tenkey02_03");
		tenkey02_04 = UpScreenGroup.GetUpObject("Tenkey02_04");
		tenkey02_05 = UpScreenGroup.GetUpObject("Tenkey02_05");
		tenkey02_06 = UpScreenGroup.GetUpObject("Tenkey02_06");
		tenkey02_07 = UpScreenGroup.GetUpObject("Tenkey02_07");
		tenkey02_08 = UpScreenGroup.GetUpObject("Tenkey02_08");
		tenkey02_09 = UpScreenGroup.GetUpObject("Tenkey02_09");
		tenkey02_00 = UpScreenGroup.GetUpObject("Tenkey02_00");

		tenkey03_01 = UpScreenGroup.GetUpObject("Tenkey03_01");
		tenkey03_02 = UpScreenGroup.GetUpObject("Tenkey03_02");
		tenkey03_03 = UpScreenGroup.GetUpObject("Tenkey03_03");
		tenkey03_04 = UpScreenGroup.GetUpObject("Tenkey03_04");
		tenkey03_05 = UpScreenGroup.GetUpObject("Tenkey03_05");
		tenkey03_06 = UpScreenGroup.GetUpObject("Tenkey03_06");
		tenkey03_07 = UpScreenGroup.GetUpObject("Tenkey03_07");
		tenkey03_08 = UpScreenGroup.GetUpObject("Tenkey03_08");
		tenkey03_09 = UpScreenGroup.GetUpObject("Tenkey03_09");
		tenkey03_00 = UpScreenGroup.GetUpObject("Tenkey03_00");

		tenkey04_01 = UpScreenGroup.GetUpObject("Tenkey04_01");
		tenkey04_02 = UpScreenGroup.GetUpObject("Tenkey04_02");
		tenkey04_03 = UpScreenGroup.GetUpObject("Tenkey04_03");
		tenkey04_04 = UpScreenGroup.GetUpObject("Tenkey04_04");
		tenkey04_05 = UpScreenGroup.GetUpObject("Tenkey04_05");
		tenkey04_06 = UpScreenGroup.GetUpObject("Tenkey04_06");
		tenkey04_07 = UpScreenGroup.GetUpObject("Tenkey04_07");
		tenkey04_08 = UpScreenGroup.GetUpObject("Tenkey04_08");
		tenkey04_09 = UpScreenGroup.GetUpObject("Tenkey04_09");
		tenkey04_00 = UpScreenGroup.GetUpObject("Tenkey04_00");

		moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");

		// Taken from StageGroup rather than UpScreenGroup, so the recovery pickup is an object in
		// the room itself.
		canrecover = StageGroup.GetStageObject ("回復St13");

		// The key defaults to 0 when unset. If it equals 13, the pickup is hidden at load;
		// TapRecoverItem writes the active scene ID under this same key.
		if(PlayerPrefs.GetInt ("回復アイテム",0) == 13) 
		{

			canrecover.SetActive (false);

		}

		yield return null;
	}

	/// <summary>
	/// IsObjColl is set true before the base fade and reset to false in IEventStart, with the
	/// bottom toolbar hidden and later shown around the same span. Both resets depend on
	/// IEventStart running after base.IFade completes.
	/// </summary>
	protected override IEnumerator IFade()
	{
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        // 3. タップ反応
        GetStageGroup.IsObjColl = true;
		yield return StartCoroutine ( base.IFade() );

        // The static Instance is null-checked before it is used through
        // Singleton<AdManager>.Instance, so stages run without an ad manager.
        if(AdManager.Instance != null)
        {
            Singleton<AdManager>.Instance.BannerShow("上段バナー");
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }


        if(AdManager.Instance != null)
        {
            Singleton<AdManager>.Instance.IconHide();
        }

       yield return StartCoroutine ( IEventStart () );

    }

    IEnumerator IEventStart()
	{
		GetUI.GetToolBar.IsToolBarActive( ToolBar.Type.Bottom );

		GetStageGroup.IsObjColl = false;


		yield return null;
	}

	/// <summary>
	/// Waits for the clear text to finish sending, then turns off both close buttons so the clear
	/// sequence cannot be dismissed, and only then starts it.
	/// </summary>
	IEnumerator IStageClear()
	{
		yield return StartCoroutine (
			GetStageTextSend ("ステージクリア")
		);

		GetTextWindow.IsCloseButtonActive = false;

		GetUpScreen.IsCloseButton = false;

		GetStageClear.EventStart (null);

	}

	/// <summary>
	/// 各種テキスト設定
	/// 世界観説明や操作説明が起動時のシーケンスにいるのでアンケート以外は使用しない
	/// </summary>
	protected override void SetText()
	{
	}

	//Stage移動終了時にはいる関数
	public override void OnStageMoveed()
	{
		base.OnStageMoveed ();

	}

	/// <summary>
	/// アップ画面起動時になにかしたいとき
	/// </summary>
	/// <param name="itembox">Itembox.</param>
	public override void ItemUpScreen(ItemBox itembox)
	{
		base.ItemUpScreen(itembox);

		// These are two independent checks on the item name. The names must match the ones given
		// to OnItemGet in TapItemKnifeSt13 and TapBearSt13.
		if (itembox.ItemName == "st13_item_knife") 
		{
			AddToStartStageTextSend ("ナイフアップ");
		}

		if (itembox.ItemName == "st13_item_bear") 
		{
			AddToStartStageTextSend ("くまアップ");
		}
	}

//箱タップ
	public void TapBoXRoom01St13()
	{

		GetUpScreen.OnUpScreen ("Room01BoxSt13", true);

	}



//ナイフ
	public void TapItemKnifeSt13()
	{

		// Registers the item first, then closes any open up-screen of that name before opening it
		// again, and finally hides the scene copy of the item.
		GetItem.OnItemGet ("st13_item_knife", "ItemKnifeSt13", true);

		GetUpScreen.SelectUpScreenClose ("ItemKnifeSt13");

		GetUpScreen.OnUpScreen ("ItemKnifeSt13", true);

		itemknife.SetActive (false);
		AddToStartStageTextSend ("ナイフゲット");

	}

//部屋中央の紙
	public void TapPaperRoom05St13()
	{

		GetUpScreen.OnUpScreen ("PaperRoom05St13", true);

	}

	public void TapUpPaperElementSt13()
	{

		GetUpScreen.SelectUpScreenClose ("ElementTableSt13");

		GetUpScreen.OnUpScreen ("ElementTableSt13", true);
		AddToStartStageTextSend ("元素表");

	}

	public void TapUpPaperElementLeft()
	{

		GetUpScreen.OnUpScreen ("ElementLeftSt13", true);

	}

	public void TapUpPaperElementRight()
	{

		GetUpScreen.OnUpScreen ("ElementRightSt13", true);

	}

	public void TapPaperRoom01St13()
	{

		GetUpScreen.OnUpScreen ("Room01_PaperSt13", true);

	}

	public void TapUpPaperRoom01St13()
	{

		GetUpScreen.SelectUpScreenClose ("MemoUpSt13");

		GetUpScreen.OnUpScreen ("MemoUpSt13", true);
		AddToStartStageTextSend ("メモアップ");

	}

//壁本棚
	public void TapWallShelfRoom02St13()
	{

		GetUpScreen.OnUpScreen ("WallShelfRoom02St13", true);

	}

	public void TapUpWallShelfRoom02St13()
	{
		// Before the keypad is solved, a shelf tap opens the keypad screen. After TenkeyCheck sets
		// the flag, each tap plays a sound and toggles the box cover instead.
		if (Session.GetBoolean ("テンキーOK", false)) 
		{
			AudioController.Play ("shelf");

			if (!boxcoverflg) 
			{
				boxcoveropen.SetActive (true);

				boxcoverflg = true;
			}

			else 
			{
				boxcoveropen.SetActive (false);

				boxcoverflg = false;
			}
		}

		else 
		{
			GetUpScreen.SelectUpScreenClose ("TenkeySt13");

			GetUpScreen.OnUpScreen ("TenkeySt13", true);
			AddToStartCommonTextSend ("入力装置");
		}

	}

//テンキー
	public void TapTenkey01Up()
	{
		AudioController.Play ("btn");

	
		// Wraps forward, so 9 becomes 10 and is reset to 0.
		tenkey01Cnt++;

		if (tenkey01Cnt > 9) 
		{
			tenkey01Cnt = 0;
		}

		Tenkey01Change ();



	}

	public void TapTnekey01Down()
	{
		AudioController.Play ("btn");


		// Wraps backward, so 0 becomes -1 and is reset to 9.
		tenkey01Cnt--;

		if (tenkey01Cnt < 0) 
		{
			tenkey01Cnt = 9;
		}

		Tenkey01Change ();



	}

	/// <summary>
	/// Turns off all ten digits before enabling the one for the counter. The default case cannot be
	/// reached while the tap handlers keep the counter in 0..9.
	/// </summary>
	public void Tenkey01Change()
	{
		tenkey01_01.SetActive (false);
		tenkey01_02.SetActive (false);
		tenkey01_03.SetActive (false);
		tenkey01_04.SetActive (false);
		tenkey01_05.SetActive (false);
		tenkey01_06.SetActive (false);
		tenkey01_07.SetActive (false);
		tenkey01_08.SetActive (false);
		tenkey01_09.SetActive (false);
		tenkey01_00.SetActive (false);

		switch (tenkey01Cnt) 
		{
		case 0: 
			tenkey01_00.SetActive (true);
			break;

		case 1: 
			tenkey01_01.SetActive (true);
			break;

		case 2: 
			tenkey01_02.SetActive (true);
			break;

		case 3: 
			tenkey01_03.SetActive (true);
			break;

		case 4: 
			tenkey01_04.SetActive (true);
			break;

		case 5: 
			tenkey01_05.SetActive (true);
			break;

		case 6: 
			tenkey01_06.SetActive (true);
			break;

		case 7: 
			tenkey01_07.SetActive (true);
			break;

		case 8: 
			tenkey01_08.SetActive (true);
			break;

		case 9: 
			tenkey01_09.SetActive (true);
			break;

		default:
			break;
		}

		// Checking after every change catches the combination on the exact tap that completes it,
		// whichever dial is moved last.
		TenkeyCheck ();
	}

	public void TapTenkey02Up()
	{

		AudioController.Play ("btn");

		tenkey02Cnt++;

		if (tenkey02Cnt > 9) 
		{
			tenkey02Cnt = 0;
		}

		Tenkey02Change ();


	}

	public void TapTnekey02Down()
	{
		AudioController.Play ("btn");


		tenkey02Cnt--;

		if (tenkey02Cnt < 0) 
		{
			tenkey02Cnt = 9;
		}

		Tenkey02Change ();


	}

	public void Tenkey02Change()
	{
		tenkey02_01.SetActive (false);
		tenkey02_02.SetActive (false);
		tenkey02_03.SetActive (false);
		tenkey02_04.SetActive (false);
		tenkey02_05.SetActive (false);
		tenkey02_06.SetActive (false);
		tenkey02_07.SetActive (false);
		tenkey02_08.SetActive (false);
		tenkey02_09.SetActive (false);
		tenkey02_00.SetActive (false);




		switch (tenkey02Cnt) 
		{
		case 0: 
			tenkey02_00.SetActive (true);
			break;

		case 1: 
			tenkey02_01.SetActive (true);
			break;

		case 2: 
			tenkey02_02.SetActive (true);
			break;

		case 3: 
			tenkey02_03.SetActive (true);
			break;

		case 4: 
			tenkey02_04.SetActive (true);
			break;

		case 5: 
			tenkey02_05.SetActive (true);
			break;

		case 6: 
			tenkey02_06.SetActive (true);
			break;

		case 7: 
			tenkey02_07.SetActive (true);
			break;

		case 8: 
			tenkey02_08.SetActive (true);
			break;

		case 9: 
			tenkey02_09.SetActive (true);
			break;

		default:
			break;
		}

		TenkeyCheck ();
	}

	public void TapTenkey03Up()
	{
		AudioController.Play ("btn");

		tenkey03Cnt++;

		if (tenkey03Cnt > 9) 
		{
			tenkey03Cnt = 0;
		}

		Tenkey03Change ();



	}

	public void TapTnekey03Down()
	{
		AudioController.Play ("btn");


		tenkey03Cnt--;

		if (tenkey03Cnt < 0) 
		{
			tenkey03Cnt = 9;
		}

		Tenkey03Change ();



	}

	public void Tenkey03Change()
	{
		tenkey03_01.SetActive (false);
		tenkey03_02.SetActive (false);
		tenkey03_03.SetActive (false);
		tenkey03_04.SetActive (false);
		tenkey03_05.SetActive (false);
		tenkey03_06.SetActive (false);
		tenkey03_07.SetActive (false);
		tenkey03_08.SetActive (false);
		tenkey03_09.SetActive (false);
		tenkey03_00.SetActive (false);

		switch (tenkey03Cnt) 
		{
		case 0: 
			tenkey03_00.SetActive (true);
			break;

		case 1: 
			tenkey03_01.SetActive (true);
			break;

		case 2: 
			tenkey03_02.SetActive (true);
			break;

		case 3: 
			tenkey03_03.SetActive (true);
			break;

		case 4: 
			tenkey03_04.SetActive (true);
			break;

		case 5: 
			tenkey03_05.SetActive (true);
			break;

		case 6: 
			tenkey03_06.SetActive (true);
			break;

		case 7: 
			tenkey03_07.SetActive (true);
			break;

		case 8: 
			tenkey03_08.SetActive (true);
			break;

		case 9: 
			tenkey03_09.SetActive (true);
			break;

		default:
			break;
		}

		TenkeyCheck ();
	}

	public void TapTenkey04Up()
	{

		AudioController.Play ("btn");

		tenkey04Cnt++;

		if (tenkey04Cnt > 9) 
		{
			tenkey04Cnt = 0;
		}

		Tenkey04Change ();


	}

	public void TapTnekey04Down()
	{
		AudioController.Play ("btn");


		tenkey04Cnt--;

		if (tenkey04Cnt < 0) 
		{
			tenkey04Cnt = 9;
		}

		Tenkey04Change ();


	}

	public void Tenkey04Change()
	{
		tenkey04_01.SetActive (false);
		tenkey04_02.SetActive (false);
		tenkey04_03.SetActive (false);
		tenkey04_04.SetActive (false);
		tenkey04_05.SetActive (false);
		tenkey04_06.SetActive (false);
		tenkey04_07.SetActive (false);
		tenkey04_08.SetActive (false);
		tenkey04_09.SetActive (false);
		tenkey04_00.SetActive (false);




		switch (tenkey04Cnt) 
		{
		case 0: 
			tenkey04_00.SetActive (true);
			break;

		case 1: 
			tenkey04_01.SetActive (true);
			break;

		case 2: 
			tenkey04_02.SetActive (true);
			break;

		case 3: 
			tenkey04_03.SetActive (true);
			break;

		case 4: 
			tenkey04_04.SetActive (true);
			break;

		case 5: 
			tenkey04_05.SetActive (true);
			break;

		case 6: 
			tenkey04_06.SetActive (true);
			break;

		case 7: 
			tenkey04_07.SetActive (true);
			break;

		case 8: 
			tenkey04_08.SetActive (true);
			break;

		case 9: 
			tenkey04_09.SetActive (true);
			break;

		default:
			break;
		}
		TenkeyCheck ();
	}

	public void TenkeyCheck()
	{
		// Solves when the dials read 1, 3, 0, 8 in order. Disabling all eight arrow colliders then
		// stops any further taps from changing the dials.
		if (tenkey01Cnt == 1 && tenkey02Cnt == 3 && tenkey03Cnt == 0 && tenkey04Cnt == 8) 
		{
			AudioController.Play ("open");
			tenkey01up.GetComponent<Collider2D> ().enabled = false;
			tenkey01down.GetComponent<Collider2D> ().enabled = false;

			tenkey02up.GetComponent<Collider2D> ().enabled = false;
			tenkey02down.GetComponent<Collider2D> ().enabled = false;

			tenkey03up.GetComponent<Collider2D> ().enabled = false;
			tenkey03down.GetComponent<Collider2D> ().enabled = false;

			tenkey04up.GetComponent<Collider2D> ().enabled = false;
			tenkey04down.GetComponent<Collider2D> ().enabled = false;

			// Shows the cover and sets boxcoverflg to true, so the first shelf tap after solving
			// hides it again.
			boxcoveropen.SetActive (true);
			boxcoverflg = true;
			// This flag switches TapUpWallShelfRoom02St13 from opening the keypad to toggling the
			// cover.
			Session.SetBoolean ("テンキーOK", true);
			StartCoroutine (TenkeyOk());
			AddToStartCommonTextSend ("入力正解");

		}
	}

	/// <summary>
	/// After one second, closes and reopens the shelf up-screen so it is shown again with the cover
	/// now open.
	/// </summary>
	IEnumerator TenkeyOk()
	{
		yield return new WaitForSeconds (1);
		GetUpScreen.SelectUpScreenClose ("WallShelfRoom02St13");

		GetUpScreen.OnUpScreen ("WallShelfRoom02St13", true);
	}

//くまちゃん
	public void TapBearSt13()
	{

		GetItem.OnItemGet ("st13_item_bear", "ItemBearSt13", true);
		GetUpScreen.SelectUpScreenClose ("ItemBearSt13");
		GetUpScreen.OnUpScreen ("ItemBearSt13", true);

		itembear.SetActive (false);
		AddToStartStageTextSend ("くまゲット");
	}

	public void TapBearFootSt13()
	{

		// Acts only on the first tap made while the knife is held, which is read from Session
		// under its item name. Setting knifeflg blocks repeats and unlocks TapUpBearSt13.
		if (knifeflg == false && Session.GetBoolean ("st13_item_knife", false)) 
		{
			AudioController.Play ("tear");

			footcotton.SetActive (true);

			knifeflg = true;
			AddToStartStageTextSend ("ナイフ足");
		}
			
	}

	/// <summary>
	/// The three early returns skip everything, including the Clairvoyance coroutine, when the foot
	/// is uncut, clairvoyance has already succeeded, or GetPsi.handon is true.
	/// </summary>
	public void TapUpBearSt13()
	{
		if (knifeflg == false) 
		{
			return;
		}

		if (Session.GetBoolean ("透視した", false)) 
		{
			return;
		}

		if (GetPsi.handon) 
		{
			return;
		}

		// With points above zero, PsiUse runs and selectpsi decides the result: 1 reveals the card
		// and sets the flag, any other nonzero value goes to PsiMiss, and 0 does nothing further.
		// Both active branches hide the close button.
		if (PlayerPrefs.GetInt ("Point", 0) > 0) 
		{
			GetPsi.PsiUse ();

			if (GetPsi.selectpsi == 1) 
			{

				GetUpScreen.IsCloseButton = false;

				itemcard.SetActive (true);
				AddToStartStageTextSend ("くま透視");
				Session.SetBoolean ("透視した", true);
				StartCoroutine (CardAnimaEnd ());

			}

			else if (GetPsi.selectpsi != 0) 
			{
				GetUpScreen.IsCloseButton = false;

				StartCoroutine (PsiMiss ());

			}
		}

		//NOTE:超能力ゲージ０
		else if (GetPsi.selectpsi != 0) 
		{
				AddToStartCommonTextSend ("超能力ゲージ0");
		}

		// Started on every call that gets past the guards, so a close button hidden above comes
		// back 2.5 seconds later.
		StartCoroutine (Clairvoyance ());

	}

	public void TapBearHeadSt13()
	{
		// Needs both the knife and a successful clairvoyance. ItemUsed uses up the knife, and
		// hiding bearhead while showing headcotton shows the cut.
		if (Session.GetBoolean ("st13_item_knife", false) && Session.GetBoolean ("透視した", false)) 
		{
			AudioController.Play ("tear");

			GetItem.ItemUsed ("st13_item_knife");

			headcotton.SetActive (true);

			bearhead.SetActive (false);
			AddToStartStageTextSend ("ナイフ耳");

		}

	}

	IEnumerator CardAnimaEnd()
	{
		//カードを探し終わるタイミング
		yield return new WaitForSeconds (1);

	}

	/// <summary>
	/// The 2.5-second wait is longer than the one-second waits in PsiMiss and TenkeyOk before the
	/// close button is restored.
	/// </summary>
	IEnumerator Clairvoyance()
	{
		yield return new WaitForSeconds (2.5f);
		GetUpScreen.IsCloseButton = true;

	}

	/// <summary>
	/// Reads selectpsi only after the one-second wait. Value 2 and value 3 each get their own
	/// message, and any other value sends nothing.
	/// </summary>
	IEnumerator PsiMiss()
	{
		//六角アニメ終了
		yield return new WaitForSeconds (1);
		if (GetPsi.selectpsi == 2) {
			AddToStartStageTextSend ("くま念動力");
		}

		else if (GetPsi.selectpsi == 3) {
			AddToStartStageTextSend ("くま電気");
		}

	}

    //Clearstage ButtonTap
    public void TapClearItemSt13()
    {

        // Reopens the clear item screen and starts IStageClear without waiting for it, so the
        // handler returns immediately.
        GetUpScreen.SelectUpScreenClose("ClearItemSt13");

        GetUpScreen.OnUpScreen("ClearItemSt13", true);
        StartCoroutine(IStageClear());

    }

	/// <summary>
	/// Shows the moviecheck panel; TapChageNo hides it again.
	/// </summary>
	public void TapEnergyChageButton()
	{
		moviecheck.SetActive (true);
	}

	public void TapChageNo()
	{
		moviecheck.SetActive (false);

	}

	/// <summary>
	/// Grants the recovery item, hides the pickup and stores the active scene ID. On later loads,
	/// Init compares that stored value with 13 to decide whether the pickup stays hidden.
	/// </summary>
	public void TapRecoverItem()
	{
		GetPsi.EnergyDrinkGet ();

		canrecover.SetActive (false);
		AddToStartCommonTextSend ("回復アイテム");
		stagenum = SceneMerge.GetActiveSceneID();

		PlayerPrefs.SetInt ("回復アイテム",stagenum);

	}

}
