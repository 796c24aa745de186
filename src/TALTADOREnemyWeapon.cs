using UnityEngine;

/// <summary>
/// Holds only a reference to the enemy that owns this weapon.
/// </summary>
public class TALTADOREnemyWeapon : MonoBehaviour
{
    public TALTADOR3DEnemyController EnemyController;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
