/*
 * Reads the Ferr2D_Path vertices once at Start and writes the path's world-space top or bottom Y,
 * plus the fade settings, into the renderer's shared material, so every object using that material
 * sees the same values.
 */
using UnityEngine; 
public class TALTADORFadeFerr : MonoBehaviour {

	public enum FerrFadeType{
		FADE_TOP = 1,
		FADE_BOTTOM = -1
	}
	Ferr2D_Path path ; 
	public FerrFadeType FadeType = FerrFadeType.FADE_TOP;
	public float FadeSize = 4;
	public float Factor = 1;
	
	void Start () {
		path = GetComponent<Ferr2D_Path>();
		updateValues();
	}
	
	/// <summary>
	/// FADE_TOP sets only _MaxY and FADE_BOTTOM sets only _MinY; _FadeType receives the enum value
	/// cast to 1 or -1.
	/// </summary>
	void updateValues(){
		if(FadeType == FerrFadeType.FADE_TOP){
			renderer.sharedMaterial.SetFloat("_MaxY", getMax(path));
		}else{
			renderer.sharedMaterial.SetFloat("_MinY", getMin(path));
		}
		renderer.sharedMaterial.SetFloat("_Factor" , Factor);
		renderer.sharedMaterial.SetFloat("_FadeType" , (int)FadeType);
		renderer.sharedMaterial.SetFloat("_FadeSize" , FadeSize);
	}
	
	float getMin(Ferr2D_Path path){
		float mn = float.MaxValue;
		foreach(Vector2 v in path.GetVertsRaw()){
			if(v.y < mn)
				mn = v.y;
		} 
		// Scales the lowest raw y and adds position.y, so min -2, scale 3 and position 5 give -1;
		// rotation is not applied.
		return mn * transform.localScale.y + transform.position.y;
	}
	
	float getMax(Ferr2D_Path path){
		float mx = float.MinValue;
		foreach(Vector2 v in path.GetVertsRaw()){
			if(v.y > mx)
				mx = v.y;
		} 
		return mx  * transform.localScale.y+ transform.position.y;
	}
	
	
	void FixedUpdate () {
	} 
}
