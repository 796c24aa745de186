/*
 * Finds the first Animation on this object or its children and collects its clip names in Awake.
 * Start then plays the first clip and switches to the next clip every playTimeForEachAnim seconds,
 * returning to the first after the last. Loop wrap mode keeps each clip repeating until the next
 * one replaces it.
 */
using UnityEngine;

public class PlayAllAnimations : MonoBehaviour {

	Animation animationComponent;

	int currentAnimIndex; 
	
	string[] animNameArray;

	public float playTimeForEachAnim = 2f;
	
	void Awake () { 
		animationComponent = GetComponentInChildren<Animation> (); 
		if (animationComponent) {
			animationComponent.wrapMode = WrapMode.Loop; 
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>(); 
			//List all animation names.
			foreach (AnimationState state in animationComponent) {
				list.Add (state.name); 				
			}
			animNameArray = list.ToArray (); 
		}
	}
	
	void OnEnable () {
		
	}
	
	void OnDisable () {
		
	}
	
	void Start () {
		if(animationComponent){
			//Play first animation.
			animationComponent.Play ( animNameArray[currentAnimIndex] );
			
			// PlayNextAnim is invoked by its name string, so renaming that method silently stops
			// the cycling.
			InvokeRepeating ("PlayNextAnim", playTimeForEachAnim, playTimeForEachAnim);
		}
	}
	
	void Update () {
		
	}
	
	void PlayNextAnim () {
		if(animationComponent){
			//Play next animation and stop previous animation.
			currentAnimIndex++;
			
			// With three clips, the index runs 0, 1, 2, 0, 1 and so on.
			if(currentAnimIndex >= animNameArray.Length){
				currentAnimIndex = 0;
			}
			
			animationComponent.Play ( animNameArray[currentAnimIndex] );
		}
	}
}
