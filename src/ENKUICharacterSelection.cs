/*
 * Swaps the sprites of a character rig and the bio text to match a chosen hero. A hero name string
 * is mapped to the CurrentCharacter enum. That enum picks one of seven inspector-filled Sprite
 * arrays. Each renderer or UI Image under the rig is then matched by its GameObject name to a
 * body-part key, and getTexture returns a sprite from that array whose name contains the key. One
 * SwitchCharacter overload works on a rig passed in and also toggles a cloth mesh; the other works
 * on KnightObject, updates CharacterInfoText and falls back to UI Images when the rig has no
 * SpriteRenderers.
 */
using UnityEngine;
using UnityEngine.UI;
public class ENKUICharacterSelection : MonoBehaviour {


    public Text CharacterInfoText;
    public Sprite[] Qais;
    public Sprite[] Layla;
    public Sprite[] Sparta;
    public Sprite[] Elf;
    public Sprite[] Anoushka;
    public Sprite[] Robo;
    public Sprite[] Duke;

    public string QaisBioText;
    public string LaylaBioText;
    public string SpartaBioText;
    public string ElfBioText;
    public string AnoushkaBioText;
    public string RoboBioText;
    public string DukeBioText;

    public GameObject KnightObject;

    /// <summary>
    /// Values 0 to 6 give the seven heroes; getCurrentCharacterTextures and switchCharacterText
    /// each map every value to its own sprite array or bio string.
    /// </summary>
    public enum MainCharacters
    {
        CHARACTER_QAIS = 0 ,    
        CHARACTER_LAYLA = 1,   
        CHARACTER_SPARTA = 2 ,
        CHARACTER_ELF = 3,
        CHARACTER_ANOUSHKA = 4,
        CHARACTER_ROBO = 5,
        CHARACTER_DUKE = 6
    }

    /// <summary>
    /// Selected hero, read by every sprite and text lookup; both SwitchCharacter overloads set it,
    /// and an unrecognised name leaves it as it was.
    /// </summary>
    public MainCharacters CurrentCharacter;


	// Use this for initialization
	void Start () 
    {
	
	}

    /// <summary>
    /// Returns the sprite array for CurrentCharacter; the default branch returns null only for a
    /// value outside the seven enum members, such as one cast from an int.
    /// </summary>
    private Sprite[] getCurrentCharacterTextures()
    {
        switch (CurrentCharacter)
        {
            case MainCharacters.CHARACTER_QAIS:
                return Qais;
            case MainCharacters.CHARACTER_LAYLA:
                return Layla;
            case MainCharacters.CHARACTER_SPARTA:
                return Sparta;
            case MainCharacters.CHARACTER_ELF:
                return Elf;
            case MainCharacters.CHARACTER_ANOUSHKA:
                return Anoushka;
            case MainCharacters.CHARACTER_ROBO:
                return Robo;
            case MainCharacters.CHARACTER_DUKE:
                return Duke;
            default:
                return null;
        }
    }

    /// <summary>
    /// Matches each renderer by its exact GameObject name, then looks up a sprite key that may
    /// differ in case. For example, object "body" reads key "Body" and "head" reads "Head", while
    /// "hair" stays lowercase. Renderers with any other name keep their current sprite.
    /// </summary>
    private void switchSprites(SpriteRenderer[] rens)
    {
        foreach (SpriteRenderer sp in rens)
        {
            switch (sp.gameObject.name)
            {
                case "body":
                    sp.sprite  =  getTexture("Body", getCurrentCharacterTextures());
                    break;
                case "head":
                    sp.sprite = getTexture("Head", getCurrentCharacterTextures());
                    break;
                case "hair":
                    sp.sprite = getTexture("hair", getCurrentCharacterTextures());
                    break;
                case "LFoot":
                    sp.sprite = getTexture("LFoot", getCurrentCharacterTextures());
                    break;
                case "RFoot":
                    sp.sprite = getTexture("RFoot", getCurrentCharacterTextures());
                    break;
                case "RHand":
                    sp.sprite = getTexture("RHand", getCurrentCharacterTextures());
                    break;
                case "LHand":
                    sp.sprite = getTexture("LHand", getCurrentCharacterTextures());
                    break;
                case "sword1":
                    sp.sprite = getTexture("sword1", getCurrentCharacterTextures());
                    break;
                case "FWing":
                    sp.sprite = getTexture("FWing", getCurrentCharacterTextures());
                    break;
                case "BWing":
                    sp.sprite = getTexture("BWing", getCurrentCharacterTextures());
                    break;
                case "Cloth":
                    sp.sprite = getTexture("Cloth", getCurrentCharacterTextures());
                    break;
                default:
                    break;
            }
        }

    }


