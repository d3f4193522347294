/*
 * Quest step the local player completes by walking into its trigger. Once the local player exists,
 * Update registers the step with playerNetwork and hides it until activate is called. On touch it
 * fires OnComplete, reports the quest as complete if this is the final step, and hides itself.
 */
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class QuestAction : MonoBehaviour
{
    public QuestScriptable questData;
    bool isRegistered;
    public bool isFinalAction = true;
    public UnityEvent OnComplete;
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The transform check limits this to the player controlled on this machine, so remote
        // players walking through do not complete it here.
        if (other.CompareTag("Player") && other.transform == playerNetwork.localPlayerTransform)
        {
            OnComplete.Invoke();
            if (isFinalAction)
            {
                playerNetwork.localPlayerTransform.GetComponent<playerNetwork>().CompleteQuest(questData);
            }
            gameObject.SetActive(false);
        }
    }
    public void activate()
    {
        gameObject.SetActive(true);
    }
    private void Update()
    {
        // Once Register deactivates the object, Update stops running, so registration happens only
        // once.
        if(playerNetwork.localPlayerTransform != null && !isRegistered)
        {
            Register();
        }
    }
    private void Register()
    {
        playerNetwork.registerQuestAction(this);
        isRegistered = true;

        gameObject.SetActive(false);
    }
}
