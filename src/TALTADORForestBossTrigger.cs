/*
 * Starts boss-scene events from a trigger in one of two modes. Normally, a player entering fires
 * the animator trigger and swaps the DisableOnTrigger and EnableOnTrigger objects. When a Boat is
 * set, the same entry also takes the boat off its floating script, locks its Z movement and X/Y
 * rotation, enables the dragon head's collider and raises its drag. 2.5 seconds later the drag
 * drops, every collider on the boat switches off, and the dragon head gets a rigidbody and a
 * resized collider. With shouldChangeCollider set, only the dragon head entering matters: its
 * collider is set to EnableDragonCollider and the objects are swapped.
 */
using System.Collections;
using UnityEngine;

public class TALTADORForestBossTrigger : MonoBehaviour
{
    public Animator anim;
    public string TriggerName;
    public GameObject Boat;
    public GameObject DragonHead;
    public bool shouldChangeCollider;
    public bool EnableDragonCollider;

    public GameObject DisableOnTrigger;
    public GameObject EnableOnTrigger;

    public BoxCollider HeadCollider;

    // Use this for initialization
    void Start()
    {
    }

    IEnumerator waitToReleaseDrag()
    {
        yield return new WaitForSeconds(2.5f);
        Boat.rigidbody.drag = 0.05f;
        Boat.collider.enabled = false;
        // GetComponentsInChildren also returns the boat's own collider, so the boat is left with
        // no active collider.
        Collider[] cols = Boat.GetComponentsInChildren<Collider>();
        foreach (Collider c in cols)
        {
            c.enabled = false;
        }

        // The check keeps a second rigidbody from being added if the head already has one.
        if (DragonHead != null && DragonHead.GetComponent<Rigidbody>() == null)
        {
            DragonHead.AddComponent<Rigidbody>();
        }

        if (HeadCollider != null)
        {
            HeadCollider.size = new Vector3(3.35f, 4.27f, 8f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!shouldChangeCollider)
        {
            if (other.gameObject.tag == "Player")
            {
                if (Boat != null)
                {
                    Boat.GetComponent<TALTADORFloatingObject>().enabled = false;
                    Boat.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
                    if (DragonHead != null)
                    {
                        DragonHead.collider.enabled = true;
                    }
                    // The high drag slows the boat while the scene plays, until waitToReleaseDrag
                    // lowers it again.
                    Boat.rigidbody.drag = 1f;
                    StartCoroutine("waitToReleaseDrag");
                }
                anim.SetTrigger(TriggerName);
                swapObjectsOnTrigger();
            }
        }
        else if (other.gameObject == DragonHead)
        {
            DragonHead.collider.enabled = EnableDragonCollider;
            swapObjectsOnTrigger();
        }
    }

    private void swapObjectsOnTrigger()
    {
        if (DisableOnTrigger != null)
        {
            DisableOnTrigger.SetActive(false);
        }

        if (EnableOnTrigger != null)
        {
            EnableOnTrigger.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
