/*
 * Switches state when an attacking weapon or a BubbleShip enters the trigger, swapping its on and
 * off images and changing other objects. Turning on hides TargetObject, activates
 * TargetsToActivate and deactivates ExtraTargetsToDeactivate, and turning off shows only
 * TargetObject again. With WaterLevelSwitch set, TargetObject is not hidden. Instead, FixedUpdate
 * lowers it 0.1 per step until it falls below y -60 and is deactivated.
 */
using UnityEngine;

public class TALTADORSwitch : MonoBehaviour
{

    public GameObject OnImage = null;
    public GameObject OffImage = null;

    public GameObject TargetObject = null;
    public GameObject[] TargetsToActivate = null;
    public GameObject[] ExtraTargetsToDeactivate = null;

    private bool currentState = false;

    //when is false the target is activated when this object is hit
    //and stays activated, and cannot be turned on and off
    public bool AllowOnOff = false;

    public bool WaterLevelSwitch = false;

    // Use this for initialization
    void Start()
    {

    }

    void turnOnOff()
    {
        // Without AllowOnOff every hit sets the state to true, so later hits repeat the turn-on
        // actions.
        if (AllowOnOff)
            currentState = !currentState;
        else
            currentState = true;


        if (currentState)
        {
            OnImage.SetActive(true);
            OffImage.SetActive(false);
            if (!WaterLevelSwitch)
                TargetObject.SetActive(false);
            // These lists are applied only when the switch turns on. Turning it off leaves them as
            // they are.
            if (TargetsToActivate != null)
            {
                if (TargetsToActivate.Length > 0)
                {
                    foreach (GameObject targetObject in TargetsToActivate)
                    {
                        targetObject.SetActive(true);
                    }
                }
            }
            if (ExtraTargetsToDeactivate != null)
            {
                if (ExtraTargetsToDeactivate.Length > 0)
                {
                    foreach (GameObject targetObject in ExtraTargetsToDeactivate)
                    {
                        targetObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            OnImage.SetActive(false);
            OffImage.SetActive(true);
            if (!WaterLevelSwitch)
                TargetObject.SetActive(true);
        }

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Weapon")
        {
            if (other.gameObject.GetComponent<TALTADORPlayerWeapon>().Attacking)
            {
                turnOnOff();
            }
        }
        else if (other.gameObject.tag == "BubbleShip")
        {
            turnOnOff();
        }
    }
    void FixedUpdate()
    {
        if (currentState && WaterLevelSwitch)
        {
            if (TargetObject.activeSelf)
            {
                // Translate works in local space by default, so "down" follows the object's own
                // rotation.
                TargetObject.transform.Translate(0, -0.1f, 0);
                if (TargetObject.transform.position.y < -60f)
                {
                    TargetObject.SetActive(false);
                }
            }
        }
    }
}
