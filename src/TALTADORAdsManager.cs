using UnityEngine;
using System.Collections;

/// <summary>
/// Counts the player's deaths for the ads frequency.
/// </summary>
public class TALTADORAdsManager : MonoBehaviour {

	public static int DeathsCount = 0;
}
