using UnityEngine;
using System.Collections;

/// <summary>
/// Player component for the spiral levels; each spiral cube the player stands on makes itself
/// CurrentCube.
/// </summary>
public class TALTADORCharacterSpiralController : MonoBehaviour {

	public GameObject CurrentCube { get; set; }
}
