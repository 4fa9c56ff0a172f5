/*
 * Drives the "sumi" scene through scripted touches, keys and frame steps using Play. It then
 * inspects named objects, the children of Junk, the quit flag and the screenshot files written to
 * the working directory. Each test starts the scene afresh, and Begin clears the opening panels so
 * the drawing controls respond. Buttons are reached by screen position: 60,40 changes ink, 180,40
 * saves, 300,40 opens pPause and 420,40 opens pExit. The answer buttons sit at 160,300 and
 * 320,300.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MoveTests {
	// Past the welcome and the instructions.
	static void Begin () {
		// Any position works for the first tap, since it only dismisses the welcome.
		Play.Start("sumi");
		Play.Tap(0, 0);
		Play.Tap(160, 300);
	}

	[Fact]
	public void TheGenuineCheckQuitsWhenTheAppIsNotGenuine () {
		// Starting through Host skips setting Application.genuine to true, so within five frames
		// the check sets the quitting flag.
		Host.Start("sumi");
		Play.Run("frames 5");
		Assert.True(Application.quitting);
	}

	[Fact]
	public void TheFirstTouchOnlyDismissesTheWelcomeThenDrawClosesTheInstructions () {
		Play.Start("sumi");
		Play.Run("touch 160 300", "frames 3");
		Assert.False(Play.Get("pWelcome").active);
		Assert.True(Play.Get("pInstruction").active);
		Assert.False(Play.Get("MENUBTN").active);
		// The touch must lift, with an empty frame after it, before the next touch counts as a new
		// press.
		Play.Run("up", "frames 1");
		Play.Tap(160, 300);
		Assert.False(Play.Get("pInstruction").active);
		Assert.True(Play.Get("MENUBTN").active && Play.Get("PAUSEBTN").active);
	}

	[Fact]
	public void InkStepsThroughTheFiveInksAndBack () {
		Begin();
		string inks = "";
		for (int i = 0; i < 5; i++) {
			// Each full press and lift advances the ink by one, and ink4 wraps to ink0. Five
			// presses from ink0 therefore end back at ink0.
			Play.Run("touch 60 40", "frames 2", "up", "frames 1");
			inks += Play.Get("inkPlane").renderer.material.name + " ";
		}
		Assert.Equal("ink1 ink2 ink3 ink4 ink0 ", inks);
	}

	[Fact]
	public void AStrokeFollowsTheFingerWithTheCurrentInkAndStaysUnderJunk () {
		Begin();
		// One ink press makes the stroke use ink1 instead of the default ink0.
		Play.Tap(60, 40);
		// No frame passes between the two touches, so the brush must end up at the latest point,
		// 220,520.
		Play.Run("touch 200 500", "touch 220 520");
		GameObject brush = Play.Get("brush(Clone)");
		Assert.Equal("(220.0, 520.0, -1.5)", brush.transform.position.ToString());
		Assert.Equal("ink1", brush.renderer.material.name);
		Play.Run("up", "frames 1");
		Assert.Contains(brush, Play.Under("Junk"));
	}

	[Fact]
	public void HoldingStillBloomsOneLotusUntilTheFingerMovesOrLifts () {
		Begin();
		// Forty frames held at one spot bloom exactly one lotus and hide the brush.
		Play.Run("touch 240 400", "frames 40");
		GameObject lotus = Play.Get("lotus(Clone)");
		Assert.Single(Engine.scene, o => o.name == "lotus(Clone)");
		Assert.False(Play.Get("brush(Clone)").renderer.enabled);
		float grown = lotus.transform.localScale.x;
		Play.Run("frames 5");
		// The lotus is still growing, and stays below 0.7.
		Assert.InRange(lotus.transform.localScale.x, grown + 0.001f, 0.7f);
		// Moving the finger stops the growth and reparents the lotus under Junk.
		Play.Run("touch 240 700");
		grown = lotus.transform.localScale.x;
		Play.Run("frames 5");
		Assert.Equal(grown, lotus.transform.localScale.x);
		Assert.Equal(Play.Get("Junk").transform, lotus.transform.parent);
		// Held still again at the new spot, the same stroke blooms another.
		Play.Run("frames 10");
		Assert.Equal(2, Engine.scene.Count(o => o.name == "lotus(Clone)"));

		// Lifting the finger freezes a bloom in the same way as moving it.
		Play.Run("up", "frames 1", "touch 240 400", "frames 20", "up");
		lotus = Play.Get("lotus(Clone)");
		grown = lotus.transform.localScale.x;
		Play.Run("frames 5");
		Assert.Equal(grown, lotus.transform.localScale.x);
		Assert.Equal(Play.Get("Junk").transform, lotus.transform.parent);
	}

	[Fact]
	public void SaveWritesAScreenshotWithoutTheButtonsThenBackBringsThemBack () {
		Begin();
		// The new screenshot is found by set difference against the files that already existed.
		string[] before = Directory.GetFiles(".", "sumi*.png");
		Play.Tap(180, 40);
		string shot = Directory.GetFiles(".", "sumi*.png").Except(before).Single();
		// Each line of the written file names one visible object.
		string[] visible = File.ReadAllLines(shot);
		File.Delete(shot);
		Assert.Contains(visible, l => l.StartsWith("DRAWBOARD"));
		Assert.DoesNotContain(visible, l => l.StartsWith("MENUBTN") || l.StartsWith("PAUSEBTN"));
		Assert.True(Play.Get("pSuccess").active);
		Play.Tap(160, 300);
		Assert.False(Play.Get("pSuccess").active);
		Assert.True(Play.Get("MENUBTN").active && Play.Get("PAUSEBTN").active);
		// A finger held on SAVE saves once, even when Escape closes the success panel under it.
		before = Directory.GetFiles(".", "sumi*.png");
		// The touch stays down across the Escape key and both frames.
		Play.Run("touch 180 40", "key Escape", "frames 2", "up", "frames 1");
		string[] shots = Directory.GetFiles(".", "sumi*.png").Except(before).ToArray();
		foreach (string s in shots)
			File.Delete(s);
		Assert.Single(shots);
	}

	[Fact]
	public void ClearDestroysAllUnderJunkAndPutsTheLotusOffsetBack () {
		Begin();
		Play.Run("touch 240 400", "frames 15", "up", "frames 1");
		GameObject first = Play.Get("lotus(Clone)");
		// The lotus depth is recorded so it can be compared after the clear.
		float z = first.transform.position.z;
		Play.Tap(300, 40);
		Assert.True(Play.Get("pPause").active);
		Play.Run("touch 160 300");
		Assert.False(Play.Get("pPause").active);
		// The destroyed lotus compares equal to null.
		Assert.True(first == null);
		Assert.Empty(Play.Under("Junk"));
		Play.Run("up", "frames 1", "touch 240 400", "frames 15");
		// The new lotus has the same depth as the first one, so the clear has reset the depth
		// offset.
		Assert.Equal(z, Play.Get("lotus(Clone)").transform.position.z);
	}

	[Fact]
	public void PauseButtonAsksToExitNoAndCloseHidePanelsYesQuits () {
		Begin();
		Play.Tap(420, 40);
		Assert.True(Play.Get("pExit").active);
		// 320,300 answers no, and the same spot also closes pPause.
		Play.Tap(320, 300);
		Assert.False(Play.Get("pExit").active);
		Play.Tap(300, 40);
		Play.Tap(320, 300);
		Assert.False(Play.Get("pPause").active);
		Play.Tap(420, 40);
		Play.Tap(160, 300);
		Assert.True(Application.quitting);
	}

	[Fact]
	public void EscapeClosesTheOpenPanelOrAsksToExitAndMenuPauses () {
		Play.Start("sumi");
		// Escape does nothing while the welcome is still showing.
		Play.Run("key Escape");
		Assert.False(Play.Get("pExit").active);
		Begin();
		Play.Run("key Escape");
		Assert.True(Play.Get("pExit").active);
		// Escape closes pExit first, and then Menu opens pPause.
		Play.Run("key Escape", "key Menu");
		Assert.False(Play.Get("pExit").active);
		Assert.True(Play.Get("pPause").active);
		Play.Run("key Escape");
		Assert.False(Play.Get("pPause").active);
	}
}
