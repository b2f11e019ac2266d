/*
 * Rotates the object from mouse movement with smoothing. Each frame the change in each mouse axis
 * since the last frame is added to a decaying velocity. That velocity accumulates into yaw and
 * pitch angles, which are clamped and applied on top of the rotation captured at Start.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class MouseLook : MonoBehaviour {
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	public float minimumX = -360F;
	public float maximumX = 360F;
	public float minimumY = -60F;
	public float maximumY = 60F;
	/// <summary>
	/// Fraction of the velocity kept each frame, so 0.9 keeps 90% and lower values stop the motion
	/// sooner.
	/// </summary>
	public float resetCoef = 0.9F;
	float rotationX = 0F;
	float rotationY = 0F;
	float xMove = 0F;
	float yMove = 0F;
	float prevMouseX = 0F;
	float prevMouseY = 0F;
	public Quaternion originalRotation;
	
	public virtual void Update () {
		Quaternion xQuater;
		Quaternion yQuater;
		float mx = Input.GetAxis("Mouse X");
		float my = Input.GetAxis("Mouse Y");
		// Only the change in the axis value feeds the velocity, so an axis reading that stays
		// constant adds nothing after its first frame.
		xMove += mx - prevMouseX;
		yMove += my - prevMouseY;
		xMove *= resetCoef;
		yMove *= resetCoef;
		prevMouseX = mx;
		prevMouseY = my;
		rotationX += xMove;
		rotationY += yMove;
		rotationX = ClampAngle (rotationX, minimumX, maximumX);
		rotationY = ClampAngle (rotationY, minimumY, maximumY);
		yQuater = Quaternion.AngleAxis (rotationX, Vector3.up);
		xQuater = Quaternion.AngleAxis (rotationY, Vector3.left);
		transform.localRotation = originalRotation * yQuater * xQuater;
	}
	
	public virtual void Start () {
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
		// Later rotations are composed onto this starting rotation, so the limits are relative to
		// it.
		originalRotation = transform.localRotation;
	}
	
	/// <summary>
	/// Wraps the angle by at most one turn before clamping, so -370 becomes -10. With the default X
	/// limits of ±360, yaw is effectively unlimited.
	/// </summary>
	public static float ClampAngle (float angle,float min,float max) {
		if ((angle < -360F)) {
			angle += 360F;
		}
		if ((angle > 360F)) {
			angle -= 360F;
		}
		return Mathf.Clamp (angle, min, max);
	}
}
