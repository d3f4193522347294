/*
 * Data asset for a quest with its name, title, text lines and reward amount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewQuest", menuName = "ScriptableObjects/QuestData", order = 1)]
public class QuestScriptable : ScriptableObject
{
    public string questName;
    public string[] questLines;
    public string questTitle;
    public int rewardAmount = 1000;
}
