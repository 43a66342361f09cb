/*
 * Plays stages 6 to 8 from start to clear. Each test loads its manager with room and close-up
 * lists and hides the objects the stage reveals later. It then works through item pickups, item
 * use, powers and a final lock, ending with AssertCleared and a check that the engine logged no
 * errors. Picked-up items fill the Boxes slots in order, and Select picks one before the tap that
 * uses it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class Stage06To08Tests : GameTest
	{
		[Fact]
		public void Stage06()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager06>(6, "Room01: ; Room02: レールSt06",
				"All_BoxSt06: HandleItemObjSt06; ItemHandleSt06: ; WallShelfRoom02St06: RailObjSt06 CoverClairvoyageSt06 CoverDoorSt06;" +
				"CoverOpenSt06: CoverObjSt06 HandleobjSt06; WallBoxRoom02St06: PinkWaterSt06+TweenScale PinkLiquidSt06 GreenWaterSt06+TweenScale GreenLiquidSt06 BlueWaterSt06+TweenScale BlueLiquidSt06;" +
				"DeskLeftRoom04St06: ; LockSt06: PinkLockSt06+TweenRotation GreenLockSt06+TweenRotation BlueLockSt06+TweenRotation PinkLockBaseSt06 GreenLockBaseSt06 BlueLockBaseSt06;" +
				"DeskLeftOpenRoom04St06: CardSt06; ClearItemSt06:");
			int posts = Server.Posts.Count;
			// objects the scene holds hidden until the stage shows them
			s.Hide("CoverClairvoyageSt06", "CoverDoorSt06", "HandleobjSt06", "PinkLiquidSt06");

			s.Tap("TapBoxRoom01St06");
			Assert.Equal("箱", s.Read());
			s.Tap("TapHandleSt06");
			Assert.Equal("バルブゲット", s.Read());
			Assert.False(s.UpObject("HandleItemObjSt06").activeSelf);
			// The handle goes into slot 0 and is selected by name later, before the wall pipe is
			// tapped.
			Assert.Equal("st6_item_handle", s.Boxes[0].ItemName);
			s.CloseUp();

			s.Tap("TapWallShelfRoom02St06");
			Assert.Equal("壁棚タップ", s.Read());
			s.Power(2);
			s.Tap("TapUpWallShelfRoom02St06", 1.5f);
			Assert.Equal("壁棚念動力", s.Read());
			s.Wait(3f);
			s.Power(1);
			s.Tap("TapUpWallShelfRoom02St06", 0.2f);
			Assert.Equal("壁棚透視", s.Read());
			Assert.True(s.UpObject("CoverClairvoyageSt06").activeSelf);
			s.Wait(3f);
			// Two power uses at 10 points each leave 80 of the starting 100.
			Assert.Equal(80, PlayerPrefs.GetInt("Point"));
			// A third tap with no power shows the cover door and hides the rail object listed
			// under Room02.
			s.Tap("TapUpWallShelfRoom02St06");
			Assert.True(s.UpObject("CoverDoorSt06").activeSelf);
			Assert.False(StageGroup.GetStageObject("レールSt06").activeSelf);

			s.Tap("TapCoverSt06");
			Assert.Equal("カバー", s.Read());
			s.Tap("TapCoverDoorSt06");
			Assert.Equal("壁パイプ", s.Read());
			Assert.False(s.UpObject("CoverObjSt06").activeSelf);
			s.Select("st6_item_handle");
			s.Tap("TapCoverPipe");
			Assert.Equal("壁バルブ使用", s.Read());
			Assert.True(s.UpObject("HandleobjSt06").activeSelf);
			// The four-second waits let the valve sequence run: the case line follows without
			// another tap, and the pink liquid appears.
			s.Wait(4f);
			Assert.Equal("ケースバルブ使用後", s.Read());
			Assert.True(s.UpObject("PinkLiquidSt06").activeSelf);
			s.Wait(4f);

			s.Tap("TapDeskLeftRoom04St06").Tap("TapUpDeskLeftRoom04St06");
			Assert.Equal("入力装置", s.Read());
			// Each lock is loaded with a TweenRotation and gets 0.6 seconds after its tap. Four
			// pinks, one green and two blues, in this order, make the accepted code.
			foreach (var lockname in new[] { "Pink", "Pink", "Pink", "Pink", "Green", "Blue", "Blue" }) s.Tap("TapLock" + lockname, 0.6f);
			s.Wait(1f);
			Assert.Equal("入力正解", s.Read());
			s.Tap("TapClearItemSt06");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(6, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage07()
		{
			PlayerPrefs.SetInt("Point", 100);
			// Builds forty names from Tenkey01_00 to Tenkey04_09. Dial 3 with digit 6 gives
			// Tenkey03_06, the name checked once the box code is accepted.
			var dials = string.Join(" ", Enumerable.Range(1, 4).SelectMany(i => Enumerable.Range(0, 10).Select(d => "Tenkey0" + i + "_0" + d)));
			var s = StageScene.Load<GameManager07>(7, "Room01: 缶St07; Room04: スイッチSt07 ネオン管01St07 ネオン管02St07 ネオン管03St07 ネオン管04St07 ネオン管05St07",
				"ItemCanSt07: ; Room01_Trash_Can: ; DustBoxInBoxSt07: PsiCodeObjSt07+TweenPosition; ItemCodeSt07: ; ScreenRoom04St07: ;" +
				"CodeButtonSt07: Btn01OffSt07 Btn02OffSt07 Btn03OffSt07 Btn04OffSt07 Btn05OffSt07; BoxSt07: Box_CoverSt07;" +
				"TenkeySt07: Btn01Up Btn01Under Btn02Up Btn02Under Btn03Up Btn03Down Btn04Up Btn04Down " + dials + "; ClearItemSt07:");
			int posts = Server.Posts.Count;
			// The switch and the first neon tube start switched off, so the test can see the code
			// and then switch 01 turn them on.
			StageGroup.GetStageObject("スイッチSt07").SetActive(false);
			StageGroup.GetStageObject("ネオン管01St07").SetActive(false);

			s.Tap("TapCanSt07");
			Assert.Equal("空き缶ゲット", s.Read());
			Assert.False(StageGroup.GetStageObject("缶St07").activeSelf);
			Assert.Equal("st7_item_can", s.Boxes[0].ItemName);
			s.CloseUp();
			s.Tap("TapDustBoxSt07");
			Assert.Equal("ゴミ箱", s.Read());
			s.Select("st7_item_can");
			s.Tap("TapUpDustBoxSt07");
			Assert.Equal("捨てる", s.Read());
			// Throwing the can away empties slot 0; the code found later with the powers fills it
			// again.
			Assert.False(s.Boxes[0].IsItem);
			s.Power(3);
			s.Tap("TapUpDustBoxSt07", 1.5f);
			Assert.Equal("ゴミ箱電気", s.Read());
			s.Wait(3f);
			s.Power(1);
			s.Tap("TapUpDustBoxSt07", 0.2f);
			Assert.Equal("ゴミ箱透視", s.Read());
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapInDustBoxSt07", 0.2f);
			Assert.Equal("ゴミ箱中念動力", s.Read());
			s.Wait(1f);
			Assert.Equal("コードゲット", s.Read());
			Assert.Equal("st7_item_code", s.Boxes[0].ItemName);
			s.Wait(3f);
			// Three power uses at 10 points each leave 70 of 100.
			Assert.Equal(70, PlayerPrefs.GetInt("Point"));
			s.CloseUp();

			s.Select("st7_item_code");
			s.Tap("TapCodeSt07");
			Assert.Equal("コード使用", s.Read());
			Assert.True(StageGroup.GetStageObject("スイッチSt07").activeSelf);
			s.Tap("TapCodeSwitch");
			Assert.Equal("コードボタン", s.Read());
			s.Tap("TapSwitch01");
			Assert.True(StageGroup.GetStageObject("ネオン管01St07").activeSelf);
			Assert.False(s.UpObject("Btn01OffSt07").activeSelf);
			s.CloseUp();
			s.Tap("TapNeonSt07");
			Assert.Equal("ネオン管(コードあり)", s.Read());

			s.Tap("TapRoom02Box");
			Assert.Equal("箱", s.Read());
			s.Tap("TapUpBoxSt07");
			Assert.Equal("入力装置", s.Read());
			// Dial 1 up once, dial 2 down once, dial 3 down four times and dial 4 down twice is
			// accepted; dial 3 then shows 06.
			s.Tap("TapTenkey01Up").Tap("TapTnekey02Down").Tap("TapTnekey03Down").Tap("TapTnekey03Down").Tap("TapTnekey03Down").Tap("TapTnekey03Down")
				.Tap("TapTnekey04Down").Tap("TapTnekey04Down", 0.2f);
			Assert.Equal("入力正解", s.Said);
			Assert.True(s.UpObject("Tenkey03_06").activeSelf);
			Assert.False(s.UpObject("Box_CoverSt07").activeSelf);
			s.Wait(1f);
			Assert.Equal("箱開いた", s.Read());
			s.Tap("TapClearCard");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(7, posts);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Stage08()
		{
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager08>(8, "Room01: ; Room02: 汚れSt08; Room03: スプレーSt08",
				"DeskRoom03St08: SprayObjSt08; ItemSpraySt08: ; DeskLeftRoom04: ; DeskLeftOpenRoom04St08: ClothItemSt08; ItemClothSt08: ClothFoamSt08;" +
				"WallBoxRoom02St08: DirtSt08 BookCloseObjSt08+TweenAlpha BookOpenObjSt08 BookUpObjSt08; DeskRightRoom04St08: ;" +
				"LockSt08: StarLockSt08+TweenRotation StarLockBaseSt08 CircleLockSt08+TweenRotation CircleLockBaseSt08 PentagonLockSt08+TweenRotation PentagonLockBaseSt08;" +
				"DeskRightOpenRoom04St08: ; ClearItemSt08:");
			int posts = Server.Posts.Count;
			s.Hide("ClothFoamSt08", "BookOpenObjSt08");

			s.Tap("TapDeskRoom03St08").Tap("TapSpraySt08");
			Assert.Equal("スプレーゲット", s.Read());
			Assert.False(StageGroup.GetStageObject("スプレーSt08").activeSelf);
			Assert.False(s.UpObject("SprayObjSt08").activeSelf);
			s.CloseUp();
			// Room 4's left desk is opened by calling the background method directly, not by a
			// tap.
			s.Manager.GetComponentInChildren<EscapeSystem.Bg04Method>().DeskLeftRoom04();
			s.Wait();
			Assert.Equal("机04", s.Read());
			s.Tap("TapUpShelfLeftRoom04St08").Tap("TapClothSt08");
			Assert.Equal("布ゲット", s.Read());
			// The spray was picked up first and the cloth second, so they fill slots 0 and 1 in
			// that order.
			Assert.Equal(new[] { "st8_item_spray", "st8_item_cloth" }, s.Boxes.Take(2).Select(b => b.ItemName));
			s.Select("st8_item_spray");
			s.Tap("TapUpClothSt08");
			Assert.Equal("スプレー使用", s.Read());
			Assert.True(s.UpObject("ClothFoamSt08").activeSelf);
			s.CloseUp();

			s.Tap("TapCaseRoom02St08");
			Assert.Equal("ケース(汚)", s.Read());
			s.Select("st8_item_cloth");
			s.Tap("TapUpCaseRoom02St08");
			Assert.Equal("ケース布使用", s.Read());
			// Using the cloth on the case hides the dirt both in the room and in the close-up.
			Assert.False(StageGroup.GetStageObject("汚れSt08").activeSelf);
			Assert.False(s.UpObject("DirtSt08").activeSelf);
			s.Power(3);
			s.Tap("TapUpCaseRoom02St08", 1.5f);
			Assert.Equal("ケース電気", s.Read());
			s.Wait(3f);
			s.Power(2);
			s.Tap("TapUpCaseRoom02St08", 0.2f);
			Assert.Equal("ケース念動力", s.Read());
			Assert.True(s.UpObject("BookOpenObjSt08").activeSelf);
			s.Wait(3f);
			// Two power uses, 10 points each, leave 80.
			Assert.Equal(80, PlayerPrefs.GetInt("Point"));
			s.CloseUp();

			s.Tap("TapDeskShelfRightRoom04St08").Tap("TapUpDeskShelfRightRoom04St08");
			Assert.Equal("入力装置", s.Read());
			// Three star taps and five pentagon taps, with the circle left alone, make the
			// accepted code.
			foreach (var lockname in new[] { "Star", "Star", "Star", "Pentagon", "Pentagon", "Pentagon", "Pentagon", "Pentagon" }) s.Tap("TapLock" + lockname, 0.6f);
			s.Wait(1f);
			Assert.Equal("入力正解", s.Read());
			s.Tap("TapClearItemSt08");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(8, posts);
			Assert.Empty(Engine.Errors);
		}
	}
}
