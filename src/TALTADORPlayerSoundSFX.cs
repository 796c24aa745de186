/*
 * Plays player sound effects at the volume in TALTADORDontDestroy.SfxVolume. With forcePlay true
 * the source restarts even if already playing; with false it starts only when silent. Run, sword,
 * enemy-head-hit and diamond sounds are forced, while jump, attack and ground-touch sounds are
 * not.
 */
using UnityEngine;

public class TALTADORPlayerSoundSFX : MonoBehaviour {

	public AudioSource JumpSoundFX;
	public AudioSource RunSoundFX;
	public AudioSource[] AttacksSoundFX;
	public AudioSource GroundTouchSoundSFX;
	public AudioSource EnemyHeadHitSoundSFX;
	public AudioSource CollectDiamondSFX;
    public AudioSource SwordToGroundHitSFX;
	// Use this for initialization
	void Start () {
	
	}

    public void playSwordToGroundHitSFX() {
        PlaySoundSFX(SwordToGroundHitSFX, true); }
	public void playRunSFX(){PlaySoundSFX(RunSoundFX,true);}

	public void playJumpSFX() {PlaySoundSFX(JumpSoundFX,false);}

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so any clip in the array can be
	/// picked; an empty array plays nothing.
	/// </summary>
	public void playAttackSFX() { if (AttacksSoundFX.Length > 0) {PlaySoundSFX(AttacksSoundFX [UnityEngine.Random.Range (0, AttacksSoundFX.Length)],false);}}

	public void playGroundTouchSFX() {PlaySoundSFX(GroundTouchSoundSFX,false);}

	public void playEnemyHeadHitSFX() {PlaySoundSFX(EnemyHeadHitSoundSFX,true);}
	public void playDiamondSoundSFX() {PlaySoundSFX(CollectDiamondSFX,true);}
	private void PlaySoundSFX(AudioSource audioSource,bool forcePlay=false)
	{
		if(audioSource!=null)
		{
			audioSource.volume=TALTADORDontDestroy.SfxVolume;
			// For example, forcePlay false while the source is playing leaves it untouched, and a
			// null source is ignored.
			if(!audioSource.isPlaying && !forcePlay)
			{
				audioSource.Play();
			}
			else if (forcePlay)
			{
				audioSource.Play();
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
