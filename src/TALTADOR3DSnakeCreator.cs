using UnityEngine;
using System.Collections;

/// <summary>
/// Creator of the 3D snake; only the angle clamp its body parts use is here.
/// </summary>
public class TALTADOR3DSnakeCreator : MonoBehaviour {

	/// <summary>
	/// Brings the angle within one turn, then clamps it between min and max (degrees).
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if(angle < -360f)
			angle += 360f;
		if(angle > 360f)
			angle -= 360f;
		return Mathf.Clamp(angle, min, max);
	}
}
