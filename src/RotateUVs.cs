/*
 * Each frame, builds a matrix that rotates texture coordinates about pivot by Time.time *
 * rotateSpeed degrees and passes it to the material's "_Rotation" property.
 */
using UnityEngine;

public class RotateUVs : MonoBehaviour {

	public float rotateSpeed = 10.0f;
	public Vector2 pivot = new Vector2(.5f, .5f);
	
	protected void Update () {
		Matrix4x4 backToQuadCenterMatrix = Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one); 
		Quaternion q = Quaternion.Euler(0, 0, Time.time * rotateSpeed); // you probably don't want the rotation to happen over frame count.
		Matrix4x4 rotationMatrix = Matrix4x4.TRS(Vector3.zero, q, Vector3.one);
		Matrix4x4 moveToCenter = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one);
		// The product applies right to left: shift pivot to the origin, rotate about z, then shift
		// back, so with pivot (0.5, 0.5) the point (0.5, 0.5) stays fixed.
		renderer.material.SetMatrix("_Rotation", moveToCenter * rotationMatrix * backToQuadCenterMatrix);
	}
}
