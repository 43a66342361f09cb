/*
 * Plays stages 9 to 12 from start to clear. Each test loads its manager with room and close-up
 * lists, hides the objects the stage reveals later and checks the lines read, which objects are
 * shown, the held items and the final clear. Digits builds the digit names the keypad close-ups
 * need, and Taps repeats one tap a given number of times.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class Stage09To12Tests : GameTest
	{
		/// <summary>The digit objects of dials: prefix + "01".."09", "00".</summary>
		static string Digits(params string[] dials)
		{
			// Each prefix gets "0" plus a digit from 0 to 9, so ten names per prefix.
			// Digits("Left", "Right") gives Left00 to Left09, then Right00 to Right09, joined with
			// spaces for the load list.
			return string.Join(" ", dials.SelectMany(d => Enumerable.Range(0, 10).Select(k => d + "0" + k)));
		}

		[Fact]
		public void Stage09()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager09>(9, "Room01:",
				"Room01BoxSt09: MemoObjSt09; ItemMemoSt09: MemoPsiTextSt09; Room04BoxSt09: MatchObjPsiSt09; Room04BoxMoveSt09: MatchObjSt09; ItemMatchSt09: ;" +
				"DrawerCloseRoom03St09: ; DrawerOpenRoom03St09: CardObjSt09; ClearItemSt09: ;" +
				"TenkeySt09: Btn01Up Btn01Under Btn02Up Btn02Under Btn03Up Btn03Under " + Digits("Tenkey01_", "Tenkey02_", "Tenkey03_"));
			// MatchObjPsiSt09 and MemoPsiTextSt09 start hidden, so later steps can show them.
			s.Hide("MatchObjPsiSt09", "MemoPsiTextSt09");
			int posts = Server.Posts.Count;
			s.Tap("TapRoom01BoxSt09");
			Assert.Equal("箱", s.Read());
			s.Tap("TapMemoSt09");
			Assert.Equal("焦げ紙ゲット", s.Read());
			Assert.Equal("st9_item_paper", s.Boxes[0].ItemName);
			Assert.False(s.UpObject("MemoObjSt09").activeSelf);
			s.CloseUp();

			s.Tap("TapRoom04BoxSt09");
			Assert.Equal("？箱アップ", s.Read());
			s.Power(3);
			s.Tap("TapUpBox04St09", 1.5f);
			Assert.Equal("？箱電気", s.Read());
			// Power 3 on the box does not show the match; power 1 afterwards does.
			Assert.False(s.UpObject("MatchObjPsiSt09").activeSelf);
			s.Wait(3f);
			s.Power(1);
			s.Tap("TapUpBox04St09", 0.2f);
			Assert.Equal("？箱透視", s.Read());
			Assert.True(s.UpObject("MatchObjPsiSt09").activeSelf);
			s.Wait(3f);
			s.Tap("TapUpBox04St09").Tap("TapMatchSt09");
			Assert.Equal("マッチゲット", s.Read());
			// Items fill slots in the order they are picked up: the paper is in slot 0 and the
			// match in slot 1.
			Assert.Equal("st9_item_match", s.Boxes[1].ItemName);

			s.Select("st9_item_paper");
			// Selecting the paper twice brings up its line. Selecting the match and using it on
			// the paper shows the hidden text and empties slot 1.
			s.Select("st9_item_paper");
			Assert.Equal("焦げ紙アップ", s.Read());
			s.Select("st9_item_match");
			s.Tap("TapUpMemoSt09");
			Assert.Equal("マッチ紙に使用", s.Read());
			Assert.True(s.UpObject("MemoPsiTextSt09").activeInHierarchy);
			Assert.False(s.Boxes[1].IsItem);
			s.CloseUp();

			s.Tap("TapRoom03ShelfSt09");
			Assert.Equal("チェスト", s.Read());
			s.Tap("TapUpRoom03ShelfOpenSt09").Tap("TapUpRoom03ShelfSt09");
			Assert.Equal("入力装置", s.Read());
			// Three downs on dial 1, one down on dial 2 and five ups on dial 3 are accepted. The
			// check that follows expects 07 and 09 shown, and 04 not shown on dial 3.
			s.Taps("TapTnekey01Down", 3);
			s.Taps("TapTnekey02Down", 1);
			s.Taps("TapTenkey03Up", 5);
			Assert.Equal("入力正解", s.Said);
			Assert.True(s.UpObject("Tenkey01_07").activeSelf && s.UpObject("Tenkey02_09").activeSelf && !s.UpObject("Tenkey03_04").activeSelf);
			s.Wait(1f);
			Assert.True(s.UpObject("CardObjSt09").activeInHierarchy);
			s.Read();

			s.Tap("TapClearCard");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(9, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage10()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager10>(10, "Room01: ; Room02: 鍵St10; Room03: ケースSt10",
				"Room02BenchSt10: KeyObjSt10; ItemKeySt10: ; DeskRoom03St10: CaseObjSt10; ItemCaseSt10: ; ItemLightBulbSt10: ; WallShelfRoom02St10: ;" +
				"ItemCaseUpSt10: CaseLockLeftCloseSt10 CaseLockRightCloseSt10 CaseLockLeftOpenSt10 CaseLockRightOpenSt10;" +
				"LightSt10: LightBulbInObjSt10 ThunderObjSt10 LightBlueSt10 LightRedSt10 LightWhiteSt10;" +
				"TenkeySt10: LeftBtnUp LeftBtnUnder CenterBtnUp CenterBtnUnder RightBtnUp RightBtnDown " + Digits("Left", "Center", "Right"));
			// The open lock images, the fitted bulb and the red light start hidden, so the test
			// can see each one appear.
			s.Hide("CaseLockLeftOpenSt10", "CaseLockRightOpenSt10", "LightBulbInObjSt10", "LightRedSt10");
			int posts = Server.Posts.Count;
			s.Tap("TapRoom02BenchSt10").Tap("TapItemKeySt10");
			Assert.Equal("鍵ゲット", s.Read());
			Assert.False(s.UpObject("KeyObjSt10").activeSelf);
			s.CloseUp();
			s.Tap("TapRoom03DeskSt10").Tap("TapItemCaseSt10");
			Assert.Equal("アタッシュケースゲット", s.Read());
			Assert.False(StageGroup.GetStageObject("ケースSt10").activeSelf);
			s.CloseUp();

			s.Select("st10_item_case");
			// Two selects on the case bring up its line. The key is then selected and used on the
			// centre lock.
			s.Select("st10_item_case");
			Assert.Equal("アタッシュケースアップ", s.Read());
			s.Tap("TapUpCaseSt10");
			Assert.Equal("ケース鍵部分", s.Read());
			s.Select("st10_item_key");
			s.Tap("TapCaseLockCenter");
			Assert.Equal("ケース解錠", s.Read());
			s.Tap("TapCaseLockLeftSt10").Tap("TapCaseLockRightSt10");
			// Both side locks must be opened before the second centre tap gives the bulb. After
			// that the key and case are gone and only the bulb is held.
			Assert.True(s.UpObject("CaseLockLeftOpenSt10").activeSelf && s.UpObject("CaseLockRightOpenSt10").activeSelf && !s.UpObject("CaseLockRightCloseSt10").activeSelf);
			s.Tap("TapCaseLockCenter");
			Assert.Equal("豆電球ゲット", s.Read());
			Assert.Equal(new[] { "st10_item_light_bulb" }, s.Boxes.Where(b => b.IsItem).Select(b => b.ItemName));
			s.CloseUp();

			s.Tap("TapWallShelfSt10").Tap("TapLightSt10");
			Assert.Equal("電球装置", s.Read());
			s.Select("st10_item_light_bulb");
			s.Tap("TapUpLightCenterSt10");
			Assert.Equal("豆電球使用", s.Read());
			Assert.True(s.UpObject("LightBulbInObjSt10").activeSelf);
			s.Power(1);
			s.Tap("TapUpLightSt10", 1.5f);
			Assert.Equal("電球装置透視", s.Read());
			s.Wait(3f);
			s.Power(3);
			s.Tap("TapUpLightSt10", 0.2f);
			Assert.Equal("電球装置電気", s.Read());
			// With the bulb fitted, power 1 and then power 3 turn the red light on.
			Assert.True(s.UpObject("LightRedSt10").activeSelf);
			s.Wait(3f);
			s.CloseUp();

			s.Tap("TapRoom05DoorSt10");
			Assert.Equal("入力装置", s.Read());
			// Three left ups and two centre downs show Left04 and Center09. The stage clears after
			// a Wait, with no confirm tap.
			s.Taps("TapTenkeyLeftUp", 3);
			s.Taps("TapTenkeyCenterDown", 2);
			Assert.True(s.UpObject("Left04").activeSelf && !s.UpObject("Left01").activeSelf && s.UpObject("Center09").activeSelf);
			s.Wait();
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(10, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage11()
		{
			PlayerPrefs.SetInt("Point", 100);
			var weights = string.Join(" ", new[] { "LeftWeightLeft", "LeftWeightRight01", "LeftWeightRight02", "RightWeightRight01", "RightWeightRight02" }
				.SelectMany(p => new[] { 15, 25, 35 }.Select(w => "Scale" + p + w + "St11")));
			var s = StageScene.Load<GameManager11>(11, "Room01: ; Room04: 箱St11",
				"Room01BoxSt11: Weight25ObjSt11; ItemWeight25St11: ; WallShelfRoom02St11: Weight35ItemSt11; ItemWeight35St11: ; BoxRoom04St11: BoxRopeSt11;" +
				"ItemWeight15St11: ; ClearItemSt11: ; ScaleSt11: ScaleOpenSt11 CardObjSt11 ScaleLeftSt11 ScaleParallelSt11 ScaleRightSt11 " + weights +
				" ScaleParallel15St11 ScaleParallelLeft25St11 ScaleParallelLeft35St11 ScaleParallelRight25St11 ScaleParallelRight35St11");
			s.Hide("ScaleOpenSt11", "ScaleParallelSt11");
			int posts = Server.Posts.Count;
			s.Tap("TapRoom01BoxSt11").Tap("TapWeight25ItemSt11");
			Assert.Equal("おもりゲット", s.Read());
			s.CloseUp();
			s.Tap("TapWallShelfRoom02St11");
			Assert.Equal("装置", s.Read());
			s.Tap("TapWeight35ItemSt11");
			Assert.False(s.UpObject("Weight35ItemSt11").activeSelf);
			s.Read();
			s.CloseUp();

			s.Tap("TapRoom04BoxSt11");
			Assert.Equal("鉄製の箱ゲット", s.Read());
			s.Power(3);
			s.Tap("TapUpRoom04BoxSt11", 1.5f);
			Assert.Equal("鉄製の箱電気", s.Read());
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapUpRoom04BoxSt11", 0.2f);
			Assert.Equal("鉄製の箱念動力", s.Read());
			Assert.False(s.UpObject("BoxRopeSt11").activeSelf);
			s.Wait(3f);
			s.Tap("TapUpRoom04BoxSt11");
			Assert.Equal("おもりゲット", s.Read());
			// Items are held in pickup order: 25 from the room 1 box, 35 from the shelf, then 15
			// from the iron box.
			Assert.Equal(new[] { "st11_item_weight_25", "st11_item_weight_35", "st11_item_weight_15" }, s.Boxes.Where(b => b.IsItem).Select(b => b.ItemName));
			s.CloseUp();

			s.Tap("TapDeskRoom03St11");
			Assert.Equal("天秤", s.Read());
			s.Select("st11_item_weight_15");
			// The 15 goes on the left and the 25 and 35 on the right. After the last weight the
			// open and parallel images show, the left image hides and no item is left.
			s.Tap("TapScaleLeftSt11");
			Assert.True(s.UpObject("ScaleLeftSt11").activeSelf);
			s.Select("st11_item_weight_25");
			s.Tap("TapScaleRightSt11");
			s.Select("st11_item_weight_35");
			s.Tap("TapScaleRightSt11", 0.2f);
			Assert.Equal("入力正解", s.Read());
			Assert.True(s.UpObject("ScaleOpenSt11").activeSelf && s.UpObject("ScaleParallelSt11").activeSelf && !s.UpObject("ScaleLeftSt11").activeSelf);
			Assert.DoesNotContain(s.Boxes, b => b.IsItem);

			s.Tap("TapClearCardSt11");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(11, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage12()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager12>(12, "Room01:",
				"WallShelfRoom02St12: CanDownSt12 CanupSt12; DeskLeftRoom04St12: ; TenkeySt12: ; DeskLeftOpenRoom04St12: WireObjSt12 WireCutObjSt12; ClearItemSt12:");
			// The raised can and the cut wire start hidden, so the taps below can show them.
			s.Hide("CanupSt12", "WireCutObjSt12");
			int posts = Server.Posts.Count;
			s.Tap("TapWallShelfRoom02St12");
			Assert.Equal("缶ペットボトルアップ", s.Read());
			s.Tap("TapUpWallShelfRoom02St12");
			Assert.Equal("缶ペットボトルタップ", s.Read());
			Assert.True(s.UpObject("CanupSt12").activeSelf && !s.UpObject("CanDownSt12").activeSelf);
			s.CloseUp();

			s.Tap("TapDeskLeftRoom04St12").Tap("TapUpDeskLeftOpenRoom04St12").Tap("TapUpDeskLeftRoom04St12");
			Assert.Equal("入力装置", s.Read());
			// Blue and then OK alone is rejected. Blue, red, red, blue, red, OK is accepted.
			s.Tap("TapBlueButtonSt12").Tap("TapOkButtonSt12");
			Assert.Equal("入力不正解", s.Read());
			foreach (var b in new[] { "Blue", "Red", "Red", "Blue", "Red", "Ok" }) s.Tap("Tap" + b + "ButtonSt12", 0.1f);
			Assert.Equal("入力正解", s.Read());
			Assert.True(s.UpObject("WireObjSt12").activeInHierarchy);

			s.Power(2);
			// Power 2 on the opened drawer hides the whole wire and shows the cut one.
			s.Tap("TapDeskLeftOpenSt12", 0.2f);
			Assert.Equal("引き出し念動力", s.Read());
			Assert.True(s.UpObject("WireCutObjSt12").activeSelf && !s.UpObject("WireObjSt12").activeSelf);
			s.Wait(3f);
			s.Tap("TapClearCardSt12");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(12, posts);
			Assert.Empty(Engine.Errors);
		}
	}
}
