/*
 * Types a quest's dialogue letter by letter when the local player enters this NPC's trigger, and
 * on the last line hands the quest to that player. On entry it picks the first quest in questData
 * whose name is not in the player's completedQuests. It then opens the panel and starts the typing
 * coroutine, and NextLine either advances index or finishes. The continue button appears once the
 * shown text equals the whole current line, and leaving the trigger closes the panel and resets
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class npcScript : MonoBehaviour
{
    public float textspeed = 0.1f;
    public GameObject npcPanel;
    public GameObject textBtn;
    public TMPro.TMP_Text npcText;

    public QuestScriptable[] questData;


    public int activeQuest;
    int index;

    public bool isPlayerClose;
    bool isLooping;

    Coroutine textLoopAsync;

    // Update is called once per frame
    void Update()
    {
        // Equality holds only after typing has completed the current line.
        if(npcText.text == questData[activeQuest].questLines[index])
        {
            textBtn.SetActive(true);
        }
    }

    public void ResetTexts()
    {
        npcPanel.SetActive(false);
        if (textLoopAsync != null)
        {
            StopCoroutine(textLoopAsync);
        }
        npcText.text = "";
        index = 0;
    }

    IEnumerator textLoad()
    {
        isLooping = true;
        foreach (char letter in questData[activeQuest].questLines[index].ToCharArray())
        {
            npcText.text += letter;
            // Realtime waits keep typing going while Time.timeScale is 0; at 0.1 s per letter, a
            // 30-letter line takes about 3 s.
            yield return new WaitForSecondsRealtime(textspeed);
        }
        isLooping = false;
    }

    public void NextLine()
    {
        textBtn.SetActive(false);
        // With three lines, index 0 and 1 advance; at index 2 the panel closes and the quest goes
        // to the player.
        if (index < questData[activeQuest].questLines.Length - 1)
        {
            index = index + 1;
            npcText.text = "";
            LoadText();
            return;
        }


        ResetTexts();
        playerNetwork.localPlayerTransform.GetComponent<playerNetwork>().QuestFunction(questData[activeQuest]);

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        //if a player is talking to the npc, BUT, it isn't the local player, stop it from going through
        if (other.CompareTag("Player") && other.transform == playerNetwork.localPlayerTransform)
        {
            // A player already holding this NPC's current quest gets no dialogue.
            if (playerNetwork.localPlayerTransform.GetComponent<playerNetwork>().currentQuest == questData[activeQuest])
            {
                return;
            }

            // If every quest is completed, no entry matches and activeQuest keeps its earlier
            // value.
            for (int i = 0; i < questData.Length; i++)
            {
                bool isDone = false;
                foreach (string quest in playerNetwork.localPlayerTransform.GetComponent<playerNetwork>().completedQuests)
                {
                    if (quest == questData[i].name)
                    {
                        isDone = true;
                    }
                }
                if (!isDone)
                {
                    activeQuest = i;
                    break;
                }
            }

            isPlayerClose = true;
            // Entering while the panel is still open closes it instead of starting over.
            if (npcPanel.activeInHierarchy)
            {
                ResetTexts();
                return;
            }

            npcPanel.SetActive(true);
            LoadText();

        }
    }

    void LoadText()
    {
        npcText.text = "";
        if (textLoopAsync != null)
        {
            StopCoroutine(textLoopAsync);
        }
        textLoopAsync = StartCoroutine(textLoad());
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player") && other.transform == playerNetwork.localPlayerTransform)
        {
            isPlayerClose = false;
            ResetTexts();
        }
    }
}
