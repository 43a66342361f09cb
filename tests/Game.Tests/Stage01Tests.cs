/*
 * Plays stage 1 from its tutorial to the clear card, checking each line read, the points a power
 * use costs and the stage-clear result. Start is internal so other test classes can reuse it;
 * room01 adds objects to the first room's list.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class Stage01Tests : GameTest
	{
		/// <summary>Stage 01 loaded, its tutorial read and its opening text closed.</summary>
		internal static StageScene Start(string room01 = "")
		{
			// Point starts at 100 so the cost of a power can be checked: one use leaves 100 - 10 =
			// 90.
			PlayerPrefs.SetInt("Point", 100);
			var s = StageScene.Load<GameManager01>(1, "Room01: " + room01 + "; Room02: ; Room03:",
				"WallBoxRoom02St01: ; EnvelopeSt01: EnvelopeSt01 Envelope_PsiSt01; BoxSt01: Box_CoverSt01; ClearItemSt01: ;" +
				"TenkeySt01: LeftBtnUp LeftBtnUnder CenterBtnUp CenterBtnUnder RightBtnUp RightBtnDown Left01 Left02 Left03 Left04 Left05 Center01 Center02 Center03 Center04 Center05 Right01 Right02 Right03 Right04 Right05");
			Assert.True(((GameObject)s.Manager.Get("tutorial_start")).activeSelf);
			// The tutorial is tapped, paged twice and closed, with a Wait after paging and after
			// closing. Only then can the opening line be read and IsObjColl be false.
			s.Tap("TutorialTap");
			s.Tutorial.OnNext();
			s.Tutorial.OnNext();
			s.Wait();
			s.Tutorial.OnClose();
			s.Wait();
			Assert.Equal("ステージ開始イベント", s.Read());
			Assert.False(s.Stages.IsObjColl);
			return s;
		}

		[Fact]
		public void Stage01()
		{
			int posts = Server.Posts.Count;
			var s = Start();

			s.Tap("TapWallBoxRoom02St01");
			Assert.Equal("ケース", s.Read());
			s.Tap("TapUpWallBoxEnvelopeSt01");
			s.Power(2);
			s.Tap("TapUpEnvelopeSt01", 1.5f);
			Assert.Equal("ケース念動力", s.Read());
			s.Wait(3f);
			Assert.Equal(90, PlayerPrefs.GetInt("Point"));
			s.Power(1);
			s.Tap("TapUpEnvelopeSt01", 0.2f);
			Assert.Equal("ケース透視", s.Read());
			Assert.True(s.UpObject("Envelope_PsiSt01").activeSelf);
			s.Wait(3f);

			s.Tap("TapBoxSt01");
			Assert.Equal("箱", s.Read());
			s.Tap("TapUpBoxSt01");
			Assert.Equal("入力装置", s.Read());
			// Left down followed by right up is the accepted code. The box-opened line comes after
			// a one-second wait.
			s.Tap("TapTenkeyLeftDown").Tap("TapTenkeyRightUp", 0.2f);
			Assert.Equal("入力正解", s.Said);
			Assert.False(s.UpObject("Box_CoverSt01").activeSelf);
			s.Wait(1f);
			Assert.Equal("箱開いた", s.Read());

			s.Tap("TapClearCard");
			Assert.Equal("ステージクリア", s.Read());
			s.CloseUp();
			s.AssertCleared(1, posts);
			Assert.Empty(Engine.Errors);
		}
	}
}
