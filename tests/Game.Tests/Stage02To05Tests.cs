/*
 * Plays stages 2 to 5 from start to clear through StageScene, checking the lines read, which
 * objects are shown, the held items and the points until AssertCleared. Each load lists entries
 * separated by semicolons: a name, a colon, then the objects in it separated by spaces. A +Type
 * suffix pairs an object with a component that the test later gets, as with BallSt02's
 * AddEventDelegate.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class Stage02To05Tests : GameTest
	{
		[Fact]
		public void Stage02()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager02>(2, "Room01:", "WallShelfRoom02St02: CoverSt02 BallSt02+Animator+AddEventDelegate CardSt02; ClearItemSt02:");
			int posts = Server.Posts.Count;
			Assert.False(s.Stages.IsObjColl);

			s.Tap("TapWallShelfSt02");
			Assert.Equal("装置", s.Read());
			s.Power(1);
			s.Tap("TapUpWallShelf", 1.5f);
			Assert.Equal("透視", s.Read());
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapUpWallShelf", 1.5f);
			Assert.Equal("念動力", s.Read());
			// the ball's animation ends with its animation event
			s.UpObject("BallSt02").GetComponent<AddEventDelegate>().StartEvent();
			s.Wait();
			Assert.False(s.UpObject("CoverSt02").activeSelf);
			Assert.Equal("スイッチ押す", s.Read());
			s.Wait(3f);
			// Two power uses at 10 points each take Point from 100 to 80.
			Assert.Equal(80, PlayerPrefs.GetInt("Point"));

			s.Tap("TapCardSt02");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(2, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage03()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager03>(3, "Room01: ; Room02: ケース暗St03",
				"WallBoxRoom02St03: CaseBlackSt03+TweenAlpha TrumpobjSt03; TrumpSt03: ; DrawerCloseRoom03St03: ;" +
				"LockSt03: Btn01OffSt03 Btn02OffSt03 Btn03OffSt03 Btn04OffSt03; DrawerOpenRoom03St03: ; ClearItemSt03:");
			int posts = Server.Posts.Count;

			s.Tap("TapCaseRoom02St03");
			Assert.Equal("ケース", s.Read());
			s.Power(3);
			s.Tap("TapCaseBlackSt03", 0.2f);
			Assert.Equal("電気", s.Read());
			// Power 3 on the case hides ケース暗St03, the object listed under Room02 when the stage
			// loaded.
			Assert.False(StageGroup.GetStageObject("ケース暗St03").activeSelf);
			s.Wait(3f);
			s.Tap("TapTrumpSt03");
			Assert.Equal("トランプ", s.Read());
			s.CloseUp();

			s.Tap("TapDrawerRoom03St03");
			Assert.Equal("チェスト", s.Read());
			s.Tap("TapTopDrawerRoom03St03");
			Assert.Equal("入力装置", s.Read());
			// Buttons 1, 2, 3 are rejected, and button 1's off image is still shown. The order 3,
			// 4, 2 is accepted; button 4's off image then hides and the view moves to the open
			// drawer.
			s.Tap("TapButton01").Tap("TapButton02").Tap("TapButton03", 0.2f);
			Assert.Equal("入力不正解", s.Read());
			Assert.True(s.UpObject("Btn01OffSt03").activeSelf);
			s.Tap("TapButton03").Tap("TapButton04").Tap("TapButton02", 0.2f);
			Assert.Equal("入力正解", s.Said);
			Assert.False(s.UpObject("Btn04OffSt03").activeSelf);
			s.Wait(1f);
			Assert.Equal("UpDrawerOpenRoom03St03", s.Up.NowUpScreenName);
			// The drawer's line is read without a check, so the next Read returns the clear item's
			// line.
			s.Read();

			s.Tap("TapClearItemSt03");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(3, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage04()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager04>(4, "Room01: ; Room03: ケースSt04",
				"Room01_PaperSt04: ; MemoUpSt04: ; DeskRoom03St04: CaseItemSt04; ItemCaseSt04: WireObj01St04+TweenAlpha WireObj02St04;" +
				"ItemWireSt04: ItemWireSt04+TweenAlpha ItemWireKeySt04; DrawerCloseRoom03St04: ; DrawerOpenRoom03St04: ; ClearItemSt04:");
			int posts = Server.Posts.Count;

			s.Tap("TapDeskSt04");
			Assert.Equal("机03", s.Read());
			s.Tap("TapCaseSt04");
			Assert.Equal("透明箱アップ", s.Read());
			Assert.False(s.UpObject("CaseItemSt04").activeSelf);
			// One slot holds the item all through the stage: slot 0's name changes from
			// st4_item_case_on to st4_item_wire and then to st4_item_wire_key.
			Assert.Equal("st4_item_case_on", s.Boxes[0].ItemName);
			s.Power(1);
			s.Tap("TapUpCaseSt04", 1.5f);
			Assert.Equal("針金透視", s.Read());
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapUpCaseSt04", 0.2f);
			Assert.Equal("針金念動力", s.Read());
			Assert.True(s.UpObject("WireObj02St04").activeSelf);
			s.Wait(3f);
			s.Tap("TapWireAfterSt04");
			Assert.Equal("金属の棒", s.Read());
			Assert.Equal("st4_item_wire", s.Boxes[0].ItemName);
			s.CloseUp();

			s.Tap("TapPaperSt04");
			Assert.Equal("掲示板", s.Read());
			s.Tap("TapUpPaperSt04");
			Assert.Equal("掲示板紙", s.Read());
			s.CloseUp();
			// Two OnItem calls on the same slot bring up the held wire's line. Power 2 on the wire
			// then changes it into the key.
			s.Boxes[0].OnItem();
			s.Boxes[0].OnItem();
			Assert.Equal("金属の棒アイテム", s.Read());
			s.Power(2);
			s.Tap("TapUpWireItemSt04", 0.2f);
			Assert.Equal("掲示板後金属", s.Read());
			Assert.Equal("st4_item_wire_key", s.Boxes[0].ItemName);
			s.Wait(3f);
			s.CloseUp();

			s.Tap("TapShelfRoom03St04");
			Assert.Equal("チェスト", s.Read());
			// The key has to be selected before the shelf is tapped. Using it goes straight to the
			// open drawer view.
			s.Select("st4_item_wire_key");
			s.Tap("TapUpShelfCenterSt04");
			Assert.Equal("鍵開け", s.Read());
			Assert.Equal("UpDrawerOpenRoom03St04", s.Up.NowUpScreenName);
			s.Tap("TapClearItemSt04");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(4, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage05()
		{
			PlayerPrefs.SetInt("Point", 100);
			// Builds thirty digit names. "d2" pads the index, so Left with 7 gives Left07; the
			// names run from Left00 to Right09.
			string dials = string.Join(" ", new[] { "Left", "Center", "Right" }.SelectMany(d => Enumerable.Range(0, 10).Select(i => d + i.ToString("d2"))));
			var s = StageScene.Load<GameManager05>(5, "Room01:",
				"HighShelfRoom02St05: HighShelfRoom02St05 MemoObjSt05; MemoSt05: ; All_BoxSt05: BoxCoverSt05 BlueTubeObjSt05; BoxLockSt05: ; ItemBlueTubeSt05: ;" +
				"WallShelfRoom02St05: ; TestTubeSt05: TestTubeLoquidSt05+TweenAlpha TestTubeLoquid02St05 OnTestTube02St05;" +
				"TenkeySt05: LeftBtnUp LeftBtnUnder CenterBtnUp CenterBtnUnder RightBtnUp RightBtnDown " + dials);
			int posts = Server.Posts.Count;

			s.Tap("TapHighShelfRoom2St05");
			Assert.Equal("高棚", s.Read());
			s.Power(1);
			s.Tap("TapUpHighShelfRoom2St05", 0.2f);
			Assert.Equal("高棚透視", s.Read());
			Assert.True(s.UpObject("MemoObjSt05").activeSelf);
			s.Wait(3f);
			s.Tap("TapMemoSt05");
			Assert.Equal("高棚透視", s.Read());
			s.CloseUp();

			s.Tap("TapBoxSt05");
			Assert.Equal("箱", s.Read());
			s.Tap("TapUpBoxSt05");
			Assert.Equal("入力装置", s.Read());
			// Up, up, down, up is rejected. Up, right, down, up is accepted and opens the
			// whole-box view with its cover hidden.
			s.Tap("TapBoxTenkeyUp").Tap("TapBoxTenkeyUp").Tap("TapBoxTenkeyDown").Tap("TapBoxTenkeyUp", 0.2f);
			Assert.Equal("入力不正解", s.Read());
			s.Tap("TapBoxTenkeyUp").Tap("TapBoxTenkeyRight").Tap("TapBoxTenkeyDown").Tap("TapBoxTenkeyUp", 0.2f);
			Assert.Equal("入力正解", s.Read());
			Assert.Equal("UpAll_BoxSt05", s.Up.NowUpScreenName);
			Assert.False(s.UpObject("BoxCoverSt05").activeSelf);
			s.Tap("TapTestTubeSt05");
			Assert.Equal("青い試験管", s.Read());
			Assert.Equal("st5_item_bluetube", s.Boxes[0].ItemName);
			s.CloseUp();

			s.Tap("TapWallShelfSt05");
			Assert.Equal("壁棚", s.Read());
			s.Tap("TapUpWallShelfSt05");
			Assert.Equal("試験管３本", s.Read());
			s.Select("st5_item_bluetube");
			s.Tap("TapUpTubeSt05");
			Assert.Equal("試験管アイテム使用", s.Read());
			Assert.True(s.UpObject("TestTubeLoquid02St05").activeSelf);
			// Using the blue tube at the wall shelf empties slot 0.
			Assert.False(s.Boxes[0].IsItem);
			s.CloseUp();

			s.Tap("TapRoom4Door");
			Assert.Equal("入力装置", s.Read());
			// Two left downs, five centre downs and one right up make the door code. The right
			// dial then shows 02, and the stage clears with no confirm tap.
			s.Tap("TapTenkeyLeftDown").Tap("TapTenkeyLeftDown").Tap("TapTenkeyCenterDown").Tap("TapTenkeyCenterDown").Tap("TapTenkeyCenterDown")
				.Tap("TapTenkeyCenterDown").Tap("TapTenkeyCenterDown").Tap("TapTenkeyRightUp", 0.2f);
			Assert.True(s.UpObject("Right02").activeSelf);
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(5, posts);
			Assert.Empty(Engine.Errors);
		}
	}
}
