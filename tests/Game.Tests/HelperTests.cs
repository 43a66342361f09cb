/*
 * Checks small extension helpers of the game. The list equality methods compare count as well as
 * items, and the vector and color setters write into the caller's own local. The child lookups
 * leave out the transform they start from, and Flag keeps one entry per enum value below the size
 * it is given.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game's shared helpers: list comparison, in-place setters, child lookups and flags.</summary>
	public class HelperTests : GameTest
	{
		enum Door { Open, Locked, Lit, Max }

		[Fact]
		public void ListsAreEqualOnlyWithTheSameItemsAndCount()
		{
			Assert.True(new List<int> { 1, 2 }.ListIntEqual(new List<int> { 1, 2 }));
			Assert.False(new List<int> { 1 }.ListIntEqual(new List<int> { 1, 2 }));
			Assert.False(new List<string>().ListStringEqual(new List<string> { "a" }));
			Assert.False(new List<GameObject> { Scene.Object("A") }.ListEqual(new List<GameObject>()));
		}

		[Fact]
		public void SettersChangeTheCallersValue()
		{
			var at = new Vector3(1, 2, 3);
			// at is a local struct, so the assertion below only holds if SetX and SetY change the
			// caller's value rather than a copy.
			at.SetX(5);
			at.SetY(6);
			Assert.Equal(new Vector3(5, 6, 3), at);
			var color = Color.white;
			// The float overload changes only alpha; the Color overload replaces all four
			// channels.
			color.SetColor(0.5f);
			Assert.Equal(0.5f, color.a);
			color.SetColor(Color.black);
			Assert.Equal(Color.black, color);
		}

		[Fact]
		public void ChildrenLeaveOutTheParent()
		{
			var parent = Scene.Add<SpriteRenderer>("Parent");
			Scene.Add<SpriteRenderer>("Child", parent.gameObject);

			Assert.Equal(new[] { "Child" }, parent.transform.GetAllChildren<SpriteRenderer>().Select(c => c.name));
			Assert.Equal(new[] { "Child" }, parent.transform.GetOptionalChildren<SpriteRenderer>(string.Empty).Select(c => c.name));
		}

		[Fact]
		public void EveryRealFlagIsRead()
		{
			// Door.Max is passed as the size, so GetFlags returns three entries, for Open, Locked
			// and Lit, and Max gets none.
			var flags = new Flag<Door>(Door.Max);
			flags.OnFlag(Door.Lit);

			Assert.Equal(new[] { false, false, true }, flags.GetFlags());
		}
	}
}
