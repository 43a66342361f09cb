/*
 * Plays stage 2 through StageScene after the saved points and cans have been set, and follows the
 * total in PlayerPrefs and on the gauge label. Hints and the answer are charged once per stage and
 * remembered by a saved "on" key. An empty gauge refuses the power, a can is picked up once and
 * drunk for a refill, and the video ad fills the gauge again.
 */
using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>Points in a stage: hints and answers bought with them, the empty gauge, cans and the video refill.</summary>
	public class PointTests : GameTest
	{
		static StageScene Stage02(int point, int cans = 0)
		{
			// Both values are written before the stage loads, so the stage starts from them; cans
			// defaults to none.
			PlayerPrefs.SetInt("Point", point);
			PlayerPrefs.SetInt("缶", cans);
			return StageScene.Load<GameManager02>(2, "Room01: ; Room02:", "WallShelfRoom02St02: BallSt02+Animator+AddEventDelegate CoverSt02 CardSt02; ClearItemSt02:");
		}

		/// <summary>
		/// Read afresh on each use, so it shows any charge made since the last look.
		/// </summary>
		static int Point { get { return PlayerPrefs.GetInt("Point"); } }

		/// <summary>Opens the hint labels, taps one and returns the hint window's text (null when it stays shut), then goes back.</summary>
		static string Look(StageScene s, Action button)
		{
			s.Psi.onhint();
			s.Wait();
			button();
			s.Wait(1f);
			string text = ((GameObject)s.Psi.Get("hintwindow")).activeSelf ? s.HintView.Text : null;
			s.Psi.TapHintBack();
			s.Wait();
			return text;
		}

		[Fact]
		public void HintsAndTheAnswerCostPointsOncePerStage()
		{
			// Traced: 15 points, hint 1 is free, hint 2 takes 10 (15 to 5), and reopening it is
			// free. The answer is refused at 5, and its window stays shut. Drinking the one can
			// gives 5 + 50 = 55, and buying the answer for 20 leaves 35.
			var s = Stage02(15, 1);

			Assert.Equal("ガラスケースのボールを動かしたい", Look(s, s.Psi.onHint01Btn));
			Assert.Equal(15, Point);
			Assert.Equal("念動力で転がす", Look(s, s.Psi.onHint02Btn));
			Assert.Equal(5, Point);
			Assert.Equal("on", PlayerPrefs.GetString("Hint02_St2"));
			Assert.Equal("念動力で転がす", Look(s, s.Psi.onHint02Btn));
			Assert.Equal(5, Point);
			Assert.Null(Look(s, s.Psi.onAnswerBtn));
			Assert.Equal("5", s.Gauge.psipoint.text);

			s.Psi.EnergyDrinkChage();
			Assert.Equal("ガラスケースに念動力を使い、出てきたカードを取る", Look(s, s.Psi.onAnswerBtn));
			Assert.Equal(35, Point);
			Assert.Equal("on", PlayerPrefs.GetString("Answer_St2"));
			Assert.NotNull(Look(s, s.Psi.onAnswerBtn));
			Assert.Equal(35, Point);
			Assert.Equal("35", s.Gauge.psipoint.text);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PowerWithAnEmptyGaugeOnlySaysSo()
		{
			var s = Stage02(0);
			// Power(2) picks the power first, so the later tap uses it on the shelf.
			s.Power(2);
			s.Tap("TapWallShelfSt02");
			Assert.Equal("装置", s.Read());

			s.Tap("TapUpWallShelf");

			Assert.Equal("超能力ゲージ0", s.Read());
			Assert.False(s.Psi.handon);
			s.Wait(3f);
			Assert.Equal(0, Point);

			PlayerPrefs.SetInt("Point", 5);
			// The total is raised to 5 behind the stage's back, yet after this tap both the saved
			// total and the gauge label read 0.
			s.Tap("TapUpWallShelf", 3f);
			Assert.Equal(0, Point);
			Assert.Equal("0", s.Gauge.psipoint.text);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void CanIsPickedUpOnceAndDrunkForFiftyPoints()
		{
			// With 70 points and no can, drinking changes nothing. After the pickup, 70 + 50 would
			// be 120, and the total ends at 100.
			var s = Stage02(70);
			var cans = (UILabel)s.Psi.Get("canamount");
			s.Psi.EnergyDrinkChage();
			Assert.Equal(70, Point);

			s.Tap("TapRecoverItem");
			Assert.Equal("回復アイテム", s.Read());
			Assert.False(StageGroup.GetStageObject("回復St02").activeSelf);
			Assert.Equal("1", cans.text);
			s.Psi.EnergyDrinkChage();
			s.Wait(1.5f);

			Assert.Equal(100, Point);
			Assert.Equal("100", s.Gauge.psipoint.text);
			Assert.Equal(0, PlayerPrefs.GetInt("缶"));
			Assert.Equal("0", cans.text);
			// Loading stage 2 again keeps the can hidden, so the pickup is saved and not only held
			// in the scene.
			Stage02(70);
			Assert.False(StageGroup.GetStageObject("回復St02").activeSelf);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void VideoAdRefillsTheGauge()
		{
			// Traced: 30 is refilled to 100, then a 10-point hint takes it to 90. The same
			// confirmation component, used a second time, brings it back to 100.
			var s = Stage02(30);
			s.Tap("TapEnergyChageButton");
			var check = s.UpObject("MovieAdCheck");
			Assert.True(check.activeSelf);
			var confirmation = check.AddComponent<ActAdConfirmation>();
			confirmation.OnYes();
			s.Wait(3f);
			Assert.Equal(100, Point);
			Assert.False(check.activeSelf);

			Look(s, s.Psi.onHint02Btn);
			Assert.Equal(90, Point);
			s.Tap("TapEnergyChageButton");
			Assert.True(check.activeSelf);
			confirmation.OnYes();
			s.Wait(3f);

			Assert.Equal(100, Point);
			Assert.Equal("100", s.Gauge.psipoint.text);
			Assert.False(check.activeSelf);
			Assert.Empty(Engine.Errors);
		}
	}
}
