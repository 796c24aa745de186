/*
 * Scales a GUI texture or GUI text once at start so its size follows the screen width, with 1255
 * pixels as the reference width.
 */
using UnityEngine;

public class TALTADORAutoResize : MonoBehaviour {
    
    private bool isResized=false;
    public bool PixelInsetResize = false;

	// Use this for initialization
	void Start () {
        if (isResized)
            return;

        // On a screen 1004 pixels wide the ratio is 0.8, so a 20-point font becomes 16 and a
        // 100-pixel inset width becomes 80. Height uses the same ratio.
        float scaleRatio = Screen.width / 1255f;
        float scaleRatioH = scaleRatio;
        
        isResized = true;
        if (guiTexture != null && !PixelInsetResize) {
            transform.localScale = transform.localScale * scaleRatio;
        } else if (guiTexture != null && PixelInsetResize) {
            guiTexture.pixelInset = new Rect(scaleRatio * guiTexture.pixelInset.x, scaleRatioH * guiTexture.pixelInset.y,
                                scaleRatio * guiTexture.pixelInset.width, scaleRatioH * guiTexture.pixelInset.height);    
        }
        if (guiText != null) {
            guiText.fontSize = (int)(guiText.fontSize * scaleRatio);
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
