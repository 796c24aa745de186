using UnityEngine;

/// <summary>
/// Stops the platform at the end of its path and releases the player from it.
/// </summary>
public class TALTADORFastPathComplete : MonoBehaviour
{
    public GameObject Player;
    private TALTADORCharacterController controller;

    // Use this for initialization
    void Start()
    {
        controller = Player.GetComponent<TALTADORCharacterController>();
    }

    /// <summary>
    /// The player landing on the platform is joined to it until the path's end.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject == Player)
        {
            controller.setOnFastPlatform(gameObject);
        }
    }

    public void OnFastPathComplete()
    {
        Debug.Log("Path Complete");
        // Platforms without a rigidbody are left unchanged.
        if (gameObject.rigidbody != null)
        {
            gameObject.rigidbody.isKinematic = true;
            Debug.Log("Destory Joint");
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);
            // The player is put slightly in front of the platform, which is snapped to z = 0.
            Player.transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y, -0.03f);
            controller.breakFastPlatfomJoint();
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
