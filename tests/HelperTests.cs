/*
 * Checks two rotating helpers by resetting the shared engine, adding the component, stepping a
 * fixed number of frames and comparing the result with angles worked out by hand. The frame counts
 * match the seconds in the comments, at 50 frames a second.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HelperTests {
	/// <summary>
	/// The 0.01 margin absorbs float drift from summing many small per-frame steps.
	/// </summary>
	static void Near (float expected, float actual) { Assert.InRange(actual, expected - 0.01f, expected + 0.01f); }

	[Fact]
	public void RotateownTurnsFiveDegreesASecondAboutItsLocalUp () {
		// Engine state is static and shared, so each test resets it first. This is also why test
		// parallelization is turned off.
		Engine.Reset();
		GameObject cursor = new GameObject("cursor");
		cursor.transform.eulerAngles = new Vector3(90, 0, 0);
		cursor.AddComponent<rotateown>();
		for (int i = 0; i < 450; i++)
			Engine.Frame();
		// 9 seconds: 45 degrees about local up, which the tilt has turned to world +z.
		Vector3 forward = cursor.transform.rotation * Vector3.forward;
		Near((float)Math.Sin(Math.PI / 4), forward.x);
		Near(-(float)Math.Cos(Math.PI / 4), forward.y);
	}

	[Fact]
	public void RotateUVsTurnsTheUVsAboutPivot () {
		Engine.Reset();
		GameObject quad = new GameObject("quad");
		quad.renderer.material = new Material("uvQuad");
		RotateUVs uvs = quad.AddComponent<RotateUVs>();
		uvs.rotateSpeed = 30;
		for (int i = 0; i < 150; i++)
			Engine.Frame();
		// 3 seconds at 30 degrees a second.
		Matrix4x4 m = quad.renderer.material.GetMatrix("_Rotation");
		Vector3 pivot = m.MultiplyPoint(new Vector3(.5f, .5f, 0)), side = m.MultiplyPoint(new Vector3(1, .5f, 0));
		Near(.5f, pivot.x);
		Near(.5f, pivot.y);
		// After 90 degrees, the point (1, .5) sits .5 to the right of the pivot and swings to .5
		// above it, at (.5, 1). The pivot itself stays at (.5, .5).
		Near(.5f, side.x);
		Near(1, side.y);
	}
}
