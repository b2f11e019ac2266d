/*
 * Serializable enum of three axis options; System supplies the attribute.
 */
using System;

        [Serializable]
public enum RotationAxes
{
	/// <summary>
	/// Value zero, so it is the default for unassigned fields.
	/// </summary>
	MouseXAndY,
	MouseX,
	MouseY
}
