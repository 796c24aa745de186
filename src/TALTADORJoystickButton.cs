using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// On-screen button that launches the level of the 3D menu button the player is standing in.
/// ENKUIButton sets and clears CurrentUIButton as the player enters and leaves it.
/// </summary>
public class TALTADORJoystickButton : MonoBehaviour {

	public ENKUIButton CurrentUIButton { get; set; }

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(onButtonClick);
	}

	/// <summary>
	/// Pressing the button outside any menu button does nothing.
	/// </summary>
	void onButtonClick()
	{
		if(CurrentUIButton != null)
		{
			CurrentUIButton.LoadLevel();
		}
	}
}
