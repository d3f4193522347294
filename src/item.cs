/*
 * Asset defining one inventory item kind, found by its type string; InventoryManager.UseItem adds
 * healthIncrease (default 10) to health.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "InventoryItem", menuName = "ScriptableObjects/InventoryItem", order = 2)]
public class item : ScriptableObject
{
    public string type;
    public bool isUsable;
    public Sprite image;
    public GameObject prefab;
    public int count;
    public int spawnProbability = 50;
    public int healthIncrease = 10;
}