    /// <summary>
    /// Same name-to-key table as switchSprites, applied to UI Image components for rigs built from
    /// Canvas elements.
    /// </summary>
    private void switchUIImages(Image[] imgs)
    {
        foreach (Image sp in imgs)
        {
            switch (sp.gameObject.name)
            {
                case "body":
                    sp.sprite = getTexture("Body", getCurrentCharacterTextures());
                    break;
                case "head":
                    sp.sprite = getTexture("Head", getCurrentCharacterTextures());
                    break;
                case "hair":
                    sp.sprite = getTexture("hair", getCurrentCharacterTextures());
                    break;
                case "LFoot":
                    sp.sprite = getTexture("LFoot", getCurrentCharacterTextures());
                    break;
                case "RFoot":
                    sp.sprite = getTexture("RFoot", getCurrentCharacterTextures());
                    break;
                case "RHand":
                    sp.sprite = getTexture("RHand", getCurrentCharacterTextures());
                    break;
                case "LHand":
                    sp.sprite = getTexture("LHand", getCurrentCharacterTextures());
                    break;
                case "sword1":
                    sp.sprite = getTexture("sword1", getCurrentCharacterTextures());
                    break;
                case "FWing":
                    sp.sprite = getTexture("FWing", getCurrentCharacterTextures());
                    break;
                case "BWing":
                    sp.sprite = getTexture("BWing", getCurrentCharacterTextures());
                    break;
                case "Cloth":
                    sp.sprite = getTexture("Cloth", getCurrentCharacterTextures());
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The raw name is reported to analytics before it is mapped, so an unrecognised name is still
    /// reported while CurrentCharacter stays unchanged and the previous hero's sprites are
    /// reapplied.
    /// </summary>
    public void SwitchCharacter(string newCharacter,GameObject knight)
    {
        TALTADORAnalytics.Instance.AddSelectedCharacter(newCharacter);
        
        switch(newCharacter)
        {
            case "Qais":
                    CurrentCharacter = MainCharacters.CHARACTER_QAIS;
                break;
            case "Elf":
                    CurrentCharacter = MainCharacters.CHARACTER_ELF;
                break;
            case "Layla":
                    CurrentCharacter = MainCharacters.CHARACTER_LAYLA;
                break;
            case "Sparta":
                    CurrentCharacter = MainCharacters.CHARACTER_SPARTA;
                break;
            case "Anoushka":
                CurrentCharacter = MainCharacters.CHARACTER_ANOUSHKA;
                break;
            case "Robo":
                CurrentCharacter = MainCharacters.CHARACTER_ROBO;
                break;
            case "Duke":
                CurrentCharacter = MainCharacters.CHARACTER_DUKE;
                break;
            default:
                break;
        }
        // Passing true includes inactive children, so parts that are currently hidden also receive
        // the new hero's sprites.
        SpriteRenderer[] rens = knight.GetComponentsInChildren<SpriteRenderer>(true);

        SkinnedMeshRenderer[] meshRens = knight.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        // The first SkinnedMeshRenderer found is enabled only when the first sprite whose name
        // contains "Cloth" is not named exactly "Cloth_Empty". A hero whose first cloth sprite is
        // "Cloth_Empty" gets the mesh disabled.
        if (getTexture("Cloth", getCurrentCharacterTextures()).name != "Cloth_Empty")
        {
            meshRens[0].enabled = true;
        }
        else
        {
            meshRens[0].enabled = false;
        }

        // This overload has no Image fallback; a rig without SpriteRenderers keeps its sprites.
        if (rens.Length > 0)
        {
        switchSprites(rens);
        }

    }

    /// <summary>
    /// Works on the inspector's KnightObject instead of a passed rig and sends nothing to
    /// analytics; it refreshes the bio text before the sprites.
    /// </summary>
    public void SwitchCharacter(string newCharacter)
    {

        switch (newCharacter)
        {
            case "Qais":
                CurrentCharacter = MainCharacters.CHARACTER_QAIS;
                break;
            case "Elf":
                CurrentCharacter = MainCharacters.CHARACTER_ELF;
                break;
            case "Layla":
                CurrentCharacter = MainCharacters.CHARACTER_LAYLA;
                break;
            case "Sparta":
                CurrentCharacter = MainCharacters.CHARACTER_SPARTA;
                break;
            case "Anoushka":
                CurrentCharacter = MainCharacters.CHARACTER_ANOUSHKA;
                break;
            case "Robo":
                CurrentCharacter = MainCharacters.CHARACTER_ROBO;
                break;
            case "Duke":
                CurrentCharacter = MainCharacters.CHARACTER_DUKE;
                break;
            default:
                break;
        }
        switchCharacterText();

        SpriteRenderer[] rens = KnightObject.GetComponentsInChildren<SpriteRenderer>(true);

        
        // A rig made of SpriteRenderers is updated directly; otherwise its Image components,
        // inactive ones included, are updated instead.
        if (rens.Length > 0)
        {
        switchSprites(rens);
        }
        else
        {
            Image[] imgs= KnightObject.GetComponentsInChildren<Image>(true);

            switchUIImages(imgs);
        }

    }

    /// <summary>
    /// Copies the bio string for CurrentCharacter into CharacterInfoText; an enum value outside the
    /// seven leaves the text unchanged.
    /// </summary>
    private void switchCharacterText()
    {
        switch (CurrentCharacter)
        {
            case MainCharacters.CHARACTER_QAIS:
                CharacterInfoText.text = QaisBioText;
                break;
            case MainCharacters.CHARACTER_LAYLA:
                CharacterInfoText.text = LaylaBioText;
                break;                
            case MainCharacters.CHARACTER_SPARTA:
                CharacterInfoText.text = SpartaBioText;
                break;
            case MainCharacters.CHARACTER_ELF:
                CharacterInfoText.text = ElfBioText;
                break;
            case MainCharacters.CHARACTER_ANOUSHKA:
                CharacterInfoText.text = AnoushkaBioText;
                break;
            case MainCharacters.CHARACTER_ROBO:
                CharacterInfoText.text = RoboBioText;
                break;
            case MainCharacters.CHARACTER_DUKE:
                CharacterInfoText.text = DukeBioText;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Linear scan that returns the first sprite whose name contains the key, using case-sensitive
    /// ordinal matching. Array order decides between several matches: with sprites "Body_A" then
    /// "Body_B", key "Body" returns "Body_A". Returns null when no sprite matches.
    /// </summary>
    private Sprite getTexture(string name , Sprite[] mTextures)
    {
        foreach (Sprite tx in mTextures)
        {

            if (tx.name.Contains(name))
                return tx;
        }
        return null;

    }

    // Update is called once per frame
	void Update () 
    {
	
	}
}
