using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Chapter item of the main menu carousel; OnClick presses its button, as a gamepad or Submit
/// press on the focused chapter does.
/// </summary>
public class ENKUIChapterButton : MonoBehaviour {

	public void OnClick()
	{
		GetComponent<Button>().onClick.Invoke();
	}
}
