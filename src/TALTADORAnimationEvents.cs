/*
 * Public hooks play sword and footstep effects for the single TALTADORCharacterController found at
 * start. The ground hit is rate-limited by allowGroundHit, which a coroutine restores 1.5 seconds
 * later, and it also plays the main camera's iTweenEvent if one is present. The sword effects
 * mirror their texture by setting its x scale to the integer value of PlayerDirection.
 */
using UnityEngine;
using System.Collections;

public class TALTADORAnimationEvents : MonoBehaviour
{
	TALTADORCharacterController ctrl;
	iTweenEvent m_Event;
	bool allowGroundHit = true;
	
	public GameObject GroundHitEffects;
	public GameObject SwordWindEffects;
	public GameObject SwordSecondEffect;
	public GameObject SwordFirstEffect;
	public GameObject GroundHitEffectSlash;
	// Use this for initialization
	void Start ()
	{
		ctrl = FindObjectOfType<TALTADORCharacterController>();
		m_Event = Camera.main.gameObject.GetComponent<iTweenEvent>();
		
	}
	
	public void playStepSound()
	{
		if(ctrl != null && ctrl.playerSoundFX != null && !ctrl.Death)
			ctrl.playerSoundFX.playRunSFX();
	}

	public void PlaySwordGroundHitSFX()
	{
		if(ctrl.isGrounded && allowGroundHit)
		{
			allowGroundHit = false;
			StartCoroutine("waitToAllowAgain");
			if(m_Event != null)
				m_Event.Play();
			
			ctrl.playerSoundFX.playSwordToGroundHitSFX();
			float yoffset = ctrl.collider.bounds.size.y;
			
			// The effect is placed half the collider height below the character's position, and
			// ten units along x times the integer value of PlayerDirection.
			Vector3 newPosition = ctrl.transform.position - new Vector3(0, yoffset / 2, 0) + new Vector3((int)ctrl.PlayerDirection * 10 , 0 ,0);

			// Detached so the effect stays where it was placed instead of following its parent.
			GroundHitEffects.transform.parent = null;
			GroundHitEffects.transform.position = newPosition;
			GroundHitEffects.particleSystem.Play();

		}
	}

	IEnumerator waitToAllowAgain()
	{
		yield return new WaitForSeconds(1.5f);
		allowGroundHit = true;
	}

	public void PlaySwordWindEffects()
	{
		float currentScale = (int)ctrl.PlayerDirection;
		// sharedMaterial changes the material for every renderer that uses it.
		SwordWindEffects.particleSystem.renderer.sharedMaterial.mainTextureScale = new Vector2(currentScale, 1);
		SwordWindEffects.particleSystem.Play();
	}

	public void PlaySwordSecondEffect()
	{
		float currentScale = (int)ctrl.PlayerDirection;
		SwordSecondEffect.particleSystem.renderer.sharedMaterial.mainTextureScale = new Vector2(currentScale, 1);

		SwordSecondEffect.particleSystem.Play();
	}

	public void PlaySwordFirstEffect()
	{
		float currentScale = (int)ctrl.PlayerDirection;
		SwordFirstEffect.particleSystem.renderer.sharedMaterial.mainTextureScale = new Vector2(currentScale, 1);
		SwordFirstEffect.particleSystem.Play();
	}
	public void PlayGroundHitEffectSlash()
	{
		// Skipped while layer 0 of the animator is blending between states.
		if(ctrl.anim.IsInTransition(0))
			return ;
		float currentScale = (int)ctrl.PlayerDirection;
		GroundHitEffectSlash.particleSystem.renderer.sharedMaterial.mainTextureScale = new Vector2(currentScale, 1);
		GroundHitEffectSlash.particleSystem.Play();
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
}
