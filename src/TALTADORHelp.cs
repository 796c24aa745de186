/*
 * Fills the help screen's jump and attack prompts from the first binding of each action. A
 * non-keyboard binding whose name is one letter is shown on a button image, with the sprite chosen
 * by setImage. Otherwise the image is hidden and the prompt text names the binding, as in "Press
 * [Space] To Jump".
 */
using UnityEngine;

public class TALTADORHelp : MonoBehaviour {

	public UnityEngine.UI.Text m_JumpPressText;
	public UnityEngine.UI.Text m_JumpButtonText;
	public UnityEngine.UI.Image m_JumpButton;
	
	public UnityEngine.UI.Text m_AttackPressText;
	public UnityEngine.UI.Text m_AttackButtonText;
	public UnityEngine.UI.Image m_AttackButton;
	
	
	public Sprite m_BlueX;
	public Sprite m_OrangeY;
	public Sprite m_GreenA;
	public Sprite m_RedB;
	
	// Use this for initialization
	void Start () 
	{
		// Only Bindings[0] is read, and an empty Bindings list would throw here before any text is
		// set.
		if(!TALTADORInputManager.m_PlayerActions.Jump.Bindings[0].DeviceName.Contains("Keyboard"))
		{
			string letter = TALTADORInputManager.m_PlayerActions.Jump.Bindings[0].Name;

			// One-character names such as "A" get a button graphic, while longer names fall back
			// to text.
			if(letter.Length == 1)
			{
				m_JumpButtonText.text = letter;
				setImage(letter, m_JumpButton);
			}
			else
			{
				m_JumpButton.gameObject.SetActive(false);
				m_JumpPressText.text = "Press [" + TALTADORInputManager.m_PlayerActions.Jump.Bindings[0].Name + "] To Jump";
			}
		}
		else
		{
			m_JumpButton.gameObject.SetActive(false);
			m_JumpPressText.text = "Press [" + TALTADORInputManager.m_PlayerActions.Jump.Bindings[0].Name + "] To Jump";
		}
		
		if(!TALTADORInputManager.m_PlayerActions.Attack.Bindings[0].DeviceName.Contains("Keyboard"))
		{
			string letter = TALTADORInputManager.m_PlayerActions.Attack.Bindings[0].Name;
			
			if(letter.Length == 1)
			{
				m_AttackButtonText.text = letter;
				setImage(letter, m_AttackButton);
			}
			else
			{
				m_AttackButton.gameObject.SetActive(false);
				m_AttackPressText.text = "Press [" + TALTADORInputManager.m_PlayerActions.Attack.Bindings[0].Name + "] To Hit";
			}
		}
		else
		{
			m_AttackButton.gameObject.SetActive(false);
			m_AttackPressText.text = "Press [" + TALTADORInputManager.m_PlayerActions.Attack.Bindings[0].Name + "] To Hit";
		}
	}
	
	private void setImage(string letter, UnityEngine.UI.Image img)
	{
		// Letters other than A, B, Y and X leave the image's current sprite in place, while the
		// letter text is still shown.
		if(letter == "A")
		{
			img.sprite =m_GreenA;
		}
		else if(letter == "B")
		{
			img.sprite = m_RedB;
		}
		else if(letter == "Y")
		{
			img.sprite = m_OrangeY;
		}
		else if(letter == "X")
		{
			img.sprite = m_BlueX;
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
