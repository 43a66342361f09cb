using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class Stage21To25Tests : GameTest
	{
		[Fact]
		public void Stage21()
		{
			// Seeded inline, without a helper. The point asserts count down from 100.
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager21>(21, "Room01: 缶St21; Room02: パーツSt21",
				"Room02BenchSt21: Part02ObjSt21; ItemParts02St21: ; ItemCanFrontSt21: ItemCanInPsiSt21; ItemCanBackSt21: ;" +
				"ShelfRoom08St21: ; ShelfOpenRoom08St21: Part01ObjSt21; ItemParts01St21: ; ItemParts03St21: ; ClearItemSt21: ;" +
				"LockSt21: PinkLockSt21+TweenRotation GreenLockSt21+TweenRotation BlueLockSt21+TweenRotation PinkLockBaseSt21 GreenLockBaseSt21 BlueLockBaseSt21");
			// Hidden so the clairvoyance step below can show it turning on.
			s.Hide("ItemCanInPsiSt21");
			int posts = Server.Posts.Count;
			// Taking this part also hides Part02ObjSt21 from the bench view.
			s.Tap("TapBenchRoom02St21").Tap("TapPart01ItemSt21");
			Assert.Equal("パーツ持ち手ゲット", s.Read());
			Assert.False(s.UpObject("Part02ObjSt21").activeSelf);
			s.Tap("TapCanobjSt21");
			Assert.Equal("缶ゲット", s.Read());
			// Selecting the can twice opens its up view.
			s.Select("st21_item_can");
			s.Select("st21_item_can");
			Assert.Equal("缶アップ", s.Read());
			// With 0 points, the tap on the can opens its back view, UpItemCanBackSt21. Point is
			// set back to 100 before the powers.
			PlayerPrefs.SetInt("Point", 0);
			s.Tap("TapUpCanSt21");
			Assert.Equal("缶裏", s.Read());
			Assert.Equal("UpItemCanBackSt21", s.Up.NowUpScreenName);
			PlayerPrefs.SetInt("Point", 100);
			s.Power(2);
			s.Tap("TapUpCanSt21", 1.5f);
			Assert.Equal("缶念動力", s.Read());
			s.Wait(3f);
			s.Power(1);
			s.Tap("TapUpCanSt21", 0.2f);
			Assert.Equal("缶透視", s.Read());
			Assert.True(s.UpObject("ItemCanInPsiSt21").activeSelf);
			s.Wait(3f);
			// Two power uses leave 80 of the 100 points.
			Assert.Equal(80, PlayerPrefs.GetInt("Point"));

			s.Tap("TapWallShelfRoom08St21");
			Assert.Equal("玄関横棚", s.Read());
			s.Tap("TapUpWallShelfRoom08St21");
			Assert.Equal("入力装置", s.Read());
			// The pink, green and blue locks are turned 6, 2 and 2 times, and each tap gets 0.6
			// seconds.
			foreach (var (lockname, turns) in new[] { ("TapLockPink", 6), ("TapLockGreen", 2), ("TapLockBlue", 2) })
				for (int i = 0; i < turns; i++) s.Tap(lockname, 0.6f);
			s.Wait(1f);
			Assert.Equal("入力正解", s.Read());
			s.Tap("TapItemParts02St21");
			Assert.Equal("パーツ先ゲット", s.Read());
			// Using parts_1 on the other part combines them into st21_item_parts.
			s.Select("st21_item_parts_1");
			s.Tap("TapUpParts01");
			Assert.Equal("パーツ合成", s.Read());
			// Boxes is searched with FindAll and ConvertAll. After combining, the filled slots
			// hold the combined part and then the can, in that order.
			Assert.Equal(new[] { "st21_item_parts", "st21_item_can" }, s.Boxes.FindAll(b => b.IsItem).ConvertAll(b => b.ItemName));

			s.Select("st21_item_parts");
			// Using the combined part on the can clears the stage.
			s.Tap("TapUpCanSt21");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(21, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage22()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager22>(22, "Room01:",
				"VentRoom06St22: ; VentOpenRoom06St22: IceObjSt22 IceItemObjSt22; ItemIceSt22: ; WallShelfRoom02St22: HeatwaveOffSt22 HeatwaveOnSt22 IceUseObjSt22 CapsuleObjSt22;" +
				"ItemCapsuleSt22: ; ItemMemoSt22: ; CardboardRoom07St22: CardObjSt22; ClearItemSt22: ; TenkeySt17: Btn01Off Btn02Off Btn03Off Btn04Off Btn05Off Btn06Off Btn07Off Btn08Off Btn09Off");
			// Hide takes several names in one call.
			s.Hide("HeatwaveOnSt22", "IceUseObjSt22", "CapsuleObjSt22", "CardObjSt22");
			int posts = Server.Posts.Count;
			s.Tap("TapDrawerRoom06St22").Tap("TapUpDrawerRoom06St22");
			s.Power(1);
			// Clairvoyance first, then telekinesis. The pickup message arrives after the
			// 2.5-second wait.
			s.Tap("TapIceItem", 1.5f);
			Assert.Equal("通気口透視", s.Read());
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapIceItem", 0.2f);
			Assert.Equal("通気口念動力", s.Read());
			s.Wait(2.5f);
			Assert.Equal("氷塊ゲット", s.Read());
			Assert.False(s.UpObject("IceObjSt22").activeSelf);
			// The ice lands in slot 0.
			Assert.Equal("st22_item_ice", s.Boxes[0].ItemName);
			s.Wait(1f);

			s.Tap("TapWallShelfRoom02St22");
			Assert.Equal("電熱線アップ", s.Read());
			s.Power(3);
			s.Tap("TapUpWallShelfRoom02St22", 0.2f);
			Assert.Equal("電熱線電気", s.Read());
			s.Wait(3f);
			Assert.True(s.UpObject("HeatwaveOnSt22").activeSelf);
			// Power 1, 2 and 3 have each been used once, so 100 has dropped to 70.
			Assert.Equal(70, PlayerPrefs.GetInt("Point"));
			s.Select("st22_item_ice");
			// The ice is used on the heated wire and given 2.5 seconds, and this reveals the
			// capsule.
			s.Tap("TapUpWallShelfRoom02St22", 2.5f);
			Assert.Equal("氷塊使用", s.Read());
			Assert.True(s.UpObject("CapsuleObjSt22").activeSelf);
			s.Tap("TapItemCapsule");
			Assert.Equal("カプセルゲット", s.Read());
			// Tapping the capsule's up view yields the memo, which ends up in slot 0.
			s.Tap("TapUpCapsule");
			Assert.Equal("メモゲット", s.Read());
			Assert.Equal("st22_item_memo", s.Boxes[0].ItemName);

			s.Tap("TapCardboardRoom07St22").Tap("TapUpCardboardSt22");
			Assert.Equal("入力装置", s.Read());
			// The keys 8, 1, 6, 3 are tapped, each followed by 0.2 seconds.
			foreach (var key in new[] { "TapTenkey08", "TapTenkey01", "TapTenkey06", "TapTenkey03" }) s.Tap(key, 0.2f);
			Assert.Equal("入力正解", s.Read());
			Assert.True(s.UpObject("CardObjSt22").activeSelf);
			s.Wait(1f);
			s.Tap("TapClearCard");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(22, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage23()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager23>(23, "Room01:",
				"HighShelfRoom02St23: UsbItemSt23; ItemUsbSt23: ; DeskRoom03St20: ; PcSt23: PcMemoSt23; PaperRoom05St23: ; Memo01St23: ;" +
				"DrawerCloseRoom03St23: ; DrawerOpenRoom03St23: ; ClearItemSt23: ; TenkeySt23: " + StageScene.Tenkey(3));
			// PcMemoSt23 stays hidden until the USB is used on the PC.
			s.Hide("PcMemoSt23");
			int posts = Server.Posts.Count;
			s.Tap("TapPaperRoom05St23").Tap("TapUpPaperSt23");
			Assert.Equal("ヒント", s.Read());
			s.Tap("TapHighShelfRoom02St23");
			Assert.Equal("高棚アップ", s.Read());
			s.Power(3);
			// Electric power, then telekinesis, on the USB on the high shelf.
			s.Tap("TapItemUsbSt23", 1.5f);
			Assert.Equal("高棚電気", s.Read());
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapItemUsbSt23", 0.2f);
			Assert.Equal("高棚念動力", s.Read());
			s.Wait(2f);
			Assert.Equal("USBゲット", s.Read());
			Assert.False(s.UpObject("UsbItemSt23").activeSelf);
			s.Wait(1f);
			s.CloseUp();
			// Once the USB is taken, the high shelf answers 高棚 and no longer 高棚アップ.
			s.Tap("TapHighShelfRoom02St23");
			Assert.Equal("高棚", s.Read());

			s.Tap("TapDeskRoom03St23").Tap("TapPcSt23");
			Assert.Equal("PCアップ", s.Read());
			// The USB carries the stage-20 item name. Using it shows the memo and empties slot 0.
			s.Select("st20_item_usb");
			s.Tap("TapUpPcSt23");
			Assert.Equal("USB使用", s.Read());
			Assert.True(s.UpObject("PcMemoSt23").activeSelf);
			Assert.False(s.Boxes[0].IsItem);

			s.Tap("TapShelfRoom03St23").Tap("TapUpShelfTopSt23");
			Assert.Equal("入力装置", s.Read());
			// One down press on digit 2, then four up presses on digit 1. After that, Tenkey01_04
			// is showing and Tenkey01_03 is not.
			s.Tap("TapTnekey02Down", 0.1f);
			for (int i = 0; i < 4; i++) s.Tap("TapTenkey01Up", 0.1f);
			Assert.True(s.UpObject("Tenkey01_04").activeSelf && !s.UpObject("Tenkey01_03").activeSelf);
			Assert.Equal("入力正解", s.Read());
			s.Wait(1f);
			s.Tap("TapClearCard");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(23, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage24()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager24>(24, "Room01: ; Room02: トランプSt24",
				"Room02BenchSt24: TrumpObjSt24; ItemTrumpSt24: TrumpPsiSt24; ItemTrumpBackSt24: ; ShelfRoom05St24: ; DeskRoom06St24: ; DeskOpenRoom06St24: ; ClearItemSt24: ;" +
				"TenkeySt24: " + StageScene.Tenkey(5));
			// Hidden so the clairvoyance step can show it turning on.
			s.Hide("TrumpPsiSt24");
			int posts = Server.Posts.Count;
			s.Tap("TapBenchRoom02St24").Tap("TapItemTrumpSt24");
			Assert.Equal("トランプゲット", s.Read());
			Assert.False(StageGroup.GetStageObject("トランプSt24").activeSelf);
			// With 0 points, the trump tap opens its back view. Point is restored to 100 before
			// the powers.
			PlayerPrefs.SetInt("Point", 0);
			s.Tap("TapUpItemTrumpSt24");
			Assert.Equal("トランプ裏アップ", s.Read());
			Assert.Equal("UpItemTrumpBackSt24", s.Up.NowUpScreenName);
			PlayerPrefs.SetInt("Point", 100);
			s.Power(2);
			s.Tap("TapUpItemTrumpSt24", 1.5f);
			Assert.Equal("トランプ念動力", s.Read());
			s.Wait(3f);
			s.Power(1);
			s.Tap("TapUpItemTrumpSt24", 0.2f);
			Assert.Equal("トランプ透視", s.Read());
			Assert.True(s.UpObject("TrumpPsiSt24").activeSelf);
			s.Wait(3f);
			s.Tap("TapShelfRoom05St24");
			Assert.Equal("ボール棚", s.Read());

			s.Tap("TapDeskRoom06St24").Tap("TapUpDeskRoom06St24");
			Assert.Equal("入力装置", s.Read());
			// Six up presses on digit 1, one down on digit 2, three up on digit 4 and three down
			// on digit 5. Digit 3 is left untouched, and each press gets 0.1 seconds.
			foreach (var (key, presses) in new[] { ("TapTenkey01Up", 6), ("TapTnekey02Down", 1), ("TapTenkey04Up", 3), ("TapTnekey05Down", 3) })
				for (int i = 0; i < presses; i++) s.Tap(key, 0.1f);
			Assert.Equal("入力正解", s.Read());
			s.Wait(1f);
			// After the code, one more desk tap brings up the open desk.
			s.Tap("TapUpDeskRoom06St24");
			Assert.Equal("UpDeskOpenRoom06St24", s.Up.NowUpScreenName);
			s.Tap("TapClearCard");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(24, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage25()
		{
			PlayerPrefs.SetInt("Point", 100);
			// Builds the room list for eight rooms joined by "; ". For r = 2 the entry is "Room02:
			// Room02真っ暗 懐中電灯光Room02St25". Room 1 also gets " バリアSt25" and room 6 gets " 光St25".
			var s = StageScene.Load<GameManager25>(25, string.Join("; ", Enumerable.Range(1, 8).Select(r => $"Room{r:d2}: Room{r:d2}真っ暗 懐中電灯光Room{r:d2}St25" + (r == 1 ? " バリアSt25" : r == 6 ? " 光St25" : ""))),
				"Room01_PaperSt25: ; PaperMemoSt25: BoardKeyPsiSt25 BoardKeySt25; ItemBoardKeySt25: ; BoardSt25: BoardCoverSt25 BoardOnSt25 BoardOffSt25 BarrierSt25;" +
				"VentRoom06St25: VentShineSt25; VentOpenRoom06St25: LightObjSt25; ItemLightSt25: ; WallShelfRoom02St25: BlackSt25 ShelfLightSt25 ExitKeyObjSt25; ItemExitKeySt25: ");
			// Local helper that looks up room objects by name through StageGroup.
			GameObject Room(string name) => StageGroup.GetStageObject(name);
			// Every room starts with its darkness and flashlight glow off. The later Room02
			// asserts then show the board and the flashlight switching them.
			foreach (var r in Enumerable.Range(1, 8))
			{
				Room($"Room{r:d2}真っ暗").SetActive(false);
				Room($"懐中電灯光Room{r:d2}St25").SetActive(false);
			}
			s.Hide("BoardKeyPsiSt25");
			s.Hide("ShelfLightSt25");
			s.Tap("TapPaperRoom01St25").Tap("TapUpPaperRoom01St25");
			Assert.Equal("メモアップ", s.Read());
			s.Power(2);
			s.Tap("TapUpPaperSt25", 1.5f);
			Assert.Equal("メモ念動力", s.Read());
			s.Wait(3f);
			s.Power(1);
			s.Tap("TapUpPaperSt25", 0.2f);
			Assert.Equal("メモ透視", s.Read());
			Assert.True(s.UpObject("BoardKeyPsiSt25").activeSelf);
			s.Wait(3f);
			s.Tap("TapItemKeySt25");
			Assert.Equal("鍵ゲット", s.Read());

			// The key from the memo opens the cover, and the electric power on the board follows.
			s.Tap("TapCover");
			Assert.Equal("カバーアップ", s.Read());
			s.Select("st25_item_key_in");
			s.Tap("TapUpCover");
			Assert.Equal("カバー鍵開け", s.Read());
			Assert.False(s.UpObject("BoardCoverSt25").activeSelf);
			s.Power(3);
			s.Tap("TapUpCover", 0.2f);
			Assert.Equal("配電盤電気", s.Read());
			// Electric power on the board makes Room02 dark and turns off both the room barrier
			// and the board's BarrierSt25.
			Assert.True(Room("Room02真っ暗").activeSelf && !Room("バリアSt25").activeSelf && !s.UpObject("BarrierSt25").activeSelf);
			s.Wait(3f);

			s.Tap("TapDrawerRoom06St25");
			Assert.Equal("通気口アップ", s.Read());
			s.Tap("TapUpDrawerRoom06St25");
			s.Power(2);
			s.Tap("TapItemLightSt25", 0.2f);
			Assert.Equal("通気口念動力", s.Read());
			s.Wait(2.5f);
			Assert.Equal("懐中電灯ゲット", s.Read());
			// Taking the flashlight turns Room02's darkness off and its glow on.
			Assert.True(!Room("Room02真っ暗").activeSelf && Room("懐中電灯光Room02St25").activeSelf);
			// Four power uses take Point from 100 to 60.
			Assert.Equal(60, PlayerPrefs.GetInt("Point"));
			s.Wait(1f);

			s.Tap("TapWallShelfRoom02St25");
			s.Select("st25_item_light");
			s.Tap("TapUpWallShelfRoom02St25");
			// The light is consumed on the shelf, so no slot holds an item. BlackSt25 turns off
			// and ShelfLightSt25 turns on.
			Assert.DoesNotContain(s.Boxes, b => b.IsItem);
			Assert.True(!s.UpObject("BlackSt25").activeSelf && s.UpObject("ShelfLightSt25").activeSelf);
			s.Tap("TapExitKey");
			Assert.Equal("出口鍵ゲット", s.Read());
			s.Select("st25_item_exit");
			s.Tap("TapExitDoor");
			// This stage uses no AssertCleared. The clear is read from the PlayerPrefs flag, and
			// RunUntil must see the Ending scene active within 5 seconds.
			Assert.Equal(1, PlayerPrefs.GetInt("ステージ25_クリア"));
			Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Ending", 5f));
			Assert.Empty(Engine.Errors);
		}
	}
}
