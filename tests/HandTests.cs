/*
 * Drives the hands scene with scripted input and checks what each drawing mode leaves behind. Each
 * test calls Play.Start and then feeds Play.Run lines in the host's script format: a "key AlphaN"
 * line picks a mode on both hands, "frames N" advances time and a "left X Y Z" line moves the left
 * hand. The checks then look at objects parented under drawings or LeftHand, at their materials,
 * world positions, scale and emit flags, and at Engine.scene for blooms that need not sit under
 * either. Clones are found by the "(Clone)" suffix that Instantiate appends to the prefab's name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HandTests {
	/// <summary>
	/// Only direct matches by exact name, so a stamp is found as "drawingPrefab(Clone)" and not by
	/// its prefab's name.
	/// </summary>
	static GameObject[] Drawn (string name) { return Play.Under("drawings").Where(o => o.name == name).ToArray(); }

	[Fact]
	public void GrowthAndBalanceStampTheHandsMaterialEveryTwentyFrames () {
		Play.Start("hands");
		foreach (string mode in new[] { "0 growth", "1 balance" }) {
			string[] key = mode.Split(' ');
			Play.Run("key Alpha" + key[0]);
			Material chosen = Play.Get("LeftHand").renderer.material;
			Assert.StartsWith(key[1], chosen.name);
			int stamps = Drawn("drawingPrefab(Clone)").Length;
			// Counting the key line's own frame, 19 frames have now passed since the mode began
			// and no stamp has appeared yet.
			Play.Run("frames 18");
			Assert.Equal(stamps, Drawn("drawingPrefab(Clone)").Length);
			Play.Run("frames 1");
			// Material has no Equals override, so this checks that the new stamp holds the very
			// material object the left hand showed, not just one with the same name.
			Assert.Equal(chosen, Drawn("drawingPrefab(Clone)")[stamps].renderer.material);
			Play.Run("frames 20");
			// The 20th frame after the key and the 40th each add two clones, one per hand, giving
			// stamps + 4.
			Assert.Equal(stamps + 4, Drawn("drawingPrefab(Clone)").Length);
		}
	}

	[Fact]
	public void IceAndLightTrailsFollowTheHandAndAreHandedToDrawings () {
		Play.Start("hands");
		foreach (string mode in new[] { "2 iceTrail ice", "3 lightWhirl light" }) {
			string[] key = mode.Split(' ');
			Play.Run("key Alpha" + key[0]);
			// The ice filter is shown only in mode 2 and is hidden again once mode 3 starts.
			Assert.Equal(key[0] == "2", Play.Get("iceFilter").active);
			Assert.False(Play.Get("cursor").particleEmitter.emit);
			Play.Run("frames 10", "left -50 10 0");
			GameObject trail = Play.Under("LeftHand").Single();
			Assert.StartsWith(key[2], trail.renderer.material.name);
			// The trail hangs under the hand at the hand's own world position, so it moves to the
			// point given by the left line.
			Assert.Equal("(-50.0, 10.0, 0.0)", trail.transform.position.ToString());
			// After 500 frames at least one trail with the mode's material has been moved to
			// drawings, and a single fresh one is still under LeftHand.
			Play.Run("frames 500");
			Assert.Contains(Drawn(key[1] + "(Clone)"), o => o.renderer.material != null && o.renderer.material.name.StartsWith(key[2]));
			Assert.Single(Play.Under("LeftHand"));
		}
		Play.Run("key Alpha0");
		Assert.True(Play.Get("cursor").particleEmitter.emit);
	}

	[Fact]
	public void WatercolourSplatsTakeTurnsAndStillnessBloomsInk () {
		Play.Start("hands");
		Play.Run("key Alpha4", "frames 90");
		GameObject ink = Engine.scene.First(o => o.name == "inkGrow(Clone)");
		// The bloom is placed at a fixed depth of z = -170, in front of the hand's z = 0.
		Assert.Equal(-170, ink.transform.position.z);
		Assert.StartsWith("inkGrow", ink.renderer.material.name);
		float size = ink.transform.localScale.x;
		Play.Run("frames 10");
		Assert.True(ink.transform.localScale.x > size);
		Play.Run("left -50 10 0");
		size = ink.transform.localScale.x;
		Play.Run("frames 140");
		// Moving the hand stops the bloom's growth, so its scale stays the same over the next 140
		// frames.
		Assert.Equal(size, ink.transform.localScale.x);
		// By now each hand has handed off its silent first splat and at least one that emitted.
		GameObject[] handedOff = Play.Under("drawings").Where(o => o.name.StartsWith("waterSplat")).ToArray();
		Assert.True(handedOff.Length >= 4);
		Assert.All(handedOff, o => Assert.False(o.particleEmitter.emit));
		Assert.NotEmpty(Play.Under("LeftHand"));
		Assert.All(Play.Under("LeftHand"), o => Assert.True(o.particleEmitter.emit));
	}

	[Fact]
	public void SumiStrokesAndSplatsFollowTheHandAndStillnessBloomsALotus () {
		Play.Start("hands");
		Play.Run("key Alpha5", "frames 100");
		GameObject lotus = Engine.scene.First(o => o.name == "lotusPrefab(Clone)");
		Assert.Equal(Play.Get("drawings").transform, lotus.transform.parent);
		Play.Run("left 0 0 0");
		float size = lotus.transform.localScale.x;
		// Six hundred lines, one frame each, with the hand moving one unit along x per frame.
		Play.Run(Enumerable.Range(1, 600).Select(x => "left " + x + " 0 0").ToArray());
		Assert.Equal(size, lotus.transform.localScale.x);
		Assert.Contains(Drawn("sumiStroke(Clone)"), o => o.renderer.material.name.StartsWith("sumiBrush"));
		Assert.NotNull(GameObject.Find("1r"));
		GameObject one = GameObject.Find("1l"), two = GameObject.Find("2l");
		Vector3 facing = two.transform.rotation * Vector3.forward, toOne = one.transform.position - two.transform.position;
		// The z part of the cross product of the stroke's facing and the direction to the earlier
		// stroke is near zero, so in the xy plane the two are parallel.
		Assert.Equal(0, facing.x * toOne.y - facing.y * toOne.x, 0.01f);
		// A positive dot product then means that stroke "2l" faces toward "1l", not away from it.
		Assert.True(facing.x * toOne.x + facing.y * toOne.y > 0);
	}

	[Fact]
	public void OldWatercolourEmitterFollowsTheHand () {
		Play.Start("hands");
		Play.Run("key Alpha6", "left -50 10 0");
		GameObject emitter = Play.Under("LeftHand").Single();
		Assert.Equal("waterColourOld(Clone)", emitter.name);
		// The old watercolour emitter sits 15 units along z from the hand at (-50, 10, 0).
		Assert.Equal("(-50.0, 10.0, 15.0)", emitter.transform.position.ToString());
	}

	[Fact]
	public void SpaceStopsTheHandsAndLeavesWhatFollowedThemInDrawings () {
		Play.Start("hands");
		Play.Run("key Alpha4", "frames 15", "key Space");
		Assert.Empty(Play.Under("LeftHand"));
		GameObject[] drawn = Play.Under("drawings");
		// 15 frames of mode 4 leave four objects handed off to drawings once Space stops the
		// hands, and none of them still emits.
		Assert.Equal(4, drawn.Length);
		Assert.All(drawn, o => Assert.False(o.particleEmitter.emit));
		Play.Run("frames 200");
		// Assert.Equal on arrays compares element by element, so in 200 frames nothing was added
		// to drawings, taken out of it or reordered.
		Assert.Equal(drawn, Play.Under("drawings"));
	}

	[Fact]
	public void EscapeQuitsAndMenuLoadsTheFirstSceneAfresh () {
		Play.Start("hands");
		Play.Run("key Alpha0", "frames 20");
		GameObject drawings = Play.Get("drawings");
		Assert.NotEmpty(Play.Under("drawings"));
		Play.Run("key Menu");
		// The old drawings object was destroyed when the level was built again, and Object's ==
		// makes a destroyed object equal null.
		Assert.True(drawings == null);
		Assert.Empty(Play.Under("drawings"));
		Play.Run("key Escape");
		// Escape only sets Application.quitting; the host's run loop checks that flag before
		// taking another line.
		Assert.True(Application.quitting);
	}
}
