/*
 * A collectible bag that adds 1 to the static TotalCount when it wakes. On trigger contact from
 * the player or a vehicle tag, it adds PointsValue to the score once and plays the diamond sound
 * through the toucher's controller. It then shows EffectObject and hides and disables itself.
 * While the effect's particles play, FixedUpdate lifts the effect's TextMesh; once taken and the
 * particles stop, the bag is destroyed, and a 1 s coroutine also destroys it.
 */
using UnityEngine;
using System.Collections;

public class TALTADORMoneyBag : MonoBehaviour {

	public GameObject EffectObject;

	public static int TotalCount;
	public int PointsValue=10;
	public GameObject GlowEffect;
	public static bool printCount=true;

	private bool taken;

 
    void Awake()
    {
            // TotalCount is static and only ever incremented in this class, so it counts every bag
            // awakened since the value was last set elsewhere.
            TotalCount = TotalCount + 1;
      
    }

	IEnumerator waitToDestroy()
	{
		yield return new WaitForSeconds(1f);

		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider other)
		{

		if(other.gameObject.tag=="Player" || other.gameObject.tag=="BubbleShip" || other.gameObject.tag=="Spaceship"  || other.gameObject.tag=="Cart")
		{
			// Without an EffectObject assigned, a touch does nothing: no score, and the bag stays.
			if(EffectObject!=null)
			{
				// taken keeps the score and sound to one award even if several colliders enter
				// before the collider is disabled.
				if(!taken)
				{
				if(TALTADORGameData.ContextMenuController!=null)
				{
				TALTADORGameData.ContextMenuController.Score+=PointsValue;


						}

			   playSoundFX(other.gameObject);
				taken=true;

				}

			EffectObject.SetActive(true);
			renderer.enabled =false;
			collider.enabled =false;
			StartCoroutine("waitToDestroy");
			if(GlowEffect!=null)
			{
				GlowEffect.SetActive(false);
			}
			}
		}
		
		}


		/// <summary>
		/// Only Player, BubbleShip and Spaceship have a sound branch; a "Cart" still collects the
		/// bag but plays no sound.
		/// </summary>
		void playSoundFX(GameObject other)
	{
		if(other.tag=="Player")
		{
		other.GetComponent<TALTADORCharacterController>().playerSoundFX.playDiamondSoundSFX();
		}
		else if (other.tag=="BubbleShip")
		{
				other.GetComponentInChildren<TALTADORBubbleShip>().PlayerObject.GetComponent<TALTADORBubbleController>().playerSoundFX.playDiamondSoundSFX();
			}
		else if (other.tag=="Spaceship")
		{
			other.GetComponent<TALTADORSpaceship>().PlayerObject.GetComponent<TALTADORCharacterController>().playerSoundFX.playDiamondSoundSFX();
			}
		}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {

	// Untaken off-screen bags skip the glow; a taken bag's renderer is off, so it always runs.
	if(!taken && !renderer.isVisible)
		   {
			return;
				}


		
		if(!taken)
		{
			if(GlowEffect!=null)
			{
				GlowEffect.SetActive(true);
			}
		}

		if(EffectObject!=null)
		{
		if(EffectObject.particleSystem.isPlaying)
		{
			if(EffectObject.gameObject.GetComponentInChildren<TextMesh>()!=null)
			{
					// Moves the floating text up 0.05 units every physics step while the particles
					// play.
					EffectObject.gameObject.GetComponentInChildren<TextMesh>().gameObject.transform.Translate(0f, 0.05f, 0f);
			}


		}
		else
		{
			if(taken)
			{
			Destroy(gameObject);
				}
		}

		}
	}

	void Update () {
	
	}
}
