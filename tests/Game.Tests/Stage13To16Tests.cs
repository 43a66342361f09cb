using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class Stage13To16Tests : GameTest
	{
		/// <summary>
		/// Seeds Point with 100 before the scene loads, so every stage starts with the same budget.
		/// The point asserts count down from it: Stage13's two power uses leave 80.
		/// </summary>
		static StageScene Load<T>(int stage, string rooms, string upscreens) where T : BaseGameManager
		{
			PlayerPrefs.SetInt("Point", 100);
			return StageScene.Load<T>(stage, rooms, upscreens);
		}

		[Fact]
		public void Stage13()
		{
			// The up-screen list is separated by semicolons. Each entry is a screen name, a colon,
			// and the space-separated object names that screen holds. StageScene.Tenkey(4)
			// supplies the object names for a four-digit keypad.
			var s = Load<GameManager13>(13, "Room01: ; Room02:", "WallShelfRoom02St13: BoxOpenSt13 KnifeObjSt13 BearObjSt13; TenkeySt13: " + StageScene.Tenkey(4) +
				"; ItemKnifeSt13: ; ItemBearSt13: HeadCottonSt13 FoodCottonSt13 HeadSt13 PsiCardSt13; ClearItemSt13:");
			// Taken before any play and handed to AssertCleared at the end as the baseline for
			// server posts.
			int posts = Server.Posts.Count;
			s.Tap("TapWallShelfRoom02St13").Tap("TapUpWallShelfRoom02St13");
			Assert.Equal("入力装置", s.Read());
			// Each Taps call repeats one digit's up or down button the given number of times, and
			// together they set the combination.
			s.Taps("TapTenkey01Up", 1).Taps("TapTenkey02Up", 3).Taps("TapTnekey04Down", 2);
			Assert.Equal("入力正解", s.Read());
			s.Wait(1f);
			// After the correct code, the view returns to the shelf's up screen and does not stay
			// on the keypad.
			Assert.Equal("UpWallShelfRoom02St13", s.Up.NowUpScreenName);
			s.Tap("TapItemKnifeSt13");
			Assert.Equal("ナイフゲット", s.Read());
			Assert.False(s.UpObject("KnifeObjSt13").activeSelf);
			s.CloseUp();
			s.Tap("TapWallShelfRoom02St13").Tap("TapBearSt13");
			Assert.Equal("くまゲット", s.Read());
			// The first two slots hold the items in pickup order, knife first and bear second.
			Assert.Equal(new[] { "st13_item_knife", "st13_item_bear" }, s.Boxes.Take(2).Select(b => b.ItemName));

			s.Select("st13_item_knife");
			s.Tap("TapBearFootSt13");
			Assert.Equal("ナイフ足", s.Read());
			// This power use and the one at 44 take Point from 100 to 80, as the assert below
			// expects.
			s.Power(2);
			s.Tap("TapUpBearSt13", 1.5f);
			Assert.Equal("くま念動力", s.Read());
			s.Wait(3f);
			s.Power(1);
			s.Tap("TapUpBearSt13", 0.2f);
			Assert.Equal("くま透視", s.Read());
			s.Wait(3f);
			Assert.Equal(80, PlayerPrefs.GetInt("Point"));
			s.Tap("TapBearHeadSt13");
			Assert.Equal("ナイフ耳", s.Read());
			Assert.False(s.UpObject("HeadSt13").activeSelf);
			// Using the knife on the bear's head consumes it, so slot 0 no longer holds an item.
			Assert.False(s.Boxes[0].IsItem);

			// the shelf's box, once opened, closes again instead of showing the keypad
			s.CloseUp();
			s.Tap("TapWallShelfRoom02St13").Tap("TapUpWallShelfRoom02St13");
			Assert.False(s.UpObject("BoxOpenSt13").activeSelf);
			Assert.Equal("UpWallShelfRoom02St13", s.Up.NowUpScreenName);
			s.CloseUp();

			s.Tap("TapClearItemSt13");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(13, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage14()
		{
			// Entries such as EggHeadSt14+TweenPosition name a component after the object, joined
			// with a plus sign.
			var s = Load<GameManager14>(14, "Room01: マッチSt14 スクリーンSt12", "BallObjsSt16: ; Room05BoxSt14: EggObjSt14; ItemEggSt14: EggHeadSt14+TweenPosition EggBottomSt14+TweenPosition Egg80St14 CardObjSt14;" +
				"ShelfRoom05St14: MatchObjSt14; ItemMatchSt09: ; ScreenRoom04St14: ScreenChikaSt14; DrawerCloseRoom03St14: ; DrawerOpenRoom03St14: LampItemObjSt14; TenkeySt14: " + StageScene.Tenkey(3) +
				"; ItemLampSt14: ; DeskRoom03St14: EggUseObjSt14 LampObjSt14 FireObjSt14; ClearItemSt14:");
			int posts = Server.Posts.Count;
			// UpBallObjsSt16 is already open right after loading, so it is closed before the first
			// room tap.
			Assert.Equal("UpBallObjsSt16", s.Up.NowUpScreenName);
			s.CloseUp();
			s.Tap("TapBoxRoom05St14").Tap("TapItemEggSt14");
			Assert.Equal("卵ゲット", s.Read());
			s.CloseUp();
			s.Tap("TapShelfRoom05St14").Tap("TapMatchObjSt14");
			Assert.Equal("マッチゲット", s.Read());
			// Taking the match also hides the room object マッチSt14 that the room string lists.
			Assert.False(StageGroup.GetStageObject("マッチSt14").activeSelf);
			s.CloseUp();

			s.Tap("TapScreenRoom04St14");
			Assert.Equal("スクリーン", s.Read());
			s.Power(1);
			s.Tap("TapUpScreenRoom04St14", 1.5f);
			Assert.Equal("スクリーン透視", s.Read());
			s.Wait(3f);
			s.Power(3);
			s.Tap("TapUpScreenRoom04St14", 0.2f);
			Assert.Equal("スクリーン電気", s.Read());
			// The electric power on the screen turns ScreenChikaSt14 off.
			Assert.False(s.UpObject("ScreenChikaSt14").activeSelf);
			s.Wait(3f);
			s.CloseUp();

			s.Tap("TapShelfRoom03St14").Tap("TapUpShelfRoom03St14");
			Assert.Equal("入力装置", s.Read());
			s.Taps("TapTenkey01Up", 1).Taps("TapTnekey02Down", 4).Taps("TapTnekey03Down", 2);
			Assert.Equal("入力正解", s.Read());
			s.Wait(1f);
			Assert.Equal("UpDrawerOpenRoom03St14", s.Up.NowUpScreenName);
			s.Tap("TapItemLampSt14");
			Assert.Equal("アルコールランプゲット", s.Read());
			s.CloseUp();

			s.Tap("TapDeskRoom03St14");
			Assert.Equal("装置", s.Read());
			// The lamp, egg and match are selected one at a time and used on the desk, and each
			// use gets its own message. The pairs are checked in this order.
			foreach (var (item, said) in new[] { ("st14_item_lamp", "ランプ使用"), ("st14_item_egg", "卵使用"), ("st9_item_match", "マッチ使用") })
			{
				s.Select(item);
				s.Tap("TapUpDeskSt14");
				Assert.Equal(said, s.Read());
			}
			// All three uses consume their items, so no slot is left filled.
			Assert.All(s.Boxes, b => Assert.False(b.IsItem));
			s.Wait(2f);
			// FireObjSt14 is off again after the two-second wait, before the desk is tapped once
			// more to open the egg.
			Assert.False(s.UpObject("FireObjSt14").activeSelf);
			s.Tap("TapUpDeskSt14", 1f);
			Assert.Equal("卵開く", s.Read());
			// Opening the egg enables the card's collider, and the clear tap below depends on
			// that.
			Assert.True(s.UpObject("CardObjSt14").GetComponent<Collider2D>().enabled);

			s.Tap("TapClearItemSt14");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(14, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage15()
		{
			var s = Load<GameManager15>(15, "Room01:", "Room01BoxSt15: EraserObjSt15; ItemEraserSt15: ; PaperRoom05St15: MemoFillSt15; MemoUpSt15: MemoUpFillSt15;" +
				"ButtonSt15: ButtonCaseCoverSt15+TweenPosition+TweenScale BtnSt15; TenkeySt15: " + StageScene.Tenkey(3) +
				"; HighShelfRoom02St15: ShelfDoorOpenRoom02St15 ShelfDoorCloseRoom02St15 PsiCardObjSt15; ItemCardKeySt15:");
			int posts = Server.Posts.Count;
			s.Tap("TapBoxRoom01St15").Tap("TapEraserItemSt15");
			Assert.Equal("消しゴムゲット", s.Read());
			s.CloseUp();
			s.Tap("TapPaperRoom05St15").Tap("TapUpPaperSt15");
			// The eraser is selected while the paper is up, and using it hides MemoUpFillSt15.
			Assert.Equal("張り紙アップ(黒)", s.Read());
			s.Select("st15_item_eraser");
			s.Tap("TapPaperDirtSt15");
			Assert.Equal("消しゴム使用", s.Read());
			Assert.False(s.UpObject("MemoUpFillSt15").activeSelf);
			s.CloseUp();

			s.Tap("TapBtnRoom04St15");
			// The first tap on the button gives ロック. The keypad behind it opens on the up-screen
			// tap that follows.
			Assert.Equal("ロック", s.Read());
			s.Tap("TapUpBtnRoom04St15");
			Assert.Equal("入力装置", s.Read());
			s.Taps("TapTnekey01Down", 4).Taps("TapTenkey02Up", 4).Taps("TapTenkey03Up", 5);
			Assert.Equal("入力正解", s.Read());
			s.Wait(3f);
			// The button screen comes up after the three-second wait, and its switch unlocks the
			// high shelf.
			Assert.Equal("UpButtonSt15", s.Up.NowUpScreenName);
			s.Tap("TapSwitch");
			Assert.Equal("高棚ロック解除", s.Read());
			s.CloseUp();

			s.Tap("TapHighShelfRoom02St15");
			Assert.Equal("高棚解除後", s.Read());
			// The powers go in the order 1, 3, 2. In these tests Power(1) pairs with 透視 messages,
			// Power(2) with 念動力 and Power(3) with 電気. The last of the three yields the card key.
			s.Power(1);
			s.Tap("TapUpHighShelfRoom02St15", 0.2f);
			Assert.Equal("高棚透視", s.Read());
			s.Wait(3f);
			s.Power(3);
			s.Tap("TapUpHighShelfRoom02St15", 1.5f);
			Assert.Equal("高棚透視後電気", s.Read());
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapUpHighShelfRoom02St15", 1.5f);
			Assert.Equal("カードキーゲット", s.Read());
			s.Wait(3f);
			// Three power uses take Point from 100 to 70.
			Assert.Equal(70, PlayerPrefs.GetInt("Point"));
			s.CloseUp();

			// The card picked up here is named st17_item_card. Using it on the door clears the
			// stage with no CloseUp before AssertCleared.
			s.Select("st17_item_card");
			s.Tap("TapRoom06Door", 0.2f);
			Assert.Equal("ステージクリア", s.Read());
			s.AssertCleared(15, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage16()
		{
			// Builds thirty dial names, ten for each side: i.ToString("d2") pads each index,
			// giving "Left00" to "Left09", then the same for Center and Right.
			var dials = string.Join(" ", new[] { "Left", "Center", "Right" }.SelectMany(d => Enumerable.Range(0, 10).Select(i => d + i.ToString("d2"))));
			// Room06 holds 真っ暗St16, which the electric tap below turns off.
			var s = Load<GameManager16>(16, "Room01: ; Room06: 真っ暗St16", "WallBoxRoom02St16: ; BallObjsSt16: ; DeskRoom06St16: ;" +
				"TenkeySt05: LeftBtnUp LeftBtnUnder CenterBtnUp CenterBtnUnder RightBtnUp RightBtnDown " + dials + "; DeskOpenRoom06St16: ; ClearItemSt16:");
			int posts = Server.Posts.Count;
			s.Tap("TapWallCaseRoom02St16");
			Assert.Equal("ケース内ボール", s.Read());
			s.Power(1);
			s.Tap("TapUpWallCaseRoom02St16", 1.5f);
			Assert.Equal("ケース内ボール透視", s.Read());
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapUpWallCaseRoom02St16", 0.2f);
			Assert.Equal("ケース内ボール念動力", s.Read());
			// Telekinesis on the case leaves the ball screen up.
			Assert.Equal("UpBallObjsSt16", s.Up.NowUpScreenName);
			s.Wait(3f);
			s.CloseUp();

			s.Power(3);
			// Power 3 on the dark room hides 真っ暗St16. With the two earlier uses that makes three,
			// which leaves 70 points.
			s.Tap("TapRoom06Black", 3f);
			Assert.False(StageGroup.GetStageObject("真っ暗St16").activeSelf);
			Assert.Equal(70, PlayerPrefs.GetInt("Point"));

			s.Tap("TapDeskRomm06St16");
			Assert.Equal("机", s.Read());
			s.Tap("TapUpDeskRoom06St16");
			// The desk's keypad is the TenkeySt05 screen, loaded with the dial names built above.
			Assert.Equal("UpTenkeySt05", s.Up.NowUpScreenName);
			s.Taps("TapTnekey01Down", 2).Taps("TapTenkey02Up", 3).Taps("TapTenkey03Up", 1);
			Assert.Equal("入力正解", s.Read());
			// Left09 is active right after the correct code.
			Assert.True(s.UpObject("Left09").activeSelf);
			s.Wait(1f);
			Assert.Equal("UpDeskOpenRoom06St16", s.Up.NowUpScreenName);

			s.Tap("TapClearCard");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(16, posts);
			Assert.Empty(Engine.Errors);
		}
	}
}
