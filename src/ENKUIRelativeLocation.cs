/*
 * Scales an attached GUITexture or GUIText once in Awake, by the ratio of the screen size to a
 * reference size.
 */
using UnityEngine;

public class ENKUIRelativeLocation : MonoBehaviour {

	public float refWidth = 800; // Mainly 800 or 960 old ones
	public float refHeight = 624;

	float rel = 1.0f, relY=1.0f;

	void Awake(){
		// x is width, y is height
		relY = Screen.height / refHeight;
		// Text scale is capped at 1. Against a width of 800, a 1600-wide screen gives 1 and a
		// 400-wide screen gives 0.5, so font size 20 becomes 10.
		rel = Mathf.Min(1f, Screen.width / refWidth);
		if(guiTexture) guiTextureResize(guiTexture);
		if(guiText) guiTextResize(guiText);
	}

	// Use this for initialization
	void Start () {

	}
	
	void guiTextureResize(GUITexture tex){
		Rect r = tex.pixelInset;
		Debug.Log("RESIZE: "+relY);
		// Textures scale by the height ratio only, and the y offset is kept as it is.
		tex.pixelInset = new Rect(r.x*relY, r.y, r.width*relY, r.height*relY);
	}
	
	void guiTextResize(GUIText text){
		int fsize = text.fontSize;
		Vector2 offset = text.pixelOffset;
		text.fontSize = (int)(fsize*rel );
		text.pixelOffset = new Vector2((Mathf.Round(offset.x*rel)), Mathf.Round(offset.y*relY));
	}
}
