using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Hero item of the character selection carousel. A free or unlocked hero is saved as the
/// selected one and shown; a locked hero shows the lock message instead.
/// </summary>
public class ENKUICharacterButton : MonoBehaviour {

	public string CharacterName;
	public HorizontalScrollSnap snap;
	/// <summary>
	/// The carousel page that holds this hero.
	/// </summary>
	public int ScreenIndex;
	public Toggle SelectionButton;

	/// <summary>
	/// Makes this hero the caller of the lock message, so an unlock by video applies to it.
	/// </summary>
	public void OnCharacterSelectionClick()
	{
		TALTADORGameData.ContextMenuController.SetMessageBoxCaller(gameObject);
	}

	/// <summary>
	/// Acts only when the toggle is on. A hero is free when the store has no "Unlock." product for
	/// it, and unlocked when its PlayerPrefs flag is 99.
	/// </summary>
	public void OnCharacterSelectionChanged()
	{
		if(!SelectionButton.isOn)
			return;

		// The store's product list names the heroes that are sold; it is loaded before it is read,
		// so no hero counts as free only because the list was not loaded yet.
		TALTADORInAppPurchase.LoadLicense();
		bool isFree = !TALTADORInAppPurchase.ProductsPrices.ContainsKey("Unlock." + CharacterName);
		bool isUnlocked = PlayerPrefs.GetInt(CharacterName) == 99;

		if(isFree || isUnlocked)
		{
			PlayerPrefs.SetString("SelectedCharacter", CharacterName);
			PlayerPrefs.Save();
			TALTADORGameData.ContextMenuController.GetComponent<ENKUICharacterSelection>().SwitchCharacter(CharacterName);
		}
		else
		{
			TALTADORGameData.ContextMenuController.ShowVideoOrBuyButton();
		}
	}

	public void OnClick()
	{
		GetComponent<Button>().onClick.Invoke();
	}
}
