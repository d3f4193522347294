/*
 * Asset pairing a character's serialized JSON with a name. InGameCharacterMgr matches these
 * against the live character.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/CharacterData", order = 1)]
public class CharacterDataSO : ScriptableObject
{
    public string jsonCharData;
    public string charName;
}
