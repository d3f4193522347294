/*
 * Keeps a Character4D in step with the shared selection in CharacterSelection, reapplying the
 * selected JSON at start and again each time the change event fires.
 */
using Assets.HeroEditor4D.Common.Scripts.CharacterScripts;
using UnityEngine;

public class ChangeCharacterOnSelection : MonoBehaviour
{
    public Character4D character;

    // Start is called before the first frame update
    void Start()
    {
        CharacterSelection.OnCharacterChanged += RefreshCharacter;

		// Applies any selection made before this object subscribed.
		RefreshCharacter();
	}

    private void  OnDestroy()
	{
        CharacterSelection.OnCharacterChanged -= RefreshCharacter;
    }

	private void RefreshCharacter()
	{
        // Null or empty JSON leaves the character unchanged.
        if (CharacterSelection.selectedCharJson == null) return;
        if (CharacterSelection.selectedCharJson.Length > 0)
        {
            character.FromJson(CharacterSelection.selectedCharJson, true);
        }
    }
}
