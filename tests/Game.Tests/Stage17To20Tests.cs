using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class Stage17To20Tests : GameTest
	{
		/// <summary>Starts the stage with the up-objects the scene holds hidden.</summary>
		static StageScene Load<T>(int stage, string rooms, string upscreens, string hidden) where T : BaseGameManager
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<T>(stage, rooms, upscreens);
			return s.Hide(hidden.Split(' '));
		}

		[Fact]
		public void Stage17()
		{
			// TenkeySt17 holds nine button objects, Btn01Off to Btn09Off, built from Range(1, 9)
			// with the fixed prefix "Btn0".
			var s = Load<GameManager17>(17, "Room01:", "DrawerOpenRoom03St17: ShelfPlateBeforeSt17 ShelfPlateAfterSt17 CardPsiSt17 CardShelfSt17;" +
				"ItemCardSt17: ; ScreenRoom04St17: ScreenHintPsiSt17; LockSt17: LockBtnSt17 LockUnLockSt17; ClearItemSt17: ;" +
				"TenkeySt17: " + string.Join(" ", Enumerable.Range(1, 9).Select(i => "Btn0" + i + "Off")),
				"ShelfPlateAfterSt17 CardPsiSt17 ScreenHintPsiSt17 LockBtnSt17 LockUnLockSt17");
			int posts = Server.Posts.Count;

			s.Tap("TapUpShelfCenterSt17");
			Assert.Equal("引き出しアップ", s.Read());
			s.Power(1);
			// Power 1 on the open shelf reveals CardPsiSt17. After the wait, a further tap shows
			// ShelfPlateAfterSt17.
			s.Tap("TapUpShelfOpenSt17", 0.2f);
			Assert.Equal("引き出し透視", s.Read());
			Assert.True(s.UpObject("CardPsiSt17").activeSelf);
			s.Wait(3f);
			s.Tap("TapUpShelfOpenSt17");
			Assert.True(s.UpObject("ShelfPlateAfterSt17").activeSelf);
			s.Tap("TapCardKeySt17");
			Assert.Equal("カードキーゲット", s.Read());
			// The card is the first item taken, so it sits in slot 0.
			Assert.Equal("st17_item_card", s.Boxes[0].ItemName);
			s.CloseUp();

			s.Tap("TapScreenRoom04St17");
			Assert.Equal("スクリーンアップ", s.Read());
			s.Power(1);
			s.Tap("TapUpScreenRoom04St17", 0.2f);
			Assert.Equal("スクリーン透視", s.Read());
			Assert.True(s.UpObject("ScreenHintPsiSt17").activeSelf);
			s.Wait(3f);
			s.CloseUp();

			s.Tap("TapRoom06DoorSt17");
			s.Select("st17_item_card");
			// Using the card on the door consumes it and shows the lock button.
			s.Tap("TapUpRoom06DoorSt17");
			Assert.True(s.UpObject("LockBtnSt17").activeSelf);
			Assert.DoesNotContain(s.Boxes, b => b.ItemName == "st17_item_card");
			s.Tap("TapTenkeySt17");
			Assert.Equal("入力装置", s.Read());
			// The keys 6, 1, 8 are tapped with zero waits, and a short wait follows only the last
			// one. That order gives 入力不正解 and leaves Btn06Off showing.
			s.Tap("TapTenkey06", 0).Tap("TapTenkey01", 0).Tap("TapTenkey08", 0.2f);
			Assert.Equal("入力不正解", s.Read());
			Assert.True(s.UpObject("Btn06Off").activeSelf);
			// Tapping 8, 1, 6 is accepted, and LockUnLockSt17 turns on. The message is checked
			// through Said, and Read after the one-second wait is called without checking its
			// result.
			s.Tap("TapTenkey08", 0).Tap("TapTenkey01", 0).Tap("TapTenkey06", 0.2f);
			Assert.Equal("入力正解", s.Said);
			Assert.True(s.UpObject("LockUnLockSt17").activeSelf);
			s.Wait(1f);
			s.Read();

			s.Tap("TapClearCard");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(17, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage18()
		{
			// WallBoxRoom02St18 holds both screen states. CaseScreenOffSt18 starts hidden, and the
			// telekinesis step swaps it with CaseScreenOnSt18.
			var s = Load<GameManager18>(18, "Room01:", "WallShelfRoom02St18: ; LightSt18: ThunderObjSt18 LightBlueSt18 LightYellowSt18;" +
				"WallBoxRoom02St18: CaseScreenOnSt18 CaseScreenOffSt18; DrawerCloseRoom03St18: ; DrawerOpenRoom03St18: ; ClearItemSt18: ;" +
				"TenkeySt18: " + StageScene.Tenkey(3), "ThunderObjSt18 LightBlueSt18 LightYellowSt18 CaseScreenOffSt18");
			int posts = Server.Posts.Count;

			s.Tap("TapWallShelfRoom02St18").Tap("TapLightSt18");
			Assert.Equal("電球装置アップ", s.Read());
			s.Power(3);
			s.Tap("TapUpLightSt18", 0.2f);
			Assert.Equal("電球装置電気", s.Read());
			// The electric power lights LightYellowSt18.
			Assert.True(s.UpObject("LightYellowSt18").activeSelf);
			s.Wait(3f);
			s.CloseUp();

			s.Tap("TapCaseRoom02St18");
			Assert.Equal("ケースアップ", s.Read());
			s.Power(1);
			s.Tap("TapUpCaseRoom02St18", 1.5f);
			Assert.Equal("ケース透視", s.Read());
			// Clairvoyance on the case shows CaseScreenOnSt18.
			Assert.True(s.UpObject("CaseScreenOnSt18").activeSelf);
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapUpCaseRoom02St18", 0.2f);
			Assert.Equal("ケース念動力", s.Read());
			Assert.True(s.UpObject("CaseScreenOffSt18").activeSelf);
			Assert.False(s.UpObject("CaseScreenOnSt18").activeSelf);
			s.Wait(3f);
			s.CloseUp();

			s.Tap("TapShelfRoom03St18");
			Assert.Equal("キャビネットアップ", s.Read());
			s.Tap("TapUpShelfTopRoom03St18");
			Assert.Equal("入力装置", s.Read());
			// These Taps calls get 0 as their third argument. A single 0.2-second Wait follows the
			// whole entry before Said is checked.
			s.Taps("TapTenkey01Up", 5, 0);
			s.Taps("TapTenkey02Up", 1, 0);
			s.Taps("TapTnekey03Down", 8, 0);
			s.Wait(0.2f);
			Assert.Equal("入力正解", s.Said);
			// Tenkey03_02 is active after eight down presses on the third digit.
			Assert.True(s.UpObject("Tenkey03_02").activeSelf);
			s.Wait(1f);
			s.Read();
			// After the code, the drawer-open screen is up.
			Assert.Equal("UpDrawerOpenRoom03St18", s.Up.NowUpScreenName);

			s.Tap("TapClearCard");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(18, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage19()
		{
			// Three room objects stand for the lemon, knife and test tube. TestTubePinkSt19 is
			// listed with UI2DSprite and TweenAlpha, which the step below and the alpha assert
			// use.
			var s = Load<GameManager19>(19, "Room01: レモンSt19 ナイフSt19 試験管St19", "DeskRoom06St19: LemonObjSt19; DeskOpenRoom06St19: LemonOpenObjSt19;" +
				"ItemLemonSt19: ; VentRoom06St19: KnifeObjSt19; ItemKnifeSt19: ; ItemLemonCutSt19: ; WallShelfRoom02St19: TestTubeObjSt19;" +
				"ItemTestTubeSt19: TestTubePinkSt19+UI2DSprite+TweenAlpha TestTubeBlueSt19; Room01_PaperSt19: ; PaperUpSt19: PaperMemoHintSt19 PapeMemoHintUpSt19 PaperMemoSt19 PapeMemoUpSt19;" +
				"DrawerCloseRoom03St19: ; DrawerOpenRoom03St19: ; ClearItemSt19: ; TenkeySt19: " + StageScene.Tenkey(4), "TestTubeBlueSt19 PaperMemoSt19 PapeMemoUpSt19");
			// Sets the tween's target alpha to 0, so the pink tube fades fully when the cut lemon
			// is used on it.
			s.UpObject("TestTubePinkSt19").GetComponent<TweenAlpha>().to = 0f;
			int posts = Server.Posts.Count;

			s.Tap("TapDeskRoom06St19").Tap("TapUpDeskSt19").Tap("TapItemLemon");
			Assert.Equal("レモンゲット", s.Read());
			// Taking the lemon also hides レモンSt19 in the room.
			Assert.False(StageGroup.GetStageObject("レモンSt19").activeSelf);
			s.CloseUp();

			s.Tap("TapDrawerRoom06St19");
			s.Power(3);
			s.Tap("TapUpDrawerRoom06St19", 1.5f);
			Assert.Equal("通気口電気", s.Read());
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapUpDrawerRoom06St19", 0.2f);
			// Checked through Said. After the 2.5-second wait, Read returns the pickup message
			// ナイフゲット.
			Assert.Equal("通気口念動力", s.Said);
			s.Wait(2.5f);
			Assert.Equal("ナイフゲット", s.Read());
			// The knife lands in slot 1, behind the lemon, and carries the stage-13 item name.
			Assert.Equal("st13_item_knife", s.Boxes[1].ItemName);
			s.CloseUp();

			// Selecting the lemon twice opens its up view, as the レモンアップ message shows.
			s.Select("st19_item_lemon");
			s.Select("st19_item_lemon");
			Assert.Equal("レモンアップ", s.Read());
			s.Select("st13_item_knife");
			s.Tap("TapUpLemon");
			Assert.Equal("レモンナイフ使用", s.Read());
			// The knife and the lemon are both consumed. Only slot names starting with "st" are
			// compared, and the cut lemon is the one left.
			Assert.Equal(new[] { "st19_item_lemon_cut" }, s.Boxes.Select(b => b.ItemName).Where(n => n.StartsWith("st")));
			s.CloseUp();

			s.Tap("TapWallShelfRoom02St19").Tap("TapItemTestTubeSt19");
			Assert.Equal("試験管ゲット", s.Read());
			s.Select("st19_item_lemon_cut");
			s.Tap("TapUpTestTubeSt19", 1f);
			Assert.Equal("試験管青", s.Read());
			Assert.True(s.UpObject("TestTubeBlueSt19").activeSelf);
			// The pink sprite's alpha is exactly 0 because of the tween target set at load.
			Assert.Equal(0f, s.UpObject("TestTubePinkSt19").GetComponent<UI2DSprite>().alpha);
			s.CloseUp();

			s.Tap("TapPaperRoom01St19").Tap("TapUpPaperRoom02St19");
			Assert.Equal("掲示板メモアップ", s.Read());
			s.Select("st19_item_testtube");
			s.Tap("TapUpPaperWater");
			Assert.Equal("掲示板試験管使用", s.Read());
			// Using the tube swaps the hint memo for PaperMemoSt19.
			Assert.True(s.UpObject("PaperMemoSt19").activeSelf);
			Assert.False(s.UpObject("PaperMemoHintSt19").activeSelf);
			s.CloseUp();

			s.Tap("TapShelfRoom03St19").Tap("TapUpShelfTopSt19");
			Assert.Equal("入力装置", s.Read());
			// Four digits are entered with a third argument of 0 on each Taps call, then one
			// 0.2-second Wait follows before Said is checked.
			s.Taps("TapTenkey01Up", 5, 0);
			s.Taps("TapTnekey02Down", 3, 0);
			s.Taps("TapTenkey03Up", 3, 0);
			s.Taps("TapTenkey04Up", 2, 0);
			s.Wait(0.2f);
			Assert.Equal("入力正解", s.Said);
			s.Wait(1f);
			s.Read();
			Assert.Equal("UpDrawerOpenRoom03St19", s.Up.NowUpScreenName);

			s.Tap("TapClearCard");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(19, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage20()
		{
			// Reuses the TenkeySt18 keypad screen. PcDisplaySt20 starts hidden and turns on once
			// the USB is used.
			var s = Load<GameManager20>(20, "Room01:", "机: ; DeskOpenRoom06St20: UsbItemObjSt20; ItemUsbSt20: ; ScreenRoom04St20: ScreenChikaSt20;" +
				"DeskRoom03St20: ; PcSt20: PcDisplaySt20; TenkeySt18: " + StageScene.Tenkey(3), "PcDisplaySt20");
			int posts = Server.Posts.Count;

			s.Tap("TapDeskRoom06St20").Tap("TapUpDeskRoom06St20").Tap("TapItemUsbSt20");
			Assert.Equal("USBゲット", s.Read());
			Assert.False(s.UpObject("UsbItemObjSt20").activeSelf);
			s.CloseUp();

			s.Tap("TapScreenRoom04St20");
			Assert.Equal("スクリーンアップ", s.Read());
			s.Power(1);
			s.Tap("TapUpScreenRoom04St20", 1.5f);
			Assert.Equal("スクリーン透視", s.Read());
			s.Wait(3f);
			s.Power(3);
			s.Tap("TapUpScreenRoom04St20", 0.2f);
			Assert.Equal("スクリーン電気", s.Read());
			// The electric power hides ScreenChikaSt20.
			Assert.False(s.UpObject("ScreenChikaSt20").activeSelf);
			s.Wait(3f);
			s.CloseUp();

			s.Tap("TapDeskRoom03St20").Tap("TapPcSt20");
			Assert.Equal("PCアップ", s.Read());
			s.Select("st20_item_usb");
			s.Tap("TapUpPcSt20");
			Assert.Equal("USB使用", s.Read());
			Assert.True(s.UpObject("PcDisplaySt20").activeSelf);
			s.Tap("TapPcText");
			Assert.Equal("入力装置", s.Read());
			s.Taps("TapTenkey01Up", 5, 0);
			s.Taps("TapTenkey02Up", 3, 0);
			// The stage clears straight from the code entry. After one down press on the third
			// digit and half a second, Tenkey03_09 is on and ステージクリア is read with no separate
			// clear tap.
			s.Taps("TapTnekey03Down", 1, 0);
			s.Wait(0.5f);
			Assert.True(s.UpObject("Tenkey03_09").activeSelf);
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(20, posts);
			Assert.Empty(Engine.Errors);
		}
	}
}
