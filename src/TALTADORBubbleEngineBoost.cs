/*
 * A pickup for the bubble ship. When the ship touches it, it hides itself and applies one tool.
 * Engine_Boost calls ExtraEngineBoost on the rider's controller every physics step for BoostTimeMS
 * milliseconds and raises engine particle scale to 3, then sets it back to 1. Engine_Fix resets
 * the ship's health on the next physics step. The rider's controller is found through the ship's
 * PlayerObject.
 */
using UnityEngine;
using System.Diagnostics;
public class TALTADORBubbleEngineBoost : MonoBehaviour {
    public BubbleEngineTools ToolType;

    public float BoostValue =1;
    public int BoostTimeMS=200;
    private Stopwatch timer = new Stopwatch();
    
    private bool activateTool;


    private TALTADORBubbleController bubbleController;
    
    public enum BubbleEngineTools{
        Engine_Boost = 0,
        Engine_Fix = 1
    }

    private GameObject BubbleShip;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// The boost timer starts on pickup; the sprite and particles are hidden and the trigger turned
	/// off, so it is collected once.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "BubbleShip"){
            bubbleController = other.gameObject.GetComponent<TALTADORBubbleShip>().PlayerObject.GetComponent<TALTADORBubbleController>();
            if(ToolType==BubbleEngineTools.Engine_Boost) {
                // Only the boost uses the stopwatch. The fix acts once and needs no timer.
                timer.Start();            
            }
            GetComponentInChildren<SpriteRenderer>().enabled = false;
            collider.enabled = false;
            BubbleShip = other.gameObject;
            activateTool = true;
            GetComponentInChildren<ParticleSystem>().Stop();
        }
    }
	
    void FixedUpdate() {
        if (ToolType == BubbleEngineTools.Engine_Boost) {
            if (activateTool && bubbleController != null) {
                // With the default 200 ms and a 1/60 s physics step, the boost covers about 12
                // steps, each calling ExtraEngineBoost with BoostValue.
                if (timer.ElapsedMilliseconds <BoostTimeMS) {
                bubbleController.ExtraEngineBoost(BoostValue);
                ParticleScaler[] scalers = BubbleShip.GetComponent<TALTADORBubbleShip>().GetComponentsInChildren<ParticleScaler>();
                    foreach (ParticleScaler ps in scalers) {
                        ps.particleScale = 3;
                    }
                }
                else {
                // Clearing activateTool ends the boost for good, because the trigger collider is
                // already off.
                activateTool = false;
                ParticleScaler[] scalers = BubbleShip.GetComponent<TALTADORBubbleShip>().GetComponentsInChildren<ParticleScaler>();
                    foreach (ParticleScaler ps in scalers) {
                        ps.particleScale = 1;
                    }
                }
            }
        }else if(ToolType== BubbleEngineTools.Engine_Fix) {
            if(activateTool) {
            BubbleShip.GetComponent<TALTADORBubbleShip>().ResetShipHealth();
                activateTool = false;
            }
        }

    }

}
