using UnityEngine;
using System.Collections;

/// <summary>
/// Frame animation of the player's sprite. FlipX tells that the frames are drawn mirrored; the
/// rope hinge is then anchored on the left.
/// </summary>
public class TALTADORFramesAnimation : MonoBehaviour {

	/// <summary>
	/// A frame's rectangle in the atlas, read from the atlas XML by XmlSerializer.
	/// </summary>
	public class RectangleF
	{
		public RectangleF(){}
		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
	}

	public bool FlipX;
}
