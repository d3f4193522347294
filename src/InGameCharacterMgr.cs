/*
 * Every five seconds, serializes the character and compares the JSON with each preset asset to
 * decide which attack button to show. A match sets selectedCharacter to that asset's name, and no
 * match keeps "attack". Names without a case fall back to the first button.
 */
using Assets.HeroEditor4D.Common.Scripts.CharacterScripts;
using System.Collections.Generic;
using UnityEngine;

public class InGameCharacterMgr : MonoBehaviour
{
    public GameObject[] attackBtns;
    public string selectedCharacter;
    public List<CharacterDataSO> characterDataScriptable;
    public Character4D character4D;
    public string currentJson;
    /// <summary>
    /// Starting at 10 makes the first Update run the check immediately.
    /// </summary>
    float timer = 10;

    // Update is called once per frame
    void Update()
    {
        if (timer < 5)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
            SetAttackBtn();
        }
    }

    private void Start()
    {
        
    }

    void SetAttackBtn()
    {
        currentJson = character4D.ToJson();
        selectedCharacter = "attack";
        foreach (CharacterDataSO characterData in characterDataScriptable)
        {

            // This is exact string equality, so any edit to a preset's look falls back to the
            // default button.
            if(characterData.jsonCharData == currentJson)
            {
                selectedCharacter = characterData.charName;
                break;

            }
           
        }

        foreach (GameObject btn in attackBtns)
        {
            btn.SetActive(false);
        }

        // Names map to indices 0 to 2 of attackBtns, so the array needs at least three entries for
        // mage and range.
        switch (selectedCharacter)
        {
            case "attack":attackBtns[0].SetActive(true);break;
            case "mage":attackBtns[1].SetActive(true); break;
            case "range": attackBtns[2].SetActive(true); break;
            default: attackBtns[0].SetActive(true); break;
        }
    }
}
