/*
 * Acts as a single persistent bridge. It copies the edited character's JSON into the shared
 * selection, loads the menu scene and uploads the selection.
 */
using Assets.HeroEditor4D.Common.Scripts.CharacterScripts;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterCusomizationBridge : MonoBehaviour
{
    public Character4D character;
    public static string characterJson;
    public static CharacterCusomizationBridge instance;

    private void Awake()
    {
        // A newer instance replaces the older one by destroying the old object, not itself.
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    public void LoadToGame()
    {
        // This must come before the save, because SaveCharacterSkinCloud uploads selectedCharJson.
        CharacterSelection.selectedCharJson = character.ToJson();
        SceneManager.LoadScene("MenuScene");
        CharacterSelection.SaveCharacterSkinCloud(); // Save to cloud
    }
}
