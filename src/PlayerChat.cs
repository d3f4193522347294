using Mirror;
using UnityEngine;
using TMPro;

public class playerChat : NetworkBehaviour
{
    [SerializeField] private GameObject chatUI = null;
    [SerializeField] private TMP_Text chatText = null;
    [SerializeField] private TMP_InputField inputField = null;

    /// <summary>
    /// Static, so every chat instance shares one event; a message arriving on any player's instance
    /// reaches the owner's handler.
    /// </summary>
    static event System.Action<string> OnMessage;

    public override void OnStartAuthority()
    {
        base.OnStartAuthority();

        Debug.Log("Chat has authorized");
        //shows chat ui
        chatUI.SetActive(true);

        //subscribing handleNew message
        OnMessage += HandleNewMessage;
    }
    [ClientCallback]
    private void OnDestroy()
    {
        if (!NetworkClient.active) { return; }

        // Only the authority instance subscribed, so only it unsubscribes.
        if (!authority) { return; }
        //removes scribtion
        OnMessage -= HandleNewMessage;

    }

    private void HandleNewMessage(string message)
    {
        //adds the message to the chat text
        chatText.text += EscapeRichText(message);

    }

    /// <summary>
    /// A zero-width space after each '&lt;' stops it opening a tag, so "a&lt;b" shows as "a&lt;b".
    /// </summary>
    private static string EscapeRichText(string message)
    {
        // Null and empty messages are returned unchanged.
        if (string.IsNullOrEmpty(message)) { return message; }
        //keeps '<' from opening a TMP rich-text tag so the message shows as typed
        return message.Replace("<", "<\u200B");
    }

    [Client]
    public void Send(string message)
    {
        //if enter is pressed and message isnt blank then it sends it
        if (!Input.GetKeyDown(KeyCode.Return)) { return; }
        // Sends the text as given, without the user name prefix SendBtn adds.
        if (string.IsNullOrWhiteSpace(message)) { return; }

        CmdSendMessage(message);

        inputField.text = string.Empty;
    }
    [Client]
    public void SendBtn()
    {
        if (string.IsNullOrWhiteSpace(inputField.text)) { return; }

        // Sends, for example, "name: hi".
        CmdSendMessage(gplayAuth.userNameCloud + ": " + inputField.text);

        inputField.text = string.Empty;
    }


    /// <summary>
    /// Runs on the server and relays the message unchanged to every client.
    /// </summary>
    [Command]
    private void CmdSendMessage(string message)
    {
        //calls the RPCHandleMessage on clientside
        RpcHandleMessage(message);
    }
    /// <summary>
    /// Each message is prefixed with a newline, so the chat text begins with one.
    /// </summary>
    [ClientRpc]
    private void RpcHandleMessage(string message)
    {
        //calls the event message that eventually adds a newline with the message
        OnMessage?.Invoke($"\n{message}");
    }
}
