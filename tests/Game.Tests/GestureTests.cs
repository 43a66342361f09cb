/*
 * Builds a 3x3 grid of blocks and eight puzzle boxes by hand inside the scene builder and loads it
 * as "Stage". It then presses on Box6 and releases 200 pixels to the right, through the UI camera.
 * The test checks that the box moved into the free block and that its position tween started.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class GestureTests : GameTest
	{
		[Fact]
		public void FlickMovesThePressedBoxIntoTheEmptyBlock()
		{
			Pazzle pazzle = null;
			Camera camera = null;
			// startblock[i] is the block index box i starts on. 8 is missing from the list, so
			// block 8 (bottom right) is the empty one, and Box6 starts on block 7, just left of
			// it.
			int[] startblock = { 6, 4, 5, 3, 1, 0, 7, 2 };
			Engine.SceneBuilder = name =>
			{
				camera = Scene.Add<UICamera>("UICamera").GetComponent<Camera>();
				camera.gameObject.layer = 5;
				var blocks = Enumerable.Range(0, 9).Select(i => Scene.Object("Block" + i)).ToList();
				// Block i sits at column i % 3 - 1 and row 1 - i / 3, so block 7 is at (0, -1) and
				// block 8 at (1, -1).
				for (int i = 0; i < 9; i++) blocks[i].transform.localPosition = new Vector3(i % 3 - 1, 1 - i / 3, 0);
				pazzle = Scene.Object("Pazzle").AddComponent<Pazzle>();
				var boxes = Enumerable.Range(0, 8).Select(i =>
				{
					var box = Scene.Add<PazzleBox>("Box" + i).Set("pazzleManager", pazzle);
					box.gameObject.layer = 5;
					box.transform.position = blocks[startblock[i]].transform.position;
					box.gameObject.AddComponent<BoxCollider2D>();
					box.gameObject.AddComponent<TweenPosition>().enabled = false;
					return box;
				}).ToList();
				pazzle.Set("block_list", blocks).Set("box_list", boxes)
					.Set("block_flag", Enumerable.Repeat(true, 9).ToList())
					.Set("leftSideblock", new List<int> { 0, 3, 6 }).Set("rightideblock", new List<int> { 2, 5, 8 });
			};
			Engine.LoadScene("Stage");
			var box6 = Object.FindObjectsOfType<PazzleBox>().Single(b => b.name == "Box6");
			Assert.Equal("Block7", box6.transform.parent.name);
			Vector2 at = camera.WorldToScreenPoint(box6.transform.position);

			Engine.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
			Engine.Step();
			// A release 200 pixels right of the press, one Step after it, makes a rightward flick
			// toward the empty block 8.
			Engine.SetTouches(new Touch { position = at + new Vector2(200, 0), phase = TouchPhase.Ended });
			Engine.Step();

			Assert.Equal("Block8", box6.transform.parent.name);
			Assert.True(box6.GetComponent<TweenPosition>().enabled);
		}
	}
}
